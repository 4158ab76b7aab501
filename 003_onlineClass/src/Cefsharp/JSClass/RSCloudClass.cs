/*
 * Serves as the bridge object for the cloud-class page. Its methods turn page calls into
 * app-controller events, such as logout or opening a live room, or act locally by opening web
 * links in the system handler and reloading the wrapped RSCefsharpCloudClass browser. logonExpired
 * dispatches synchronously to the WPF UI thread, while the other controller calls run on whichever
 * thread invokes them.
 */
using System;
using System.Diagnostics;

namespace onlineClass.Cefsharp.JSClass
{
    class RSCloudClass
    {
        private RSCefsharpCloudClass m_Obj;
        public RSCloudClass()
        {
        }

        public RSCloudClass(Object obj)
        {
            m_Obj = (RSCefsharpCloudClass)obj;
        }
        public void logonExpired()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.LogoutEvent, null);
            });
        }
        public void startorjoinMeeting(string strJSon)
        {

        }

        public void openUrl(string url)
        {
            Uri uri;
            // Only an absolute http or https URL is handed to Process.Start; relative paths, file:
            // links and other schemes are ignored without error.
            if (Uri.TryCreate(url, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                Process.Start(url);
            }
        }

        public void reLoad(string iflag)
        {
            // The flag arrives as a string: "0" selects the home page, any other number the
            // current page, and non-numeric text throws FormatException.
            if (int.Parse(iflag) == 0)
            {
                m_Obj.ReLoad(m_Obj.GetHomePage());
            }
            else
            {
                m_Obj.ReLoad(m_Obj.GetCurrentPage());
            }

        }
        public void openLiveApp(int iClassID, string strLiveRoomName)
        {
            (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.RunLiveRoomAppEvent, iClassID);
        }
        public void openLiveAppJY(String classid, String roomid, String chatroomtoken)
        {
            // The three page strings are packed into one RSJYAliRtcFromJS so the controller
            // receives them as a single event argument.
            RSShellData.RSJYAliRtcFromJS info = new RSShellData.RSJYAliRtcFromJS();
            info.classid = classid;
            info.roomid = roomid;
            info.chatroomtoken = chatroomtoken;
            (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.RunJYLiveRoomAppEvent, info);
        }
    }
}
