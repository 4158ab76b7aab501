/*
 * Workbench page showing desktop icons and a short notice list, bound to ObsCloudDesktopList and
 * ObsCloudDesktopNoticeItem with the page itself as data context. Page_Initialized fills both
 * through RSWorkBenchModel. Clicks on an icon, a notice or the more link are handed to
 * RSWorkBenchItemModel, which opens the matching function or page. Each of these calls is queued
 * on the page's Dispatcher, so the models run on the UI thread and may change the bound
 * collections directly.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using Newtonsoft.Json.Linq;
using System.Media;
using onlineClass.MainView.ViewModel;
using onlineClass.MainView.Model;
using onlineClass.CommonUserControl;
using onlineClass.UploadModel;
using System.Collections.ObjectModel;
namespace onlineClass.MainView.ModularPage
{
    /// <summary>
    /// RSWorkBenchPage.xaml 的交互逻辑
    /// </summary>
    public partial class RSWorkBenchPage : Page
    {
        public ObservableCollection<RSCloudDesktopViewModel> ObsCloudDesktopList { get; set; }

        public ObservableCollection<RSCloudDesktopNoticeItemViewModel> ObsCloudDesktopNoticeItem { get; set; }


        private RSWorkBenchModel m_Model = new RSWorkBenchModel();

        private RSWorkBenchItemModel m_FunModel = new RSWorkBenchItemModel();

        public RSWorkBenchPage()
        {
            InitializeComponent();
            // The collections are created before DataContext is set, so the bindings never see
            // null.
            ObsCloudDesktopList = new ObservableCollection<RSCloudDesktopViewModel>();
            ObsCloudDesktopNoticeItem = new ObservableCollection<RSCloudDesktopNoticeItemViewModel>();
            this.DataContext = this;
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// The two threads do nothing but post work back to the Dispatcher. Both model calls
        /// therefore still run on the UI thread, in whichever order the threads queue them.
        /// </summary>
        private void Init()
        {
            Thread threadInitTop = new Thread(new ParameterizedThreadStart(ThreadInitTop));
            threadInitTop.IsBackground = true;
            threadInitTop.SetApartmentState(ApartmentState.STA);
            threadInitTop.Start();

            Thread threadInitBody = new Thread(new ParameterizedThreadStart(ThreadInitBody));
            threadInitBody.IsBackground = true;
            threadInitBody.SetApartmentState(ApartmentState.STA);
            threadInitBody.Start();
        }

        private void ThreadInitTop(object data)
        {
            this.Dispatcher.BeginInvoke(new Action(()=>
            {
                // Fills the notice list and the view model that ListViewImgCtrl exposes.
                m_Model.GetCloudDesktopTopInfo(ObsCloudDesktopNoticeItem, ListViewImgCtrl.GetVM(), 3);
            }), null);
        }
        private void ThreadInitBody(object data)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                m_Model.GetDesktopIcon(ObsCloudDesktopList, null);
            }), null);
        }

        private void SPIcon_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // The clicked StackPanel's DataContext is the icon's item view model, which
                // decides what is opened.
                RSCloudDesktopItemViewModel vm = (sender as System.Windows.Controls.StackPanel).DataContext as RSCloudDesktopItemViewModel;
                m_FunModel.CloudDesktopItemFunction(vm);
            }), null);
        }

        private void listBoxCloudDesktop_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Delta is positive when the wheel turns away from the user. One notch of +120 lowers
            // the offset by 120 and scrolls up, making the outer ScrollViewer move even when the
            // pointer is over the list box.
            this.scrView.ScrollToVerticalOffset(this.scrView.VerticalOffset - e.Delta);
        }

        private void SPNoticeMore_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                string strTitle = Application.Current.FindResource("WorkBenchNotice").ToString();
                string strPage = "pack://application:,,,/MainView/ModularPage/RSNoticesPage.xaml";
                m_FunModel.CloudDesktopItemJumpWPFPage(strTitle, strPage, 100, null);
            }), null);
        }

        private void SPNotice_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // The clicked notice's id is passed on so the content page can show that notice.
                string id = (((sender as System.Windows.Controls.StackPanel).DataContext as RSCloudDesktopNoticeItemViewModel).NoticeID);
                string strTitle = Application.Current.FindResource("WorkBenchNotice").ToString();
                string strPage = "pack://application:,,,/MainView/ModularPage/RSNoticeContentPage.xaml";
                m_FunModel.CloudDesktopItemJumpWPFPageByParam(strTitle, strPage, 101, id, null);
            }), null);
        }

        /// <summary>
        /// Loading starts from Initialized, which fires once per page instance, not from Loaded,
        /// which fires each time the page enters the visual tree.
        /// </summary>
        private void Page_Initialized(object sender, EventArgs e)
        {
            Init();
        }
    }
}
