/*
 * Shows one notice's HTML body in an embedded web browser that sits inside an outer scroll viewer,
 * and lists its attachments as download links. Either the id constructor or SetExtraData stores
 * the notice id and starts a background thread. That thread sends the fetch straight back to the
 * UI dispatcher, which fills the view model and hands the HTML to the browser. When the page
 * finishes loading, LoadCompleted hides the browser's own scrolling and sizes it to the full
 * document height. It also injects a script that passes wheel deltas back through OprateBasic, so
 * the outer scroll viewer does all the scrolling.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Navigation;
using onlineClass.MainView.ViewModel;
using onlineClass.MainView.Model;
using mshtml;
using System.Runtime.InteropServices;

namespace onlineClass.MainView.ModularPage
{
    /// <summary>
    /// RSNoticeContentPage.xaml 的交互逻辑
    /// </summary>
    public partial class RSNoticeContentPage : Page, IRSPageBase
    {
        public RSNoticeContentPage()
        {
            InitializeComponent();
            m_vm = new RSNoticeDetailsViewModel();
            this.DataContext = m_vm;
            // Both constructors subscribe, so every NavigateToString call ends in
            // webbrowser_LoadCompleted, which sets up the scripting bridge for that document.
            webctrl.LoadCompleted += new System.Windows.Navigation.LoadCompletedEventHandler(webbrowser_LoadCompleted);
        }

        public RSNoticeContentPage(string id)
        {
            InitializeComponent();
            webctrl.LoadCompleted += new System.Windows.Navigation.LoadCompletedEventHandler(webbrowser_LoadCompleted);
            m_vm = new RSNoticeDetailsViewModel();
            this.DataContext = m_vm;
            // The id must be stored before the thread starts, because ThreadInitNotices reads the
            // field rather than its argument.
            m_strNoticeId = id;
            NewThreadStart(ThreadInitNotices);
        }

        #region 数据源

        public RSNoticeDetailsViewModel m_vm { get; set; }

        #endregion

        private string m_strNoticeId;
        private RSNoticeDetailsModel m_Model = new RSNoticeDetailsModel();

        /// <summary>
        /// A null argument leaves the page untouched; a non-string value becomes a null id through
        /// the as-cast, and the load is still started.
        /// </summary>
        public void SetExtraData(object ExtraData)
        {
            if (ExtraData != null)
            {
                m_strNoticeId = ExtraData as string;
                NewThreadStart(ThreadInitNotices);
            }
        }

        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            Frame frame = RSShellFun.GetAncestor<Frame>(this);
            frame.Content = new RSNoticesPage();
        }

        /// <summary>
        /// The thread is background, so it never keeps the process alive, and STA; obj is passed
        /// through as the thread's data argument.
        /// </summary>
        private void NewThreadStart(ParameterizedThreadStart fun, object obj = null)
        {
            Thread thracInitUrls = new Thread(fun);
            thracInitUrls.IsBackground = true;
            thracInitUrls.SetApartmentState(ApartmentState.STA);
            thracInitUrls.Start(obj);
        }

        private void ThreadInitNotices(object data)
        {
            // Invoke blocks the worker until the UI thread has run the lambda, so the content
            // fetch and the navigation both happen on the UI thread.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                m_Model.GetNoticeContent(m_vm, m_strNoticeId);
                //正文是HTML，交给网页控件显示；声明 UTF-8，中文不乱码
                if (m_vm.NoticeContent != null)
                {
                    webctrl.NavigateToString("<meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\">" + m_vm.NoticeContent);
                }
            }));
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {

        }

        //调用的方法(接收HTML中自定义的消息) 
        private void MouseWheelEventHandler(int e)
        {
            // The offset moves opposite to the delta: a wheel-up delta of 120 at offset 300
            // scrolls to 180.
            scrView.ScrollToVerticalOffset(scrView.VerticalOffset - e);
        }

        //实现ObjectForScripting对象 
        [ComVisible(true)]
        public class OprateBasic
        {
            private RSNoticeContentPage instance;
            public OprateBasic(RSNoticeContentPage instance)
            {
                this.instance = instance;
            }

            public void MouseWheelEvent(int p)
            {
                instance.MouseWheelEventHandler(p);
            }
        }

        private void webbrowser_LoadCompleted(object sender, NavigationEventArgs e)
        {
            // This is assigned before the script is injected, so the injected handler's
            // window.external call resolves to this page.
            webctrl.ObjectForScripting = new OprateBasic(this);

            mshtml.HTMLDocument d = (mshtml.HTMLDocument)webctrl.Document;

            // Hiding overflow on the root element removes the browser's own scrollbar, leaving the
            // outer scroll viewer in charge of scrolling.
            d.documentElement.style.overflow = "hidden";
            //设置滚动条不可见 
            var scrollBarExist = d.body.getAttribute("scrollHeight", 0);

            d.body.setAttribute("scroll", "no", 1);
            // The control is made as tall as the document's scrollHeight, so the whole body lays
            // out at once and the outer viewer scrolls past it.
            webctrl.Height = scrollBarExist;

            IHTMLWindow2 win2 = (IHTMLWindow2)d.parentWindow;
            //向HTML中注入回调函数 
            win2.execScript("document.body.onmousewheel=function getmouseinfo(){var delta = window.event.wheelDelta || -window.event.deltaY+40;window.external.MouseWheelEvent(delta)}", "javascript");
        }


        private void listBoxAttach_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Wheel input over the attachment list is forwarded to the outer scroll viewer using
            // the same subtraction as the HTML wheel bridge.
            scrView.ScrollToVerticalOffset(scrView.VerticalOffset - e.Delta);
        }

        private void tbShow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The clicked TextBlock's DataContext is expected to be an attachment view model, and
            // its id, url, size and name are copied into the download request.
            RSNoticeAttachmentViewModel vm = (sender as System.Windows.Controls.TextBlock).DataContext as RSNoticeAttachmentViewModel;

            RSShellData.DownLoadInfo downloadinfo = new RSShellData.DownLoadInfo();
            downloadinfo.m_resId = vm.FileID;
            downloadinfo.m_strUrl = vm.FileUrl;
            downloadinfo.len = vm.LongFileSize;
            downloadinfo.m_strfilename = vm.FileName;
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.DownLoadEvent, downloadinfo);
                // 下载文件

            }));
        }
    }
}
