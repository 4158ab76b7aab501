/*
 * Renders a string as a QR code and returns it as a WPF ImageSource. The image passes through a
 * GDI bitmap handle that is freed once WPF has built its own copy.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Runtime.InteropServices;

namespace onlineClass
{
    /// <summary>
    /// RSShowQRView.xaml 的交互逻辑
    /// </summary>
    public partial class RSShowQRView : Window
    {
        public RSShowQRView()
        {
            InitializeComponent();
        }

        public ImageSource CreateQRCode(string content, int width, int height)
        {
            // Margin 0 leaves no quiet zone, and width and height are in pixels. UTF-8 with ECI
            // disabled encodes the text without an ECI header.
            ZXing.QrCode.QrCodeEncodingOptions options = new ZXing.QrCode.QrCodeEncodingOptions
            {
                DisableECI = true,
                CharacterSet = "UTF-8",
                Width = width,
                Height = height,
                Margin = 0
            };
            ZXing.BarcodeWriter writer = new ZXing.BarcodeWriter
            {
                Format = ZXing.BarcodeFormat.QR_CODE,
                Options = options
            };
            IntPtr hBitMap;
            using (var bitmap = writer.Write(content))
            {
                hBitMap = bitmap.GetHbitmap();
            }
            ImageSource imageSource = Imaging.CreateBitmapSourceFromHBitmap(hBitMap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            // GetHbitmap creates a GDI handle that the garbage collector does not free, so it is
            // released here after the BitmapSource is built.
            DeleteObject(hBitMap);
            return imageSource;
        }

        [DllImport("gdi32", EntryPoint = "DeleteObject")]
        private static extern int DeleteObject(IntPtr o);
    }
}
