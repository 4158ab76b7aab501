/*
 * Captures camera frames through one of two backends: an OpenCV VideoCapture polled on a
 * background thread, or an AForge DirectShow device that raises NewFrame events. In both paths,
 * frames can go through CRSCVAppearance.face2 when the face flag is set, are converted to a
 * BitmapImage, and are assigned to a WPF Image on the UI dispatcher. bRunCapture is the shared
 * switch: each InitCamera overload sets it, and CloseCamera clears it, which ends the polling loop
 * and makes frame events return early. The target Image and the face flag can be swapped while
 * capture runs. A separate path copies raw 24-bit pixels into a WriteableBitmap on the UI thread.
 */
using AForge.Video;
using AForge.Video.DirectShow;
using OpenCvSharp;
using OpenCvSharp.Extensions;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;

namespace MivaTro
{
    public class RSCVCameraModel : MivaTro.Model.NotificationBase
    {
        /// <summary>
        /// The property setter raises a change notification, but TD_UpdateWritableBitmap assigns
        /// this field directly, so creating the bitmap there raises none.
        /// </summary>
        WriteableBitmap writableBitmap;
        public WriteableBitmap WritableBitmap
        {
            get
            {
                return writableBitmap;
            }
            set
            {
                writableBitmap = value;
                this.RaisePropertyChanged("WritableBitmap");
            }
        }      
        public VideoCapture VideoCapture_OS;
        public VideoCaptureDevice vSource = null;
        public bool m_bFace = false;
        public int m_iCameraIndex;
        public Image imageSoure { get; set; }

        public bool bRunCapture;
        /// <summary>
        /// Opens the OpenCV camera only when none is open yet, so offsetWH is set only on that
        /// first open, to width over height (1280x720 gives about 1.78). A new polling thread is
        /// started on every call.
        /// </summary>
        public void InitCamera(int iCameraIndex, ref double offsetWH, System.Windows.Size size, Image img, bool bface = false)
        {
            m_iCameraIndex = iCameraIndex;
            imageSoure = img;
            m_bFace = bface;

            if (VideoCapture_OS == null)
            {
                VideoCapture_OS = VideoCapture.FromCamera(m_iCameraIndex, VideoCaptureAPIs.ANY);
                ShowSizeChange(size.Width, size.Height);
                offsetWH = size.Width / size.Height;
            }
            bRunCapture = true;
            Thread VideoShow_Thread = new Thread(new ThreadStart(CameraShowThread)) { IsBackground = true };
            VideoShow_Thread.Start();

        }

        /// <summary>
        /// The string selects a DirectShow device, and listVideoResolutionIndex picks one entry of
        /// its VideoCapabilities. The image first shows WritableBitmap, which may still be null,
        /// until frames replace it.
        /// </summary>
        public void InitCamera(string iCameraIndex, ref double offsetWH, System.Windows.Size size,int  listVideoResolutionIndex, Image img, bool bface = false)
        {

            imageSoure = img;
            m_bFace = bface;
            imageSoure.Source = WritableBitmap;

            if (vSource == null)
            {

                vSource = new VideoCaptureDevice(iCameraIndex);

                vSource.VideoResolution = vSource.VideoCapabilities[listVideoResolutionIndex];

                vSource.NewFrame += myCaptureDevice_Frame;
                vSource.Start();

            }

            bRunCapture = true;

        }

