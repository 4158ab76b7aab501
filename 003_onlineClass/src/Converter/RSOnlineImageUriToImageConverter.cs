/*
 * Turns a bound image address string into an image for display. Strings that RSShellFun.IsRealUrl
 * accepts are fetched through RSShellFun.GetImageFromResponse and decoded from memory, and other
 * strings are used directly as a URI. Non-string values, null, and exceptions thrown during
 * loading produce the blank placeholder image.
 */
using System;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.IO;

namespace onlineClass.Converter
{
    class RSOnlineImageUriToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                try
                {
                    if (value.GetType() == typeof(string))
                    {
                        string imageURIString = value as string;
                        // The downloaded bytes are wrapped in a MemoryStream, so the image is
                        // decoded from memory rather than loaded from the address.
                        if (RSShellFun.IsRealUrl(imageURIString))
                        {
                            MemoryStream ms = new MemoryStream(RSShellFun.GetImageFromResponse(imageURIString, null));
                            BitmapImage image = new BitmapImage();//创建bitmap图片
                            image.BeginInit();//开始
                            // OnLoad makes EndInit read the whole stream at once, which is what
                            // lets the stream be closed and disposed right afterwards.
                            image.CacheOption = BitmapCacheOption.OnLoad;//设置为立即下载图片
                            image.StreamSource = ms;
                            image.EndInit();//结束
                            // Freezing makes the image read-only and usable from threads other
                            // than the one that created it.
                            image.Freeze();//冻结图片
                            ms.Close();
                            ms.Dispose();
                            GC.Collect();
                            return image;
                        }
                        else
                        {
                            // A string that fails the URL check goes to Uri as is; a relative or
                            // malformed path throws UriFormatException and ends in the catch
                            // below.
                            return new BitmapImage(new Uri(imageURIString));
                        }
                    }
                    else
                    {
                        return new BitmapImage(new Uri("pack://application:,,,/Image/Res/ImgNull.png"));
                    }
                }
                catch (Exception)
                {
                    return new BitmapImage(new Uri("pack://application:,,,/Image/Res/ImgNull.png"));
                }
            }
            else
            {
                //默认空
                return new BitmapImage(new Uri("pack://application:,,,/Image/Res/ImgNull.png"));
            }
        }


        public object ConvertBack(object value, Type targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
