/*
 * Passes values through unchanged in both directions, except that Convert turns null into the
 * integer 0.
 */
using System;

namespace MivaTro.Converter
{
    public class AnimeFocusConverter 
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return 0;
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return value;
        }
    }
}