        /// <summary>
        /// Runs on the AForge capture thread for each frame. The frame is cloned so that the copy
        /// can be used and disposed independently of the event.
        /// </summary>
        private void myCaptureDevice_Frame(object sender, NewFrameEventArgs eventArgs)
        {
            if (!bRunCapture)
            {
                return;
            }
            System.Drawing.Bitmap bmp = (System.Drawing.Bitmap)eventArgs.Frame.Clone();
            if (bmp == null)
            {
                return;
            }
            OpenCvSharp.Mat Mat_I = bmp.ToMat();
            bmp.Dispose();
            if (m_bFace)
            {
                OpenCvSharp.Mat matFace = CRSCVAppearance.face2(Mat_I);
                // face2 may return the input Mat itself or a new one, so the input is disposed
                // only when it differs, which avoids disposing the result twice.
                if (!ReferenceEquals(matFace, Mat_I))
                    Mat_I.Dispose();
                Mat_I = matFace;
            }
            bmp = Mat_I.ToBitmap();
            Mat_I.Dispose();

            BitmapImage bmpResource = CRSCVAppearance.BitmapToBitmapImage(bmp);
            bmp.Dispose();
            Win32Api.OutputDebugString("cv:VideoCapture CRSCVAppearance.BitmapToBitmapImage(bmp)");
            // Any exception from the UI dispatch is caught and dropped, so the device keeps
            // delivering frames.
            try
            {
                if (bmpResource != null)
                {
                    // Invoke blocks this capture thread until the UI thread has checked visibility
                    // and set the source.
                    App.Current.Dispatcher.Invoke(delegate
                    {
                        if (imageSoure.IsVisible)
                            imageSoure.Source = bmpResource;
                    });
                }
            }
            catch
            {
            }
        }

        private void GetImage(System.Drawing.Bitmap bp)
        {
            bool isErrOK = false;
            string strErr = string.Empty;
            // ConvertBitmap returns null when locking fails, and TD_UpdateWritableBitmap then
            // skips the pixel copy.
            byte[] byt = ConvertBitmap(bp, ref isErrOK);
            TD_UpdateWritableBitmap(byt, bp.Width, bp.Height);
        }

