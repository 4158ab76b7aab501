/*
 * Serves as the bridge object for the course-centre page. openUrl packs tab details into an
 * RSTabItemInfo for the controller. openVideo translates the page's open-type codes into the
 * player codes carried by RSVideoPlayInfo, and downLoadFile builds a DownLoadInfo whose size is
 * measured from the URL. Video and download events are raised synchronously on the WPF UI thread,
 * and reLoad acts on the RSCefsharpBase passed to the constructor.
 */
namespace onlineClass.Cefsharp.JSClass
{
    public class RSCourseCenter
    {
        private RSCefsharpBase m_Obj;
        public RSCourseCenter()
        {
        }

        public RSCourseCenter(object obj)
        {
            m_Obj = (RSCefsharpBase)obj;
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
        public void openVideo(string titleName, int iaConfigId, int resInfoId, string url, int openType)
        {
            MainView.RSVideoPlayInfo obj = new MainView.RSVideoPlayInfo();

            obj.strShowTitle = titleName;
            obj.iaConfigId = iaConfigId;
            obj.resInfoId = resInfoId;
            obj.urlPath = url;

            // Page codes map to player codes as follows: 1 or 3 give 4; 21 gives 3 with a URL and
            // 31 with an empty one; 22 with a URL, or 221, gives 0; 22 with an empty URL, or 222,
            // gives 1; 23 gives 2; 0 gives -1; any other value, such as 5, passes through
            // unchanged. Because && binds tighter than ||, 221 and 222 match whatever the URL is,
            // and a null url is not equal to "", so it counts as present.
            if (openType == 3 || openType == 1)
            {
                //MediaElement视频播放器
                obj.openType = 4;
            }
            else if (openType == 21 && url != "")
            {
                //Vlc视频播放器 videoplayer
                obj.openType = 3;
            }
            else if (openType == 21 && url == "")
            {
                //云包视频
                obj.openType = 31;
            }
            else if (openType == 22 && url != "" || openType == 221)
            {
                //CefSharp视频播放器
                obj.openType = 0;
            }
            else if (openType == 22 && url == "" || openType == 222)
            {
                //LIVE
                obj.openType = 1;
            }
            else if (openType == 23)
            {
                obj.openType = 2;
            }
            else if (openType == 0)
            {
                obj.openType = -1;
            }
            else
            {
                obj.openType = openType;
            }

            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.MainViewVideoPlayViewWorkEvent, obj);
            });
        }
        public void downLoadFile(string Name, string id, int len, string url) {
            RSShellData.DownLoadInfo info = new RSShellData.DownLoadInfo();
            info.m_resId = id;
            info.m_strUrl =url;
            // The stored size is measured from the URL by RSShellFun.GetFileContentLength and
            // narrowed to int; this measurement runs on the calling thread before the UI dispatch.
            info.len = (int)RSShellFun.GetFileContentLength(url);
            info.m_strfilename = Name;
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.DownLoadEvent, info);
            });
        }
        
        public void reLoad(int iflag)
        {
            if (iflag == 0)
            {
                // 0 returns to the page passed to Init; any other value reloads the current
                // address.
                m_Obj.ReLoad(m_Obj.GetHomePage());
            }
            else
            {
                m_Obj.ReLoad(m_Obj.GetCurrentPage());
            }
        }
    }
}
