/*
 * Wraps a native chat-room library through P/Invoke. On the init command it fetches the server
 * address over HTTP, splits it into host and port, and retries the native Init every second until
 * it succeeds. It then registers four callbacks. The room-info, message and broadcast callbacks
 * copy native structs into managed ones and raise matching app events. DllRun reacts to status
 * strings by tearing down, reconnecting, reporting token errors or joining the room. The callbacks
 * are static, so room id, token and the run flag live in static fields they share with the
 * instance handlers.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
namespace onlineClass.Controller
{
    public class RSChatRoomController : IReceiveNotifyInterface
    {

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void DllCallBack(IntPtr p);

        /// <summary>
        /// Strings cross as UTF-16 (CharSet.Unicode), matching the PtrToStringUni read in DllRun.
        /// </summary>
        [DllImport("RSChatRoom.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern void Run(DllCallBack cbFun);
        [DllImport("RSChatRoom.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern int Init(string ip, int port, string userid, string token, string loginway);
        [DllImport("RSChatRoom.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern int JoinRoom(string roomid);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void DllCallBackRoomInfo(IntPtr info);
        [DllImport("RSChatRoom.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern void RoomInfoCallback(DllCallBackRoomInfo cbFun);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void DllCallBackRoomMsg(IntPtr msg);
        [DllImport("RSChatRoom.dll", EntryPoint = "MessageCallback", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern void RoomMessageCallback(DllCallBackRoomMsg cbFun);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void DllCallBackBroadcastMsg(IntPtr msg);
        [DllImport("RSChatRoom.dll", EntryPoint = "BroadcastMessageCallback", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern void RoomBroadcastMessageCallbackk(DllCallBackBroadcastMsg cbFun);
        /// <summary>
        /// Takes a pointer to a marshalled message struct plus a protocol type code and returns the
        /// native result.
        /// </summary>
        [DllImport("RSChatRoom.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern int SendIMMessage(int typeU, IntPtr msg);
        [DllImport("RSChatRoom.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern void Destroy();

        /// <summary>
        /// The callback delegates are kept in static fields so the garbage collector cannot reclaim
        /// them while the native library still holds their function pointers.
        /// </summary>
        private static DllCallBack dllCallback;
        private static DllCallBackRoomInfo dllCallbackRoomInfo;
        private static DllCallBackRoomMsg dllCallbackMessage;
        private static DllCallBackBroadcastMsg dllCallbackBroadcast;
        private static string m_ChatRoomToken = null;
        private string m_TCPAddress;
        private static string m_chatRoomId = null;
        private static string m_Ip = null;
        private static string m_Port;
        /// <summary>
        /// True between the init command and leave, close or a token error; DllRun only reconnects
        /// after a heartbeat stop while it is set.
        /// </summary>
        private static bool m_bRun = false;
        private onlineClass.ChatRoom.RSChatRoomModel m_model = new onlineClass.ChatRoom.RSChatRoomModel();
        /// <summary>
        /// Init connects, send marshals one message, and both close and leave clear the run flag
        /// before calling the native Destroy.
        /// </summary>
        public void HandleNotify(RSShellData.AppNotifyCmd cmd, object obj)
        {
            if ((cmd == RSShellData.AppNotifyCmd.CmdInitChatRoom))
            {
                m_bRun = true;
                m_chatRoomId = obj as string;
                m_ChatRoomToken = RSShellData.g_RSChatRoomLoginToken;
                ConnectChatRoom();
            }
            else if (cmd == RSShellData.AppNotifyCmd.CmdChatRoomMessageSend)
            {
                SendtoMessage(obj as RSShellData.RSIMSendMessage);
            }
            else if (cmd == RSShellData.AppNotifyCmd.CmdCloseApp)
            {
                m_bRun = false;
                Destroy();
            }
            else if (cmd == RSShellData.AppNotifyCmd.CmdLeaveChatRoom)
            {
                m_bRun = false;
                Destroy();

            }
        }

        private void ConnectChatRoom()
        {
            // Clearing m_Ip first means a stale host from an earlier connection cannot start the
            // callbacks when the new address fails to parse.
            m_TCPAddress = m_model.HttpGetChatRoomInfo(m_ChatRoomToken);
            m_Ip = null;
            InitChatRoom();
            if (m_Ip != null)
                RunChatRoom();
        }

        private void InitChatRoom()
        {
            if (m_TCPAddress != null)
            {
                string[] strs = null;
                strs = m_TCPAddress.Split(new string[] { "//", ":" }, StringSplitOptions.RemoveEmptyEntries);
                if (strs.Count() == 3)
                {
                    m_Ip = strs[1];
                    m_Port = strs[2];
                    int ret = -1;
                    // Blocks the calling thread and retries once a second for as long as Init
                    // returns a negative value; there is no retry limit.
                    do
                    {
                        ret = Init(m_Ip, int.Parse(m_Port), RSShellData.g_UserNameID, m_ChatRoomToken, "windows");
                        if (ret < 0)
                        {
                            System.Threading.Thread.Sleep(1000);
                        }
                    } while (ret <0);
        
                }
            }
        }
        /// <summary>
        /// Starts the native loop with the status callback, then registers the room-info, message
        /// and broadcast callbacks.
        /// </summary>
        private void RunChatRoom()
        {
                    dllCallback = new DllCallBack(DllRun);
                    RSChatRoomController.Run(dllCallback);
                    dllCallbackRoomInfo = new DllCallBackRoomInfo(DllRoomInfo);
                    RoomInfoCallback(dllCallbackRoomInfo);
                    dllCallbackMessage = new DllCallBackRoomMsg(DllRoomMessage);
                    RoomMessageCallback(dllCallbackMessage);
                    dllCallbackBroadcast = new DllCallBackBroadcastMsg(DllRoomBroadcastMsg);
                    RoomBroadcastMessageCallbackk(dllCallbackBroadcast);
          
        }

        private int SendtoMessage(RSShellData.RSIMSendMessage msg)
        {
            // The message struct is copied into an unmanaged buffer of its marshalled size, passed
            // to the native send and freed right after the call returns.
            IntPtr hglobex = Marshal.AllocHGlobal(Marshal.SizeOf(msg.info));
            Marshal.StructureToPtr(msg.info, hglobex, true);
            int ret = SendIMMessage((int)msg.typeU, hglobex);
            Marshal.FreeHGlobal(hglobex);
            return ret;
        }

        public static void DllRoomInfo(IntPtr param)
        {
            // Each data callback copies the native struct into a managed one and raises an app
            // event; the callbacks themselves do not switch threads.
            RSShellData.ChatRoomInfo info = new RSShellData.ChatRoomInfo();
            info = (RSShellData.ChatRoomInfo)Marshal.PtrToStructure(param,
                                                  typeof(RSShellData.ChatRoomInfo));
            string str1 = String.Format("DllRoomInfo {0} {1} {2} {3}",
                info.notice, info.onlineMember, info.like, info.handsup);

            (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.ChatRoomInfoChangeEvent, info);
        }

        public static void DllRoomMessage(IntPtr param)
        {
            RSShellData.RSMessageInfo info = new RSShellData.RSMessageInfo();
            info = (RSShellData.RSMessageInfo)Marshal.PtrToStructure(param,
                                                  typeof(RSShellData.RSMessageInfo));
            string str1 = String.Format("DllMessage {0} {1} {2} {3} {4}",
                info.notice, info.mssageType, info.message, info.messageScope, info.messageTo);
            (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.ChatRoomMessageRecvEvent, info);
        }
        public static void DllRoomBroadcastMsg(IntPtr param)
        {
            RSShellData.RSBroadCastMessageInfo info = new RSShellData.RSBroadCastMessageInfo();
            info = (RSShellData.RSBroadCastMessageInfo)Marshal.PtrToStructure(param,
                                                  typeof(RSShellData.RSBroadCastMessageInfo));
            string str1 = String.Format("DllBroadCastMessage {0} {1} {2} ",
                info.eventAction, info.eventName, info.eventData);
            (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.ChatRoomBroadCastMessageRecvEvent, info);
        }

        public static void DllRun(IntPtr param)
        {

            // The native side passes a UTF-16 status string; every string is also written to the
            // debug output at the end.
            string str = Marshal.PtrToStringUni(param);
            if (str == "#RS#IMRECONNECT")
            {
                Destroy();
            }
            else if (str == "#RS#IMHEARTBEATSTOP")
            {
                // A heartbeat stop tears down and, unless the room was left or closed, raises the
                // live-room info event with the room id to reconnect.
                Destroy();
                if (m_bRun ==true)
                    (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.LiveRoomInfoEvent, m_chatRoomId);
            }
            else if (str == "#RS#IMTOKENREUSED" || str == "#RS#IMTOKENEXPIRED"  || str == "#RS#IMLOGINERROR")
            {
                //单点登陆重复后重新登陆
                m_bRun = false;
                // The run flag is cleared first so a later heartbeat stop will not reconnect; the
                // token error event is posted to the UI thread with BeginInvoke, so this callback
                // does not wait for it.
                Destroy();
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.ChatRoomTokenErrorEvent, m_chatRoomId);
                }));
            }
            else if (str == "#RS#IMCONNECTED")
            {
                // Joins the global living room id rather than m_chatRoomId, then announces the
                // join with a "join" message to that room through the app's send event.
                JoinRoom(RSShellData.g_strLivingRoomID);
                RSShellData.RSIMSendMessage msg = new RSShellData.RSIMSendMessage();
                msg.typeU = RSShellData.ProtocolTypeU.MessageSendTypeU;
                msg.info.message = System.Windows.Application.Current.FindResource("VideoWinInteractionJoinRoom").ToString();
                msg.info.mssageType = "join";
                msg.info.messageScope = "room";
                msg.info.user = RSShellData.g_UserRealName;
                msg.info.messageTo = RSShellData.g_strLivingRoomID;
                (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.ChatRoomMessageSendEvent, msg);
            }
            Win32Api.OutputDebugString("in app ");
            Win32Api.OutputDebugString(str);

        }

       
    }
}
