/*
 * Starts live-class sessions and relays chat-room messages into them. HandleNotify routes each
 * notify command to a handler. The launch handlers first hide the main view and fetch room and RTC
 * data over HTTP through a fresh RSAliRtcModel. They then start two external executables one after
 * the other and open a socket client to the living room. Launch arguments are read from
 * RSShellData globals, some of which the launch handlers set themselves, so AliRtcParameters must
 * run after those assignments. The chat relays use the socket client that the latest launch
 * created.
 */
using MivaTro;
using onlineClass.LivingRoom;
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;


namespace onlineClass.Controller
{
    public class MivaTroConrtoller : IReceiveNotifyInterface
    {

        /// <summary>
        /// Replaced by a new RSAliRtcModel on every room-info request and every AliRtc launch, so
        /// its state lasts only until the next such call; those paths reach RSAliRtcModel methods
        /// through an "as" cast.
        /// </summary>
        public MivaTroModel model = new MivaTroModel();
        /// <summary>
        /// Assigned only in the two AliRtc launch methods, each of which creates a new client on
        /// port 59820; RSIMChat and RSIMBroadCast use whatever client the latest launch left here.
        /// </summary>
        public RSSocketClient m_SocketChatRoom;


        /// <summary>
        /// The type of obj depends on cmd: an int or string class id, an RSJYAliRtcFromJS, or a
        /// chat message object; each handler casts it itself.
        /// </summary>
        public void HandleNotify(RSShellData.AppNotifyCmd cmd, object obj)
        {
            if (RSShellData.AppNotifyCmd.CmdRunLiveRoom == cmd)
            {
                RunLiveRoomAppAliRtc(obj);
            }
            if (RSShellData.AppNotifyCmd.CmdRunJYLiveRoomApp == cmd)
            {
                RunJYLiveRoomAppAliRtc(obj);
            }
            else if (RSShellData.AppNotifyCmd.CmdGetLiveRoomInfo == cmd)
            {
                GetLiveRoomInfo(obj);
            }
            else if (RSShellData.AppNotifyCmd.CmdChatRoomMessageRecv == cmd)
            {
                RSIMChat(obj);
            }
            else if (RSShellData.AppNotifyCmd.CmdChatRoomBroadCastMessageRecv == cmd)
            {
                RSIMBroadCast(obj);
            }
        }

        /// <summary>
        /// Quotes one argument so the Windows command-line parser rebuilds it unchanged. A null or
        /// empty value becomes a pair of quotes so its position is kept. A value with no whitespace
        /// or quote passes as is, since backslashes are literal there. Example: say "hi" becomes
        /// "say \"hi\"", and C:\my dir\ becomes "C:\my dir\\".
        /// </summary>
        private static string QuoteArgument(string arg)
        {
            if (string.IsNullOrEmpty(arg))
            {
                return "\"\"";
            }
            if (arg.IndexOfAny(new[] { ' ', '\t', '\n', '\v', '"' }) < 0)
            {
                return arg;
            }
            StringBuilder sb = new StringBuilder("\"");
            int backslashes = 0;
            foreach (char c in arg)
            {
                // Backslashes are only counted here, because how many to write depends on the
                // character that follows the run.
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }
                if (c == '"')
                {
                    // Before a quote, each pending backslash is doubled and one more escapes the
                    // quote itself, so one backslash and a quote become three backslashes and the
                    // quote.
                    sb.Append('\\', backslashes * 2 + 1);
                }
                else
                {
                    sb.Append('\\', backslashes);
                }
                backslashes = 0;
                sb.Append(c);
            }
            // A trailing run is doubled so the closing quote added next is not read as escaped.
            sb.Append('\\', backslashes * 2);
            sb.Append('"');
            return sb.ToString();
        }

