/*
 * Serves as the bridge object for the course-class page. It raises app-controller events to start
 * the live-room app, run a named app, open the net-desk upload view, open a new class tab or start
 * a download, and it reloads the RSCefsharpBase it wraps. openNetDesk and downLoadFile dispatch
 * synchronously to the WPF UI thread; the other event calls run on the calling thread.
 */
using System;

namespace onlineClass.Cefsharp.JSClass
{
    class RSCourseClass
    {
        RSCefsharpBase m_Obj;

        public RSCourseClass()
        {
        }

        public RSCourseClass(Object obj)
        {
            m_Obj = (RSCefsharpBase)obj;
        }

        public void openLiveApp(int iClassID, string strLiveRoomName)
        {
            (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.RunLiveRoomAppEvent, iClassID);
        }

        public void openApp(string strAppName)
        {
            (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.CourseClassRunAppEvent, strAppName);
        }
        //openNetDesk
        public void openNetDesk()
        {
            // The event argument is the underlying browser object returned by GetCefsharpObj, not
            // this bridge, so the constructor must have received a browser wrapper.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.PublishVideoViewNetDeskUploadEvent, m_Obj.GetCefsharpObj());
            });
        }
        public void openUrl(string productName, string iconPath, string tabName, string url, int openType)
        {
            MainView.RSTabItemInfo obj = new MainView.RSTabItemInfo();
            obj.strObjName = productName;
            obj.strImgPath = iconPath;
            obj.strShowTitle = tabName;
            obj.strUrl = url;
            obj.openType = openType;
            (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.MainViewCreateClassNewWorkEvent, obj);
        }
        public void downLoadFile(string Name, string id, int len, string url) {
            RSShellData.DownLoadInfo info = new RSShellData.DownLoadInfo();
            info.m_resId = id;
            info.m_strUrl =url;
            // The stored length comes from GetFileContentLength on the URL and is fetched on the
            // calling thread before the UI dispatch.
            info.len = (int)RSShellFun.GetFileContentLength(url);
            info.m_strfilename = Name;
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.DownLoadEvent, info);
            });
        }
        public void reLoad(int iflag)
        {
            // 0 returns to the home page; any other value reloads the current address.
            if (iflag == 0)
            {
                m_Obj.ReLoad(m_Obj.GetHomePage());
            }
            else
            {
                m_Obj.ReLoad(m_Obj.GetCurrentPage());
            }
        }
    }
}
