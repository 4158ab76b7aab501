/*
 * Chooses an address-book tree icon. The converter parameter selects a fixed tier icon, or an
 * organisation or group-creation icon from the bound URI string; otherwise the bound node text
 * picks a group, frequent-contacts or default icon by matching localized resource strings.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace onlineClass.Converter
{
    public class RSAddressListStringToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if ((string)parameter == "Tier")
            {
                return new BitmapImage(new Uri ("pack://application:,,,/Image/Res/ImgTier.png"));
            }

            if ((string)parameter == "Org")
            {
                // Null falls back to the built-in organisation icon; otherwise the value must be
                // an absolute URI string.
                if (value == null)
                {
                    return new BitmapImage(new Uri("pack://application:,,,/Image/Res/ImgOrgan.png"));
                }
                else
                {
                    return new BitmapImage(new Uri(value as String));
                }
            }

            if ((string)parameter == "CreateGroup")
            {
                // Unlike 'Org', a missing URI gives no image.
                if (value == null)
                {
                    return null;
                }
                else
                {
                    return new BitmapImage(new Uri(value as String));
                }
            }

            string _text = (string)value;
            if (!string.IsNullOrEmpty(_text))
            {
                //群组
                if (_text.Contains(Application.Current.FindResource("AddresslistGroup").ToString()))
                {
                    return new BitmapImage(new Uri("pack://application:,,,/Image/Res/ImgGroup.png"));
                }
                //最近联系
                else if (_text.Contains(Application.Current.FindResource("AddresslistFrequentContacts").ToString()))
                {

                    return new BitmapImage(new Uri("pack://application:,,,/Image/Res/ImgFrequentContacts.png"));
                }
                //其它
                else
                {
                    return new BitmapImage(new Uri("pack://application:,,,/Image/Res/ImgTreeDefault.png"));
                }
            }



            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
