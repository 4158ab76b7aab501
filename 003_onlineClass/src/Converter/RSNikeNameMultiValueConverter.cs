/*
 * Picks the name to display for a contact from two bound strings: the remark when it is non-empty,
 * otherwise the nickname.
 */
using System;
using System.Windows.Data;

namespace onlineClass.Converter
{
    public class RSNikeNameMultiValueConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                // Both bindings must supply strings or null; another type throws
                // InvalidCastException, and fewer than two values throws IndexOutOfRangeException.
                string strNikename = (string)value[0];
                string strRemark = (string)value[1];

                // A null or empty remark falls back to the nickname, which may itself be null.
                if (strRemark != null)
                {
                    if (string.IsNullOrEmpty(strRemark))
                    {
                        return strNikename;
                    }
                    else
                    {
                        return strRemark;
                    }
                }
                else
                {
                    return strNikename;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// One-way conversion; nothing is converted back.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
