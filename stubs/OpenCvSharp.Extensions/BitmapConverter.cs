/*
 * Stands in for the OpenCvSharp.Extensions assembly (its package is not served): the Bitmap/Mat
 * conversions the live window's camera code calls, for 24- and 32-bit pixels.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace OpenCvSharp.Extensions
{
    public static class BitmapConverter
    {
        public static Mat ToMat(this Bitmap src)
        {
            MatType type = src.PixelFormat == PixelFormat.Format24bppRgb ? MatType.CV_8UC3 : MatType.CV_8UC4;
            PixelFormat format = type == MatType.CV_8UC3 ? PixelFormat.Format24bppRgb : PixelFormat.Format32bppArgb;
            BitmapData data = src.LockBits(new Rectangle(0, 0, src.Width, src.Height), ImageLockMode.ReadOnly, format);
            try
            {
                return Mat.FromPixelData(src.Height, src.Width, type, data.Scan0, data.Stride).Clone();
            }
            finally
            {
                src.UnlockBits(data);
            }
        }

        public static Bitmap ToBitmap(this Mat src)
        {
            PixelFormat format = src.Channels() == 3 ? PixelFormat.Format24bppRgb : PixelFormat.Format32bppArgb;
            using (Bitmap view = new Bitmap(src.Width, src.Height, (int)src.Step(), format, src.Data))
            {
                return view.Clone(new Rectangle(0, 0, src.Width, src.Height), format);
            }
        }
    }
}
