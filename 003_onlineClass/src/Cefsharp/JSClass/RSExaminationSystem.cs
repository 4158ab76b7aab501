/*
 * Serves as the bridge object for an exam page shown in its own window. It switches the
 * RSHookClass hook on and off around an exam, changes the host window's state, and closes the
 * window. Window changes are queued with BeginInvoke, so the page call returns before the UI
 * thread applies them.
 */
using System;

namespace onlineClass.Cefsharp.JSClass
{
    public class RSExaminationSystem
    {
        private MainView.RSCefsharpShowWindowInfo m_Obj;
        public RSExaminationSystem()
        {
        }

        public RSExaminationSystem(Object obj)
        {
            m_Obj = (MainView.RSCefsharpShowWindowInfo)obj;
            // The host window becomes visible in the taskbar as soon as the bridge is built.
            m_Obj.m_Win.ShowInTaskbar = true;
        }
        public void startExam() {
            // startExam and endExam both act on the one instance returned by
            // RSHookClass.GetInstance.
            RSHook.RSHookClass.GetInstance().SetHook();
        }
        public void endExam() {
            RSHook.RSHookClass.GetInstance().UnHook();
        }
        public void minWindow()
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
           {
               m_Obj.m_Win.WindowState = System.Windows.WindowState.Minimized;
           }));
            
        }
        public void maxWindow()
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                m_Obj.m_Win.WindowState = System.Windows.WindowState.Maximized;
            }));
        }
        public void restoreWindow() {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                m_Obj.m_Win.WindowState = System.Windows.WindowState.Normal;
            }));
        }
        public void closeWin()
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.MainViewCloudDesktopCloseShowWindowEvent, m_Obj);
                // The controller is told first and receives m_Obj while its window and browser are
                // still open; the window closes next, then the browser.
                m_Obj.m_Win.Close();
                m_Obj.m_RSCef.Close();
            }));
        }
    }
}
