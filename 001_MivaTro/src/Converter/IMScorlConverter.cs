/*
 * Multi-value converter that derives a height from two bound doubles. When the first is nonzero it
 * returns second − first − 60, otherwise the second unchanged; for example, 100 and 500 give 340.
 * Both values must be boxed doubles or the casts throw, and ConvertBack returns null.
 */
using System;
using System.Windows.Data;

namespace MivaTro.Converter
{
    public class IMScorlConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                double height1, height2;
                height1 = (double)value[0];
                height2 = (double)value[1];
                if (height1 != 0)
                {
                    return height2 - height1 - 60;
                }
            }

            return (double)value[1];
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
