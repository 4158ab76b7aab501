/*
 * Shows a page of file and folder entries, handed in through SetPageList, either as rows of
 * SelectResourcesControl or as rows of up to four SelectResourcesBigIconControl items, and builds
 * them in batches. InitResList draws the first batch, and scrView_ScrollChanged appends the next
 * one whenever the view reaches its bottom. The two share m_iIndex, which records how far into
 * m_list the built controls reach. Each control's Name carries its m_list index, which the
 * double-click handler parses back, while the OK handler maps child positions to m_list indices
 * instead. Selections, double-clicks and the back button are reported through
 * AppController.OperateEvent rather than acted on here.
 */
using static onlineClass.RSShellData;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using onlineClass.CommonUserControl;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using XamlAnimatedGif;
namespace onlineClass.NetDesk
{
    /// <summary>
    /// 网盘资源选择列表
    /// </summary>
    public partial class NetDeskListView : Window
    {
        /// <summary>
        /// Entries of the current page; replaced on each SetPageList call and indexed by every
        /// control built from it.
        /// </summary>
        List<NetDeskInfo> m_list;
        /// <summary>
        /// Loading animation, created on first need and placed in row 2 of GridBody, afterwards
        /// only shown or collapsed.
        /// </summary>
        Image m_ImageLoading = null;
        /// <summary>
        /// Position in m_list of the next entry to build; InitResList resets it and the scroll
        /// handler continues from it. In icon mode it advances by 4 per row, so a short last row
        /// can leave it past m_list.Count (10 entries leave it at 12); every loop tests it with
        /// &lt; so no extra entry is read.
        /// </summary>
        int m_iIndex = 0;   //添加列表下标
        /// <summary>
        /// Filled fresh on each OK click with the checked entries.
        /// </summary>
        List<NetDeskInfo> m_listSelectItem;

        //是否使用大图标
        bool m_bBigIcon = false;

        public NetDeskListView()
        {
            InitializeComponent();
        }

        #region Public Function
        /// <summary>
        /// Shows the loading image when bShow is true or when the list panel has no controls yet;
        /// with false and a non-empty panel it does nothing.
        /// </summary>
        public void ShowLoading(bool bShow = true)
        {
            if(sp_list.Children.Count <= 0 | bShow)
            {
                if (m_ImageLoading == null)
                {
                    m_ImageLoading = new Image();
                    // AnimationBehavior from XamlAnimatedGif plays the GIF frames, which a plain
                    // Image Source would show only as a still picture.
                    AnimationBehavior.SetSourceUri(m_ImageLoading, new Uri("pack://application:,,,/Image/Res/GifLoading.gif"));
                    m_ImageLoading.Width = 88;
                    m_ImageLoading.Height = 88;
                    m_ImageLoading.VerticalAlignment = VerticalAlignment.Center;
                    m_ImageLoading.HorizontalAlignment = HorizontalAlignment.Center;
                    Grid.SetRow(m_ImageLoading, 2);
                    GridBody.Children.Add(m_ImageLoading);
                }
                else
                {
                    m_ImageLoading.Visibility = Visibility.Visible;
                }
            }
        }
        /// <summary>
        /// Shows the back image only when bRootFolder is false, hides any loading image, then
        /// rebuilds the controls from the first entry. The list is kept by reference, so later
        /// double-click and OK lookups index this same object.
        /// </summary>
        public void SetPageList(List<NetDeskInfo> list, bool bRootFolder = true)
        {
            if (bRootFolder)
            {
                ImgBack.Visibility = Visibility.Hidden;
            }
            else
            {
                ImgBack.Visibility = Visibility.Visible;
            }
            m_list = list;
            ShowLoading(false);
            // ShowLoading(false) still makes the image visible when the panel is empty, so it is
            // collapsed explicitly here.
            if(m_ImageLoading != null)
            {
                m_ImageLoading.Visibility = Visibility.Collapsed;
            }
            InitResList();
        }
        #endregion

