using System;
using System.Windows.Data;
using System.IO;
using System.Xml;
using System.Globalization;
using System.Windows.Documents;
using System.Windows.Markup;

namespace onlineClass
{
    public class RSHtmlToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string strHtml = (string)value;

            string strContent = string.Empty;

            if (!string.IsNullOrEmpty(strHtml))
            {
                StringReader stringReader = null;
                XmlReader xmlReader = null;

                try
                {
                    stringReader = new StringReader(HTMLConverter.HtmlToXamlConverter.ConvertHtmlToXaml(strHtml, true));
                    if (stringReader == null)
                        return null;
                    xmlReader = XmlReader.Create(stringReader);
                    if (xmlReader == null)
                        return null;
                    FlowDocument obj = (FlowDocument)XamlReader.Load(xmlReader);
                    foreach (Block b in obj.Blocks)
                    {
                        if (b is BlockUIContainer || b is Table)
                        {
                            continue;
                        }

                        foreach (Inline o in ((Paragraph)b).Inlines)
                        {
                            if (o is Run)
                                strContent += ((Run)o).Text;
                        }
                    }
                }
                catch
                {
                    if (xmlReader != null)
                        xmlReader.Close();

                    if (stringReader != null)
                        stringReader.Close();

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
