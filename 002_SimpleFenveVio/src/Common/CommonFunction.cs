/*
 * Helpers shared by the board: image loading that leaves the file unlocked, stopping a helper
 * process by name, and the matrix and angle maths of the selection adorner.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SimpleFenveVio.Common
{
    public static class CommonFunction
    {
        public static BitmapSource GetImage(string sPath)
        {
            BitmapImage oImage = new BitmapImage();
            oImage.BeginInit();
            oImage.CacheOption = BitmapCacheOption.OnLoad;
            oImage.CreateOptions = BitmapCreateOptions.IgnoreImageCache;
            oImage.UriSource = new Uri(sPath);
            oImage.EndInit();
            return oImage;
        }

        //结束名字(大写)相同的进程
        public static void KillProcess(string sUpperName)
        {
            foreach (Process oProcess in Process.GetProcesses())
            {
                if (oProcess.ProcessName.ToUpper() == sUpperName)
                {
                    oProcess.Kill();
                }
            }
        }

        //把rectFrom映射到rectTo的矩阵
        public static Matrix MapRectToRect(Rect rectTo, Rect rectFrom)
        {
            Matrix m = new Matrix(1, 0, 0, 1, -rectFrom.X, -rectFrom.Y);
            m.Scale(rectTo.Width / rectFrom.Width, rectTo.Height / rectFrom.Height);
            m.Translate(rectTo.X, rectTo.Y);
            return m;
        }

        //从pFrom转到pTo绕pCenter的角度(度)
        public static double TwoPointGetAngle(Point pFrom, Point pTo, Point pCenter)
        {
            double dFrom = Math.Atan2(pFrom.Y - pCenter.Y, pFrom.X - pCenter.X);
            double dTo = Math.Atan2(pTo.Y - pCenter.Y, pTo.X - pCenter.X);
            return (dTo - dFrom) * 180 / Math.PI;
        }
    }
}