        /// <summary>
        /// Clears the panel and builds the first batch from index 0 in the current mode. List mode
        /// builds entries 0 to 20, 21 controls, leaving m_iIndex at 21; icon mode builds rows
        /// starting at 0, 4, ..., 20, six rows or 24 controls, leaving it at 24. Checkbox states of
        /// the old controls are discarded with them.
        /// </summary>
        void InitResList()
        {
            sp_list.Children.Clear();
            if (!m_bBigIcon)  //列表
            {
                for (m_iIndex = 0; m_iIndex < m_list.Count; m_iIndex++)
                {
                    //默认20条记录
                    if (m_iIndex <= 20)
                    {
                        SelectResourcesControl item = new SelectResourcesControl();
                        item.InitRes(m_list[m_iIndex].m_strfileName, m_list[m_iIndex].m_strfileSizeStr, m_list[m_iIndex].m_isDir, false);
                        item.Margin = new Thickness(20, 10, 0, 0);
                        // "ResItem" followed by the m_list index; ItemMouseDoubleClick recovers
                        // the index from this name.
                        item.Name = string.Format("ResItem{0}", m_iIndex);
                        item.MouseDoubleClick += ItemMouseDoubleClick;
                        sp_list.Children.Add(item);
                    }
                    else
                    {
                        break;
                    }
                }
            }
            else   //图标
            {
                m_iIndex = 0;
                while (m_iIndex < m_list.Count)
                {
                    //默认20条记录
                    if (m_iIndex <= 20)
                    {
                        StackPanel panel = new StackPanel();
                        panel.Orientation = Orientation.Horizontal;
                        // A row holds up to four items and only the list's final row can be short,
                        // which the OK handler's i*4+j mapping depends on.
                        for (int i = 0; i < 4; i++)
                        {
                            if (m_iIndex + i >= m_list.Count)
                            {
                                break;
                            }
                            SelectResourcesBigIconControl item = new SelectResourcesBigIconControl();
                            item.InitRes(m_list[m_iIndex + i].m_strfileName, m_list[m_iIndex + i].m_strfileSizeStr, m_list[m_iIndex + i].m_isDir, false);
                            item.Margin = new Thickness(30, 10, 0, 0);
                            item.Name = string.Format("ResItem{0}", m_iIndex + i);
                            item.MouseDoubleClick += ItemMouseDoubleClick;
                            panel.Children.Add(item);
                        }
                        sp_list.Children.Add(panel);
                        m_iIndex += 4;
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Drops the 7-character "ResItem" prefix from the sender's name ("ResItem23" gives 23) and
        /// sends that m_list index with the double-click event. The cast is chosen by m_bBigIcon,
        /// so the sender must be of the current mode's control type.
        /// </summary>
        private void ItemMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            string strIndex= null;
            if (!m_bBigIcon)
            {
                strIndex = (sender as SelectResourcesControl).Name.Remove(0, 7);
            }
            else
            {
                strIndex = (sender as SelectResourcesBigIconControl).Name.Remove(0, 7);
            }
            int index = Int32.Parse(strIndex);

            (System.Windows.Application.Current as App).AppController.OperateEvent(AppOperateEvent.NetDeskUploadItemDoubleClickEvent, index);
        }

        private void ImgClose_MouseEnter(object sender, MouseEventArgs e)
        {
            this.ImgClose.Source = new BitmapImage(new Uri("pack://application:,,,/Image/DownloadView/ImgBtnClose.png"));
        }

        private void ImgClose_MouseLeave(object sender, MouseEventArgs e)
        {
            this.ImgClose.Source = new BitmapImage(new Uri("pack://application:,,,/Image/DownloadView/ImgBtnClose_N.png"));
        }

        private void ImgClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }
        #region 确定
        private void BtnOk_MouseEnter(object sender, MouseEventArgs e)
        {
            // The border darkens while the pointer is over the button and the leave handler
            // restores the lighter colour.
            BtnOk.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF6A6A6A"));
        }

        private void BtnOk_MouseLeave(object sender, MouseEventArgs e)
        {
            BtnOk.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFBBBBBB"));
        }

        private void BtnOk_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Rebuilt on every click so only the items checked at this moment are sent.
            m_listSelectItem = new List<NetDeskInfo>();
            for (int i = 0; i < this.sp_list.Children.Count; i++)
            {
                if (!m_bBigIcon)   //列表
                {
                    // In list mode child i was built from m_list[i], because controls are appended
                    // in list order starting at index 0.
                    if ((this.sp_list.Children[i] as SelectResourcesControl).Cbox.IsChecked == true)
                    {
                        m_listSelectItem.Add(m_list[i]);
                    }
                }
                else     //图标
                {
                    StackPanel panel = this.sp_list.Children[i] as StackPanel;
                    for (int j = 0; j < panel.Children.Count; j++)
                    {
                        // In icon mode row i holds entries i*4 to i*4+3, so row 2, item 1 maps to
                        // m_list[9].
                        if ((panel.Children[j] as SelectResourcesBigIconControl).Cbox.IsChecked == true)
                        {
                            m_listSelectItem.Add(m_list[i*4+j]);
                        }
                    }
                }
            }
            (System.Windows.Application.Current as App).AppController.OperateEvent(AppOperateEvent.PublishNetDeskUploadSelectItemEvent, m_listSelectItem);
            // Closes only after the selection has been dispatched.
            this.Close();
        }
        #endregion

        #region 取消
        private void BtnCancel_MouseEnter(object sender, MouseEventArgs e)
        {
            this.BtnCancel.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF6A6A6A"));
        }

        private void BtnCancel_MouseLeave(object sender, MouseEventArgs e)
        {
            this.BtnCancel.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFBBBBBB"));
        }

        private void BtnCancel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }
        #endregion

