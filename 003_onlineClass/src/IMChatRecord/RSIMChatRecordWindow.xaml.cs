/*
 * Drives a chat-history window whose four tabs all show the same view-model collection,
 * ObsListHistory, with each tab asking m_Model.GetIMHistoryMessage for a different message type
 * ("", "file", "img" or "link") in pages of ten. Selecting a tab or typing in the search control
 * requests page 1 for the active type with the current search text. That text is kept in input so
 * that later pages use the same filter. Reaching the bottom of a tab's scroller requests the next
 * page, numbered from how many items are already loaded. The DataContext must be a
 * RSIMChatRecordWindowViewModel before these handlers run, because they dereference it directly.
 */
using onlineClass.IMChatRecord.Model;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using onlineClass.IMChatRecord.ViewModel;
using onlineClass.CommonUserControl;

namespace onlineClass.IMChatRecord
{
    /// <summary>
    /// RSIMChatRecordWindow.xaml 的交互逻辑
    /// </summary>
    public partial class RSIMChatRecordWindow : Window
    {
        /// <summary>
        /// A single model instance serves every tab, and all fetches go through it.
        /// </summary>
        private RSIMChatRecordModel m_Model = new RSIMChatRecordModel();

        /// <summary>
        /// Last text read from the search box; it starts empty, so results are unfiltered until the
        /// user types, and it is passed to every fetch, paging included.
        /// </summary>
        private string input = "";
        public RSIMChatRecordWindow()
        {
            InitializeComponent();
            // Search keystrokes arrive only through this event; without the subscription, typing
            // never refilters the list.
            UCSearch.SearchControlInput += SearchControlInput;
        }

        /// <summary>
        /// Scrolls the outer viewer by the raw wheel delta. A positive Delta means the wheel moved
        /// away from the user, so subtracting scrolls up: one 120-unit notch at offset 300 moves to
        /// 180.
        /// </summary>
        private void scorlfile_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {

            scorlfile.ScrollToVerticalOffset(scorlfile.VerticalOffset - e.Delta);
        }

        /// <summary>
        /// Same wheel handling as the file tab, applied to the All tab's scroller.
        /// </summary>
        private void scorlAll_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            scorlAll.ScrollToVerticalOffset(scorlAll.VerticalOffset - e.Delta);
        }

        private void scorlpicture_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {

            scorlpicture.ScrollToVerticalOffset(scorlpicture.VerticalOffset - e.Delta);
        }

        private void scorllink_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {

            scorllink.ScrollToVerticalOffset(scorllink.VerticalOffset - e.Delta);
        }

