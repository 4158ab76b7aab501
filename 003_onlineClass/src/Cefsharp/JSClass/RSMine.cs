/*
 * Serves as the bridge object for the personal page. openVideo maps the page's open-type code to a
 * player code and raises the video-play event synchronously on the WPF UI thread. reLoad returns
 * the wrapped RSCefsharpBase to its home page or its current page.
 */
namespace onlineClass.Cefsharp.JSClass
{
    class RSMine
    {
        RSCefsharpBase m_Obj;

        public RSMine()
        {
        }

        public RSMine(object obj)
        {
            m_Obj = (RSCefsharpBase)obj;
        }


        /// <summary>
        /// 打开课程链接，直接播放课程视频
        /// </summary>
        /// <param name="iaConfigId">课程id</param>
        /// <param name="resInfoId">视频id</param>
        /// <param name="openType">打开类型</param>
        /// <param name="url">vlc视频直接播放链接</param>
        public void openVideo(string titleName, int iaConfigId, int resInfoId, string url, int openType)
        {
            MainView.RSVideoPlayInfo obj = new MainView.RSVideoPlayInfo();

            obj.strShowTitle = titleName;
            obj.iaConfigId = iaConfigId;
            obj.resInfoId = resInfoId;
            obj.urlPath = url;

            // Page codes become player codes: 1 or 3 give 4; 21 gives 3 with a URL or 31 with an
            // empty one; 22 with a URL, or 221, gives 0; 22 with an empty URL, or 222, gives 1; 23
            // gives 2; 0 gives -1; and others, such as 7, pass through unchanged. Because && binds
            // tighter than ||, 221 and 222 match whatever the URL is, and a null url differs from
            // "", so it counts as present.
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
        
        public void reLoad(int iflag)
        {
            // 0 picks the URL given to Init; any other value picks the current address.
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
