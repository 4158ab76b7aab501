using System;
using System.Windows.Data;
using HTMLConverter;
using System.Globalization;

namespace onlineClass
{
    internal class RSHtmlToXamlDocConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string strHtml = (string)value;

            string strContent = string.Empty;

            if (!string.IsNullOrEmpty(strHtml))
            {
                try
                {
                    strContent = HtmlToXamlConverter.ConvertHtmlToXaml(strHtml, true);
                }
                catch
                {
                    strContent = "";
                }

                return strContent;
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
