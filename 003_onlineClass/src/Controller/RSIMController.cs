/*
 * Connects the app to a native instant-messaging library and reacts to app notification commands.
 * The flow starts when CmdInitIM or CmdSwitchSchool starts a background thread. That thread
 * fetches a server address over HTTP, calls Init until it succeeds or gives up, and then registers
 * the native callbacks. The callbacks copy native structs into managed ones and forward them as
 * app events. The status callback tears the connection down and then either reconnects or logs the
 * user out. The static flags m_bRun and m_bJoinRoom are shared by the instance handlers and the
 * static callbacks, along with RSShellData globals. Three smaller pieces sit alongside: a
 * navigation overlay controller, a notification popup controller and a static facade over the
 * message database.
 */
using onlineClass.MainView.IMModel;
using onlineClass.MainView.IMPage;
using onlineClass.MainView.IMPage.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

namespace onlineClass.Controller
{
    using static RSShellData;

    //直播房間控制器
    public class RSIMController : IReceiveNotifyInterface
    {
        //the dll'callback.
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void DllCallBack(IntPtr p);
        /// <summary>
        /// Each delegate passed to the library is held in a static field. Native code keeps only a
        /// function pointer, so without a managed reference the garbage collector could reclaim the
        /// delegate while the library can still call it.
        /// </summary>
        static DllCallBack dllCallback;


        /// <summary>
        /// The callbacks are declared Cdecl while the imported functions use StdCall. Each
        /// convention must match what the native side expects for that pointer or call.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void DllCallBackRoomInfo(IntPtr info);
        static DllCallBackRoomInfo dllCallbackRoomInfo;


        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void DllCallBackRoomMsg(IntPtr msg);
        static DllCallBackRoomMsg dllCallbackMessage;


        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void DllCallBackBroadcastMsg(IntPtr msg);
        static DllCallBackBroadcastMsg dllCallbackBroadcast;


        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void DllCallBackIMRecvMsg(IntPtr msg);
        static DllCallBackIMRecvMsg dllCallbackIMRecv;

        /// <summary>
        /// Filled by the HTTP lookup in ConnectChatRoom and split into host and port by
        /// InitChatRoom.
        /// </summary>
        private string m_TCPAddress = null; 
        /// <summary>
        /// Token used both for the HTTP lookup and for Init. CmdSwitchSchool compares it with
        /// RSShellData.g_RSIMToken to decide whether a reconnect is needed.
        /// </summary>
        private string m_IMToken = null;
        /// <summary>
        /// Static because the static callback and join code share it with the instance handlers.
        /// RunChatRoom rejoins only when this is non-null.
        /// </summary>
        private static string m_chatRoomId = null;
        private static string m_Ip = null;
        private static string m_Port = null;
        /// <summary>
        /// True while a connection should be kept alive. Clearing it stops RunJoinRoom from joining
        /// and stops the heartbeat-stop branch from reconnecting.
        /// </summary>
        private static bool m_bRun = false;
        /// <summary>
        /// Set by RunJoinRoom and cleared on leave. RunChatRoom reads it to rejoin the room after a
        /// reconnect.
        /// </summary>
        private static bool m_bJoinRoom = false;
        /// <summary>
        /// Set only on the UI thread once the library reports a connection.
        /// </summary>
        public static bool m_bConnected = false;

        public RSIMPage m_View;

        /// <summary>
        /// Source of the HTTP request that yields the server address for the current token.
        /// </summary>
        private RSIMAndAddrListModel m_model = new RSIMAndAddrListModel();



