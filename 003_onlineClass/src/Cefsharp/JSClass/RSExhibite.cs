/*
 * Serves as the bridge object for an exhibit page in a separate window. closeWin notifies the app
 * controller and then closes the host window and its browser on the UI thread. openUrl asks the
 * controller to open a new Cef tab.
 */
using System;

namespace onlineClass.Cefsharp.JSClass
{
    public class RSExhibite
    {
        private MainView.RSCefsharpShowWindowInfo m_Obj;
        public RSExhibite()
        {
        }

        public RSExhibite(Object obj)
        {
            m_Obj = (MainView.RSCefsharpShowWindowInfo)obj;
        }
        public void closeWin()
        {
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.MainViewCloudDesktopCloseShowWindowEvent, m_Obj);
                // Order matters here: the controller sees m_Obj before the window and then the
                // browser are closed.
                m_Obj.m_Win.Close();
                m_Obj.m_RSCef.Close();
            }));
        }
        public void openUrl(string productName, string iconPath, string tabName, string url, int openType)
        {
            MainView.RSTabItemInfo obj = new MainView.RSTabItemInfo();
            obj.strObjName = productName;
            obj.strImgPath = iconPath;
            obj.strShowTitle = tabName;
            obj.strUrl = url;
            obj.openType = openType;
            (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.MainViewCefControlNewWorkEvent, obj);
        }
    }
}
