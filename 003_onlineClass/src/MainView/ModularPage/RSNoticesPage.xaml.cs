using onlineClass.MainView.Model;
using onlineClass.MainView.ModularPage.Notice;
using onlineClass.MainView.ViewModel;
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;

namespace onlineClass.MainView.ModularPage
{
    /// <summary>
    /// RSNoticesPage.xaml 的交互逻辑
    /// </summary>
    public partial class RSNoticesPage : Page
    {
        public RSNoticesPage()
        {
            InitializeComponent();
            m_NoticesVM = new RSNoticesViewModel();
            // The view model is created first, so bindings to m_NoticesVM see it as soon as the
            // DataContext is set.
            this.DataContext = this;
            // The publish-permission check runs synchronously here, before the page is loaded.
            m_Model.CanNoticePublish(m_NoticesVM);
        }

        #region 数据源

        public RSNoticesViewModel m_NoticesVM { get; set; }

        #endregion

        private RSNoticesModel m_Model = new RSNoticesModel();
        private RSWorkBenchItemModel m_FunModel = new RSWorkBenchItemModel();

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            Init();
        }

        private void Init()
        {
            NewThreadStart(ThreadInitNoticesCount);

            AllNoticesCtrl.NoticeItemClicked += NoticesCtrlItemClicked;
            UnReadNoticesCtrl.NoticeItemClicked += NoticesCtrlItemClicked;
            ReadedNoticesCtrl.NoticeItemClicked += NoticesCtrlItemClicked;
        }

        /// <summary>
        /// The new content page starts loading the notice from its constructor and then becomes the
        /// Frame's content.
        /// </summary>
        private void NoticesCtrlItemClicked(string noticeID)
        {
            RSNoticeContentPage frm = new RSNoticeContentPage(noticeID);

            Frame frame = RSShellFun.GetAncestor<Frame>(this);
            frame.Content = frm;
        }

        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            // Despite the button's name, this only marks every notice as read through the model;
            // it does not navigate.
            NewThreadStart(ThreadNoticesAllRead);
        }

        private void NewThreadStart(ParameterizedThreadStart fun)
        {
            Thread thracInitNoticesCount = new Thread(fun);
            thracInitNoticesCount.IsBackground = true;
            thracInitNoticesCount.SetApartmentState(ApartmentState.STA);
            // Start is called without an argument, so the data parameter is always null.
            thracInitNoticesCount.Start();
        }

        private void ThreadInitNoticesCount(object data)
        {
            // BeginInvoke queues the call and returns, so the worker thread ends at once and the
            // model runs on the UI thread.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                m_Model.GetNoticeCount(m_NoticesVM);
            }));
        }

        private void ThreadNoticesAllRead(object data)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                m_Model.SetNoticesAllRead(m_NoticesVM);
            }));
        }

        private void BtnPublish_Click(object sender, RoutedEventArgs e)
        {
            RSPublishNoticeWindow frm = new RSPublishNoticeWindow();
            frm.Owner = RSShellFun.GetAncestor<Window>(this);
            // The publish window is non-modal; setting Owner keeps it above the main window.
            frm.Show();
        }

        private void BtnSetting_Click(object sender, RoutedEventArgs e)
        {
            RSNoticeSettings frm = new RSNoticeSettings();
            Frame frame = RSShellFun.GetAncestor<Frame>(this);
            frame.Content = frm;
        }
    }
}
