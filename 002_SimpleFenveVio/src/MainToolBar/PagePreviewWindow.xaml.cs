/*
 * The page manager: one thumbnail button per page, in page order, plus buttons to add a page,
 * delete the current one or delete them all. The tool bar owns the page logic: a click goes back
 * through FoPageClickEvent (which switches the board to that page), add through
 * FoDrawBoardToolBarAddPage and delete through FoPageDelEvent (null sender for the current page, the
 * item list for several).
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SimpleFenveVio.DrawOperate;

namespace SimpleFenveVio.MainToolBar
{
    /// <summary>
    /// PagePreviewWindow.xaml 的交互逻辑
    /// </summary>
    public partial class PagePreviewWindow : Window
    {
        public class PagePreviewItem
        {
            public DrawPage FoCurPage;
            public Image FoPreviewImage;
        }

        public RoutedEventHandler FoPageClickEvent;
        public RoutedEventHandler FoDrawBoardToolBarAddPage;
        public RoutedEventHandler FoPageDelEvent;
        /// <summary>
        /// Page that the next AddNewPage shows.
        /// </summary>
        public DrawPage FoCurPage;
        public PagePreviewItem FoCurPageItem;
        public List<PagePreviewItem> FoPageItemList = new List<PagePreviewItem>();

        public PagePreviewWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adds a thumbnail for FoCurPage at the end, makes it current and returns its index.
        /// </summary>
        public int AddNewPage()
        {
            PagePreviewItem oItem = new PagePreviewItem();
            oItem.FoCurPage = FoCurPage;
            oItem.FoPreviewImage = new Image();
            oItem.FoPreviewImage.Stretch = Stretch.Uniform;
            FoCurPage.FoPageImage = oItem.FoPreviewImage;
            Button oButton = new Button();
            oButton.Width = 120;
            oButton.Content = oItem.FoPreviewImage;
            oButton.Click += (s, e) => PageClickEventHandler(oItem, e);
            panelPages.Children.Add(oButton);
            FoPageItemList.Add(oItem);
            SetCurItem(oItem);
            return FoPageItemList.Count - 1;
        }

        public int PrePage()
        {
            int i = FoPageItemList.IndexOf(FoCurPageItem);
            if (i > 0)
            {
                PageClickEventHandler(FoPageItemList[i - 1], null);
            }
            return FoPageItemList.IndexOf(FoCurPageItem);
        }

        public int NextPage()
        {
            int i = FoPageItemList.IndexOf(FoCurPageItem);
            if (i < FoPageItemList.Count - 1)
            {
                PageClickEventHandler(FoPageItemList[i + 1], null);
            }
            return FoPageItemList.IndexOf(FoCurPageItem);
        }

        /// <summary>
        /// Removes the current thumbnail and opens the one that took its place (or the new last
        /// one); with none left the tool bar adds a new page.
        /// </summary>
        public void DelPage()
        {
            int i = FoPageItemList.IndexOf(FoCurPageItem);
            RemoveItem(FoCurPageItem);
            FoCurPageItem = null;
            if (FoPageItemList.Count == 0)
            {
                return;
            }
            PageClickEventHandler(FoPageItemList[System.Math.Min(i, FoPageItemList.Count - 1)], null);
        }

        /// <summary>
        /// Removes the given thumbnails; if the current one went, the first left becomes current.
        /// </summary>
        public void DelAllPage(List<PagePreviewItem> oItemList)
        {
            foreach (var oItem in oItemList)
            {
                RemoveItem(oItem);
            }
            if (FoPageItemList.IndexOf(FoCurPageItem) == -1)
            {
                FoCurPageItem = FoPageItemList.Count > 0 ? FoPageItemList[0] : null;
            }
        }

        public void PageClickEventHandler(object item, RoutedEventArgs e)
        {
            SetCurItem((PagePreviewItem)item);
            FoPageClickEvent(item, e);
        }

        private void SetCurItem(PagePreviewItem oItem)
        {
            foreach (var oTemp in FoPageItemList)
            {
                ((Button)oTemp.FoPreviewImage.Parent).BorderBrush = oTemp == oItem ? Brushes.Red : Brushes.Gray;
            }
            FoCurPageItem = oItem;
        }

        private void RemoveItem(PagePreviewItem oItem)
        {
            panelPages.Children.Remove((Button)oItem.FoPreviewImage.Parent);
            FoPageItemList.Remove(oItem);
        }

        private void btnAddPage_Click(object sender, RoutedEventArgs e)
        {
            FoDrawBoardToolBarAddPage(sender, e);
        }

        private void btnDelPage_Click(object sender, RoutedEventArgs e)
        {
            FoPageDelEvent(null, e);
        }

        private void btnDelAllPage_Click(object sender, RoutedEventArgs e)
        {
            FoPageDelEvent(new List<PagePreviewItem>(FoPageItemList), e);
        }
    }
}
