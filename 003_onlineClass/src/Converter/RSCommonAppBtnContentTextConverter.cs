/*
 * Picks the add or remove label for a common-app button: true gives the remove text, while false
 * or null gives the add text, both read from application resources.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace onlineClass.Converter
{
    class RSCommonAppBtnContentTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                // A non-bool value throws InvalidCastException here.
                if ((bool)value)
                {
                    return Application.Current.FindResource("WorkBenchCommonlyAppWinBtnRemove").ToString();
                }
                else
                {
                    return Application.Current.FindResource("WorkBenchCommonlyAppWinBtnAdd").ToString();
                }
            }
            else
            {
                return Application.Current.FindResource("WorkBenchCommonlyAppWinBtnAdd").ToString();
            }

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
