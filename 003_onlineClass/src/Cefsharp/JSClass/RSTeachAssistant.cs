using System;

namespace onlineClass.Cefsharp.JSClass
{
    // 弹出网页窗口 (jsObj) 的JS对象: 窗口的最小化和关闭
    public class RSTeachAssistant
    {
        private MainView.RSCefsharpShowWindowInfo m_Obj;

        public RSTeachAssistant(Object obj)
        {
            m_Obj = (MainView.RSCefsharpShowWindowInfo)obj;
        }
        public void minWindow()
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                m_Obj.m_Win.WindowState = System.Windows.WindowState.Minimized;
            }));
        }
        public void closeWin()
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.MainViewCloudDesktopCloseShowWindowEvent, m_Obj);
                m_Obj.m_Win.Close();
                m_Obj.m_RSCef.Close();
            }));
        }
    }
}