        //Exported DLL functions
        [DllImport("RSIM.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern void Run(DllCallBack cbFun);


        /// <summary>
        /// Returns a negative value on failure. InitChatRoom retries on any value below zero.
        /// </summary>
        [DllImport("RSIM.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern int Init(string ip, int port, string token, string loginway);


        [DllImport("RSIM.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern int JoinRoom(string roomid);


        [DllImport("RSIM.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern void RoomInfoCallback(DllCallBackRoomInfo cbFun);


        /// <summary>
        /// EntryPoint maps these C# names onto the library's exported names, so the managed names
        /// may differ freely.
        /// </summary>
        [DllImport("RSIM.dll", EntryPoint = "MessageCallback", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern void RoomMessageCallback(DllCallBackRoomMsg cbFun);


        [DllImport("RSIM.dll", EntryPoint = "BroadcastMessageCallback", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern void RoomBroadcastMessageCallbackk(DllCallBackBroadcastMsg cbFun);


        [DllImport("RSIM.dll", EntryPoint = "IMRecvCallback", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern void IMRecvMessageCallbackk(DllCallBackIMRecvMsg cbFun);


        /// <summary>
        /// Takes a pointer to an unmanaged copy of a message struct. SendtoMessage owns and frees
        /// that buffer once this call returns.
        /// </summary>
        [DllImport("RSIM.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern int SendIMMessage(int typeU, IntPtr msg);


        [DllImport("RSIM.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern int SendIMPacket(IntPtr msg);


        /// <summary>
        /// Called before every reconnect and on shutdown. It is safe to reach here repeatedly from
        /// both the handlers and the status callback.
        /// </summary>
        [DllImport("RSIM.dll", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Unicode)]
        public static extern void Destroy();


        //interface function
        public void HandleNotify(AppNotifyCmd cmd, object obj)
        {
            //IM对话框连接命令
            if (cmd.Equals(AppNotifyCmd.CmdInitIM))
            {
              
                // A new CmdInitIM while a session is running first tears down the old native
                // session, so two connections never run at once.
                if (m_bRun)
                {
                    Controller.RSIMController.Destroy();
                }
                m_bRun = true;           
                m_IMToken = obj as string;
                // The connect work runs off the calling thread because it does a blocking HTTP
                // request and may sleep for tens of seconds between Init retries.
                NewThreadStart(ConnectChatRoom);
            }

            //加入聊天室命令
            else if (cmd.Equals(AppNotifyCmd.CmdInitChatRoom))
            {
                // The room id is stored so RunChatRoom can rejoin after a reconnect. RunJoinRoom
                // itself joins g_strLivingRoomID.
                m_chatRoomId = obj as string;
                RunJoinRoom();
            }

            //切换学校
            else if (cmd.Equals(AppNotifyCmd.CmdSwitchSchool))
            {
                string temp = obj as string;
                // Reconnects only when the stored token differs from the global one. Switching to
                // the school already in use changes nothing.
                if (m_IMToken != RSShellData.g_RSIMToken)
                {
                    if (m_bRun)
                    {
                        Controller.RSIMController.Destroy();
                    }
                    // The local database is reinitialised before the new connection starts, so the
                    // new account's data goes into the freshly prepared store.
                    RSSQLLiteController.Init();
                    RSShellData.IMDisConnect = false;
                    m_bRun = true;
                    m_IMToken = temp;
                  
                    // A null token still leaves m_bRun set but starts no connection.
                    if (m_IMToken != null)
                    {
                        NewThreadStart(ConnectChatRoom);
                    }
                    
                }
            }

            //发送聊天消息命令
            else if(cmd.Equals(AppNotifyCmd.CmdChatRoomMessageSend))
            {
                // obj must be an RSIMSendMessage. A null or other type makes msg null, and reading
                // msg.info inside SendtoMessage then throws.
                RSIMSendMessage msg = obj as RSIMSendMessage;


                SendtoMessage(msg);

  
            }

            //关闭RsIm线程
            else if (cmd.Equals(AppNotifyCmd.CmdCloseApp))
            {
                // m_bRun is cleared before Destroy, so any status callback raised during teardown
                // sees the session as stopped and does not reconnect.
                m_bRun = false;
                Controller.RSIMController.Destroy();
            }

            //离开聊天室
            else if(cmd.Equals(AppNotifyCmd.CmdLeaveChatRoom))
            {
                // Clearing this first keeps a later reconnect in RunChatRoom from rejoining the
                // room being left.
                m_bJoinRoom = false;
                RSIMSendMessage msg = new RSIMSendMessage();
                msg.typeU = ProtocolTypeU.LeaveRoomTypeU;
                // A leave message needs only its type and target room, so the text fields are sent
                // as empty strings rather than nulls.
                msg.info.message = "";
                msg.info.mssageType = "";
                msg.info.messageScope = "";
                msg.info.user = "";
                msg.info.messageTo = g_strLivingRoomID;

                SendtoMessage(msg);
               
            }

            //消息
            else if(cmd.Equals(AppNotifyCmd.CmdIMSendMsg))
            {
                // obj must be an RSIMSendPacket, for the same reason as the chat message case.
                RSIMSendPacket msg = obj as RSIMSendPacket;
                SendtoIMPacket(msg);        
            }
        }

        //This thread handling IM. 
        private void NewThreadStart(ParameterizedThreadStart fun, object obj = null)
        {
            // A background thread does not keep the process alive after the main window closes.
            // The optional obj is handed to the thread's start method.
            Thread ComThread = new Thread(fun);
            ComThread.IsBackground = true;
            ComThread.SetApartmentState(ApartmentState.STA);
            ComThread.Start(obj);
        }


        //连接聊天室，发送http请求
        private async void ConnectChatRoom(object obj)
        {
            // If the first Init succeeds, no await actually yields and RunChatRoom runs on this
            // new thread. A thread started this way has no synchronization context, so after any
            // real delay the rest continues on a thread-pool thread.
            m_TCPAddress = m_model.HttpGetChatRoomInfo(m_IMToken);
            bool ret = await InitChatRoom();

            // After InitChatRoom gives up, the method waits 10 seconds and then starts the whole
            // connect sequence again through the app controller.
            if (!ret)
            {
                await Task.Delay(10000);
                ReConnectChatRoom();
            }
            else
            {
                RunChatRoom();
            }
        }


        //重新连接
        private void ReConnectChatRoom()
        {
            // The reconnect is queued on the UI thread and goes back through InitIMEvent, which
            // ends in a fresh CmdInitIM with the current global token.
            App.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                (App.Current as App).AppController.OperateEvent(AppOperateEvent.InitIMEvent, g_RSIMToken);
            }));
        }



        //初始化聊天室
        private async Task<bool> InitChatRoom()
        {
            bool bConnectRet = false;

            // A null address, or one that does not split into exactly three parts, skips the
            // connect and returns false, which triggers the delayed reconnect.
            if (m_TCPAddress != null)
            {
                String[] twodes = null;
                twodes = m_TCPAddress.Split(new String[] { "//", ":" }, StringSplitOptions.RemoveEmptyEntries);
                if (twodes.Count() == 3)
                {
                    m_Ip = twodes[1];
                    m_Port = twodes[2];


                    //初始化tcp
                    int ret = -1;
                    int errCount = 0;
                    do
                    {


                        // int.Parse throws for a port that is not numeric. The literal "windows"
                        // is passed as the login-way argument.
                        ret = Init(m_Ip, int.Parse(m_Port), m_IMToken, "windows");
                        if (ret < 0)
                        {
                            await Task.Delay(5000);
                            errCount++;
                        }
                        else
                        {
                            bConnectRet = true;
                        }

                        // The count is checked after every attempt. Failures one through five each
                        // wait 5 seconds and retry, and the sixth failure makes errCount 6 and
                        // ends the loop. That is six Init calls and about 30 seconds of waiting
                        // before false is returned.
                        if (errCount > 5)
                        {
                            bConnectRet = false;
                            break;
                        }
                    } while (ret < 0);
                }
            }

            return bConnectRet;
        }


        //dll回调主线程
        private void RunChatRoom()
        {
            // This runs only after Init has succeeded. Each delegate is stored in its static field
            // before being handed to the library, so the reference exists before native code can
            // call it.
            dllCallback = new DllCallBack(DllRun);
            Run(dllCallback);

            dllCallbackRoomInfo = new DllCallBackRoomInfo(DllRoomInfo);
            RoomInfoCallback(dllCallbackRoomInfo);

            dllCallbackMessage = new DllCallBackRoomMsg(DllRoomMessage);
            RoomMessageCallback(dllCallbackMessage);

            dllCallbackBroadcast = new DllCallBackBroadcastMsg(DllRoomBroadcastMsg);
            RoomBroadcastMessageCallbackk(dllCallbackBroadcast);

            dllCallbackIMRecv = new DllCallBackIMRecvMsg(DllIMRecvMsg);
            IMRecvMessageCallbackk(dllCallbackIMRecv);

            // Restores room membership after a reconnect when the user had joined and not left.
            if (m_bJoinRoom && m_chatRoomId != null)
            {
                RunJoinRoom();
            }

        }

        //发送message到服务器
        private int SendtoMessage(RSIMSendMessage msg)
        {
            // The struct is copied into unmanaged memory sized from msg.info and passed by
            // pointer. The buffer is freed as soon as the call returns, so the native side must
            // not keep the pointer.
            IntPtr pMessageU = Marshal.AllocHGlobal(Marshal.SizeOf(msg.info));
            Marshal.StructureToPtr(msg.info, pMessageU, true);
            int Iret = Controller.RSIMController.SendIMMessage((int)msg.typeU, pMessageU);
            Marshal.FreeHGlobal(pMessageU);
            return Iret;
        }


        //发送消息到IM
        private int SendtoIMPacket(RSIMSendPacket msg)
        {
            // The same pattern as SendtoMessage, except that the whole packet struct is
            // marshalled, not just an inner info field.
            IntPtr pMessageU = Marshal.AllocHGlobal(Marshal.SizeOf(msg));
            Marshal.StructureToPtr(msg, pMessageU, true);
            int Iret = Controller.RSIMController.SendIMPacket(pMessageU);
            Marshal.FreeHGlobal(pMessageU);
            return Iret;
        }


        //聊天室userinfo
        public static void DllRoomInfo(IntPtr param)
        {
            // The callback runs on whatever thread the library calls it from. The native struct is
            // copied into a managed value before forwarding, so the event handlers never touch
            // native memory.
            ChatRoomInfo tempInfo = new ChatRoomInfo();
            tempInfo = (ChatRoomInfo)Marshal.PtrToStructure(param, typeof(ChatRoomInfo));

            string tempstr = string.Format("DllRoomInfo {0} {1} {2} {3}", tempInfo.notice, tempInfo.onlineMember, tempInfo.like, tempInfo.handsup);

            (App.Current as App).AppController.OperateEvent(AppOperateEvent.ChatRoomInfoChangeEvent, tempInfo);
        }


        //聊天室Message
        public static void DllRoomMessage(IntPtr param)
        {
            // Copies the native message struct into managed memory and forwards it as
            // ChatRoomMessageRecvEvent.
            RSMessageInfo msginfo = new RSMessageInfo();
            msginfo = (RSMessageInfo)Marshal.PtrToStructure(param, typeof(RSMessageInfo));

            string tempstr = string.Format("DllMessage {0} {1} {2} {3} {4}", msginfo.notice, msginfo.mssageType, msginfo.message, msginfo.messageScope, msginfo.messageTo);

            (App.Current as App).AppController.OperateEvent(AppOperateEvent.ChatRoomMessageRecvEvent, msginfo);

        }


        //聊天室广播消息
        public static void DllRoomBroadcastMsg(IntPtr param)
        {
            // Copies the broadcast struct and forwards it as ChatRoomBroadCastMessageRecvEvent.
            RSBroadCastMessageInfo msginfo = new RSBroadCastMessageInfo();
            msginfo = (RSBroadCastMessageInfo)Marshal.PtrToStructure(param, typeof(RSBroadCastMessageInfo));
            string.Format("DllBroadCastMessage {0} {1} {2} ", msginfo.eventAction, msginfo.eventName, msginfo.eventData);
            (App.Current as App).AppController.OperateEvent(AppOperateEvent.ChatRoomBroadCastMessageRecvEvent, msginfo);
        }

        //RSim连接消息
        public static void DllRun(IntPtr param)
        {
            // The library reports connection state as a UTF-16 status string. Each known value
            // below selects a teardown, reconnect, logout or connected path, and any other value
            // is ignored.
            string tempstr = Marshal.PtrToStringUni(param);
            if (tempstr == "#RS#IMRECONNECT")
            {
                // On a reconnect request the session is torn down first. The disconnected flag is
                // raised only when a global token exists, and a new connect is then queued on the
                // UI thread.
                Destroy();
                if (RSShellData.g_RSIMToken != null)
                {
                    RSShellData.IMDisConnect = true;
                }

                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    (App.Current as App).AppController.OperateEvent(AppOperateEvent.InitIMEvent, g_RSIMToken);
                    return;
                }));
            }
            else if (tempstr == "#RS#IMHEARTBEATSTOP")
            {
                // On heartbeat loss the disconnected flag is set unconditionally. The reconnect is
                // raised directly on the callback thread, and only if the session was not stopped
                // meanwhile.
                RSShellData.IMDisConnect = true;
                Destroy();
                if (m_bRun)
                {
                    (App.Current as App).AppController.OperateEvent(AppOperateEvent.InitIMEvent, g_RSIMToken);
                }

            }
            else if (tempstr == "#RS#IMTOKENREUSED" || tempstr == "#RS#IMLOGINERROR")
            {
                // A reused token or a login error is treated as final. m_bRun is cleared so
                // nothing reconnects, and the dialog is queued on the UI thread because WPF
                // windows need it.
                if (RSShellData.g_RSIMToken != null)
                {
                    RSShellData.IMDisConnect = true;
                }
                m_bRun = false;
                Destroy();
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    ShowMsgBoxIMDisConnected();
                    return;
                }));

            }
            else if (tempstr == "#RS#IMTOKENEXPIRED")
            {
                // Same teardown as the previous branch, but it shows the token-expired dialog,
                // which keeps its cancel button visible.
                if (RSShellData.g_RSIMToken != null)
                {
                    RSShellData.IMDisConnect = true;
                }
                m_bRun = false;
                Destroy();
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    ShowMsgBoxIMLogout();                   
                    return;
                }));
            }
            else if (tempstr == "#RS#IMCONNECTED")
            {
                // The flag is cleared on the callback thread, while m_bConnected and the view
                // access are left to the UI thread.
                RSShellData.IMDisConnect = false;
              
                //同步和离线消息：IM页面已创建时在此取，否则页面创建时取（都在UI线程，只取一次）
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    m_bConnected = true;
                    // The page is reached through the app controller's IM controller. It is null
                    // until the page exists, in which case offline messages are fetched later,
                    // when the page is created.
                    RSIMPage view = (App.Current as App).AppController.m_IMController.m_View;
                    if (view != null)
                        view.GetOffLineMessageIntoSessionViewModel();
                }));
            }
        }

        //IM消息回调
        public static void DllIMRecvMsg(IntPtr param)
        {
            // Copies the received IM struct and forwards it as IMRecvMsgEvent.
            RSIMRecvMessage msg = new RSIMRecvMessage();
            msg = (RSIMRecvMessage)Marshal.PtrToStructure(param, typeof(RSIMRecvMessage));
            (App.Current as App).AppController.OperateEvent(AppOperateEvent.IMRecvMsgEvent, msg);
        }

        //加入聊天室
        public static void RunJoinRoom()
        {
            // Does nothing when no session is running, so a join requested before connecting is
            // not sent. RunChatRoom later rejoins only if m_bJoinRoom was already set.
            if (m_bRun)
            {
                // Setting this before the native join lets RunChatRoom rejoin the room after any
                // later reconnect.
                m_bJoinRoom = true;
                JoinRoom(g_strLivingRoomID);
        
                RSIMSendMessage msg = new RSIMSendMessage();
                msg.typeU = ProtocolTypeU.MessageSendTypeU;
                // The announcement text comes from application resources, and FindResource throws
                // if the key is missing. The built message goes out through
                // ChatRoomMessageSendEvent, not straight to SendtoMessage.
                msg.info.message = ((System.Windows.Application.Current.FindResource("VideoWinInteractionJoinRoom").ToString()));
                msg.info.mssageType = "join";
                msg.info.messageScope = "room";
                msg.info.user = g_UserRealName;
                msg.info.messageTo = g_strLivingRoomID;

                (App.Current as App).AppController.OperateEvent(AppOperateEvent.ChatRoomMessageSendEvent, msg);
            }
        }

        //IM主动断开的提示框
        static void ShowMsgBoxIMDisConnected()
        {
            // Must run on the UI thread, which is why DllRun queues it through the dispatcher. The
            // close button and cancel button are hidden, so OK is the only choice.
            RSMessageBoxNormalChanelOk msgbox = new RSMessageBoxNormalChanelOk();

            msgbox.getViewModel().strTitle = ((System.Windows.Application.Current.FindResource("MessageBoxTitle").ToString()));
            msgbox.getViewModel().strBtnOk = ((System.Windows.Application.Current.FindResource("MessageBoxBtnExit").ToString()));
            msgbox.getViewModel().strBtnCencel = ((System.Windows.Application.Current.FindResource("MessageBoxBtnClose").ToString()));
            msgbox.getViewModel().strContent = ((System.Windows.Application.Current.FindResource("VideoWinInteractionChatroomTokenError1").ToString()));
            msgbox.getViewModel().ImgLogoVisibility = Visibility.Visible;
            msgbox.ImgClose.Visibility = Visibility.Collapsed;
            msgbox.BtnCancel.Visibility = Visibility.Collapsed;
            msgbox.getViewModel().strImgLogoPath = "../Image/Res/Imglogo.png";
            msgbox.Topmost = true;
            // ShowDialog blocks until the box closes. Both outcomes undo autostart, persist the
            // XML settings and raise LogoutEvent, so the user is always logged out.
            if (((bool)msgbox.ShowDialog()))
            {
                RSXMLClass.UndoAutoStart();
                RSXMLClass.RSXmlWrite();
                (App.Current as App).AppController.OperateEvent(AppOperateEvent.LogoutEvent, null);
            }
            else
            {
                RSXMLClass.UndoAutoStart();
                RSXMLClass.RSXmlWrite();
                (App.Current as App).AppController.OperateEvent(AppOperateEvent.LogoutEvent, null);
            }
        }

        //IM token过期的提示框
        static void ShowMsgBoxIMLogout()
        {
            // Same flow as the disconnect box, but with the token-expired text and both buttons
            // visible.
            RSMessageBoxNormalChanelOk msgbox = new RSMessageBoxNormalChanelOk();

            msgbox.getViewModel().strTitle = ((System.Windows.Application.Current.FindResource("MessageBoxTitle").ToString()));
            msgbox.getViewModel().strBtnOk = ((System.Windows.Application.Current.FindResource("IMSettingsCheckMsgBoxOk").ToString()));
            msgbox.getViewModel().strBtnCencel = ((System.Windows.Application.Current.FindResource("IMSettingsCheckMsgBoxCannel").ToString()));
            msgbox.getViewModel().strContent = ((System.Windows.Application.Current.FindResource("VideoWinInteractionChatroomTokenError2").ToString()));
            msgbox.getViewModel().ImgLogoVisibility = Visibility.Visible;
            msgbox.getViewModel().strImgLogoPath = "../Image/Res/Imglogo.png";
            msgbox.Topmost = true;
            // Either button logs out after undoing autostart and writing the XML settings.
            if (((bool)msgbox.ShowDialog()))
            {
                RSXMLClass.UndoAutoStart();
                RSXMLClass.RSXmlWrite();
                (App.Current as App).AppController.OperateEvent(AppOperateEvent.LogoutEvent, null);

            }
            else
            {
                RSXMLClass.UndoAutoStart();
                RSXMLClass.RSXmlWrite();
                (App.Current as App).AppController.OperateEvent(AppOperateEvent.LogoutEvent, null);
            }

        }
    }


    //内容区域导航页面控制器
    //导航弹出窗口的父窗口
    public class RSNavigationController : IReceiveNotifyInterface
    {
        //引用客户端主窗口
        private System.Windows.Window m_Win = null;

        /// <summary>
        /// A MainView that is not a Window leaves m_Win null, and the later reads of its position
        /// then throw.
        /// </summary>
        public RSNavigationController(object MainView)
        {
            m_Win = MainView as System.Windows.Window;
        }

        /// <summary>
        /// This initial instance is replaced by the shared instance in RunMark before it is ever
        /// used as an owner.
        /// </summary>
        onlineClass.MessageBoxViewMark.RSMainViewWindowMark m_Mark = new onlineClass.MessageBoxViewMark.RSMainViewWindowMark();

        public void HandleNotify(AppNotifyCmd cmd, object obj)
        {
            // obj must be a string. The guide shows only while g_iNavigation3Class is 1, and
            // resetting it to 0 first means it appears once.
            if (cmd == AppNotifyCmd.CmdRunNavigationWin)
            {
                //从视频观看回到视频窗口  
                if ((obj as string).Contains("3ClassBackBtn") && RSShellData.g_iNavigation3Class == 1)
                {
                    RSShellData.g_iNavigation3Class = 0;
                    // The mark is shown before the navigation window because that window is owned
                    // by the mark. RunMark also swaps m_Mark for the shared instance.
                    RunMark(true);
                    Run3ClassBackBtnNavigation();
                }
            }
        }

        //启动导航
        //3ClassBackBtnNavigation
        private void Run3ClassBackBtnNavigation()
        {
            onlineClass.NavigationWin.RS3ClassBackToElmerioBtnNavigationWin _3classbacktoelmeriobtnwin = new onlineClass.NavigationWin.RS3ClassBackToElmerioBtnNavigationWin();
            // Offsets are taken from the main window's top-left corner. A window at (200, 100)
            // places the guide at (288, 138).
            _3classbacktoelmeriobtnwin.Left = m_Win.Left + 88;
            _3classbacktoelmeriobtnwin.Top = m_Win.Top + 38;

            // An owned WPF window stays above its owner and closes with it, so closing the mark
            // also removes the guide.
            _3classbacktoelmeriobtnwin.Owner = m_Mark;
            _3classbacktoelmeriobtnwin.Show();
        }

        //运行指定控件的mark
        private void RunMark(bool bMark)
        {
            // GetInstance supplies the shared mark window, replacing whatever m_Mark held, in both
            // the show and close paths.
            m_Mark = onlineClass.MessageBoxViewMark.RSMainViewWindowMark.GetInstance();
            if (bMark)
            {

                m_Mark.Owner = m_Win;
                m_Mark.Topmost = true;
                onlineClass.MessageBoxViewMark.RSMainViewWindowMarkViewModel marksvm = m_Mark.GetVM() as onlineClass.MessageBoxViewMark.RSMainViewWindowMarkViewModel;

                // m_Win must be an RSMainViewWindow for this cast. A non-zero left margin makes
                // the mark cover the window inset by 10 on every side. A 1000×600 window at (100,
                // 50) gives a 980×580 mark at (110, 60).
                if ((m_Win as onlineClass.MainView.RSMainViewWindow).borderWin.Margin.Left == 0)
                {
                    marksvm.dLeft = m_Win.Left;
                    marksvm.dTop = m_Win.Top;
                    marksvm.MainViewWidth = m_Win.Width;
                    marksvm.MainViewHeight = m_Win.Height;
                }
                else
                {
                    marksvm.dLeft = m_Win.Left + 10;
                    marksvm.dTop = m_Win.Top + 10;
                    marksvm.MainViewWidth = m_Win.Width - 20;
                    marksvm.MainViewHeight = m_Win.Height - 20;
                }

                m_Mark.Show();
                // Disabling the mark after showing it stops it from taking input while it covers
                // the main window.
                m_Mark.IsEnabled = false;
            }
            else
            {
                // The close path ends the shared mark and drops the reference. Any window it owns
                // closes with it.
                if (m_Mark is onlineClass.MessageBoxViewMark.RSMainViewWindowMark)
                {
                    m_Mark.Close();
                    m_Mark = null;
                }
            }
        }

    }


    //通知窗口控制器
    public class RSNotificationController : IReceiveNotifyInterface
    {

        public RSNotificationController()
        {

        }

        public void HandleNotify(AppNotifyCmd cmd, object obj)
        {
            //切换房间
            if (cmd == AppNotifyCmd.CmdRunNotificationWin)
            {

                // Each command creates a new window from obj, and no reference is kept afterwards.
                onlineClass.NotificationWindow.RSNotificationWindow m_Win = new onlineClass.NotificationWindow.RSNotificationWindow(obj);
                m_Win.Show();
                // The window is placed from the work area's right and bottom edges, shifted 10
                // beyond them. A 1920×1040 work area and a 300×200 window give Left 1630 and Top
                // 850.
                m_Win.Left = System.Windows.SystemParameters.WorkArea.Width - m_Win.Width + 10;
                m_Win.Top = System.Windows.SystemParameters.WorkArea.Height - m_Win.Height + 10;
                // Activate brings the freshly shown popup to the foreground.
                m_Win.Activate();
            }
        
        }
    }


    /// <summary>
    /// A static facade over one shared database model. Each method forwards its arguments and
    /// returns the model's result unchanged, so behaviour on bad input is decided entirely by the
    /// model.
    /// </summary>
    public static class RSSQLLiteController
    {

        /// <summary>
        /// A single model instance serves the whole application, so every caller shares its state.
        /// </summary>
        static RSIMAndAddrListDbModel m_Dbmodel = new RSIMAndAddrListDbModel(); 
        public static void Init()
        {
            // Called from the CmdSwitchSchool handler before a new IM session starts.
            m_Dbmodel.InitDb();
        }


        #region 资源下载、读取接口
        //插入MessageReaded表
        public static bool InsertToMessageReadedTable(onlineClass.MainView.IMPage.ViewModel.RSChatSessionItemViewModel svm, long msgid)
        {
            return m_Dbmodel.InsertToMessageReadedTable(svm, msgid);
        }

        //插入到Res表
        public static bool InsertToResTabel(IMResDbDownLoadInfo info)
        {
            return m_Dbmodel.InsertToResTabel(info);
        }

        //查询Res表的下载成功资源MD5和下载路径
        public static object GetResInfoByMsgIdFromResTabel(long msgid)
        {
            return m_Dbmodel.GetResInfoByMsgIdFromResTabel(msgid);
        }
        #endregion


        #region  消息存储接口
        //插入到MessageList表
        public static bool InsertToMessageListTabel(RSIMRecvMessage msg)
        {
            return m_Dbmodel.InsertToMessageListTabel(msg); 
        }

        /// <summary>
        /// unread defaults to -1 when the caller does not supply a count.
        /// </summary>
        public static bool InsertToMessageListTabel(RSIMSendPacket msg, int unread = -1)
        {
            return m_Dbmodel.InsertToMessageListTabel(msg, unread);
        }

        //查询MessageReaded表的已读人数
        public static object GetReadedInfoByMsgIdFromMessageReadedTable(long msgid)
        {
            return m_Dbmodel.GetReadedInfoByMsgIdFromMessageReadedTable(msgid);
        }

        //更新所有消息数据库
        public static bool SyncIMMessageList(List<RSIMContentItemViewModel> listmsg, RSChatSessionViewViewModel ChatSessionVM)
        {
            return m_Dbmodel.SyncIMMessageList(listmsg, ChatSessionVM);
        }

        public static bool SyncIMResList(List<RSIMContentItemViewModel> listmsg, RSChatSessionViewViewModel ChatSessionVM)
        {
            return m_Dbmodel.SyncIMResList(listmsg, ChatSessionVM);
        }

        //更新离线消息到数据库
        public static bool SyncIMOfflineMessageList(List<RSIMContentItemViewModel> listmsg)
        {
            return m_Dbmodel.SyncIMOfflineMessageList(listmsg);
        }

        public static bool SyncIMOfflineResList(List<RSIMContentItemViewModel> listmsg)
        {
            return m_Dbmodel.SyncIMOfflineResList(listmsg);
        }

        //更新数据库
        public static bool UpdateMessageListTabel(RSIMRecvMessage msg)
        {
            return m_Dbmodel.UpdateMessageListTabel(msg);
        }

        //增加消息已读数
        public static bool UpdateMessageReadCount(string msgid)
        {
            return m_Dbmodel.UpdateMessageReadCount(msgid);
        }

        #endregion

        #region 会话列表接口
        //增量更新会话列表
        public static bool SyncSessionList(List<RSChatSessionItemViewModel> listsession, RSChatSessionViewViewModel ChatSessionVM)
        {
            // The model's SyncSessionListAsync is called and its bool result is returned directly.
            return m_Dbmodel.SyncSessionListAsync(listsession, ChatSessionVM);
        }

        //删除所有会话列表显示
        public static void SeleteAllSession(RSChatSessionViewViewModel ChatSessionVM)
        {
            m_Dbmodel.SeleteAllSession(ChatSessionVM);
      
        }
        #endregion

        #region 数据库会话历史纪录接口
        //同步会话所有历史纪录
        public static List<RSIMContentItemViewModel> SyncMessageListBySeesionID(onlineClass.MainView.IMPage.ViewModel.RSChatSessionItemViewModel SessionItemVM, int Page = 0, int Rows = 20)
        {
            // Page and Rows are passed straight to the model, defaulting to the first page of 20
            // rows.
            return m_Dbmodel.SyncMessageListBySeesionID(SessionItemVM, Page, Rows);
        }

        //更新数据库模板
        public static bool UpdateTabelTemplete(string tableName, string key, object value, string skey, object sValue)
        {
            // Table, column and condition values pass through untouched. How they become a
            // statement is decided by the model.
            return m_Dbmodel.UpdateTabelTemplete(tableName, key, value, skey, sValue);
        }

        public static bool UpdateTabelTemplete2Cols(string tableName, string[] key, object[] value, string skey, object sValue)
        {
            return m_Dbmodel.UpdateTabelTemplete2Cols(tableName, key, value, skey, sValue);
        }

        public static bool UpdateTabelTemplete2ColsWhereOr(string tableName, string[] key, object[] value, string[] skey, object[] sValue)
        {
            return m_Dbmodel.UpdateTabelTemplete2ColsWhereOr(tableName, key, value, skey, sValue);
        }

        public static bool UpdateTabelTempleteWhereAnd(string tableName, string key, object value, string[] skey, object[] sValue)
        {
            return m_Dbmodel.UpdateTabelTempleteWhereAnd(tableName, key, value, skey, sValue);
        }

        //删除数据库模板
        public static void DeleteDateTabelTemplete(string tableName, string skey, object sValue)
        {
            m_Dbmodel.DeleteDateTabelTemplete(tableName, skey, sValue);
        }


        public static bool AddressUserToInsertToSessionLsit(onlineClass.MainView.IMPage.ViewModel.RSChatSessionItemViewModel uservm)
        {
            return m_Dbmodel.AddressUserToInsertToSessionLsit(uservm);
        }

        public static bool RecvMsgToInsertToSessionLsit(RSIMRecvMessage msg)
        {
            return m_Dbmodel.RecvMsgToInsertToSessionLsit(msg);
        }

        public static bool SyncIMMessageReadList(List<RSIMMessageListUserInfo> listinfo)
        {
            return m_Dbmodel.SyncIMMessageReadList(listinfo);
        }

        public static bool SyncIMNotificationList(List<RSIMContentItemViewModel> listmsg, RSChatSessionViewViewModel ChatSessionVM)
        {
            // Only the message list is handed to the model. ChatSessionVM is accepted but not
            // forwarded.
            return m_Dbmodel.SyncIMNotificationList(listmsg);
        }

        public static bool ReplaceIMNotificationList(RSIMContentItemViewModel vm)
        {
            return m_Dbmodel.ReplaceIMNotificationList(vm);
        }
        #endregion

    }


}
