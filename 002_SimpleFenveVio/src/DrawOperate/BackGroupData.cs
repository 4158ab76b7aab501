/*
 * Holds a page's background choice and the geometry for drawing it: type 1 is a plain colour, type
 * 2 a picture scaled to fit inside the canvas and centred, and type 3 a template tiled into a
 * centred rectangle. Choosing the same picture or template path a second time acts as a toggle
 * that returns to plain colour and disposes the loaded bitmap. Bitmaps are read from the given
 * file path with System.Drawing.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows;
using WinImgController = System.Windows.Controls.Image;
using ControlImage=System.Drawing.Image;
using System.Windows.Controls;
using SimpleFenveVio.Common;

namespace SimpleFenveVio.DrawOperate
{
    public class BackGroupData
    {
        public int FiBackGroupType = 1; //0表示没有，1表示用纯颜色表示，2表示用图片作背景，3表示用模板作背景
        public Color FiDrawBackColor;//用北京颜色填充时的底色
        public Color FiSelectBackColor;//用背景颜色填充中属性填充的颜色

        public Color FiBackColor;       //用背景颜色填充后的颜色
        public string FsBackGoupPicPath;
        public string FsBackgroupTemplePath;

        public int FiBackGroupZoom;

        public ControlImage FoBackImage; 
        public System.Drawing.RectangleF FoTemplateRect = new RectangleF(0, 0, 0, 0);
        public int FiBackImgLeft;
        public int FiBackImgTop;
        public int FiBackImgWidth;
        public int FiBackImgHeight;

        public ControlImage FoTemplageImage;
        public float FiTemplateZoom = 1;
        public void SetBackGroupImg( string sImgPath, int w, int h)
        {
            // Picking the picture that is already set switches back to colour mode, clears the
            // path and disposes the bitmap instead of reloading it.
            if (FsBackGoupPicPath == sImgPath)
            {
                FiBackGroupType = 1; 
                FsBackGoupPicPath = "";
                FoBackImage.Dispose();
                return;
            }
            FiBackGroupType = 2;
            FsBackGoupPicPath = sImgPath;

            ControlImage oldBackImage = FoBackImage;
            FoBackImage = new Bitmap(sImgPath);
            if (oldBackImage != null) oldBackImage.Dispose();
            
            // Uses the smaller of the two scale factors so the whole picture fits while keeping
            // its aspect ratio. For example, a 1000x600 canvas and a 2000x1000 picture give 0.5
            // and 0.6, so 0.5 is used: 1000x500 at left 0, top 50.
            double hsize = (double)w / FoBackImage.Width;
            double vsize = (double)h / FoBackImage.Height;
            double rationsize = System.Math.Min(hsize, vsize);
            FiBackImgWidth = (int)(FoBackImage.Width * rationsize);
            FiBackImgHeight = (int)(FoBackImage.Height * rationsize);
            FiBackImgLeft = (w - FiBackImgWidth) / 2;
            FiBackImgTop = (h - FiBackImgHeight) / 2;
        }
         
        public void SetBackGroupTemplate(string sImgPath, int w, int h, float iZoom)
        {
            if (FsBackgroupTemplePath == sImgPath)
            {
                FiBackGroupType = 1; 
                FsBackgroupTemplePath = "";
                FoTemplageImage.Dispose();
                return;
            }
            FiBackGroupType = 3;

            ControlImage oldTemplateImage = FoTemplageImage;
            FoTemplageImage = new Bitmap(sImgPath);
            if (oldTemplateImage != null) oldTemplateImage.Dispose();

            // The path is stored only after the bitmap loads, so if the Bitmap constructor throws,
            // the previous template path stays.
            FsBackgroupTemplePath = sImgPath;
            FiTemplateZoom = iZoom;
            var dDefaultW = FoTemplageImage.Width * iZoom;//模板的大小
            var dDefaultH = FoTemplageImage.Height * iZoom;

            float tempTotalWidth = dDefaultW;
            float tempTotalHeight = dDefaultH;
            //添加区域
            while (tempTotalWidth + dDefaultW < w - 40)
            {
                tempTotalWidth = tempTotalWidth + dDefaultW;//添加横向宽度
            }

            while (tempTotalHeight + dDefaultH < h - 80)
            {
                tempTotalHeight = tempTotalHeight + dDefaultH;//添加纵享宽度 
            }
            FoTemplateRect.Width = tempTotalWidth + 1;
            FoTemplateRect.Height = tempTotalHeight + 1;
            FoTemplateRect.X = (w - FoTemplateRect.Width) / 2;
            FoTemplateRect.Y = (h - FoTemplateRect.Height) / 2;
        }

        /// <summary>
        /// Recomputes the tiled rectangle for a new canvas size or zoom without reloading the file.
        /// FoTemplageImage must already have been loaded by SetBackGroupTemplate.
        /// </summary>
        public void SetTemplateRect(int w, int h,  float iZoom)
        {
            FiTemplateZoom = iZoom;

            var dDefaultW = FoTemplageImage.Width * iZoom;//模板的大小
            var dDefaultH = FoTemplageImage.Height * iZoom;

            float tempTotalWidth = dDefaultW;
            float tempTotalHeight = dDefaultH;
            //添加区域
            while (tempTotalWidth + dDefaultW < w - 40)
            {
                tempTotalWidth = tempTotalWidth + dDefaultW;//添加横向宽度
            }

            while (tempTotalHeight + dDefaultH < h - 80)
            {
                tempTotalHeight = tempTotalHeight + dDefaultH;//添加纵享宽度 
            }
            FoTemplateRect.Width = tempTotalWidth + 1;
            FoTemplateRect.Height = tempTotalHeight + 1;
            FoTemplateRect.X = (w - FoTemplateRect.Width) / 2;
            FoTemplateRect.Y = (h - FoTemplateRect.Height) / 2;
        }

        /// <summary>
        /// Sets both colours and resets the current fill colour to the draw colour. FiBackGroupType
        /// is left unchanged.
        /// </summary>
        public void SetBackGroupColor(Color iFiDrawBackColor, Color iFiSelectBackColor)
        {
            FiDrawBackColor=iFiDrawBackColor;
            FiSelectBackColor=iFiSelectBackColor;
            FiBackColor=FiDrawBackColor;
        }
  
    }
}
