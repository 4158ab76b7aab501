/*
 * Turns a skin image path of RSThemesImagePath (such as MainView\ImgMin_N.png) into the image in the
 * current skin folder, through RSShellFun.GetModularImgPath.
 */
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace onlineClass.Converter
{
    public class RSModularImgPathConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return new BitmapImage(new Uri(RSShellFun.GetModularImgPath((string)value)));
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