        public byte[] ConvertBitmap(System.Drawing.Bitmap BpSource, ref bool Is_Error)
        {
            try
            {
                int iWidth = BpSource.Width;
                int iHeight = BpSource.Height;
                System.Drawing.Rectangle bRectangle = new System.Drawing.Rectangle(0, 0, iWidth, iHeight);
                var PixelFormat2 = BpSource.PixelFormat;
                // Requesting Format24bppRgb makes GDI+ convert any source format to 3 bytes per
                // pixel. Each row is padded to a multiple of 4 bytes, so a width of 641 gives 1923
                // bytes of pixels and a stride of 1924.
                var Bitmap2Lock = BpSource.LockBits(bRectangle, System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                IntPtr Bitmap2Ptr = Bitmap2Lock.Scan0;
                int TotolBytes2 = Math.Abs(Bitmap2Lock.Stride) * iHeight;
                byte[] arrayRGB2 = new byte[TotolBytes2];
                Marshal.Copy(Bitmap2Ptr, arrayRGB2, 0, TotolBytes2);
                BpSource.UnlockBits(Bitmap2Lock);

                // True here marks success; the catch branch sets false.
                Is_Error = true;
                return arrayRGB2;
            }
            catch (Exception Err)
            {
                byte[] arrayRGB2 = null;
                Is_Error = false;
            }
            return null;
        }

        /// <summary>
        /// Maps three GDI+ pixel formats to their WPF equivalents; any other format yields a
        /// default-constructed PixelFormat.
        /// </summary>
        private static System.Windows.Media.PixelFormat ConvertPixelFormat(System.Drawing.Imaging.PixelFormat sourceFormat)
        {
            switch (sourceFormat)
            {
                case System.Drawing.Imaging.PixelFormat.Format24bppRgb:
                    return System.Windows.Media.PixelFormats.Bgr24;

                case System.Drawing.Imaging.PixelFormat.Format32bppArgb:
                    return System.Windows.Media.PixelFormats.Bgra32;

                case System.Drawing.Imaging.PixelFormat.Format32bppRgb:
                    return System.Windows.Media.PixelFormats.Bgr32;
            }

            return new System.Windows.Media.PixelFormat();
        }
        private void TD_UpdateWritableBitmap(byte[] byt, int Width, int Height)
        {
            Action DoAction = () =>
            {
                try
                {
                    if (writableBitmap == null)
                    {
                        // Created once, at the size of the first frame, as Bgr24 to match the
                        // 24-bit bytes from ConvertBitmap.
                        writableBitmap = new System.Windows.Media.Imaging.WriteableBitmap(Width, Height, 96, 96, PixelFormats.Bgr24, System.Windows.Media.Imaging.BitmapPalettes.Gray256);
                    }
                    // Locking happens before the null check so that the finally block's Unlock
                    // always has a matching Lock.
                    writableBitmap.Lock();
                    if (byt == null)
                    {
                        return;
                    }

                    Marshal.Copy(byt, 0, writableBitmap.BackBuffer, byt.Length);

                    writableBitmap.AddDirtyRect(new Int32Rect(0, 0, Width, Height));
                }
                finally
                {
                    writableBitmap.Unlock();
                }
            };
            // The WriteableBitmap belongs to the UI thread, so locking it and copying into it must
            // run through the dispatcher.
            App.Current.Dispatcher.Invoke(() => {
                DoAction();
            });
        }

        /// <summary>
        /// SignalToStop does not wait for the device to stop. Clearing vSource lets the next string
        /// InitCamera create a new device, and clearing VideoCapture_OS lets the int overload
        /// reopen the camera.
        /// </summary>
        public void CloseCamera()
        {
            bRunCapture = false;
            if (vSource != null)
            {
                if (vSource.IsRunning)
                {
                    vSource.SignalToStop();
                }
                vSource = null;
            }
            if (VideoCapture_OS != null)
            {
                VideoCapture_OS.Release();
                VideoCapture_OS = null;
            }
        }

        /// <summary>
        /// Reuses one Mat for every read. Frames that are empty after the face step are skipped
        /// with a 1 ms pause, and exceptions are logged so the loop keeps running until bRunCapture
        /// is false.
        /// </summary>
        private void CameraShowThread()
        {
            Mat mat = new Mat();
            Mat Mat_I = new Mat();
            while (bRunCapture)
            {
                try
                {
                    if (VideoCapture_OS.Read(mat))
                    {
                        if (m_bFace)
                            Mat_I = CRSCVAppearance.face2(mat);
                        else
                            Mat_I = mat;
                        // A frame with zero elements, for example when face2 returns an empty Mat,
                        // is not converted.
                        if (Mat_I.Total() <= 0)
                        {
                            if (!ReferenceEquals(Mat_I, mat))
                                Mat_I.Dispose();
                            Win32Api.OutputDebugString("Mat is empty!");
                            Thread.Sleep(1);
                            continue;
                        }
                        System.Drawing.Bitmap bmp = Mat_I.ToBitmap();
                        if (!ReferenceEquals(Mat_I, mat))
                            Mat_I.Dispose();
                        BitmapImage bmpResource = CRSCVAppearance.BitmapToBitmapImage(bmp);
                        bmp.Dispose();
                        App.Current.Dispatcher.Invoke(delegate
                        {
                            imageSoure.Source = bmpResource;
                        });
                    }
                }
                catch (Exception err)
                {
                    Win32Api.OutputDebugString(err.Source);
                    Win32Api.OutputDebugString(err.Message);
                }
            }
            // Both Mats are released only after the loop exits; without the face step, Mat_I is
            // the same object as mat.
            mat.Release();
            Mat_I.Release();
        }

        /// <summary>
        /// Sets the requested capture size; the camera driver may settle on a different size that
        /// it supports.
        /// </summary>
        public void ShowSizeChange(double w, double h)
        {
            if (VideoCapture_OS != null)
            {
                VideoCapture_OS.Set(VideoCaptureProperties.FrameWidth, w);
                VideoCapture_OS.Set(VideoCaptureProperties.FrameHeight, h);
            }
        }

        public void ShowObjectChange(Image img)
        {
            imageSoure = img;
        }

        /// <summary>
        /// Takes effect on the next frame in either backend, because both read m_bFace per frame.
        /// </summary>
        public void ShowAppearanceChange(bool bFace)
        {
            m_bFace = bFace;
        }

    }

}