        #region 返回

        private void ImgBack_MouseEnter(object sender, MouseEventArgs e)
        {
            ImgBack.Source = new BitmapImage(new Uri("pack://application:,,,/Image/Res/ImgBack.png"));
        }

        private void ImgBack_MouseLeave(object sender, MouseEventArgs e)
        {
            ImgBack.Source = new BitmapImage(new Uri("pack://application:,,,/Image/Res/ImgBack_N.png"));
        }

        /// <summary>
        /// Only reports the click; this window leaves m_list unchanged.
        /// </summary>
        private void ImgBack_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            (System.Windows.Application.Current as App).AppController.OperateEvent(AppOperateEvent.NetDeskUploadBackBtnClickedEvent, null);
        }
        #endregion

        #region 文件列表&图标切换
        private void ImgSwitch_MouseEnter(object sender, MouseEventArgs e)
        {
            if (!m_bBigIcon)
            {
                ImgSwitch.Source = new BitmapImage(new Uri("pack://application:,,,/Image/Res/ImgIcon.png"));
            }
            else
            {
                ImgSwitch.Source = new BitmapImage(new Uri("pack://application:,,,/Image/Res/ImgList.png"));
            }
        }

        private void ImgSwitch_MouseLeave(object sender, MouseEventArgs e)
        {
            if (!m_bBigIcon)
            {
                ImgSwitch.Source = new BitmapImage(new Uri("pack://application:,,,/Image/Res/ImgIcon_N.png"));
            }
            else
            {
                ImgSwitch.Source = new BitmapImage(new Uri("pack://application:,,,/Image/Res/ImgList_N.png"));
            }
        }

        /// <summary>
        /// Flips the mode and rebuilds from the first entry, so controls appended by scrolling are
        /// dropped; scrolling to the top brings the new first batch into view.
        /// </summary>
        private void ImgSwitch_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!m_bBigIcon)
            {
                m_bBigIcon = true;
            }
            else
            {
                m_bBigIcon = false;
            }
            InitResList();
            scrView.ScrollToTop();
        }
        #endregion

        //拖动窗体
        private void GridTop_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // WPF's DragMove throws unless the left button is held down, hence the check.
            if (e.LeftButton == MouseButtonState.Pressed)
                DragMove();
        }

        /// <summary>
        /// Appends the next batch once the view is scrolled to the bottom. The VerticalOffset &gt;
        /// 0 test keeps it from firing while the content fits without scrolling, where the offset
        /// stays 0.
        /// </summary>
        private void scrView_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            //滚动条滑到最底部
            if (e.VerticalOffset > 0 && e.VerticalOffset + e.ViewportHeight >= e.ExtentHeight)
            {
                if (!m_bBigIcon)
                {
                    // i counts the controls added in this call, 21 per batch (i 0 to 20), with
                    // m_iIndex advancing alongside, for example from 21 to 42; the break happens
                    // before the increment, so m_iIndex stays on the first unbuilt entry.
                    for (int i = 0; m_iIndex < m_list.Count; m_iIndex++, i++)
                    {
                        //默认20条记录
                        if (i <= 20)
                        {
                            SelectResourcesControl item = new SelectResourcesControl();
                            item.InitRes(m_list[m_iIndex].m_strfileName, m_list[m_iIndex].m_strfileSizeStr, m_list[m_iIndex].m_isDir, false);
                            item.Margin = new Thickness(20, 10, 0, 0);
                            item.Name = string.Format("ResItem{0}", m_iIndex);
                            item.MouseDoubleClick += ItemMouseDoubleClick;
                            sp_list.Children.Add(item);
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                else
                {
                    // i counts entries in rows added in this call; rows start at i 0, 4, ..., 20,
                    // so each batch adds six rows, up to 24 entries.
                    int i=0;
                    while (m_iIndex < m_list.Count)
                    {
                        //默认20条记录
                        if (i <= 20)
                        {
                            StackPanel panel = new StackPanel();
                            panel.Orientation = Orientation.Horizontal;
                            for (int j = 0; j < 4; j++)
                            {
                                if (m_iIndex + j >= m_list.Count)
                                {
                                    break;
                                }
                                SelectResourcesBigIconControl item = new SelectResourcesBigIconControl();
                                item.InitRes(m_list[m_iIndex + j].m_strfileName, m_list[m_iIndex + j].m_strfileSizeStr, m_list[m_iIndex + j].m_isDir, false);
                                item.Margin = new Thickness(30, 10, 0, 0);
                                item.Name = string.Format("ResItem{0}", m_iIndex + j);
                                item.MouseDoubleClick += ItemMouseDoubleClick;
                                panel.Children.Add(item);
                            }
                            sp_list.Children.Add(panel);
                            m_iIndex += 4;
                            i += 4;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
            }
        }
    }
}
