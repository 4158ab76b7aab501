/*
 * Acts as the central event hub of the client. Callers pass an AppOperateEvent and an optional
 * payload to OperateEvent, which either relays it as an AppNotifyCmd through notifyListener or
 * does local work such as launching helper executables, showing dialogs and saving XML state.
 * Feature controllers live in public fields that stay null until the first event that needs them;
 * at that point each is constructed and passed to addListener before the matching notification
 * goes out. Init prepares process-wide services and has to run before any browser is created.
 * Logout, forced re-login and close all save XML state and then launch elmerioSwitch.exe.
 */
using onlineClass.Http;
using onlineClass.MainView;
using onlineClass.Upgrade;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Management;
using System.IO;
using System.Timers;
using System.Windows.Forms;

namespace onlineClass.Controller
{
    /*
     * 
     * 此文件主要是实现业务处理
     * 
    */
    public class RSAppController : RSNotifyBase
    {
        /// <summary>
        /// Every controller field starts null and is filled lazily inside OperateEvent or a helper,
        /// then registered with addListener. Code that reads m_MainViewWinController.m_MainWin,
        /// such as the user-head and navigation cases, therefore needs RunMainViewWindow to have
        /// run first.
        /// </summary>
        public RSMainViewWindowController m_MainViewWinController = null;
        public RSLoginController m_LoginController = null;
        /// <summary>
        /// Shared by three paths: RunLiveRoomApp, GetLiveRoomAppInfo and the RunJYLiveRoomAppEvent
        /// case. Whichever runs first creates the single instance, and the other two reuse it.
        /// </summary>
        public MivaTroConrtoller m_liveController = null;
        public RSZegoController m_ZegoController = null;
        public RSAliRtcController m_AliRtcController = null;
        public RSVideoPlayViewController m_LivingVideoController = null;
        public RSDownloadController m_DownloadController = null;
        public RSPreRunAppController m_PreRunAppController = null;
        public RSNetDeskController m_NetDeskController = null;
        public RSUploadController m_UploadController = null;
        public RSUserHeadController m_UserHeadController = null;
        public RSNavigationController m_NavigationController = null;
        public RSChatRoomController m_ChatRoomController = null;
        public RSIMController m_IMController = null;
        public RSNotificationController m_NotificationController = null;

        /// <summary>
        /// Startup preparation, called before any login or main-view event. It resets two globals,
        /// reads the app version, initialises CefSharp, warms up VLC on a background thread and
        /// loads emoji paths. Only the VLC step runs asynchronously; the other steps finish before
        /// Init returns.
        /// </summary>
        public void Init()
        {
            // Fixed starting values written on every Init call, so any earlier values are
            // overwritten.
            RSShellData.g_SoftVer = 0;
            RSShellData.g_bSafetyLogin = true;
            // 获取程序版本
            RSShellData.g_AppVersion = RSShellFun.get_AppVersion();
            // CefSharp has to be initialised once per process before any ChromiumWebBrowser is
            // created, so this step comes before anything that could open a browser view.
            SetCefSetting();
            InitVlc();
            RSEmoji.RSEmojiClass.InitEmojiPathList();
        }

        /// <summary>
        /// Goes through the application's AppController rather than this instance. The update check
        /// then lands in OperateEvent with AppCheckUpdataEvent, which lazily creates the pre-run
        /// controller and notifies CmdAppCheckUpdata.
        /// </summary>
        public void CheckAppVersionForUpgrade()
        {
            // 检查更新
            (System.Windows.Application.Current as onlineClass.App).AppController.OperateEvent(RSShellData.AppOperateEvent.AppCheckUpdataEvent);
        }

        /// <summary>
        /// Runs VlcCreateOnce on a new thread so loading the native libvlc libraries does not block
        /// the caller. The thread is not joined, so Init returns before the player exists.
        /// </summary>
        void InitVlc()
        {
            System.Threading.Thread vlcThread = new System.Threading.Thread(VlcCreateOnce);
            // VlcControl is a WPF control, and WPF controls can only be constructed on an STA
            // thread. An MTA thread would throw InvalidOperationException in the constructor.
            vlcThread.SetApartmentState(System.Threading.ApartmentState.STA);
            vlcThread.Start();
        }

        /// <summary>
        /// Creates a throwaway VlcControl and, if it has no player yet, builds one from the bundled
        /// libvlc folder. The control is a local, so nothing keeps a reference once the thread
        /// ends.
        /// </summary>
        void VlcCreateOnce()
        {
            var mediaPlayer = new Vlc.DotNet.Wpf.VlcControl();

            if (mediaPlayer.SourceProvider.MediaPlayer == null)
            {
                // IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one. A 64-bit process
                // therefore resolves to BaseDirectory\libvlc\win-x64, and a 32-bit one to
                // BaseDirectory\libvlc\win-x86.
                var currentDirectory = System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "libvlc", System.IntPtr.Size == 4 ? "win-x86" : "win-x64");
                var libDirectory = new System.IO.DirectoryInfo(currentDirectory);
                mediaPlayer.SourceProvider.CreatePlayer(libDirectory);
            }
        }