        /// <summary>
        /// Resets the scroller to the top when its tab is left, so on return the reloaded page 1
        /// starts in view.
        /// </summary>
        private void scorlAll_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!scorlAll.IsVisible)
            {
                scorlAll.ScrollToVerticalOffset(0);
            }
        }

        private void scorlfile_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!scorlfile.IsVisible)
            {
                scorlfile.ScrollToVerticalOffset(0);
            }
        }

        private void scorlpicture_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!scorlpicture.IsVisible)
            {
                scorlpicture.ScrollToVerticalOffset(0);
            }
        }

        private void scorllink_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!scorllink.IsVisible)
            {
                scorllink.ScrollToVerticalOffset(0);
            }
        }

        private void IMChatRecordWin_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Close button of the custom title bar.
        /// </summary>
        private void Image_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Loads more only when the scroller sits at the bottom after a downward move; upward
        /// scrolls and changes with no downward movement are ignored.
        /// </summary>
        private void scorlAll_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Marked handled so the event stops bubbling to the scroller's ancestors.
            e.Handled = true;
            var viewModel = this.DataContext as RSIMChatRecordWindowViewModel;

            if (IsVerticalScrollBarAtButtom(scorlAll) && e.VerticalChange > 0)
            {
                // The next page number is Count/10 + 1. With 20 items loaded it requests page 3 of
                // size 10, and 25 items also gives page 3 because of integer division.
                m_Model.GetIMHistoryMessage(viewModel, "", viewModel.ObsListHistory.Count / 10 + 1, 10, input);
            }
        }

        private void scorlfile_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            e.Handled = true;
            var viewModel = this.DataContext as RSIMChatRecordWindowViewModel;

            if (IsVerticalScrollBarAtButtom(scorlfile) && e.VerticalChange > 0)
            {
                // Same paging as the All tab, restricted to the file type.
                m_Model.GetIMHistoryMessage(viewModel, "file", viewModel.ObsListHistory.Count / 10 + 1, 10, input);
            }
        }

        private void scorlpicture_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            e.Handled = true;
            var viewModel = this.DataContext as RSIMChatRecordWindowViewModel;

            if (IsVerticalScrollBarAtButtom(scorlpicture) && e.VerticalChange > 0)
            {
                m_Model.GetIMHistoryMessage(viewModel, "img", viewModel.ObsListHistory.Count / 10 + 1, 10, input);
            }

        }

        private void scorllink_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            e.Handled = true;
            var viewModel = this.DataContext as RSIMChatRecordWindowViewModel;

            if (IsVerticalScrollBarAtButtom(scorllink) && e.VerticalChange > 0)
            {
                m_Model.GetIMHistoryMessage(viewModel, "link", viewModel.ObsListHistory.Count / 10 + 1, 10, input);
            }
        }

        /// <summary>
        /// 判断滚动数【是否到底部】
        /// </summary>
        /// <param name="s">ScrollView</param>
        /// <returns>布尔类型的值</returns>
        public bool IsVerticalScrollBarAtButtom(ScrollViewer s)
        {
            //初始化
            bool res = false;
            //已滚动的距离
            double VOffset = s.VerticalOffset;
            //可见区域的高度
            double ViewH = s.ViewportHeight;
            //内容滚动区域的高度
            double ExH = s.ExtentHeight;
            // An offset of zero counts as not at the bottom. Otherwise, offset plus viewport must
            // reach the extent to within one pixel, for example 400 + 300 >= 700 - 1. A disabled or hidden
            // scrollbar overrides both results below.
            if (VOffset != 0)
            {
                //如果VOffset==0时没滚动
                if (VOffset + ViewH >= ExH - 1)
                {
                    res = true;
                }
                else
                {
                    res = false;
                }
            }
            else
                res = false;
            //当可见的滚动条为不可见时，默认为滚动到了底部
            if (s.VerticalScrollBarVisibility == ScrollBarVisibility.Disabled || s.VerticalScrollBarVisibility == ScrollBarVisibility.Hidden)
                res = true;
            return res;
        }

        private void tabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            e.Handled = true;

            // SelectionChanged also bubbles up from the four ListBoxes when an item is picked;
            // checking the source keeps those events from reloading the list.
            if (e.Source is TabControl)
            {
                var viewModel = this.DataContext as RSIMChatRecordWindowViewModel;
                // Tabs are identified by comparing header text with the application resource each
                // header is bound to, so a header must resolve to the same value that FindResource
                // returns.
                var tabitem = (sender as TabControl).SelectedItem as TabItem;
                //第一个
                if (tabitem.Header.ToString() == (System.Windows.Application.Current.FindResource("IMChatRecordTabAll").ToString()))
                {
                    // Every tab switch restarts at page 1 with the stored search text, replacing
                    // whatever the shared collection held.
                    m_Model.GetIMHistoryMessage(viewModel, "", 1, 10, input);
                }
                //文件消息
                else if (tabitem.Header.ToString() == (System.Windows.Application.Current.FindResource("IMChatRecordTabFile").ToString()))
                {
                    m_Model.GetIMHistoryMessage(viewModel, "file", 1, 10, input);
                }
                //图片视频
                else if (tabitem.Header.ToString() == (System.Windows.Application.Current.FindResource("IMChatRecordTabImg").ToString()))
                {
                    m_Model.GetIMHistoryMessage(viewModel, "img", 1, 10, input);
                }
                //链接
                else if (tabitem.Header.ToString() == (System.Windows.Application.Current.FindResource("IMChatRecordTabLink").ToString()))
                {
                    m_Model.GetIMHistoryMessage(viewModel, "link", 1, 10, input);
                }
            }
        }

        private void SearchControlInput(object sender, KeyEventArgs e)
        {
            var viewModel = this.DataContext as RSIMChatRecordWindowViewModel;
            // The sender is taken to be the search TextBox, and its full text replaces the stored
            // filter on each key event.
            input = (sender as TextBox).Text;

            // The selected tab picks the type filter, using the same header matching as on a tab
            // change.
            var tabitem = tabControl.SelectedItem as TabItem;
            if (tabitem.Header.ToString() == (System.Windows.Application.Current.FindResource("IMChatRecordTabAll").ToString()))
            {
                m_Model.GetIMHistoryMessage(viewModel, "", 1, 10, input);
            }
            //文件消息
            else if (tabitem.Header.ToString() == (System.Windows.Application.Current.FindResource("IMChatRecordTabFile").ToString()))
            {
                m_Model.GetIMHistoryMessage(viewModel, "file", 1, 10, input);
            }
            //图片视频
            else if (tabitem.Header.ToString() == (System.Windows.Application.Current.FindResource("IMChatRecordTabImg").ToString()))
            {
                m_Model.GetIMHistoryMessage(viewModel, "img", 1, 10, input);
            }
            //链接
            else if (tabitem.Header.ToString() == (System.Windows.Application.Current.FindResource("IMChatRecordTabLink").ToString()))
            {
                m_Model.GetIMHistoryMessage(viewModel, "link", 1, 10, input);
            }
        }

        private void BtnMin_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // These title-bar images act as window buttons, since WindowStyle is None and the
            // standard caption buttons are absent.
            WindowState = System.Windows.WindowState.Minimized;
        }

        private void ImgMax_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Toggles between maximised and normal; a minimised state matches neither branch and
            // is left unchanged.
            if (WindowState == System.Windows.WindowState.Maximized)
            {
                WindowState = System.Windows.WindowState.Normal;
            }
            else if (WindowState == System.Windows.WindowState.Normal)
            {
                WindowState = System.Windows.WindowState.Maximized;
            }
        }
    }
}
