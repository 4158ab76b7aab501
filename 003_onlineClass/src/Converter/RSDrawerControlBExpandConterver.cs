/*
 * Sizes a collapsible panel: true returns double.NaN, which WPF treats as automatic size, while
 * false, null or any non-bool value returns the fixed 175.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace onlineClass.Converter
{
    public class RSDrawerControlBExpandConterver : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                if (value.GetType() == typeof(bool))
                {
                    if ((bool)value)
                    {
                        return double.NaN;
                    }
                    else
                    {
                        // 175 is returned boxed as a double.
                        return 175.0;
                    }
                }
            }
            else
            {
                return 175.0;
            }

            return 175.0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
