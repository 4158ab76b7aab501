/*
 * Keeps the whiteboard's pages and an undo history of strokes. DrawPage holds one page's strokes,
 * background data and preview image. PageList owns the ordered pages and tracks the current page
 * both by reference and by index, and each method keeps these two in step. RetractList stores
 * cloned stroke snapshots, at most 30, with an index marking the one on screen, and undo or redo
 * copies a snapshot back into a live collection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Ink;
using SimpleFenveVio.Common;

namespace SimpleFenveVio.DrawOperate
{
    public class DrawPage
    {
        /// <summary>
        /// Background state is kept twice, here and in the page fields below, and CopyFromOtherPage
        /// copies both sets.
        /// </summary>
        public BackGroupData FoCurBackGroupData = new BackGroupData();

        public Color FiBackColor;

        public int FiBackImgLeft;
        public int FiBackImgTop;
        public int FiBackImgWidth;
        public int FiBackImgHeight;
        public string FsBackImgPath;//背景图片

        public StrokeCollection FoGraphicList = new StrokeCollection();

        public System.Windows.Controls.Image FoPageImage;

      

        public string FsPagePreviewFile;
        /// <summary>
        /// Each new page gets a unique file name made from a GUID in "N" format (32 hex digits, no
        /// hyphens) followed by .jpg.
        /// </summary>
        public string FsSaveBackGroupImg= System.Guid.NewGuid().ToString("N") + ".jpg";
        public DrawPage(Color iFiDrawBackColor, Color iFiSelectBackColor)
        {
            FoCurBackGroupData.SetBackGroupColor(iFiDrawBackColor, iFiSelectBackColor);
        }
        public void SetBackImage(string sPath)
        {
            FsBackImgPath = sPath;
        }
        /// <summary>
        /// Reads the file at FsBackImgPath on every call, draws it into the device context at the
        /// stored position and size, then disposes the Graphics and the bitmap. FsBackImgPath must
        /// name a readable image.
        /// </summary>
        public void  DrawBackImage(IntPtr hdc)
        {
            Graphics g = Graphics.FromHdc(hdc);

            Image oImg = new Bitmap(FsBackImgPath);

            g.DrawImage(oImg, FiBackImgLeft, FiBackImgTop, FiBackImgWidth, FiBackImgHeight);
            g.Dispose();
            oImg.Dispose();
        }

        /// <summary>
        /// Copies values from the given page into this one. The strokes are cloned, so later edits
        /// on either page do not affect the other. Loaded bitmaps, FoTemplateRect, the preview
        /// image and the file names are not copied.
        /// </summary>
        public void CopyFromOtherPage(DrawPage oDesPage)
        {
            FiBackColor = oDesPage.FiBackColor;
            FiBackImgHeight = oDesPage.FiBackImgHeight ;
            FiBackImgWidth = oDesPage.FiBackImgWidth ;
            FiBackImgLeft = oDesPage.FiBackImgLeft;
            FiBackImgTop = oDesPage.FiBackImgTop;
            FsBackImgPath = oDesPage.FsBackImgPath;
            FoGraphicList = oDesPage.FoGraphicList.Clone();

            FoCurBackGroupData.FiBackImgWidth = oDesPage.FoCurBackGroupData.FiBackImgWidth;
            FoCurBackGroupData.FiBackColor = oDesPage.FoCurBackGroupData.FiBackColor;
            FoCurBackGroupData.FiBackGroupType = oDesPage.FoCurBackGroupData.FiBackGroupType;
            FoCurBackGroupData.FiBackGroupZoom = oDesPage.FoCurBackGroupData.FiBackGroupZoom;
            FoCurBackGroupData.FiBackImgHeight = oDesPage.FoCurBackGroupData.FiBackImgHeight;
            FoCurBackGroupData.FiBackImgLeft = oDesPage.FoCurBackGroupData.FiBackImgLeft;
            FoCurBackGroupData.FiBackImgTop = oDesPage.FoCurBackGroupData.FiBackImgTop;
            FoCurBackGroupData.FiDrawBackColor = oDesPage.FoCurBackGroupData.FiDrawBackColor;
            FoCurBackGroupData.FiSelectBackColor = oDesPage.FoCurBackGroupData.FiSelectBackColor;
            FoCurBackGroupData.FiTemplateZoom = oDesPage.FoCurBackGroupData.FiTemplateZoom;
            FoCurBackGroupData.FsBackGoupPicPath = oDesPage.FoCurBackGroupData.FsBackGoupPicPath;
            FoCurBackGroupData.FsBackgroupTemplePath = oDesPage.FoCurBackGroupData.FsBackgroupTemplePath ;
        }
    }
    public class PageList
    {
        public DrawPage FoCurPage;
        public int FiCurPageIndex;

        public List<DrawPage> FoPageList = new List<DrawPage>();

        /// <summary>
        /// With bCreateNew false, the list starts empty, FoCurPage stays null and the page built
        /// below is discarded.
        /// </summary>
        public PageList(bool bCreateNew = true)
        {
            // The first page is white on both colours, while pages from AddPage are dark grey (64,
            // 64, 64).
            DrawPage oPage = new DrawPage(Color.FromArgb( 255, 255, 255, 255),Color.FromArgb( 255, 255, 255, 255));

            if (bCreateNew)
            {
                FoPageList.Add(oPage);
                FoCurPage = oPage;
                FiCurPageIndex = 0;
            }
        }

        /// <summary>
        /// Loads each page's preview file into its image control, forcing a full garbage collection
        /// before each one. Every page must already have FoPageImage set.
        /// </summary>
        public void ShowPreveiwSetImage()
        {
            foreach (var oPage in FoPageList)
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
                oPage.FoPageImage.Source = CommonFunction.GetImage(oPage.FsPagePreviewFile);          
            }
        }
        public void HidePreveiwSetImage()
        {
            foreach (var oPage in FoPageList)
            {
                oPage.FoPageImage.Source = null;
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
            }
        }

        #region 页管理

        /// <summary>
        /// New pages always go at the end and become current.
        /// </summary>
        public void AddPage()
        {
            DrawPage oPage = new DrawPage(Color.FromArgb(255, 64, 64, 64), Color.FromArgb(255, 64, 64, 64));
            FoPageList.Add(oPage);
            FoCurPage = oPage;
            FiCurPageIndex = FoPageList.Count-1;
        }

        /// <summary>
        /// Returns true when the list becomes empty, and FoCurPage then still refers to the removed
        /// page. Otherwise the page that moved into the deleted slot becomes current, or the new
        /// last page if the last one was deleted. For example, with pages A, B and C, deleting C
        /// makes B current at index 1, and deleting A makes B current at index 0.
        /// </summary>
        public bool DelCurPage()
        {
            var curIndex=FoPageList.IndexOf(FoCurPage);

            FoPageList.Remove(FoCurPage);
            FoCurPage.FoGraphicList.Clear();

            if (FoPageList.Count  == 0)
                return true;
            
            if (curIndex == FoPageList.Count )
            {
                FoCurPage = FoPageList[FoPageList.Count - 1];
                FiCurPageIndex = FoPageList.Count - 1;
            }
            else
            {
                FoCurPage = FoPageList[curIndex];
                FiCurPageIndex = curIndex;
            }
            return false;
        }
        /// <summary>
        /// A null list removes every page, and any other list removes only the pages it contains.
        /// Neither branch updates FoCurPage or FiCurPageIndex.
        /// </summary>
        public void DelAllPage(List<DrawPage> oSelectPageList)
        {
            if (oSelectPageList == null)
            {
                foreach (var p in FoPageList)
                {
                    p.FoGraphicList.Clear();
                  
                }
                FoPageList.Clear();
            }
            else
            {
                foreach (var p in oSelectPageList)
                {
                    p.FoGraphicList.Clear();
                    FoPageList.Remove(p);
                   
                }
            }
        }
        #endregion
    }





    public class RetractList
    {
        /// <summary>
        /// Also 0 when the history is empty, so index 0 alone does not mean a snapshot exists.
        /// </summary>
        public int FiRetractIndex;//撤销链表中记录当前撤销操作点
        public List<StrokeCollection> FoUnDoList = new List<StrokeCollection>();//保存撤销的输入笔迹链表

        public RetractList()
        {
            
        }
        /// <summary>
        /// First drops every snapshot after the current index, which discards any redo steps. It
        /// then drops the oldest snapshot when 30 are held, appends a clone of the strokes, and
        /// points the index at it. For example, with five snapshots and the index at 2 after two
        /// undos, snapshots 3 and 4 are removed and the new one becomes index 3.
        /// </summary>
        public void AddGraphicList(StrokeCollection oCurMyGraphicsList)
        {
            for (var i = FoUnDoList.Count - 1; i > FiRetractIndex;i--)
            {
                FoUnDoList[i].Clear();
                FoUnDoList.RemoveAt(i);
            }

            // Caps the history at 30 snapshots by discarding the oldest.
            if (FoUnDoList.Count >= 30)
            {
                FoUnDoList[0].Clear();
                FoUnDoList.RemoveAt(0);
            }

            StrokeCollection cloneList = new StrokeCollection();

            foreach (var oGraph in oCurMyGraphicsList)
            {
                Stroke oCloneGraph = oGraph.Clone();

                if (oCloneGraph != null)
                    cloneList.Add(oCloneGraph);
            }

           FoUnDoList.Add(cloneList);
           FiRetractIndex = FoUnDoList.Count - 1;
        }

        public void ClearAll()
        {
            foreach (var oGraphicList in FoUnDoList)
            {
                oGraphicList.Clear();
            }
            FoUnDoList.Clear();
            FiRetractIndex = 0;
        }
        /// <summary>
        /// Undo. Does nothing at index 0. Otherwise it empties the target and fills it with clones
        /// of the previous snapshot, so later drawing on the target cannot change the stored
        /// history.
        /// </summary>
        public void GetFront(StrokeCollection oDesList)
        {
            if (FiRetractIndex == 0)
                return;

            for (var i = oDesList.Count - 1; i >= 0; i--)
            {
                var removeItem = oDesList[i];
                oDesList.Remove(removeItem);
            }

            var oCurMyGraphicsList=FoUnDoList[FiRetractIndex - 1];
            FiRetractIndex--;

            foreach (var oGraph in oCurMyGraphicsList)
            {
                oDesList.Add(oGraph.Clone());
            }

        }
        /// <summary>
        /// Redo. Returns when the index is already on the last snapshot. Otherwise it moves the
        /// index forward one and replaces the target's strokes with clones of that snapshot.
        /// </summary>
        public void GetNext(StrokeCollection oDesList)
        {
            if (FoUnDoList.Count <= FiRetractIndex + 1)
                return ;

            for (var i = oDesList.Count - 1; i >= 0; --i)
            {
                var removeItem = oDesList[i];
                oDesList.Remove(removeItem);
            }

            var oCurMyGraphicsList = FoUnDoList[FiRetractIndex + 1];

            FiRetractIndex++;

            foreach (var oGraph in oCurMyGraphicsList)
            {
                oDesList.Add(oGraph.Clone());
            }
        }
    }
}
