using OpenCvSharp;
using System;
using System.Collections.Generic;
using System.IO;

namespace MivaTro
{
    public static class CRSCVAppearance
    {

        public static void whiteFace(ref Mat matSelfPhoto, double alpha, int beta)
        {
            for(int j = 0; j < matSelfPhoto.Height; j++)
            {
                for (int i = 0; i < matSelfPhoto.Width; i++)
                {
                    var vec3b = matSelfPhoto.Get<Vec3b>(j, i);
                    int blue = vec3b.Item0;
                    int green = vec3b.Item1;
                    int red = vec3b.Item2;
                    
                    blue = (int)(alpha * blue + beta);
                    green = (int)(alpha * green + beta);
                    red = (int)(alpha * red + beta);
                    if (blue < 0) { blue = 0; }
                    if (green < 0) { green = 0; }
                    if (red < 0) { red = 0; }
                    
                    if (blue > 255) { blue = 255; } 
                    if (green > 255) { green = 255; } 
                    if (red > 255) { red = 255; }
                    var res = new Vec3b
                    {
                        Item0 = (byte)blue,
                        Item1 = (byte)green,
                        Item2 = (byte)red
                    };

                    matSelfPhoto.Set<Vec3b>(j, i, res);
                }
            }
            
        }

        public static Mat face3(Mat image)
        {        
            //脸部磨皮
            HaarDetectionTypes flags = 0;
            string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\elmerio\\Config\\haarcascade_frontalface_default.xml";
            CascadeClassifier cascadeFace = new CascadeClassifier(path);
            var faces = cascadeFace.DetectMultiScale(
            image: image,
            scaleFactor: 1.3,
            minNeighbors: 5,
            flags: flags
            );
            for (int i = 0; i < faces.Length; i++)
            {
                Mat roi = new Mat(image, faces[i]);
                Mat mop = new Mat();
                int value1 = 6;
                int value2 = 2;

                int d = value1 * 5;

                double sigmaC = value1 * 12.5;

                double alpha = 0.1f;
                Mat matBilFilter = new Mat();
                Mat matSubtract = new Mat();
                Mat matAdd128 = new Mat();
                Mat matGaussian = new Mat();
                Mat matSrcMulti2Sub255 = new Mat();
                Mat matAddSrc = new Mat();
                //双边滤波
                OpenCvSharp.Cv2.BilateralFilter(roi, matBilFilter, d, sigmaC, sigmaC, OpenCvSharp.BorderTypes.Reflect101);
                //两个矩阵相减
                OpenCvSharp.Cv2.Subtract(matBilFilter, roi, matSubtract);
                //两个矩阵相加,都加128
                OpenCvSharp.Cv2.Add(matSubtract, new Scalar(128, 128, 128, 128), matAdd128);
                //GuassianBlur高斯模糊
                OpenCvSharp.Cv2.GaussianBlur(matAdd128, matGaussian, new Size(2 * value2 - 1, 2 * value2 - 1), 0, 0, BorderTypes.Reflect101);
                //矩阵乘2
                //矩阵减255
                matGaussian.ConvertTo(matSrcMulti2Sub255, matGaussian.Type(), 2, -255);

                //和原始图像相加
                OpenCvSharp.Cv2.Add(roi, matSrcMulti2Sub255, matAddSrc);
                //矩阵通过透明度进行相加
                OpenCvSharp.Cv2.AddWeighted(roi, alpha, matAddSrc, 1 - alpha, 0, mop);
                //矩阵加10使其变亮
                OpenCvSharp.Cv2.Add(mop, new Scalar(10, 10, 10), mop);

                Mat r = image.SubMat(new Rect(faces[i].X, faces[i].Y, faces[i].Width, faces[i].Height));
                mop.CopyTo(r);
            }
            return image;
        }

        public static Mat face2(Mat image)
        {
            Mat mropImage = new Mat();
            //脸部磨皮
            int value1 = 4;//双边滤波参数之一 
            int value2 = 2;//双边滤波参数之一 
            int d = value1 * 5;//x in [-value, value] 
            double sigmaC = value1 * 12.5;//双边滤波参数之一 
            double alpha = 0.1f;
            Mat matBilFilter = new Mat();
            Mat matSubtract = new Mat();
            Mat matAdd128 = new Mat();
            Mat matGaussian = new Mat();
            Mat matSrcMulti2Sub255 = new Mat();
            Mat matAddSrc = new Mat();
            //双边滤波
            OpenCvSharp.Cv2.BilateralFilter(image, matBilFilter, d, sigmaC, sigmaC, OpenCvSharp.BorderTypes.Reflect101);
            //两个矩阵相减
            OpenCvSharp.Cv2.Subtract(matBilFilter, image, matSubtract);
            //两个矩阵相加,都加128
            OpenCvSharp.Cv2.Add(matSubtract, new Scalar(128, 128, 128, 128), matAdd128);
            //GuassianBlur高斯模糊
            OpenCvSharp.Cv2.GaussianBlur(matAdd128, matGaussian, new Size(2 * value2 - 1, 2 * value2 - 1), 0, 0, BorderTypes.Reflect101);
            //矩阵乘2
            //矩阵减255
            matGaussian.ConvertTo(matSrcMulti2Sub255, matGaussian.Type(), 2, -255);

            //和原始图像相加
            OpenCvSharp.Cv2.Add(image, matSrcMulti2Sub255, matAddSrc);
            //矩阵通过透明度进行相加

            OpenCvSharp.Cv2.AddWeighted(image, alpha, matAddSrc, 1 - alpha, 0, mropImage);
            //矩阵加10使其变亮
            OpenCvSharp.Cv2.Add(mropImage, new Scalar(10, 10, 10), mropImage);
            return mropImage;
        }

        public static System.Windows.Media.Imaging.BitmapImage BitmapToBitmapImage(System.Drawing.Bitmap bitmap)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                bitmap.Save(ms, System.Drawing.Imaging.ImageFormat.Bmp);
                ms.Position = 0;
                var bitmapImage = new System.Windows.Media.Imaging.BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                bitmapImage.StreamSource = ms;
                bitmapImage.EndInit();
                bitmapImage.Freeze();
                return bitmapImage;
            }
        }

    }
}
