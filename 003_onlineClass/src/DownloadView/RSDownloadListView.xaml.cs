/*
 * Shows the shared RSShellData.g_DownloadItemList in a vertical stack panel. The panel holds each
 * entry's existing m_control object rather than a copy, so a control must leave one parent before
 * it can join another. Loading rebuilds the panel in sorted order, and other code can add or
 * remove single controls or pass in an already ordered list. Closing and clearing both end by
 * writing the list through RSXMLClass.RSDownloadListXmlWrite.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace onlineClass.DownloadView
{
    /// <summary>
    /// RSDownloadListView.xaml 的交互逻辑
    /// </summary>
    public partial class RSDownloadListView : Window
    {
        public RSDownloadListView()
        {
            InitializeComponent();

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ReFreshListView();
        }

        /// <summary>
        /// Both OrderByDescending calls are stable, so the second sort by state keeps the timestamp
        /// order within equal states. Example: (state 1, ts 5), (state 2, ts 3), (state 1, ts 9)
        /// becomes (2,3), (1,9), (1,5).
        /// </summary>
        public void ReFreshListView()
        {
            // The same control objects are added again, so the old children must be removed first;
            // otherwise each control would still have this panel as its parent.
            sp_downloaditemlist.Children.Clear();

            //按照时间戳进行排序
            IEnumerable<RSShellData.DownLoadInfo> l_items = RSShellData.g_DownloadItemList.Values.OrderByDescending(o => o.m_ViewMode.m_lTimestamp).ToList().OrderByDescending(o => o.m_ViewMode.m_iState);
            foreach (RSShellData.DownLoadInfo value in l_items.ToList())
            {
                sp_downloaditemlist.Children.Add(value.m_control);
            }
        }

        /// <summary>
        /// Shows the given list in the order it arrives, with no sorting.
        /// </summary>
        public void ReFreshListView(List<RSShellData.DownLoadInfo> list)
        {
            sp_downloaditemlist.Children.Clear();
            foreach(RSShellData.DownLoadInfo l_info in list)
            {
                sp_downloaditemlist.Children.Add(l_info.m_control);
            }
        }

        /// <summary>
        /// Inserting at index 0 puts the newest item at the top, whatever its state or timestamp.
        /// </summary>
        public void AddDownloadItem(Object control)
        {
            sp_downloaditemlist.Children.Insert(0, control as UIElement);
        }

        public void RemoveDownloadItem(Object control)
        {
            sp_downloaditemlist.Children.Remove(control as UIElement);
        }


        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, so the move only starts while it is
            // pressed.
            if (e.ButtonState == MouseButtonState.Pressed)
                this.DragMove();
        }

        /// <summary>
        /// On hover the button shows the highlighted image, and on leave it goes back to the "_N"
        /// image set in the XAML.
        /// </summary>
        private void ImgMin_MouseEnter(object sender, MouseEventArgs e)
        {
            ImgMin.Source = new BitmapImage(new Uri(@"pack://application:,,,/Image/DownloadView/ImgBtnMin.png", UriKind.RelativeOrAbsolute));
        }

        private void ImgMin_MouseLeave(object sender, MouseEventArgs e)
        {
            ImgMin.Source = new BitmapImage(new Uri(@"pack://application:,,,/Image/DownloadView/ImgBtnMin_N.png", UriKind.RelativeOrAbsolute));
        }

        private void ImgMin_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }

        private void ImgClose_MouseEnter(object sender, MouseEventArgs e)
        {
            ImgClose.Source = new BitmapImage(new Uri(@"pack://application:,,,/Image/DownloadView/ImgBtnClose.png", UriKind.RelativeOrAbsolute));
        }

        private void ImgClose_MouseLeave(object sender, MouseEventArgs e)
        {
            ImgClose.Source = new BitmapImage(new Uri(@"pack://application:,,,/Image/DownloadView/ImgBtnClose_N.png", UriKind.RelativeOrAbsolute));
        }

        private void ImgClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Emptying the panel detaches the shared item controls so that they can be shown
            // elsewhere later. The shared dictionary is kept, so the write below saves the full
            // list before the window closes.
            sp_downloaditemlist.Children.Clear();
            RSXMLClass.RSDownloadListXmlWrite();
            this.Close();
        }

        private void BtnClear_MouseEnter(object sender, MouseEventArgs e)
        {
            // The clear button's border darkens while the pointer is over it.
            BtnClear.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF6A6A6A"));

        }

        private void BtnClear_MouseLeave(object sender, MouseEventArgs e)
        {
            BtnClear.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFBBBBBB"));
        }

        /// <summary>
        /// Clearing only happens when the dialog returns true. Cancel and the close image both
        /// return false.
        /// </summary>
        private void BtnClear_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RSDownloadMessagebox l_messagebox = new RSDownloadMessagebox();//显示提示框
            l_messagebox.labShow.Content = Application.Current.FindResource("DownLoadTipdclear").ToString();
            // ShowDialog blocks here until the dialog sets DialogResult.
            l_messagebox.ShowDialog();
            bool? l_bisok = l_messagebox.DialogResult;
            if (l_bisok == true)
            {
                // The panel is emptied first, then the shared dictionary, and only then is the
                // list written, so the saved file is empty.
                sp_downloaditemlist.Children.Clear();
                RSShellData.g_DownloadItemList.Clear();
                RSXMLClass.RSDownloadListXmlWrite();
            }
        }
    }
}
