/*
 * Holds the name, title, image path, URL and open type of one tab item, and turns its image path
 * into a WPF ImageSource for the tab's title icon. An empty or null path gives the packaged
 * placeholder image. Any other path is fetched through RSImageExtensions.GetImageFromNet and
 * converted by way of a GDI bitmap handle.
 */
using System;
using System.Windows.Media;

namespace onlineClass.MainView
{
    public class RSTabItemInfo
    {
        public string strObjName
        {
            get;
            set;
        }

        public string strShowTitle
        {
            get;
            set;
        }

        public string strImgPath
        {
            get;
            set;
        }

        public string strUrl
        {
            get;
            set;
        }

        public int openType
        {
            get;
            set;
        }

        public ImageSource GetImgTitle()
        {
            try
            {
                if(string.IsNullOrEmpty(strImgPath))
                {
                    return new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Image/MainView/ImgNull.png"));
                }
                System.Drawing.Image Image = RSImageExtensions.GetImageFromNet(strImgPath, null, null);
                if (Image != null)
                {
                    using (Image)
                    using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(Image))
                    {
                        // GetHbitmap allocates a GDI bitmap that WPF does not release, so the
                        // finally block deletes it after the BitmapSource is built, even when the
                        // conversion throws.
                        IntPtr hBitmap = bitmap.GetHbitmap();
                        try
                        {
                            return System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero,
                            System.Windows.Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
                        }
                        finally
                        {
                            Win32Api.DeleteObject(hBitmap);
                        }
                    }
                }
                // A failed fetch, or any exception while loading, returns null rather than the
                // placeholder, so callers must cope with a missing icon.
                return null;
            }
            catch
            {
                return null;
            }
        }
    }
}
