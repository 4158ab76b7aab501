/*
 * Group notice list page that hosts a shared EditPopup holding edit and delete actions for one
 * notice at a time. Clicking an item's edit image opens the popup next to that image with the
 * image's data context. Clicking the page, grid, item or stack panel closes it again. The popup's
 * labels close it and raise NoticeEditClicked or NoticeDeleteClicked with their own sender. The
 * publish label raises NoticePublishClicked with the page's DataContext instead of a clicked item,
 * and the close image collapses the page.
 */
using onlineClass.MainView.IMPage.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace onlineClass.MainView.IMPage.SettingsPage
{
    /// <summary>
    /// RSGroupNoticePage.xaml 的交互逻辑
    /// </summary>
    public partial class RSGroupNoticePage : Page
    {
        public delegate void NoticeEditClickedExecute(object sender, MouseButtonEventArgs e);

        public event NoticeEditClickedExecute NoticeEditClicked;

        public delegate void NoticeDeleteClickedExecute(object sender, MouseButtonEventArgs e);

        public event NoticeDeleteClickedExecute NoticeDeleteClicked;

        public delegate void NoticePublishClickedExecute(object obj);

        public event NoticePublishClickedExecute NoticePublishClicked;

        public RSGroupNoticePage()
        {
            InitializeComponent();
        }

        private void ImgClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void BtnEdit_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //// 防止弹出菜单跳回最上面
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Deferred through the dispatcher, so the popup opens only after the current
                // mouse-down has finished routing. The popup takes the clicked image's DataContext
                // and is anchored to that image.
                EditPopup.DataContext=(sender as Image).DataContext;
                EditPopup.PlacementTarget = (sender as Image);
                EditPopup.IsOpen = true;
            }));
        }

        /// <summary>
        /// This and the next three handlers share one rule: a left click on any of these surfaces
        /// closes an open popup. Together they act as a click-outside dismissal for EditPopup.
        /// </summary>
        private void Page_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (EditPopup.IsOpen)
            {
                EditPopup.IsOpen = false;
            }
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (EditPopup.IsOpen)
            {
                EditPopup.IsOpen = false;
            }
        }

        private void itemNotice_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (EditPopup.IsOpen)
            {
                EditPopup.IsOpen = false;
            }
        }

        private void StackPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (EditPopup.IsOpen)
            {
                EditPopup.IsOpen = false;
            }
        }

        /// <summary>
        /// The popup is closed before the event is raised, so the host's delete handling never runs
        /// with the menu still showing. Handled stops the click from reaching the closing handlers
        /// on parent elements.
        /// </summary>
        private void _labdel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (EditPopup.IsOpen)
            {
                EditPopup.IsOpen = false;
            }
            if (NoticeDeleteClicked != null)
            {
                NoticeDeleteClicked(sender, e);
            };
            e.Handled=true;
        }

        private void _labedit_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (EditPopup.IsOpen)
            {
                EditPopup.IsOpen = false;
            }
            if (NoticeEditClicked!=null)
            {
                NoticeEditClicked(sender, e);
            };
            e.Handled = true;
        }

        /// <summary>
        /// Unlike edit and delete, this passes the whole page's DataContext rather than the sender,
        /// so subscribers act on the page's notice list context, not a single item.
        /// </summary>
        private void labPublish_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (NoticePublishClicked != null)
            {
                NoticePublishClicked(DataContext);
            }
            e.Handled = true;
        }

        private void ImgClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Visibility = System.Windows.Visibility.Collapsed;
        }
    }
}