        //MivaTroAliRtc.exe 读取的 12 个参数(JY 直播再加 JYLIVE)
        private static string AliRtcParameters(string classid)
        {
            // The arguments are positional, so this order must match what the child process reads;
            // a blank value still fills its slot because QuoteArgument emits quotes for it.
            // gslb[0] needs at least one entry in gslb.
            return QuoteArgument(Convert.ToString(RSShellData.g_iSelectUrl)) + " " +
                                QuoteArgument(RSShellData.g_AccessToken) + " " +
                                QuoteArgument(RSShellData.g_AliRtcInfo.appId) + " " +
                                QuoteArgument(RSShellData.g_AliRtcInfo.channelId) + " " +
                                QuoteArgument(RSShellData.g_AliRtcInfo.userId) + " " +
                                QuoteArgument(RSShellData.g_AliRtcInfo.nonce) + " " +
                                QuoteArgument(Convert.ToString(RSShellData.g_AliRtcInfo.timeStamp)) + " " +
                                QuoteArgument(RSShellData.g_AliRtcInfo.token) + " " +
                                QuoteArgument(RSShellData.g_AliRtcInfo.gslb[0]) + " " +
                                QuoteArgument(classid) + " " + 
                                QuoteArgument(RSShellData.g_RSChatRoomLoginToken) + " " +
                                QuoteArgument(Convert.ToString(RSShellData.g_UserNameID));
        }

        /// <summary>
        /// Needs m_SocketChatRoom from an earlier AliRtc launch; the message goes out tagged
        /// #RS#MESSRC, and the broadcast relay below uses #RS#MESSBC.
        /// </summary>
        public void RSIMChat(object obj)
        {
            RSShellData.RSMessageInfo mess = (RSShellData.RSMessageInfo)obj;
            m_SocketChatRoom.SendSocketLivingRoom("#RS#MESSRC", mess);
        }
        public void RSIMBroadCast(object obj)
        {
            RSShellData.RSBroadCastMessageInfo mess = (RSShellData.RSBroadCastMessageInfo)obj;
            m_SocketChatRoom.SendSocketLivingRoom("#RS#MESSBC", mess);
        }

        /// <summary>
        /// Accepts the class id as an int or a string. Because || short-circuits, HttpAliRtcInfo
        /// runs only after HttpGetApiInfo succeeds, and InitChatRoomEvent is raised with the class
        /// id only when both succeed.
        /// </summary>
        private void GetLiveRoomInfo(object obj)
        {
            string classid;
            if (obj.GetType() == typeof(int))
            {
                classid = Convert.ToString((int)obj);
            }
            else
            {
                classid = obj as string;
            }
            model = new RSAliRtcModel();
            if (!(model as RSAliRtcModel).HttpGetApiInfo(classid) || !(model as RSAliRtcModel).HttpAliRtcInfo("windows"))
            {
                //房间信息没有取到: 不用上一个房间的信息进聊天室
                MessageBox.Show(RSShellData.g_StrServerConnectFailed);
                return;
            }
            (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.InitChatRoomEvent, classid);
        }

        /// <summary>
        /// Starts the live window and then MivaTro.exe, passing five quoted arguments: class id,
        /// URL selection, app key, app secret and access token. It keeps the current model and
        /// opens no chat socket.
        /// </summary>
        private void RunLiveRoomApp(object obj)
        {
            (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.MainViewShowHideEvent, null);
            string classid;
            if (obj.GetType() == typeof(int))
            {
                classid = Convert.ToString((int)obj);
            }
            else
            {
                classid = obj as string;
            }
            if (!model.HttpGetApiInfo())
            {
                MessageBox.Show(RSShellData.g_StrServerConnectFailed);
                return;
            }
            uint mask = 0x00000040;
            Win32Api.Shellexecuteinfo info = new Win32Api.Shellexecuteinfo();
            info.cbSize = Marshal.SizeOf(info);
            info.lpVerb = "open";
            info.lpFile = "RSonlineClassLive.exe";
            info.nShow = 5;
            info.fMask = mask;   // 打开和进程有关
            Win32Api.ShellExecuteEx(ref info);

            // The second process starts half a second after the first. The same struct is reused,
            // so only the fields assigned again change; lpParameters, unset for the first launch,
            // is filled only for this one.
            System.Threading.Thread.Sleep(500);
            info.cbSize = Marshal.SizeOf(info);
            info.lpVerb = "open";
            info.lpFile = "MivaTro.exe";
            info.lpParameters = QuoteArgument(classid) + " " + QuoteArgument(Convert.ToString(RSShellData.g_iSelectUrl)) + " " + QuoteArgument(RSShellData.g_ZegoSDKAppKey) + " " + QuoteArgument(RSShellData.g_ZegoSDKAppSecret) + " " + QuoteArgument(RSShellData.g_AccessToken);
            info.nShow = 5;
            info.fMask = mask;
            Win32Api.ShellExecuteEx(ref info);

        }

