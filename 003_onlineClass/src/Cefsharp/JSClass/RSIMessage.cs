/*
 * Serves as the bridge object for the instant-messaging page and wraps an RSCefsharpIM. It opens
 * http or https download links with the system handler, raises logout, update-check and
 * course-check events on the app controller, and reloads the IM browser.
 */
using System;

namespace onlineClass.Cefsharp.JSClass
{
    class RSIMessage
    {
        private RSCefsharpIM m_Obj;

        public RSIMessage()
        {
        }

        public RSIMessage(object obj)
        {
            m_Obj = (RSCefsharpIM)obj;
        }
        /**
         * 下载中控
         */
        public void download(String url) {
            Uri uri;
            // Anything that is not an absolute http or https URL is silently ignored.
            if (Uri.TryCreate(url, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                System.Diagnostics.Process.Start(url);
            }
            
        }
        public void logonExpired()
        {
            // Invoke blocks the caller until the logout event has been handled on the WPF UI
            // thread.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.LogoutEvent, null);
            });
        }
        public void checkUpdate()
        {
            (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.AppCheckUpdataEvent, null);
        }
        public void startorjoinMeeting(string strJSon)
        {

        }
        public void reLoad(int iflag)
        {
            // 0 reloads the IM home page; any other number reloads the current address.
            if (iflag == 0)
            {
                m_Obj.ReLoad(m_Obj.GetHomePage());
            }
            else
            {
                m_Obj.ReLoad(m_Obj.GetCurrentPage());
            }
        }

        /**
        * @Example 检查是否已经有该课程 openType=1 有此课程则跳转，=2没有该课程弹出加入该课程的对话框
        */
        public void checkClassInfo(string productName, string iconPath, string tabName, string url, string openType)
        {
            MainView.RSTabItemInfo obj = new MainView.RSTabItemInfo();
            obj.strObjName = productName;
            obj.strImgPath = iconPath;
            obj.strShowTitle = tabName;
            obj.strUrl = url;
            // openType is parsed from text, so "2" becomes 2, and a non-numeric string throws
            // FormatException before the event is raised.
            obj.openType = int.Parse(openType);
            (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.IMCheckCloudClassInfoEvent, obj);
        }

    }
}