        /// <summary>
        /// Configures and starts the CefSharp runtime. Any exception is shown to the user and
        /// swallowed, so Init keeps going even if Cef failed to start.
        /// </summary>
        public void SetCefSetting()
        {
            try
            {
                // GPU use is turned off through a Chromium command-line switch. Browser
                // subprocesses run from elmerioBrowser.exe in the application folder instead of
                // the default subprocess executable.
                var settings = new CefSharp.CefSettings()
                {
                    CefCommandLineArgs = { { "disable-gpu", "1" } },
                    BrowserSubprocessPath = AppDomain.CurrentDomain.BaseDirectory + "\\elmerioBrowser.exe"
                };

                // Cef.Initialize may only succeed once per process; a second call in the same
                // process fails. Init is the only caller shown.
                CefSharp.Cef.Initialize(settings);
            }
            catch (Exception ex)
            {
                // Only the exception message reaches the user; the stack trace is lost.
                System.Windows.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Main dispatcher. Most cases just map the event to one AppNotifyCmd and forward obj
        /// unchanged. Some cases first create a controller on demand. Others run local helpers that
        /// launch processes, show dialogs or write XML. Events without a case fall out of the
        /// switch and do nothing.
        /// </summary>
        public void OperateEvent(RSShellData.AppOperateEvent Appevent, object obj = null)
        {
            switch (Appevent)
            {
                // 检查更新
                case RSShellData.AppOperateEvent.AppCheckUpdataEvent:
                    // The pre-run controller is created at most once here or in the login-success
                    // case, whichever comes first, and registered before any notification is sent
                    // to it.
                    if (m_PreRunAppController == null)
                    {
                        m_PreRunAppController = new RSPreRunAppController();
                        addListener(m_PreRunAppController);
                    }
                    // The payload is always null for the update check, whatever obj holds.
                    notifyListener(RSShellData.AppNotifyCmd.CmdAppCheckUpdata, null);
                    break;
                case RSShellData.AppOperateEvent.LoginViewCreateEvent: // 开启登录页面事件
                    if (m_LoginController == null)
                    {
                        m_LoginController = new RSLoginController(obj);
                        addListener(m_LoginController);
                    }
                    break;
                case RSShellData.AppOperateEvent.LogoutEvent: // 注销事件
                    DoLogout();
                    break;
                // Order matters here. DoLogout saves state, broadcasts CmdCloseApp and starts
                // elmerioSwitch.exe with argument 1. Only then is CmdRepeatLogin sent, so
                // listeners receive the close command before the repeat-login command.
                case RSShellData.AppOperateEvent.RepeatLoginEvent:// 被踢下线事件
                    DoLogout();
                    DoRepeatLogin();
                    break;
                case RSShellData.AppOperateEvent.SafetyLoginBeginEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdSafetyLoginBegin, obj);
                    break;
                case RSShellData.AppOperateEvent.SafetyLoginEndEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdSafetyLoginEnd, obj);
                    break;
                case RSShellData.AppOperateEvent.SafetyAutoLoginEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdSafetyAutoLogin, obj);
                    break;
                // Both events share one startup chain, run in this order: SQLite init, IM init
                // with the stored IM token, the pre-run controller and CmdRunAppType, the live
                // upload helper, and finally the main window with CmdLoginSuccess.
                case RSShellData.AppOperateEvent.LoginSuccessEvent: // 登录成功事件
                case RSShellData.AppOperateEvent.MainViewCreateEvent: // 主页面创建事件
                    // The local database is initialised before the IM controller, which is created
                    // on the next line and may read or write stored messages.
                    RSSQLLiteController.Init();
                    // A recursive call into the InitIMEvent case. It creates m_IMController if
                    // needed and notifies CmdInitIM with the global IM token instead of this
                    // event's obj.
                    OperateEvent(RSShellData.AppOperateEvent.InitIMEvent, RSShellData.g_RSIMToken);
                    if (m_PreRunAppController == null)
                    {
                        m_PreRunAppController = new RSPreRunAppController();
                        addListener(m_PreRunAppController);
                    }
                    notifyListener(RSShellData.AppNotifyCmd.CmdRunAppType, null);

                    // RSLiveUpload.exe is launched on every login-success or main-view-create
                    // event. It is launched before the main window controller exists.
                    RunLiveRoomUpLoad();

                    RunMainViewWindow();
                    break;
                // Intentionally has no action; the event is accepted and ignored.
                case RSShellData.AppOperateEvent.LoginInButtonClickEvent:// 登录
                    break;
                // DoZoomAuthRet has an empty body, so in practice this case only sends
                // CmdShowLoginRet with obj.
                case RSShellData.AppOperateEvent.ZoomAuthRetEvent:
                    DoZoomAuthRet();
                    LoginPageShowRet(obj);
                    break;
                case RSShellData.AppOperateEvent.MainViewCloudDesktopNewWorkEvent:// 主页面点击界面切换事件
                    // obj must be an RSTabItemInfo. Any other type makes the as-cast yield null,
                    // and reading openType then throws NullReferenceException.
                    RSTabItemInfo itemInfo = obj as RSTabItemInfo;
                    // Routing by openType works like this. 0, 100 and 101 open a tab; 1, 11 and 12
                    // open a popup window; 2 shell-executes strUrl; -1 switches the program UI; 20
                    // opens the drawer page. For example, openType 11 goes to
                    // MainViewCloudDesktopNewWindow, and openType 5 matches nothing and is
                    // dropped.
                    if (itemInfo.openType == 0 || itemInfo.openType == 100 || itemInfo.openType == 101)
                    {
                        MainViewCloudDesktopNewItem(obj);
                    }
                    else if (itemInfo.openType == 1 || itemInfo.openType == 11 || itemInfo.openType == 12)
                    {
                        MainViewCloudDesktopNewWindow(obj);
                    }
                    else if (itemInfo.openType == 2)
                    {
                        RunFileByShellexecut(itemInfo.strUrl);
                    }
                    else if (itemInfo.openType == -1)
                    {
                        MainViewCloudDesktopSwitchProgramUI(obj);
                    }
                    else if (itemInfo.openType == 20)
                    {
                        notifyListener(RSShellData.AppNotifyCmd.CmdDrawerPage, itemInfo);
                    }
                    break;
                case RSShellData.AppOperateEvent.MainViewCreateClassNewWorkEvent:// 主页面上课切换界面切换
                    // The same RSTabItemInfo precondition applies as in the cloud-desktop case.
                    RSTabItemInfo createClassItemInfo = obj as RSTabItemInfo;
                    // This path accepts fewer values. 0 opens a tab in the class tab control, and
                    // 1 or 11 open a popup. 12, 2, -1 and 20 are ignored here, unlike in the
                    // cloud-desktop case.
                    if (createClassItemInfo.openType == 0)
                    {
                        MainViewCreateClassNewItem(obj);
                    }
                    else if (createClassItemInfo.openType == 1 || createClassItemInfo.openType == 11)
                    {
                        MainViewCloudDesktopNewWindow(obj);
                    }
                    break;
                case RSShellData.AppOperateEvent.MainViewCloudDesktopCloseShowWindowEvent:
                    MainViewCloudDesktopCloseWindow(obj);
                    break;
                case RSShellData.AppOperateEvent.MainViewCloudDesktopCloseShowToolWindowEvent:
                    MainViewCloudDesktopCloseToolWindow(obj);
                    break;
                // obj is not passed along, so CmdSetUserHeadImg always carries a null payload.
                case RSShellData.AppOperateEvent.SetUserHeadEvent:
                    MainViewSetUserHeadImage();
                    break;
                case RSShellData.AppOperateEvent.ZoomSDKStart:
                    StartLiveVideo(obj);
                    break;
                case RSShellData.AppOperateEvent.ZoomSDKJoin:
                    JoinLiveVideo(obj);
                    break;
                case RSShellData.AppOperateEvent.ZoomSDKSettingDlg:
                    CallZoomSetting();
                    break;
                // Closing from the tray menu saves XML state and runs elmerioSwitch.exe without
                // the restart argument; see CloseApp.
                case RSShellData.AppOperateEvent.NotifyIconMenuCloseEvent:
                    CloseApp();
                    break;
                case RSShellData.AppOperateEvent.NotifyIconMenuShowEvent:
                    ShowWindow();
                    break;
                case RSShellData.AppOperateEvent.SwitchBarIMBtnEvent:
                    SwitchIMBtn(obj);
                    break;
                case RSShellData.AppOperateEvent.IMCheckCloudClassInfoEvent:
                    SwitchDesktopForCloudClass(obj);
                    break;
                // Uses the default bReRunApp true, so elmerioSwitch.exe receives argument 1.
                case RSShellData.AppOperateEvent.CanLogoutKillEvent:
                    KillToLogout();
                    break;
                case RSShellData.AppOperateEvent.RunLiveRoomAppEvent:
                    RunLiveRoomApp(obj);
                    break;
                case RSShellData.AppOperateEvent.LiveRoomInfoEvent:
                    GetLiveRoomAppInfo(obj);
                    break;
                case RSShellData.AppOperateEvent.MainViewShowHideEvent:
                    HideWindow();
                    break;
                // Reached from ShellFrameEvent when the shell frame reports tag #RS#DEVCKA; the
                // payload arrives here unchanged.
                case RSShellData.AppOperateEvent.ZegoControllerInitEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdZegoSDKInit, obj);
                    break;
                case RSShellData.AppOperateEvent.SDKPullStreamEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdSDKChangePullStream, obj);
                    break;
                case RSShellData.AppOperateEvent.ZegoSDKIMEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdZegoSDKChat, obj);
                    break;
                case RSShellData.AppOperateEvent.ZegoSDKPopularityEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdZegoLivePopularity, obj);
                    break;
                // This event and VideoControllerSetViewPointerEvent both map to
                // CmdVideoViewControllerSetViewPointer, so listeners cannot tell which event it
                // came from.
                case RSShellData.AppOperateEvent.ZegoSDKSetViewPointerEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdVideoViewControllerSetViewPointer, obj);
                    break;
                case RSShellData.AppOperateEvent.ZegoSDKSendCommendEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdVideoViewChatSendMessage, obj);
                    break;
                case RSShellData.AppOperateEvent.LiveRoomSDKCloseEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdLiveRoomSDKUnInit, obj);
                    break;
                case RSShellData.AppOperateEvent.ZegoSDKStreamUpdateEvent:
                    // The payload is dropped; listeners get null no matter what obj held.
                    notifyListener(RSShellData.AppNotifyCmd.CmdZegoSDKChangeStream, null);
                    break;
                // Accepted but does nothing; the video controller is created in RunVideoPlay
                // instead.
                case RSShellData.AppOperateEvent.VideoControllerInitEvent:
                    break;
                case RSShellData.AppOperateEvent.VideoControllerSetViewPointerEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdVideoViewControllerSetViewPointer, obj);
                    break;
                // The same openType routing and RSTabItemInfo precondition as
                // MainViewCloudDesktopNewWorkEvent, duplicated for the Cef-hosted views.
                case RSShellData.AppOperateEvent.MainViewCefControlNewWorkEvent:
                    {
                        RSTabItemInfo CefControlItemInfo = obj as RSTabItemInfo;
                        if (CefControlItemInfo.openType == 0 || CefControlItemInfo.openType == 100 || CefControlItemInfo.openType == 101)
                        {
                            MainViewCloudDesktopNewItem(obj);
                        }
                        else if (CefControlItemInfo.openType == 1 || CefControlItemInfo.openType == 11 || CefControlItemInfo.openType == 12)
                        {
                            MainViewCloudDesktopNewWindow(obj);
                        }
                        else if (CefControlItemInfo.openType == 2)
                        {
                            RunFileByShellexecut(CefControlItemInfo.strUrl);
                        }
                        else if (CefControlItemInfo.openType == -1)
                        {
                            MainViewCloudDesktopSwitchProgramUI(obj);
                        }
                        else if (CefControlItemInfo.openType == 20)
                        {
                            notifyListener(RSShellData.AppNotifyCmd.CmdDrawerPage, CefControlItemInfo);
                        }
                        break;
                    }
                case RSShellData.AppOperateEvent.MainViewVideoPlayViewWorkEvent:
                    RunVideoPlay(obj);
                    break;
                case RSShellData.AppOperateEvent.CourseCommentViewSubmitEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdSubmitCourseComment, obj);
                    break;
                case RSShellData.AppOperateEvent.CourseCommentViewRefreshEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdCommentRefresh, obj);
                    break;
                case RSShellData.AppOperateEvent.CourseVideoViewToOpenResEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdCourseViewOpenRes, obj);
                    break;
                case RSShellData.AppOperateEvent.CourseVideoViewToOpenVideoEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdCourseViewOpenVideo, obj);
                    break;
                case RSShellData.AppOperateEvent.PublishVideoViewToOpenVideoEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdPublishViewOpenVideo, obj);
                    break;
                case RSShellData.AppOperateEvent.DownLoadEvent:
                    // On the first download event only, the saved download list is read from XML
                    // before the controller is created, so the new controller can start from the
                    // stored entries.
                    if (m_DownloadController == null)
                    {
                        RSXMLClass.RSXmlReadDownloadList();
                        m_DownloadController = new RSDownloadController();
                        addListener(m_DownloadController);
                    }
                    // Sent on every download event, including the first, after creation and
                    // registration.
                    notifyListener(RSShellData.AppNotifyCmd.CmdRunDownloadFileView, obj);
                    break;
                case RSShellData.AppOperateEvent.RunLogEvent:
                    RunLogView();
                    break;
                case RSShellData.AppOperateEvent.CourseClassRunAppEvent:
                    RunApp(obj);
                    break;
                case RSShellData.AppOperateEvent.OpenFileByExecuteEvent:
                    RunFileByShellexecut(obj);
                    break;
                case RSShellData.AppOperateEvent.DownLoadWithoutViewEvent:
                    DownLoadWithoutDlg(obj);
                    break;
                case RSShellData.AppOperateEvent.GetChatRecordsNextEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdNextChatRecord);
                    break;
                case RSShellData.AppOperateEvent.SwitchSchoolEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdSwitchSchool, obj);
                    break;
                case RSShellData.AppOperateEvent.FullScreenVideoViewEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdFullVideoView, obj);
                    break;
                case RSShellData.AppOperateEvent.DownLoadStateChangeEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdChangeDownloadState, obj);
                    break;
                case RSShellData.AppOperateEvent.DownLoadOpenSavePathEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdOpenDownloadPath, obj);
                    break;
                case RSShellData.AppOperateEvent.SpeakerInfoPreviousClassToOpenEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdSelectSpeakerInfoPreviousClassList, obj);
                    break;
                case RSShellData.AppOperateEvent.VisiableTabPageVideoViewEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdHideTabPageVideoView, obj);
                    break;
                case RSShellData.AppOperateEvent.ChangeScreenVideoViewEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdChangeScreenVideoView, obj);
                    break;
                case RSShellData.AppOperateEvent.RefreshVideoViewPlayingVideoUIEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdVideoViewRefreshVideoPlayingUIEvent, obj);
                    break;
                case RSShellData.AppOperateEvent.DeleteVideoViewVideoEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdVideoViewDelVideo, obj);
                    break;
                case RSShellData.AppOperateEvent.RefreshTopmostCefsharpWinEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdRefreshTopmostCefsharpWin, obj);
                    break;
                case RSShellData.AppOperateEvent.DeleteResourcesControlEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdDeleteResourcesControl, obj);
                    break;
                case RSShellData.AppOperateEvent.GetResImageNextEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdGetResImageNext, null);
                    break;
                case RSShellData.AppOperateEvent.PublishVideoViewLocalUploadEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdPublishVideoViewLocalUpload, obj);
                    break;
                case RSShellData.AppOperateEvent.PublishVideoViewNetDeskUploadEvent:
                    // The net-desk controller is first needed when publishing from the net desk.
                    // Later net-desk events such as item clicks assume it already exists.
                    if (m_NetDeskController == null)
                    {
                        m_NetDeskController = new RSNetDeskController();
                        addListener(m_NetDeskController);
                    }
                    notifyListener(RSShellData.AppNotifyCmd.CmdPublishVideoViewNetDeskUpload, obj);
                    break;
                case RSShellData.AppOperateEvent.NetDeskUploadBackBtnClickedEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdNetDeskUploadBackBtnClicked, obj);
                    break;
                case RSShellData.AppOperateEvent.NetDeskUploadItemClickEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdNetDeskUploadItemClick, obj);
                    break;
                case RSShellData.AppOperateEvent.NetDeskUploadItemDoubleClickEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdNetDeskUploadItemDoubleClick, obj);
                    break;
                case RSShellData.AppOperateEvent.PublishNetDeskUploadSelectItemEvent:
                    {
                        notifyListener(RSShellData.AppNotifyCmd.CmdPublishNetDeskUploadSelectItem, obj);
                        break;
                    }

                case RSShellData.AppOperateEvent.PublishVideoViewCompleteEvent:
                    {
                        notifyListener(RSShellData.AppNotifyCmd.CmdPublishVideoViewComplete, obj);
                        break;
                    }

                case RSShellData.AppOperateEvent.UploadSingleFileEvent:
                    // Created lazily on the first single-file upload.
                    // UploadSingleFileCallBackEvent only notifies and does not create the
                    // controller.
                    if (m_UploadController == null)
                    {
                        m_UploadController = new RSUploadController();
                        addListener(m_UploadController);
                    }
                    notifyListener(RSShellData.AppNotifyCmd.CmdUploadSingleFile, obj);
                    break;
                case RSShellData.AppOperateEvent.UploadSingleFileCallBackEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdUploadSingleFileCallBack, obj);
                    break;
                case RSShellData.AppOperateEvent.PublishVideoViewCompleteAppJumpWebViewEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdAppJumpWebViewCourseMoreEvent, obj);
                    break;
                case RSShellData.AppOperateEvent.VideoWinShareListEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdVideoWinShareList, null);
                    break;
                case RSShellData.AppOperateEvent.VideoWinShareCreateBillEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdVideoWinShareCreateBill, null);
                    break;
                case RSShellData.AppOperateEvent.VideoWinRefreshHotOnlineResEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdVideoWinRefreshHotOnlineRes, obj);
                    break;
                case RSShellData.AppOperateEvent.VideoWinDragMoveEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdVideoWinDragMove, obj);
                    break;
                case RSShellData.AppOperateEvent.UserHeadFunEvent:
                    // Besides creating the controller, this sets the main window as its owner on
                    // every call. m_MainViewWinController must already exist or this line throws
                    // NullReferenceException.
                    if (m_UserHeadController == null)
                    {
                        m_UserHeadController = new RSUserHeadController();
                        addListener(m_UserHeadController);
                    }
                    m_UserHeadController.SetOwnerWin(m_MainViewWinController.m_MainWin);
                    notifyListener(RSShellData.AppNotifyCmd.CmdUserHeadFun, obj);
                    break;
                case RSShellData.AppOperateEvent.AppCheckUpdataRetEvent:
                    // The update-check result creates the user-head controller, not the pre-run
                    // controller, before CmdAppCheckUpdataRet is sent.
                    if (m_UserHeadController == null)
                    {
                        m_UserHeadController = new RSUserHeadController();
                        addListener(m_UserHeadController);
                    }
                    notifyListener(RSShellData.AppNotifyCmd.CmdAppCheckUpdataRet, obj);
                    break;
                case RSShellData.AppOperateEvent.RunMainViewWindowMarkEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdRunMainViewWindowMark, obj);
                    break;
                // The access-token error path shows a modal dialog; see RunTokenError for the two
                // outcomes.
                case RSShellData.AppOperateEvent.AppAccessTokenError:
                    RunTokenError(obj);
                    break;
                case RSShellData.AppOperateEvent.RunNavigationWinEvent:
                    // The navigation controller takes the main window in its constructor, so this
                    // event has the same main-view precondition as the user-head case. The window
                    // is captured only on first creation.
                    if (m_NavigationController == null)
                    {
                        m_NavigationController = new RSNavigationController(m_MainViewWinController.m_MainWin);
                        addListener(m_NavigationController);
                    }
                    notifyListener(RSShellData.AppNotifyCmd.CmdRunNavigationWin, obj);
                    break;
                case RSShellData.AppOperateEvent.InitChatRoomEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdInitChatRoom, obj);
                    break;
                case RSShellData.AppOperateEvent.ChatRoomInfoChangeEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdChatRoomInfoChange, obj);
                    break;
                case RSShellData.AppOperateEvent.ChatRoomMessageRecvEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdChatRoomMessageRecv, obj);
                    break;
                case RSShellData.AppOperateEvent.ChatRoomBroadCastMessageRecvEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdChatRoomBroadCastMessageRecv, obj);
                    break;
                case RSShellData.AppOperateEvent.ChatRoomMessageSendEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdChatRoomMessageSend, obj);
                    break;
                case RSShellData.AppOperateEvent.LeaveChatRoomEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdLeaveChatRoom, obj);
                    break;
                case RSShellData.AppOperateEvent.ChatRoomTokenErrorEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdChatRoomTokenError, obj);
                    break;
                case RSShellData.AppOperateEvent.InitIMEvent:
                    // Also reached through the recursive call in the login-success case. There obj
                    // is RSShellData.g_RSIMToken.
                    if (m_IMController == null)
                    {
                        m_IMController = new RSIMController();
                        addListener(m_IMController);
                    }
                    notifyListener(RSShellData.AppNotifyCmd.CmdInitIM, obj);
                    break;
                case RSShellData.AppOperateEvent.IMSendMsgEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdIMSendMsg, obj);
                    break;
                case RSShellData.AppOperateEvent.IMRecvMsgEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdIMRecvMsg, obj);
                    break;
                case RSShellData.AppOperateEvent.IMNewSessionEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdIMNewSession, obj);
                    break;
                case RSShellData.AppOperateEvent.JumpOtherSwitchAndViewEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdJumpOtherSwitchAndView, obj);
                    break;
                case RSShellData.AppOperateEvent.ShowDrawerDownloadAppEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdShowDrawerDownloadApp, obj);
                    break;
                case RSShellData.AppOperateEvent.SyncIMMessageListEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdSyncIMMessageList, obj);
                    break;
                case RSShellData.AppOperateEvent.DrawerPageEvent:
                    notifyListener(RSShellData.AppNotifyCmd.CmdDrawerPage, obj);
                    break;
                case RSShellData.AppOperateEvent.RunJYLiveRoomAppEvent:
                    {
                        // Uses the same m_liveController as RunLiveRoomApp and GetLiveRoomAppInfo
                        // but sends CmdRunJYLiveRoomApp instead of CmdRunLiveRoom.
                        if (m_liveController == null)
                        {
                            m_liveController = new MivaTroConrtoller();
                            addListener(m_liveController);
                        }
                        notifyListener(RSShellData.AppNotifyCmd.CmdRunJYLiveRoomApp, obj);
                        break;
                    }

                case RSShellData.AppOperateEvent.RunNotificationWinEvent:
                    {
                        // Created lazily like the other controllers. The same instance then
                        // handles every later notification-window request.
                        if (m_NotificationController == null)
                        {
                            m_NotificationController = new RSNotificationController();
                            addListener(m_NotificationController);
                        }
                        notifyListener(RSShellData.AppNotifyCmd.CmdRunNotificationWin, obj);
                        break;
                    }

                case RSShellData.AppOperateEvent.JumpScheduleByIdEvent:
                    {
                        notifyListener(RSShellData.AppNotifyCmd.CmdJumpScheduleById, obj);
                        break;
                    }

                case RSShellData.AppOperateEvent.JumpTaskByIdEvent:
                    {
                        notifyListener(RSShellData.AppNotifyCmd.CmdJumpTaskById, obj);
                        break;
                    }

                case RSShellData.AppOperateEvent.RefreshWorkBenchPageEvent:
                    {
                        notifyListener(RSShellData.AppNotifyCmd.CmdRefreshWorkBenchPage, obj);
                        break;
                    }

            }
        }

        /// <summary>
        /// Shows a topmost modal box built from application resources, with obj as the message
        /// text. Choosing the OK button, labelled by the MessageBoxBtnLogin resource, runs
        /// DoLogout, which starts elmerioSwitch.exe with argument 1. Any other result runs
        /// CloseApp, which starts it with no argument.
        /// </summary>
        void RunTokenError(object obj)
        {
            RSMessageBoxNormalChanelOk msgBox = new RSMessageBoxNormalChanelOk();
            msgBox.getViewModel().strTitle = System.Windows.Application.Current.FindResource("MessageBoxLogoutTitle").ToString();
            msgBox.getViewModel().strBtnOk = System.Windows.Application.Current.FindResource("MessageBoxBtnLogin").ToString();
            msgBox.getViewModel().strBtnCencel = System.Windows.Application.Current.FindResource("MessageBoxBtnClose").ToString();
            // obj should be a string. Any other type gives null content, which still shows a box
            // with an empty body.
            msgBox.getViewModel().strContent = obj as string;
            msgBox.getViewModel().ImgLogoVisibility = Visibility.Visible;
            msgBox.getViewModel().strImgLogoPath = "../Image/Res/Imglogo.png";

            msgBox.Topmost = true;
            // ShowDialog returns bool?, so a false or null result both fall to the else branch.
            if (true == msgBox.ShowDialog())
            {
                // 处理登录
                DoLogout();
            }
            else
            {
                CloseApp();
            }
        }

        /// <summary>
        /// Opens a modal download window for one ClassDownloadbitchInfo, saving under the global
        /// download path. webFunName and webctl are null, so no web callback is attached to this
        /// download.
        /// </summary>
        void DownLoad(object obj)
        {
            ClassDownloadbitchInfo itemdownLoad = obj as ClassDownloadbitchInfo;
            RSDownLoadWindow DownLoadWin = new RSDownLoadWindow();
            DownLoadWin.bFullPath = true;
            // 默认文件存储目录
            DownLoadWin.strdefaultDownloadPath = RSShellData.g_strDownLoadPath;
            // len is shown as megabytes and non-positive values show nothing. For example, len 12
            // gives "12MB", and len 0 or -1 gives an empty string.
            DownLoadWin.strDownLoadFileSize = itemdownLoad.len <= 0 ? "" : string.Format("{0}MB", itemdownLoad.len);
            DownLoadWin.strDownLoadPath = RSShellData.g_strDownLoadPath;
            DownLoadWin.strUrl = itemdownLoad.url;
            DownLoadWin.strDownLoadFileName = itemdownLoad.savepath;
            DownLoadWin.iDownLoadFileSize = itemdownLoad.len;
            DownLoadWin.strFileId = itemdownLoad.id;
            DownLoadWin.webFunName = null;
            DownLoadWin.webctl = null;

            DownLoadWin.ShowDialog();
        }
        /// <summary>
        /// The log window is non-modal; each call opens a new window and brings it to the front.
        /// </summary>
        void RunLogView()
        {
            Log.RSLogWindow win = new Log.RSLogWindow();
            win.Show();
            win.Activate();
        }
        /// <summary>
        /// Starts a background HTTP download with no dialog. obj must be an
        /// RSShellData.DownLoadInfo.
        /// </summary>
        void DownLoadWithoutDlg(object obj)
        {
            RSShellData.DownLoadInfo info = obj as RSShellData.DownLoadInfo;
            // The target path is joined with a single backslash. A download path of D:\Down and a
            // file name of a.mp4 give D:\Down\a.mp4.
            RSHttpinteract.HttpDownLoadThread(info.m_strUrl, 0, info.m_resId, null, null, RSShellData.g_strDownLoadPath + "\\" + info.m_strfilename, true);
        }
        /// <summary>
        /// Chooses the video backend from openType. 1 and 31 go to m_AliRtcController with
        /// CmdZegoVideoViewInit; every other value goes to m_LivingVideoController with
        /// CmdVideoViewInit. Each controller is created on its first use.
        /// </summary>
        void RunVideoPlay(object obj)
        {
            RSVideoPlayInfo info = obj as RSVideoPlayInfo;
            // obj must be an RSVideoPlayInfo, otherwise openType is read through a null reference.
            if (info.openType == 1 || info.openType == 31)
            {
                if (m_AliRtcController == null)
                {
                    m_AliRtcController = new RSAliRtcController();
                    addListener(m_AliRtcController);
                }
                notifyListener(RSShellData.AppNotifyCmd.CmdZegoVideoViewInit, obj);
            }
            else
            {
                if (m_LivingVideoController == null)
                {
                    m_LivingVideoController = new RSVideoPlayViewController();
                    addListener(m_LivingVideoController);
                }
                notifyListener(RSShellData.AppNotifyCmd.CmdVideoViewInit, obj);
            }
        }

        //直播壳程序经 socket 发来的消息(设备检测: 壳程序就绪, 人气, 聊天)转为直播事件
        public void ShellFrameEvent(string strTag, object obj)
        {
            // Exact, case-sensitive matches only. #RS#DEVCKA becomes ZegoControllerInitEvent,
            // #RS#ROOMCT becomes ZegoSDKPopularityEvent and #RS#CHATIF becomes ZegoSDKIMEvent. Any
            // other tag is ignored.
            if (strTag == "#RS#DEVCKA")
                OperateEvent(RSShellData.AppOperateEvent.ZegoControllerInitEvent, obj);
            else if (strTag == "#RS#ROOMCT")
                OperateEvent(RSShellData.AppOperateEvent.ZegoSDKPopularityEvent, obj);
            else if (strTag == "#RS#CHATIF")
                OperateEvent(RSShellData.AppOperateEvent.ZegoSDKIMEvent, obj);
        }

        /// <summary>
        /// Sends CmdHideWindow without a payload.
        /// </summary>
        void HideWindow()
        {
            notifyListener(RSShellData.AppNotifyCmd.CmdHideWindow);
        }

        /// <summary>
        /// Ensures the shared live controller exists before CmdRunLiveRoom is sent.
        /// </summary>
        void RunLiveRoomApp(object obj)
        {
            if (m_liveController == null)
            {
                m_liveController = new MivaTroConrtoller();
                addListener(m_liveController);
            }

            notifyListener(RSShellData.AppNotifyCmd.CmdRunLiveRoom, obj);
        }

        /// <summary>
        /// Same lazy creation as RunLiveRoomApp, so asking for room info first also creates the
        /// controller that a later run request will use.
        /// </summary>
        void GetLiveRoomAppInfo(object obj)
        {
            if (m_liveController == null)
            {
                m_liveController = new MivaTroConrtoller();
                addListener(m_liveController);
            }

            notifyListener(RSShellData.AppNotifyCmd.CmdGetLiveRoomInfo, obj);
        }

        /// <summary>
        /// Launches a bundled program only when the string in obj contains 钢琴; any other string
        /// does nothing. A non-string obj throws NullReferenceException at Contains.
        /// </summary>
        void RunApp(object obj)
        {
            if ((obj as string).Contains("钢琴"))
            {
                Win32Api.Shellexecuteinfo info = new Win32Api.Shellexecuteinfo();
                // The working directory is set to the RSPiano folder so the program can find files
                // next to it through relative paths.
                info.lpDirectory = AppDomain.CurrentDomain.BaseDirectory + "RSPiano";
                // ShellExecuteEx requires cbSize to be the struct's own size. It is set after the
                // other fields are assigned, but this does not change the value.
                info.cbSize = System.Runtime.InteropServices.Marshal.SizeOf(info);
                info.lpVerb = "open";
                info.lpFile = AppDomain.CurrentDomain.BaseDirectory + "RSPiano\\RSpianoMain.exe";
                // 5 is SW_SHOW, so the launched window is shown. With fMask 0, no process handle
                // is returned.
                info.nShow = 5;
                info.fMask = 0;
                Win32Api.ShellExecuteEx(ref info);
            }
        }
        /// <summary>
        /// Passes obj through the Windows shell with the open verb. A file opens in its associated
        /// program and a URL in the default browser. A non-string obj becomes a null file argument.
        /// </summary>
        void RunFileByShellexecut(object obj)
        {
            Win32Api.ShellExecute(IntPtr.Zero, "open", obj as string, null, null, Win32Api.ShowWindowCommands.SW_SHOWNORMAL);
        }

        /// <summary>
        /// Starts RSLiveUpload.exe by relative name, so it is resolved against the current
        /// directory and search path, not BaseDirectory.
        /// </summary>
        void RunLiveRoomUpLoad()
        {
            Win32Api.Shellexecuteinfo info = new Win32Api.Shellexecuteinfo();
            info.cbSize = System.Runtime.InteropServices.Marshal.SizeOf(info);
            info.lpVerb = "open";
            info.lpFile = "RSLiveUpload.exe";
            // Arguments are the selected URL index and the access token, separated by one space.
            // For example, g_iSelectUrl 2 with token abc gives "2 abc".
            info.lpParameters = Convert.ToString(RSShellData.g_iSelectUrl) + " " + RSShellData.g_AccessToken;
            info.nShow = 5;
            info.fMask = 0;
            Win32Api.ShellExecuteEx(ref info);
        }

        /// <summary>
        /// Starts RSonlineClassLive.exe hidden, since nShow 0 is SW_HIDE. Mask 64 is
        /// SEE_MASK_NOCLOSEPROCESS, which makes ShellExecuteEx return the new process handle in the
        /// struct.
        /// </summary>
        void RunZegoSdk()
        {
            uint SEE_MASK_NOCLOSEPROCESS = 64;
            Win32Api.Shellexecuteinfo info = new Win32Api.Shellexecuteinfo();
            info.cbSize = System.Runtime.InteropServices.Marshal.SizeOf(info);
            info.lpVerb = "open";
            info.lpFile = "RSonlineClassLive.exe";
            info.nShow = 0;
            info.fMask = SEE_MASK_NOCLOSEPROCESS;
            Win32Api.ShellExecuteEx(ref info);
        }

        /// <summary>
        /// Launches elmerioSwitch.exe from the current directory with SEE_MASK_NOCLOSEPROCESS.
        /// Callers only choose whether argument 1 is passed: DoLogout and CanLogoutKillEvent use
        /// the default true, and CloseApp passes false.
        /// </summary>
        void KillToLogout(bool bReRunApp = true)
        {
            uint SEE_MASK_NOCLOSEPROCESS = 64;
            Win32Api.Shellexecuteinfo info = new Win32Api.Shellexecuteinfo();
            info.cbSize = System.Runtime.InteropServices.Marshal.SizeOf(info);
            info.lpVerb = "open";
            info.lpFile = "elmerioSwitch.exe";
            info.nShow = 5;
            info.fMask = SEE_MASK_NOCLOSEPROCESS;
            // With bReRunApp false, lpParameters stays at its default and the helper gets no
            // argument.
            if (bReRunApp)
            {
                info.lpParameters = "1"; ;
            }
            Win32Api.ShellExecuteEx(ref info);
        }

        /// <summary>
        /// Sends CmdShowWindow without a payload.
        /// </summary>
        void ShowWindow()
        {
            notifyListener(RSShellData.AppNotifyCmd.CmdShowWindow);
        }

        /// <summary>
        /// Shutdown path. It saves both XML files, tells listeners to close, then starts
        /// elmerioSwitch.exe without the restart argument.
        /// </summary>
        void CloseApp()
        {
            // The settings and download list are written before CmdCloseApp, so listeners that
            // tear down state during the close cannot lose unsaved entries.
            RSXMLClass.RSXmlWrite();
            RSXMLClass.RSDownloadListXmlWrite();
            notifyListener(RSShellData.AppNotifyCmd.CmdCloseApp, null);
            // Runs after the close broadcast, so listeners have already handled CmdCloseApp when
            // the helper starts.
            KillToLogout(false);
        }

        /// <summary>
        /// Forwards the login-page result, which may be null, as CmdShowLoginRet.
        /// </summary>
        void LoginPageShowRet(object obj = null)
        {
            notifyListener(RSShellData.AppNotifyCmd.CmdShowLoginRet, obj);
        }

        void DoZoomAuthRet()
        {
        }
        /// <summary>
        /// Logout path used for manual logout, forced re-login and the token-error dialog. It saves
        /// XML, logs the model out if a main view exists, broadcasts CmdCloseApp, then restarts
        /// through elmerioSwitch.exe with argument 1.
        /// </summary>
        void DoLogout()
        {
            RSXMLClass.RSXmlWrite();
            RSXMLClass.RSDownloadListXmlWrite();
            // Before any login success the main view controller is still null. The model logout is
            // then skipped, but the save and restart steps still run.
            if (m_MainViewWinController != null)
                m_MainViewWinController.m_Modular.GetModel().Logout();
            notifyListener(RSShellData.AppNotifyCmd.CmdCloseApp, null);
            // 重启程序   
            KillToLogout();
        }

        /// <summary>
        /// Sent after DoLogout has already broadcast CmdCloseApp and started the helper.
        /// </summary>
        void DoRepeatLogin()
        {
            notifyListener(RSShellData.AppNotifyCmd.CmdRepeatLogin, null);
        }

        /// <summary>
        /// The main view controller is created once. CmdLoginSuccess is sent on every call, so a
        /// repeated login-success event reuses the existing controller.
        /// </summary>
        void RunMainViewWindow()
        {
            if (m_MainViewWinController == null)
            {
                m_MainViewWinController = new RSMainViewWindowController();
                addListener(m_MainViewWinController);
            }
            notifyListener(RSShellData.AppNotifyCmd.CmdLoginSuccess, null);
        }

        /// <summary>
        /// This helper and the ones below are thin forwarders: each sends one fixed AppNotifyCmd
        /// with obj unchanged, and adds no checks or state.
        /// </summary>
        void MainViewCloudDesktopNewItem(object obj = null)
        {
            notifyListener(RSShellData.AppNotifyCmd.CmdMainViewNewTabItem, obj);
        }

        /// <summary>
        /// Targets the class tab control rather than the cloud-desktop tabs used by
        /// MainViewCloudDesktopNewItem.
        /// </summary>
        void MainViewCreateClassNewItem(object obj = null)
        {
            notifyListener(RSShellData.AppNotifyCmd.CmdMainViewClassTabCtrlNewTabItem, obj);
        }

        /// <summary>
        /// Shared by both openType routers and by the create-class router for popup-style items.
        /// </summary>
        void MainViewCloudDesktopNewWindow(object obj = null)
        {
            notifyListener(RSShellData.AppNotifyCmd.CmdMainViewNewPopupWindow, obj);
        }

        void MainViewCloudDesktopCloseWindow(object obj = null)
        {
            notifyListener(RSShellData.AppNotifyCmd.CmdMainViewClosePopupWindow, obj);
        }

        void MainViewCloudDesktopSwitchProgramUI(object obj = null)
        {
            notifyListener(RSShellData.AppNotifyCmd.CmdMainViewNewSwitchProgramUIEvent, obj);
        }

        void MainViewCloudDesktopCloseToolWindow(object obj = null)
        {
            notifyListener(RSShellData.AppNotifyCmd.CmdMainViewClosePopupToolWindow, obj);
        }

        void MainViewSetUserHeadImage(object obj = null)
        {
            notifyListener(RSShellData.AppNotifyCmd.CmdSetUserHeadImg, obj);
        }

        void SwitchDesktopForCloudClass(object obj = null)
        {
            notifyListener(RSShellData.AppNotifyCmd.CmdCheckCloudClassInfo, obj);
        }

        public void StartLiveVideo(object obj)
        {
        }

        /// <summary>
        /// The settings request carries no payload.
        /// </summary>
        void CallZoomSetting()
        {
            notifyListener(RSShellData.AppNotifyCmd.CmdZoomSetting, null);
        }

        public void JoinLiveVideo(object obj)
        {
        }

        /// <summary>
        /// Forwards obj as CmdSwitchBarSelectIM.
        /// </summary>
        public void SwitchIMBtn(object obj)
        {
            notifyListener(RSShellData.AppNotifyCmd.CmdSwitchBarSelectIM, obj);
        }
    }
}
