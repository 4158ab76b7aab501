using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using onlineClass.Cefsharp;

namespace onlineClass.MainView
{
    /// <summary>
    /// 弹出的网页窗口
    /// </summary>
    public partial class RSCefsharpShowWindow : Window
    {
        public string m_TitleName;
        public IntPtr m_hWnd;

        public RSCefsharpShowWindow()
        {
            InitializeComponent();
        }

        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            m_hWnd = new WindowInteropHelper(this).Handle;
            LabTitle.Content = m_TitleName;
        }

        public void ChangeShow(RSCefsharpBase page)
        {
            CefShow.ChangeShow(page);
        }

        public void CloseCef()
        {
            CefShow.CloseCef();
        }

        //  工具窗口的关闭
        private void ImgClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.MainViewCloudDesktopCloseShowToolWindowEvent, m_TitleName);
            CloseCef();
            Close();
        }

        //  Alt+F4 或任务栏关闭后移除窗口信息, 再次打开时新建窗口 (在遍历窗口字典时关闭, 故延后移除)
        private void Window_Closed(object sender, EventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() => {
                (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.MainViewCloudDesktopCloseShowToolWindowEvent, m_TitleName);
            }));
        }
    }
}
