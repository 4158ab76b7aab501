/*
 * Sets the visibility of a notice settings button from the global user type in RSShellData; the
 * bound value is ignored.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace onlineClass.Converter
{
    public class RSNoticeEditRightsConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if((parameter as string) == "SettingButton")
            {
                // Only user type 99 sees the button; every other value collapses it, so it takes
                // no layout space.
                if (RSShellData.g_UserType == 99)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }

            // Any parameter other than SettingButton yields null.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
