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
            else if (m_View == null || m_View.m_IPlayAreaControl == null)
            {
                //窗口已关闭(播放区已释放): 命令来自另一视频窗口, 不处理; 聊天室的命令来自其他线程, 不能读 IsLoaded
                return;
            }
            else if (HandleCourseNotify(cmd, obj))
            {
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
            else if (cmd == RSShellData.AppNotifyCmd.CmdVideoWinShareList || cmd == RSShellData.AppNotifyCmd.CmdVideoWinShareCreateBill)
            {
                //分享链接/海报在单独的 STA 线程显示
                onlineClass.ShareModular.RSShareController ssm = new onlineClass.ShareModular.RSShareController();
                System.Threading.Thread thShare = new System.Threading.Thread(cmd == RSShellData.AppNotifyCmd.CmdVideoWinShareList ? new System.Threading.ParameterizedThreadStart(ssm.CreateShareLinkView) : ssm.CreateShareBillView)
                {
                    IsBackground = true
                };
                thShare.SetApartmentState(System.Threading.ApartmentState.STA);
                thShare.Start(m_Model);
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
            //分享用的课程信息
            m_Model.Get3ClassesCourseContentCommonForLivingPreView(playInfo.resInfoId);

            if (m_View == null || (m_View.IsLoaded == false))
                m_View = new onlineClass.VLCView.VideoPlayWindow();

            m_View.InitCourseContent(m_Model.m_CourseContent);
            m_View.InitUserInfo(m_Model.m_SpeakerInfo);
            m_View.InitTabControlItem((RSShellData.VideoPlayViewResType)playInfo.openType);
            InitTabPages((RSShellData.VideoPlayViewResType)playInfo.openType, playInfo.resInfoId);
            m_View.Show();

            m_IPlayControl = new onlineClass.VLCView.IRSPlayControlVlc();
            m_View.InitPlayerControlInterface(m_IPlayControl);
            m_View.ShowTitle(playInfo.strShowTitle);
            m_View.PlayVideo(playInfo.urlPath);
        }

        private int m_iResInfoId;
        private int m_iChatPage = 1;
        private const int m_iChatRows = 20;

        //按窗口显示的页签加载课程信息/评价/发布/聊天记录
        private void InitTabPages(RSShellData.VideoPlayViewResType type, int resId)
        {
            m_iResInfoId = resId;
            if (type == RSShellData.VideoPlayViewResType.UnpublishedVideo)
            {
                m_Model.Get3ClassesPublishInfo(resId);
                m_View.InitPublishPage(m_Model.m_PublishInfo);
            }
            else if (type == RSShellData.VideoPlayViewResType.OnlineVideoStream || type == RSShellData.VideoPlayViewResType.PreLiving || type == RSShellData.VideoPlayViewResType.VideoReview)
            {
                m_iChatPage = 1;
                m_Model.Get3ClassesChatRecords(resId, m_iChatPage, m_iChatRows);
                m_View.InitChatRecords(m_Model.m_ChatRecords, 0, m_iChatRows);
            }
            else
            {
                if (type == RSShellData.VideoPlayViewResType.LivingRecord)
                {
                    m_Model.Get3ClassesCourseInfo(resId);
                    m_View.InitCourseInfo(m_Model.m_CourseInfo);
                }
                m_Model.Get3ClassesCourseComment(resId);
                m_View.InitCourseComment(m_Model.m_CourseComment, resId, m_Model.m_ListCommentTags);
            }
        }

        //课程视频/评价/发布页的命令, 已处理返回 true
        private bool HandleCourseNotify(RSShellData.AppNotifyCmd cmd, object obj)
        {
            if (cmd == RSShellData.AppNotifyCmd.CmdCourseViewOpenVideo)
            {
                m_View.PlayVideo(m_Model.m_CourseContent.m_listVideo[(int)obj].m_strVideoPlayPath);
            }
            else if (cmd == RSShellData.AppNotifyCmd.CmdCourseViewOpenRes)
            {
                //课程资料按其地址交给系统打开
                (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.OpenFileByExecuteEvent, m_Model.m_CourseContent.m_listFile[(int)obj].m_strFilePath);
            }
            else if (cmd == RSShellData.AppNotifyCmd.CmdPublishViewOpenVideo)
            {
                m_View.PlayVideo(m_Model.m_PublishInfo.m_listVideo[(int)obj].m_strVideoPlayPath);
            }
            else if (cmd == RSShellData.AppNotifyCmd.CmdVideoViewRefreshVideoPlayingUIEvent)
            {
                m_View.RefreshVideoPlayingUI((int)obj);
            }
            else if (cmd == RSShellData.AppNotifyCmd.CmdNextChatRecord)
            {
                if (m_iChatPage * m_iChatRows >= m_Model.m_ChatRecords.m_iTotal)
                    return true;
                m_iChatPage++;
                m_Model.Get3ClassesChatRecords(m_iResInfoId, m_iChatPage, m_iChatRows);
                m_View.InitChatRecords(m_Model.m_ChatRecords, m_iChatPage - 1, m_iChatRows);
            }
            else if (cmd == RSShellData.AppNotifyCmd.CmdSubmitCourseComment)
            {
                m_Model.RSSubmitComment(obj);
            }
            else if (cmd == RSShellData.AppNotifyCmd.CmdCommentRefresh)
            {
                m_View.RefreshCourseComment(m_Model.m_CourseComment);
            }
            else if (cmd == RSShellData.AppNotifyCmd.CmdVideoViewDelVideo)
            {
                if (m_View.PublishVideoDeleteVideo((int)obj))
                {
                    m_Model.Delete3ClassesPublishVideo((int)obj);
                    m_Model.Get3ClassesPublishInfo(m_iResInfoId);
                    m_View.InitPublishPage(m_Model.m_PublishInfo);
                }
            }
            else if (cmd == RSShellData.AppNotifyCmd.CmdPublishVideoViewComplete)
            {
                //发布成功: 关闭窗口, 主窗口跳到该课程类型的网页
                int iCourseType = m_Model.Set3ClassesPublishInfo((RSShellData.PublishInfo)obj);
                if (iCourseType != -1)
                {
                    m_View.Close();
                    (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.PublishVideoViewCompleteAppJumpWebViewEvent, iCourseType);
                }
            }
            else
            {
                return false;
            }
            return true;
        }
    }
}