        /// <summary>
        /// For an int payload the API info is fetched over HTTP. For an RSJYAliRtcFromJS payload,
        /// the class id, chat-room token and room id come from that object and are written to
        /// globals instead; bInfoOk then stays true, so only HttpAliRtcInfo decides whether to
        /// launch.
        /// </summary>
        private void RunJYLiveRoomAppAliRtc(object obj)
        {
            (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.MainViewShowHideEvent, null);
            model = new RSAliRtcModel();
            string classid;
            bool bInfoOk = true;
            if (obj.GetType() == typeof(int))
            {
                classid = Convert.ToString((int)obj);
                bInfoOk = (model as RSAliRtcModel).HttpGetApiInfo(classid);
            }
            else
            {
                classid = (obj as RSShellData.RSJYAliRtcFromJS).classid;
                RSShellData.g_RSChatRoomLoginToken = (obj as RSShellData.RSJYAliRtcFromJS).chatroomtoken;
                RSShellData.g_strLivingRoomID = (obj as RSShellData.RSJYAliRtcFromJS).roomid;
            }

            if (!bInfoOk || !(model as RSAliRtcModel).HttpAliRtcInfo(""))
            {
                //直播信息没有取到: 不启动直播窗口(主界面只是最小化)
                MessageBox.Show(RSShellData.g_StrServerConnectFailed);
                return;
            }

            uint mask = 0;
            Win32Api.Shellexecuteinfo info = new Win32Api.Shellexecuteinfo();
            info.cbSize = Marshal.SizeOf(info);
            info.lpVerb = "open";
            info.lpFile = "RSonlineClassLiveAliRtc.exe";
            info.nShow = 5;
            info.fMask = mask;   // 打开和进程有关
            Win32Api.ShellExecuteEx(ref info);

            System.Threading.Thread.Sleep(500);
            info.cbSize = Marshal.SizeOf(info);
            info.lpVerb = "open";
            info.lpFile = "MivaTroAliRtc.exe";
            // The same twelve arguments as the plain AliRtc launch plus a thirteenth, JYLIVE,
            // which is the only difference between the two launch methods.
            info.lpParameters = AliRtcParameters(classid) + " JYLIVE";

            info.nShow = 5;
            info.fMask = mask;
            Win32Api.ShellExecuteEx(ref info);

            // A new client replaces any previous one; it is created only after both processes have
            // been started.
            m_SocketChatRoom = new RSSocketClient();
            m_SocketChatRoom.InitClientSocket(59820);
            m_SocketChatRoom.InitLivingRoomSocket(true, classid);
        }

        private void RunLiveRoomAppAliRtc(object obj)
        {
            (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.MainViewShowHideEvent, null);
            model = new RSAliRtcModel();
            string classid;
            bool bInfoOk = true;
            if (obj.GetType() == typeof(int))
            {
                classid = Convert.ToString((int)obj);
                bInfoOk = (model as RSAliRtcModel).HttpGetApiInfo(classid);
            }
            else
            {
                classid = (obj as RSShellData.RSJYAliRtcFromJS).classid;
                RSShellData.g_RSChatRoomLoginToken = (obj as RSShellData.RSJYAliRtcFromJS).chatroomtoken;
                RSShellData.g_strLivingRoomID = (obj as RSShellData.RSJYAliRtcFromJS).roomid;
            }

            if (!bInfoOk || !(model as RSAliRtcModel).HttpAliRtcInfo(""))
            {
                //直播信息没有取到: 不启动直播窗口(主界面只是最小化)
                MessageBox.Show(RSShellData.g_StrServerConnectFailed);
                return;
            }

            uint mask = 0;
            Win32Api.Shellexecuteinfo info = new Win32Api.Shellexecuteinfo();
            info.cbSize = Marshal.SizeOf(info);
            info.lpVerb = "open";
            info.lpFile = "RSonlineClassLiveAliRtc.exe";
            info.nShow = 5;
            info.fMask = mask;   // 打开和进程有关
            Win32Api.ShellExecuteEx(ref info);

            System.Threading.Thread.Sleep(500);
            info.cbSize = Marshal.SizeOf(info);
            info.lpVerb = "open";
            info.lpFile = "MivaTroAliRtc.exe";
            info.lpParameters = AliRtcParameters(classid);
            info.nShow = 5;
            info.fMask = mask;
            Win32Api.ShellExecuteEx(ref info);

            m_SocketChatRoom = new RSSocketClient();
            m_SocketChatRoom.InitClientSocket(59820);
            m_SocketChatRoom.InitLivingRoomSocket(true, classid);
        }
    }
}
