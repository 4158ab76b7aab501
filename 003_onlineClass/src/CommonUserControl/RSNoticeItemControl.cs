/*
 * Shows a paged, searchable list of notices of one type and lets the user open or delete an entry.
 * Each load starts a background STA thread that hands the work straight back to the UI dispatcher,
 * where the model fills the bound collection and updates the pager. Reloads come from the
 * constructor, pager changes, search input from the host page's search box and successful deletes.
 * Search and delete reload from page 1. Clicking an item raises NoticeItemClicked with its ID.
 */
using onlineClass.MainView.Model;
using onlineClass.MainView.ModularPage;
using onlineClass.MainView.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace onlineClass.CommonUserControl
{
    /// <summary>
    /// RSNoticeItemControl.xaml 的交互逻辑
    /// </summary>
    public partial class RSNoticeItemControl : UserControl
    {
        public delegate void NoticeItemClick(string noticeID);

        /// <summary>
        /// Bound item source, because DataContext is this control; the model refills it in place on
        /// every load.
        /// </summary>
        public ObservableCollection<RSCloudDesktopNoticeItemViewModel> ObsCloudDesktopNoticeItem { get; set; }
        public event NoticeItemClick NoticeItemClicked;

        /// <summary>
        /// Last page reported by the pager; loads take their page from the thread argument instead.
        /// </summary>
        int page;

        private RSNoticesModel m_Model = new RSNoticesModel();

        /// <summary>
        /// Read at the moment each load runs on the dispatcher, so a value set after construction
        /// still applies; defaults to -1.
        /// </summary>
        public int RSNoticesType { get => (int)GetValue(RSNoticesTypeProperty); set => SetValue(RSNoticesTypeProperty, value); }

        public static readonly DependencyProperty RSNoticesTypeProperty =
            DependencyProperty.Register("RSNoticesType", typeof(Int32), typeof(RSNoticeItemControl), new PropertyMetadata(-1));

        /// <summary>
        /// Current search text, empty until the search box fires; it stays in effect for later page
        /// changes too.
        /// </summary>
        string input = "";

        public RSNoticeItemControl()
        {
            InitializeComponent();
            ObsCloudDesktopNoticeItem = new ObservableCollection<RSCloudDesktopNoticeItemViewModel>();

            this.DataContext = this;

            // First load asks for page 1 with 10 items per page.
            NewThreadStart(ThreadInitListAllNotices, 1);

            PageCtrl.PageChanged += PageChange;

        }

        private void PageChange(object sneder, PageChangedEventArgs eventArgs)
        {
            page = eventArgs.Page;
            NewThreadStart(ThreadInitListAllNotices, page);
            // Returns the list to the top so the new page starts in view.
            ScrollPage.ScrollToVerticalOffset(0);
        }
        private void NewThreadStart(ParameterizedThreadStart fun, object obj = null)
        {
            Thread thr = new Thread(fun);

            thr.IsBackground = true;
            thr.SetApartmentState(ApartmentState.STA);

            thr.Start(obj);
        }

        /// <summary>
        /// A null argument means page 0; every caller here passes a page number.
        /// </summary>
        private void ThreadInitListAllNotices(object data)
        {
            int page = 0;
            if (data != null)
            {
                page = (int)data;
            }
            // Invoke blocks the worker until the model finishes, because the collection and
            // PageCtrl belong to the UI thread.
            Application.Current.Dispatcher.Invoke(() =>
            {
                m_Model.GetListNotices(ObsCloudDesktopNoticeItem, page, 10, RSNoticesType, PageCtrl, input);
            });
        }

        private void SPContent_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The clicked StackPanel carries its notice view model as DataContext.
            var item = (sender as StackPanel).DataContext as RSCloudDesktopNoticeItemViewModel;

            if (NoticeItemClicked != null)
                NoticeItemClicked(item.NoticeID);

            
        }

        private void SearchControlInput(object sender, KeyEventArgs e)
        {
            input = (sender as TextBox).Text;
            NewThreadStart(ThreadInitListAllNotices, 1);
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Subscribes to the host page's search box only when an ancestor Page of type
            // RSNoticesPage is found.
            RSNoticesPage rSNoticesPage = (RSNoticesPage)RSShellFun.GetAncestor<Page>(this);
            if (rSNoticesPage != null)
            {
                rSNoticesPage.UCSearch.SearchControlInput += SearchControlInput;
            }
        }

        private async void ImgDel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Asks for confirmation with localized texts from application resources; nothing is
            // deleted if the user cancels.
            if (CallMessageBox(Application.Current.FindResource("IMGroupNoticeDeleteMessageBoxTitle").ToString(), Application.Current.FindResource("IMGroupNoticeDeleteMessageBoxOk").ToString(), Application.Current.FindResource("IMGroupNoticeDeleteMessageBoxCannel").ToString(), Application.Current.FindResource("IMGroupNoticeDeleteMessageBoxContent").ToString(), "../Image/Res/ImgWarningYellow.png"))
            {
                var item = (sender as Image).DataContext as RSCloudDesktopNoticeItemViewModel;

                // Reloads page 1 only when the model reports the delete succeeded.
                if (await m_Model.NoticeDelete(item.NoticeID))
                {
                    NewThreadStart(ThreadInitListAllNotices, 1);
                }
            }
        }

        public bool CallMessageBox(string title, string ok, string cannel, string content, string img = "../Image/Res/Imglogo.png")
        {
            var msgconfirm = new RSMessageBoxNormalChanelOk();
            msgconfirm.getViewModel().strTitle = title;
            msgconfirm.getViewModel().strBtnOk = ok;
            msgconfirm.getViewModel().strBtnCencel = cannel;
            msgconfirm.getViewModel().strContent = content;
            msgconfirm.getViewModel().ImgLogoVisibility = Visibility.Visible;
            msgconfirm.getViewModel().strImgLogoPath = img;

            msgconfirm.ImgLogo.Stretch = System.Windows.Media.Stretch.None;

            msgconfirm.Topmost = true;

            // Modal and topmost; ShowDialog's nullable result is cast to bool.
            return (bool)msgconfirm.ShowDialog();
        }

    }
}
