using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace onlineClass
{
    //程序共用的事件、枚举、数据结构和全局状态(g_)、服务地址(g_Url, 由 RSXMLClass 读取地址配置填写)
    public partial class RSShellData
    {
        public enum AppNotifyCmd
        {
            CmdAppCheckUpdata,
            CmdAppCheckUpdataRet,
            CmdAppJumpWebViewCourseMoreEvent,
            CmdChangeDownloadState,
            CmdChangeScreenVideoView,
            CmdChatRoomBroadCastMessageRecv,
            CmdChatRoomInfoChange,
            CmdChatRoomMessageRecv,
            CmdChatRoomMessageSend,
            CmdChatRoomTokenError,
            CmdCheckCloudClassInfo,
            CmdCloseApp,
            CmdCommentRefresh,
            CmdCourseViewOpenRes,
            CmdCourseViewOpenVideo,
            CmdDeleteResourcesControl,
            CmdDrawerPage,
            CmdFullVideoView,
            CmdGetLiveRoomInfo,
            CmdGetResImageNext,
            CmdHideTabPageVideoView,
            CmdHideWindow,
            CmdIMNewSession,
            CmdIMRecvMsg,
            CmdIMSendMsg,
            CmdInitChatRoom,
            CmdInitIM,
            CmdJumpOtherSwitchAndView,
            CmdJumpScheduleById,
            CmdJumpTaskById,
            CmdLeaveChatRoom,
            CmdLiveRoomSDKUnInit,
            CmdLoginSuccess,
            CmdMainViewClassTabCtrlNewTabItem,
            CmdMainViewClosePopupToolWindow,
            CmdMainViewClosePopupWindow,
            CmdMainViewNewPopupWindow,
            CmdMainViewNewSwitchProgramUIEvent,
            CmdMainViewNewTabItem,
            CmdNetDeskUploadBackBtnClicked,
            CmdNetDeskUploadItemClick,
            CmdNetDeskUploadItemDoubleClick,
            CmdNextChatRecord,
            CmdOpenDownloadPath,
            CmdPublishNetDeskUploadSelectItem,
            CmdPublishVideoViewComplete,
            CmdPublishVideoViewLocalUpload,
            CmdPublishVideoViewNetDeskUpload,
            CmdPublishViewOpenVideo,
            CmdRefreshTopmostCefsharpWin,
            CmdRefreshWorkBenchPage,
            CmdRepeatLogin,
            CmdRunAppType,
            CmdRunDownloadFileView,
            CmdRunJYLiveRoomApp,
            CmdRunLiveRoom,
            CmdRunMainViewWindowMark,
            CmdRunNavigationWin,
            CmdRunNotificationWin,
            CmdSDKChangePullStream,
            CmdSafetyAutoLogin,
            CmdSafetyLoginBegin,
            CmdSafetyLoginEnd,
            CmdSelectSpeakerInfoPreviousClassList,
            CmdSetUserHeadImg,
            CmdShowDrawerDownloadApp,
            CmdShowLoginRet,
            CmdShowWindow,
            CmdSubmitCourseComment,
            CmdSwitchBarSelectIM,
            CmdSwitchSchool,
            CmdSyncIMMessageList,
            CmdUploadSingleFile,
            CmdUploadSingleFileCallBack,
            CmdUserHeadFun,
            CmdVideoViewChatSendMessage,
            CmdVideoViewControllerSetViewPointer,
            CmdVideoViewDelVideo,
            CmdVideoViewInit,
            CmdVideoViewRefreshVideoPlayingUIEvent,
            CmdVideoWinDragMove,
            CmdVideoWinRefreshHotOnlineRes,
            CmdVideoWinShareCreateBill,
            CmdVideoWinShareList,
            CmdZegoLivePopularity,
            CmdZegoSDKChangeStream,
            CmdZegoSDKChat,
            CmdZegoSDKInit,
            CmdZegoVideoViewInit,
            CmdZoomSetting
        }
        public enum AppOperateEvent
        {
            AppAccessTokenError,
            AppCheckUpdataEvent,
            AppCheckUpdataRetEvent,
            CanLogoutKillEvent,
            ChangeScreenVideoViewEvent,
            ChatRoomBroadCastMessageRecvEvent,
            ChatRoomInfoChangeEvent,
            ChatRoomMessageRecvEvent,
            ChatRoomMessageSendEvent,
            ChatRoomTokenErrorEvent,
            CourseClassRunAppEvent,
            CourseCommentViewRefreshEvent,
            CourseCommentViewSubmitEvent,
            CourseVideoViewToOpenResEvent,
            CourseVideoViewToOpenVideoEvent,
            DeleteResourcesControlEvent,
            DeleteVideoViewVideoEvent,
            DownLoadEvent,
            DownLoadOpenSavePathEvent,
            DownLoadStateChangeEvent,
            DownLoadWithoutViewEvent,
            DrawerPageEvent,
            FullScreenVideoViewEvent,
            GetChatRecordsNextEvent,
            GetResImageNextEvent,
            IMCheckCloudClassInfoEvent,
            IMNewSessionEvent,
            IMRecvMsgEvent,
            IMSendMsgEvent,
            InitChatRoomEvent,
            InitIMEvent,
            JumpOtherSwitchAndViewEvent,
            JumpScheduleByIdEvent,
            JumpTaskByIdEvent,
            LeaveChatRoomEvent,
            LiveRoomInfoEvent,
            LiveRoomSDKCloseEvent,
            LoginInButtonClickEvent,
            LoginSuccessEvent,
            LoginViewCreateEvent,
            LogoutEvent,
            MainViewCefControlNewWorkEvent,
            MainViewCloudDesktopCloseShowToolWindowEvent,
            MainViewCloudDesktopCloseShowWindowEvent,
            MainViewCloudDesktopNewWorkEvent,
            MainViewCreateClassNewWorkEvent,
            MainViewCreateEvent,
            MainViewShowHideEvent,
            MainViewVideoPlayViewWorkEvent,
            NetDeskUploadBackBtnClickedEvent,
            NetDeskUploadItemClickEvent,
            NetDeskUploadItemDoubleClickEvent,
            NoneEvent,
            NotifyIconMenuCloseEvent,
            NotifyIconMenuShowEvent,
            OpenFileByExecuteEvent,
            PublishNetDeskUploadSelectItemEvent,
            PublishVideoViewCompleteAppJumpWebViewEvent,
            PublishVideoViewCompleteEvent,
            PublishVideoViewLocalUploadEvent,
            PublishVideoViewNetDeskUploadEvent,
            PublishVideoViewToOpenVideoEvent,
            RefreshTopmostCefsharpWinEvent,
            RefreshVideoViewPlayingVideoUIEvent,
            RefreshWorkBenchPageEvent,
            RepeatLoginEvent,
            RunJYLiveRoomAppEvent,
            RunLiveRoomAppEvent,
            RunLogEvent,
            RunMainViewWindowMarkEvent,
            RunNavigationWinEvent,
            RunNotificationWinEvent,
            SDKPullStreamEvent,
            SafetyAutoLoginEvent,
            SafetyLoginBeginEvent,
            SafetyLoginEndEvent,
            SetUserHeadEvent,
            ShowDrawerDownloadAppEvent,
            SpeakerInfoPreviousClassToOpenEvent,
            SwitchBarIMBtnEvent,
            SwitchSchoolEvent,
            SyncIMMessageListEvent,
            UploadSingleFileCallBackEvent,
            UploadSingleFileEvent,
            UserHeadFunEvent,
            VideoControllerInitEvent,
            VideoControllerSetViewPointerEvent,
            VideoWinDragMoveEvent,
            VideoWinRefreshHotOnlineResEvent,
            VideoWinShareCreateBillEvent,
            VideoWinShareListEvent,
            VisiableTabPageVideoViewEvent,
            WebLoadEndToShowCefWinEvent,
            ZegoControllerInitEvent,
            ZegoSDKIMEvent,
            ZegoSDKPopularityEvent,
            ZegoSDKSendCommendEvent,
            ZegoSDKSetViewPointerEvent,
            ZegoSDKStreamUpdateEvent,
            ZoomAuthRetEvent,
            ZoomSDKJoin,
            ZoomSDKSettingDlg,
            ZoomSDKStart
        }
        public enum EnumChatSessionSettingsButtonType
        {
            CheckBoxBtn,
            NavigationBtn,
            NavigationBtnNoHeadImg,
            RenameBtn,
            TextBtn
        }
        public enum EnumChatSessionType
        {
            AnnouncementNotice,
            Chat,
            Group,
            User
        }
        public enum EnumIMGroupPermission
        {
            GroupOwner = 3,
            Manager = 2,
            Member = 1
        }
        public enum EnumIMMsgType
        {
            RSIMTypeGetOfflineMsgEnd,
            RSIMTypeGroupChat,
            RSIMTypeP2PChat,
            RSIMTypeReadReceipt
        }
        //服务器会话状态中的终止状态(同 RSIMSessionStatus: 0 群解散, 3 移出群, 4 退出/离职), 1 正常、2 全员禁言不在其中
        public enum EnumIMSessionStatus
        {
            BLACKLIST = 4,
            DISANDGROUP = 0,
            REMOVEFROMGROUP = 3
        }
        public enum EnumSocketOpCodeClient
        {
            SOCKET_IM
        }
        public enum LeftSwitchBar
        {
            SwitchBarAddrList,
            SwitchBarClass,
            SwitchBarCloudDesktop,
            SwitchBarCourse,
            SwitchBarIM,
            SwitchBarSchedule,
            SwitchBarTodo,
            SwitchBarWork,
            SwitchBarMy
        }
        public enum NavigationPage
        {
            PageAddressList,
            PageClass,
            PageCourse,
            PageExhibition,
            PageForgetPwd1,
            PageForgetPwd2,
            PageIM,
            PageLogin,
            PageLogining,
            PageMail,
            PageMessage,
            PageMore,
            PageMy,
            PageQRLogin,
            PageSchedule,
            PageTodoTask,
            PageUserInfo,
            PageWorkDesktop
        }
        public enum ProtocolTypeU
        {
            LeaveRoomTypeU,
            LikeTypeU,
            MessageSendTypeU
        }
        public enum RSIMSessionStatus
        {
            SessionStatusInvalid = 0,
            SessionStatusOutofGroup = 3,
            SessionStatusQuitGroup = 4
        }
        //g_UserType 的值, 99 为系管(同 RSNoticesModel/RSNoticeEditRightsConverter)
        public enum RSUserType
        {
            Root = 99
        }
        //值即 openVideo 设定的 openType(控制器直接转换)
        public enum VideoPlayViewResType
        {
            File = 5,
            Image = 6,
            LivingRecord = 2,
            OnlineVideoStream = 0,
            PreLiving = 3,
            PreLivingZego = 31,
            UnpublishedVideo = -1,
            Video = 4,
            VideoReview = 7,
            ZegoStream = 1
        }
        //直播壳程序的消息结构(经 RSSocketClient 按字节发送)
        //#RS#RMWAIF 的房间信息(房间号为 int)
        public struct RSLiveRoomInfo
        {
            public int RoomID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string UserName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string UserID;
        }
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct RSPullStreamInfo
        {
            public int Command;
            public int SetValue;
        }
        public class RSAliRtcInfo
        {
            public string appId;
            public string channelId;
            public string userId;
            public string nonce;
            public string timeStamp;
            public string token;
            public List<string> gslb = new List<string>();
        }
        public class ChatContent
        {
            public int m_iId;
            public int m_iResid;
            public int m_iTime;
            public string m_strContent;
            public string m_strUserHead;
            public string m_strUserName;
        }
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct ChatRoomInfo
        {
            public int allowSpeaking;
            public int handsup;
            public int like;
            public string notice;
            public int onlineMember;
        }
        public class CourseComment
        {
            public List<UserCommentGroup> m_listComments = new List<UserCommentGroup>();
        }
        public class CourseContent
        {
            public List<fileInfo> m_listFile = new List<fileInfo>();
            public List<videoInfo> m_listVideo = new List<videoInfo>();
        }
        public class CourseContentCommon
        {
            public bool m_bSpeaker;
            public int m_iCollected;
            public int m_iCourseType;
            public int m_iLikeNumber;
            public int m_iState;
            public int m_iresInfoId;
            public long m_lTime;
            public List<videoInfo> m_listVideo = new List<videoInfo>();
            public string m_strCourseIntroduce;
            public string m_strCourseName;
            public string m_strCoverUrl;
            public string m_strShareUrl;
            public string m_strSourceId;
            public string m_strSpeaker;
            public string m_strStartTime;
            public string m_strlivingNotice;
        }
        public class CourseInfo
        {
            public int m_iCollected;
            public int m_iCourseScore;
            public string m_strCourseInfo;
            public string m_strCourseName;
            public string m_strCoverUrl;
        }
        public class HotOnlineRes
        {
            public onlineClass.RSShellData.HotResComment m_Comment;
            public string m_courseName;
            public string m_coverUrl;
            public int m_iResHeight;
            public int m_iResWidth;
            public int m_iresinfoid;
            public List<string> m_picUrls = new List<string>();
            public string m_thirdAttachId;
            public string m_thirdAttachPath;
            public string m_thumbnailCoverUrl;
        }
        public class HotOnlineResImageListViewer
        {
            public Dictionary<int, HotOnlineRes> m_CourseResPageList = new Dictionary<int, HotOnlineRes>();
        }
        public class HotResComment
        {
            public bool m_bPublic;
            public int m_iCollected;
            public int m_iLikeNum;
            public int m_ibLiked;
            public int m_iresid;
            public List<UserCommentGroup> m_listComments = new List<UserCommentGroup>();
        }
        public class IMResDbDownLoadInfo
        {
            public string fileicon;
            public string filename;
            public long filesize;
            public string filesuffix;
            public string localid;
            public string localpath;
            public string msgid;
            public string sessionId;
            public string sourcepath;
            public string sourceuid;
            public override string ToString() { return filename; }
        }
        public struct JoinLinkData
        {
            public string code;
            public string pwd;
        }
        public class LiveClassChatRecords
        {
            public List<ChatContent> m_ListRows = new List<ChatContent>();
            public int m_iTotal;
        }
        public class NetDeskInfo
        {
            public int m_ifileSize;
            public int m_ifileType;
            public int m_isDir;
            public string m_strfileExt;
            public string m_strfileId;
            public string m_strfileName;
            public string m_strfilePath;
            public string m_strfileSizeStr;
            public string[] m_strtreePathArr;
        }
        public class PreviousClass
        {
            public int m_iResInfoId;
            public long m_lBeginTimeStamp;
            public string m_strCourseIntroduce;
            public string m_strCoverImageUrl;
            public string m_strCoverthumImageUrl;
            public string m_strLiveName;
            public string m_strLiveStartTime;
            public string m_strSpeakerName;
            public string m_strStatus;
            public string m_strWatchNumber;
        }
        public class PublishInfo
        {
            public int m_iResInfoId;
            public List<fileInfo> m_listFile = new List<fileInfo>();
            public List<videoInfo> m_listVideo = new List<videoInfo>();
            public string m_strCover;
            public string m_strCoverUrl;
            public string m_strIntroduce;
            public string m_strName;
        }
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct RSBroadCastMessageInfo
        {
            public string eventAction;
            public string eventData;
            public string eventName;
        }
        public class RSFeedBackInfo
        {
            public string[] strImages;
            public string strQuestionType;
            public string strUserLine;
            public string strUserPlatform;
            public string strUserQuestion;
        }
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public class RSIMRecvMessage
        {
            public string groupId;
            public string groupSettingTip;
            public string msg;
            public string msgCode;
            public string msgFromUserHead;
            public string msgFromUserId;
            public string msgFromUserName;
            public string msgGid;
            public string msgTo;
            public string msgType;
            public string msgid;
            public string sendTime;
            public string sessionGId;
            public string sessionId;
        }
        public class RSIMSendMessage
        {
            public RSMessageInfo info;
            public ProtocolTypeU typeU;
        }
        //字符串为定长内联(RSIMController.SendtoIMPacket 的 StructureToPtr(..., true) 不释放指针): msg 同消息表 content 的 6144, 其余同 001 壳结构的 256
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public class RSIMSendPacket
        {
            public int IMtype;
            public int IMtypeU;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string endReadmsgid;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string endReadmsgidTimeSp;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string fristReadmsgid;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string fristReadmsgidTimeSp;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 6144)]
            public string msg;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string msgCode;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string msgTo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string msgType;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string msgid;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string readScope;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string sessionId;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string sessionType;
        }
        public class RSJYAliRtcFromJS
        {
            public string chatroomtoken;
            public string classid;
            public string roomid;
        }
        //字符串为定长内联(SendtoMessage 的 StructureToPtr(..., true) 不释放指针): message 同 001 RSLiveIMInfo 的 1024, 其余 256
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct RSMessageInfo
        {
            public int like;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
            public string message;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string messageScope;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string messageTo;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string mssageType;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string notice;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string user;
        }
        public class RSPupopViewResInfo
        {
            public AppOperateEvent Appevent;
            public string strImgPath;
            public string strImgPath_N;
            public string strShow;
        }
        public class RSSafetyInfoClass
        {
            public bool m_bCannotSkip;
            public string m_executeSecurityAssessProject;
            public string m_loginPageRet;
            public string m_securityAssessToken;
            public string m_subTip;
            public string m_tip;
        }
        public class SchoolInfo
        {
            public int m_iSchoolId;
            public int m_iUserId;
            public string m_strSchoolLogoPath;
            public string m_strSchoolName;
        }
        public class SendComment
        {
            public int m_ievaluateScore;
            public int m_ievaluateSecond;
            public int m_iresInfoId;
            public List<string> m_listTags = new List<string>();
            public string m_strevaluateContent;
        }
        public class SpeakerInfo
        {
            public int m_iCourseCount;
            public int m_iPopularity;
            public List<PreviousClass> m_listClass = new List<PreviousClass>();
            public string m_strHeaderUrlPath;
            public string m_strLevelName;
            public string m_strSchool;
            public string m_strSpeakerIntroduce;
            public string m_strSpeakerName;
        }
        public class UpLoadInfo
        {
            public object m_UI;
            public string m_strfile;
        }
        public class UserComment
        {
            public int m_iEvaluateSound;
            public int m_iId;
            public string m_strEvaluateContent;
            public string m_strEvaluateTime;
        }
        public class UserCommentGroup
        {
            public int m_iScore;
            public int m_iUserId;
            public List<UserComment> m_listComments = new List<UserComment>();
            public List<string> m_listTags = new List<string>();
            public string m_strUserHeaderUrlPath;
            public string m_strUserName;
        }
        public class ZegoSendCmd
        {
            public int iMode;
            public string strcmd;
            public string strjson;
        }
        public class fileInfo
        {
            public int m_iResInfoId;
            public int m_iSize;
            public string m_strFileIcon;
            public string m_strFileName;
            public string m_strFilePath;
            public string m_strFileSize;
            public string m_strFileType;
            public string m_strid;
        }
        public class videoInfo
        {
            public int m_iDuration;
            public int m_iResInfoId;
            public int m_iSize;
            public int m_iVideoId;
            public int m_iVideoOrder;
            public string m_strVideoName;
            public string m_strVideoPlayPath;
        }
        public static bool IMDisConnect;
        public static int IunReadMsgCount;
        public static string g_AccessMobilePhone;
        public static string g_AccessToken;
        public static MivaTro.RSShellData.RSAliLiveRoomInfo g_AliLiveRoomInfo;
        public static RSAliRtcInfo g_AliRtcInfo = new RSAliRtcInfo();
        public static string g_AppKey;
        public static string g_AppVersion;
        public static int g_LanguageIndex;
        public static List<SchoolInfo> g_ListSchool = new List<SchoolInfo>();
        public static MivaTro.RSShellData.RSLiveIMInfo g_LiveIMInfo;
        public static RSLiveRoomInfo g_LiveRoomInfo;
        public static MivaTro.RSShellData.RSSDKInfo g_LivingSdkinfo;
        public static string g_LoginWay = "windows";
        public static bool g_PermissionExhibition;
        public static bool g_PermissionPatrolclass;
        public static RSPullStreamInfo g_PullStreamInfo;
        public static string g_QRAutoLoginPwdMD5;
        public static string g_RSChatRoomLoginToken;
        public static string g_RSIMToken;
        public static int g_SoftVer;
        public static string g_StrServerConnectFailed;
        public static string g_UrlAddManagersToGroup;
        public static string g_UrlAddUserToCommonContacts;
        public static string g_UrlAddUserToGroup;
        public static string g_UrlAddressList;
        public static string g_UrlAddressUserOrg;
        public static string g_UrlAliRtcInfo;
        public static string g_UrlChangeGroupIcon;
        public static string g_UrlChangeHead;
        public static string g_UrlChangeMobile;
        public static string g_UrlChangePwd;
        public static string g_UrlChangeUserName;
        public static string g_UrlChatRoomInfo;
        public static string g_UrlCheckAccount;
        public static string g_UrlCheckMobile;
        public static string g_UrlCheckMobileCode;
        public static string g_UrlCheckUpdata;
        public static string g_UrlCheckedRemoveSession;
        public static string g_UrlClearSessionMsg;
        public static string g_UrlCloudDesktopCommonAppIconAdd;
        public static string g_UrlCloudDesktopIcon;
        public static string g_UrlCloudDesktopTopInfo;
        public static string g_UrlFeedBack;
        public static string g_UrlGetGroupInfoByGroudId;
        public static string g_UrlGetHistoryMessage;
        public static string g_UrlGetIMToken;
        public static string g_UrlGetOfflineMessageList;
        public static string g_UrlGetQRImage;
        public static string g_UrlGetSessionList;
        public static string g_UrlGetSyncMessageList;
        public static string g_UrlGroupReName;
        public static string g_UrlGroupRemoveUser;
        public static string g_UrlGroupUserReName;
        public static string g_UrlIM;
        public static string g_UrlIMAddressCommonUsersList;
        public static string g_UrlIMAddressGroupList;
        public static string g_UrlIMAddressListRoot;
        public static string g_UrlIMAddressSearchUser;
        public static string g_UrlIMCreateGroup;
        public static string g_UrlIMGetSingleSessionInfo;
        public static string g_UrlIMGetSingleSessionInfoNew;
        public static string g_UrlIMGroupNoticeCreate;
        public static string g_UrlIMGroupNoticeDelete;
        public static string g_UrlIMGroupNoticeUpdate;
        public static string g_UrlIMGroupTransfer;
        public static string g_UrlIMQueryMessageRead;
        public static string g_UrlIQ3ClassCourseHotRes;
        public static string g_UrlIQ3ClassesChatRecords;
        public static string g_UrlIQ3ClassesCourseCenter;
        public static string g_UrlIQ3ClassesCourseComment;
        public static string g_UrlIQ3ClassesCourseCommentTags;
        public static string g_UrlIQ3ClassesCourseContent;
        public static string g_UrlIQ3ClassesCourseContentCommon;
        public static string g_UrlIQ3ClassesCourseInfo;
        public static string g_UrlIQ3ClassesDeletePublishVideo;
        public static string g_UrlIQ3ClassesExhibition;
        public static string g_UrlIQ3ClassesGetPublishInfo;
        public static string g_UrlIQ3ClassesLivingSpeakerInfo;
        public static string g_UrlIQ3ClassesMy;
        public static string g_UrlIQ3ClassesPermission;
        public static string g_UrlIQ3ClassesPublishResNetDeskList;
        public static string g_UrlIQ3ClassesResList;
        public static string g_UrlIQ3ClassesStartClass;
        public static string g_UrlIQ3ClassesSubmitComment;
        public static string g_UrlIQ3ClassesSubmitPublishInfo;
        public static string g_UrlIQ3ClassesUploadRes;
        public static string g_UrlLivingRoomInfo;
        public static string g_UrlLoginLog;
        public static string g_UrlLoginPage;
        public static string g_UrlLogout;
        public static string g_UrlNewBindMobile;
        public static string g_UrlNewBindMobileGetCode;
        public static string g_UrlNewUserHead;
        public static string g_UrlNewUserHeadUpdate;
        public static string g_UrlNoticeCanPublish;
        public static string g_UrlNoticeContent;
        public static string g_UrlNoticeDelAdminList;
        public static string g_UrlNoticeDelete;
        public static string g_UrlNoticeGetAdminList;
        public static string g_UrlNoticePage;
        public static string g_UrlNoticePageManager;
        public static string g_UrlNoticePublish;
        public static string g_UrlNoticeSetAdminList;
        public static string g_UrlNoticeSetAllReaded;
        public static string g_UrlNoticesCount;
        public static string g_UrlOnlineClass;
        public static string g_UrlOperateLog;
        public static string g_UrlQRSacnRet;
        public static string g_UrlRemoveManagerFromGroup;
        public static string g_UrlResDelUploadCommon;
        public static string g_UrlResUploadCommon;
        public static string g_UrlRunAppType;
        public static string g_UrlSafetyLoginComplete;
        public static string g_UrlSafetyLoginGetImageCode;
        public static string g_UrlSafetyLoginGetLoginInfo;
        public static string g_UrlSafetyLoginPage;
        public static string g_UrlSafetyLoginRun;
        public static string g_UrlSafetyLoginSet;
        public static string g_UrlScheduleAdd;
        public static string g_UrlScheduleCreateGroup;
        public static string g_UrlScheduleDay;
        public static string g_UrlScheduleDealwith;
        public static string g_UrlScheduleDelete;
        public static string g_UrlScheduleEdit;
        public static string g_UrlScheduleGetEdit;
        public static string g_UrlScheduleHasDatesInMonth;
        public static string g_UrlScheduleMonth;
        public static string g_UrlScheduleWeek;
        public static string g_UrlSelectUsersOrgAndTeachers;
        public static string g_UrlSelectUsersParent;
        public static string g_UrlSelectUsersStudent;
        public static string g_UrlSendMobileCode;
        public static string g_UrlSendNewPwd;
        public static string g_UrlSetSessionHide;
        public static string g_UrlSetSessionTop;
        public static string g_UrlSettingIMbannedSession;
        public static string g_UrlSettingIMdisbandGroup;
        public static string g_UrlSettingIMdisturbSession;
        public static string g_UrlSettingIMquitGroup;
        public static string g_UrlShareLinkQRUrl;
        public static string g_UrlSwitchSchool;
        public static string g_UrlSyncMessageRead;
        public static string g_UrlTaskGetTodoList;
        public static string g_UrlTaskGetTodoTabItemList;
        public static string g_UrlTodoTaskAdd;
        public static string g_UrlTodoTaskDel;
        public static string g_UrlTodoTaskDetail;
        public static string g_UrlTodoTaskReadDone;
        public static string g_UrlTodoTaskReadList;
        public static string g_UrlUserInfo;
        public static string g_UrlWork;
        public static string g_UserHeadImgPath;
        public static int g_UserID;
        public static string g_UserMobilePhone;
        public static string g_UserName;
        public static string g_UserNameID;
        public static string g_UserRealName;
        public static int g_UserType;
        public static string g_ZegoSDKAppKey;
        public static string g_ZegoSDKAppSecret;
        public static bool g_bCanUpdata;
        public static bool g_bSafetyLogin;
        public static SchoolInfo g_currentSchool = new SchoolInfo();
        public static string g_dbtimestampForGetOfflineMessage;
        public static Dictionary<string, Dictionary<string, string>> g_gatewayAddr = new Dictionary<string, Dictionary<string, string>>();
        public static int g_iMainPage;
        public static int g_iNavigation3Class;
        public static int g_iSelectUrl;
        //课程类型名, 下标为回复中的 courseType - 1 (分享链接/海报)
        public static string[] g_strCourseType = { "专递课堂", "名师课堂", "名校网络课堂" };
        public static string g_strDownLoadPath = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), "Downloads");
        public static string g_strLivingRoomID;
        //主界面各页面的键: 1 工作台 2 通讯录 3 消息 4 课程 5 上课 6 展示 7 我的 8 待办 9 日程
        public static string[] g_strNavigationPageKey = { "", "WorkDesktop", "AddressList", "IM", "CourseCenter", "Classroom", "Exhibition", "My", "TodoTask", "Schedule" };
        public static string g_strProductIntroductionPath;
        public static string g_strSafetyUserName;
        public static string g_strSafetyUserPwd;
        public static string g_strUserAgreementPath;
        public static string g_submitUrl;
        public static string g_uploadUrl;
    }
}
