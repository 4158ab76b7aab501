namespace onlineClass.Controller
{
    //点播/回放/嵌入页的视频窗口: 按打开类型建立 VideoPlayWindow 与 VLC 播放区
    public class RSVideoPlayViewController : IReceiveNotifyInterface
    {
        public onlineClass.VLCView.VideoPlayWindow m_View = null;
        //播放器控制界面
        private onlineClass.VLCView.IPlayAreaControllerInterface m_IPlayControl;
        //网盘选择是否交给发布页
        private bool m_bNetDeskForPublish = false;

        public onlineClass.VLCViewModel.VideoPlayModel m_Model = new onlineClass.VLCViewModel.VideoPlayModel();

        public void HandleNotify(RSShellData.AppNotifyCmd cmd, object obj)
        {
            if (cmd == RSShellData.AppNotifyCmd.CmdVideoViewInit)
            {
                SetView(obj);
            }
            else if (m_View == null)
            {
                return;
            }
            else if (cmd == RSShellData.AppNotifyCmd.CmdFullVideoView)
            {
                m_View.RunFullScreen();
            }
            else if (cmd == RSShellData.AppNotifyCmd.CmdHideTabPageVideoView)
            {
                m_View.HideTabControlPage((bool)obj);
            }
            else if (cmd == RSShellData.AppNotifyCmd.CmdChangeScreenVideoView)
            {
                m_View.ChangeScreen((int)obj);
            }
            else if (cmd == RSShellData.AppNotifyCmd.CmdVideoWinDragMove)
            {
                m_View.ToDragMove();
            }
            else if (cmd == RSShellData.AppNotifyCmd.CmdPublishVideoViewLocalUpload)
            {
                Microsoft.Win32.OpenFileDialog ofd = new Microsoft.Win32.OpenFileDialog();
                if (ofd.ShowDialog() == true)
                    m_View.PublishVideoAddRes(ofd.FileName);
            }
            else if (cmd == RSShellData.AppNotifyCmd.CmdUploadSingleFileCallBack)
            {
                m_View.PublishVideoAddResEnd((RSShellData.fileInfo)obj);
            }
            else if (cmd == RSShellData.AppNotifyCmd.CmdDeleteResourcesControl)
            {
                m_View.PublishVideoDeleteRes((string)obj);
            }
            else if (cmd == RSShellData.AppNotifyCmd.CmdPublishVideoViewNetDeskUpload)
            {
                //发布页弹出列表传入的是行号, 网页传入的是浏览器对象
                m_bNetDeskForPublish = obj is int;
            }
            else if (cmd == RSShellData.AppNotifyCmd.CmdPublishNetDeskUploadSelectItem && m_bNetDeskForPublish)
            {
                m_View.PublishVideoAddRes((System.Collections.Generic.List<RSShellData.NetDeskInfo>)obj);
            }
        }

        public void SetView(object obj)
        {
            onlineClass.MainView.RSVideoPlayInfo playInfo = obj as onlineClass.MainView.RSVideoPlayInfo;
            m_Model.Get3ClassesCourseContent(playInfo.resInfoId);
            m_Model.Get3ClassesLivingSpeakerInfo(playInfo.resInfoId);

            if (m_View == null || (m_View.IsLoaded == false))
                m_View = new onlineClass.VLCView.VideoPlayWindow();

            m_View.InitCourseContent(m_Model.m_CourseContent);
            m_View.InitUserInfo(m_Model.m_SpeakerInfo);
            m_View.InitTabControlItem((RSShellData.VideoPlayViewResType)playInfo.openType);
            //未发布的视频: 发布页的视频与资源列表
            if (playInfo.openType == (int)RSShellData.VideoPlayViewResType.UnpublishedVideo)
            {
                m_Model.Get3ClassesPublishInfo(playInfo.resInfoId);
                m_View.InitPublishPage(m_Model.m_PublishInfo);
            }
            m_View.Show();

            m_IPlayControl = new onlineClass.VLCView.IRSPlayControlVlc();
            m_View.InitPlayerControlInterface(m_IPlayControl);
            m_View.ShowTitle(playInfo.strShowTitle);
            m_View.PlayVideo(playInfo.urlPath);
        }
    }
}
