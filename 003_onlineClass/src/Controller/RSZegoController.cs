/*
 * Drives the live-video window by exchanging text commands with a separate RSonlineClassLive.exe
 * process through RSSocketClient. CmdZegoVideoViewInit must come first: it stops any earlier
 * session and its processes, starts the executable, creates a new socket and runs SetView. SetView
 * fetches course data into m_Model, shows or reuses VideoPlayWindow, replaces the play controller
 * and starts the client socket. Later notifications (SDK init, pull stream, chat, popularity,
 * layout and share commands) use the shared m_Socket, m_View and m_IPlayControl fields and throw
 * if that setup has not happened. Incoming room messages are decoded from JSON and routed to the
 * window.
 */
using MivaTro;
using onlineClass.MainView;
using onlineClass.VLCViewModel;
using System;
using System.Threading;
using System.Windows;
using Newtonsoft.Json.Linq;
using System.Runtime.InteropServices;
using onlineClass.VLCView;
using onlineClass.ShareModular;

namespace onlineClass.Controller
{
    /// <summary>
    /// 直播控制器
    /// </summary>
    public class RSZegoController : IReceiveNotifyInterface
    {

        public onlineClass.VLCViewModel.VideoPlayModel m_Model = new VideoPlayModel();

        public RSSocketClient m_Socket = null;
        public VideoPlayWindow m_View = null;
        /// <summary>
        /// Assigned in SetView and always of type IRSPlayControlZego there, which the
        /// CmdZegoSDKChangeStream branch relies on when it casts.
        /// </summary>
        private IPlayAreaControllerInterface m_IPlayControl = null;

        /// <summary>
        /// 构造函数
        /// </summary>

        public RSZegoController()
        {


        }
        /// <summary>
        /// 接受通知方法
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="obj"></param>
        public void HandleNotify(RSShellData.AppNotifyCmd cmd, Object obj)
        {
            if (cmd == RSShellData.AppNotifyCmd.CmdZegoSDKInit)
            {
                InitSdk(obj);
                return;
            }

            if (cmd == RSShellData.AppNotifyCmd.CmdLiveRoomSDKUnInit)
            {
                if (m_Socket != null)
                {
                    // The socket sends "#RS#LIVEED" before it is uninitialised, so the other
                    // process is notified while the connection still exists. The field keeps the
                    // old instance afterwards.
                    m_Socket.SendSocketCmd("#RS#LIVEED", null);
                    m_Socket.UnInitClientSocket();
                }
                return;
            }

            if (cmd == RSShellData.AppNotifyCmd.CmdSDKChangePullStream)
            {
                PullStreamControl();
                return;
            }

            if (cmd == RSShellData.AppNotifyCmd.CmdZegoSDKChangeStream)
            {
                ((IRSPlayControlZego)m_IPlayControl).ClosePreView();
                return;
            }

            if (cmd == RSShellData.AppNotifyCmd.CmdZegoSDKChat)
            {
                DealZegoMessage(obj);
                return;
            }

            if (cmd == RSShellData.AppNotifyCmd.CmdZegoLivePopularity)
            {
                LivePopularity(obj);
                return;
            }

            //#================视频播放三窗口
            if (cmd == RSShellData.AppNotifyCmd.CmdZegoVideoViewInit)
            {
                // Tears down any earlier session first: it notifies and closes the old socket,
                // then kills every process named RSonlineClassLive, so that only the instance
                // launched next is running.
                if (m_Socket != null)
                {
                    this.m_Socket.SendSocketCmd("#RS#LIVEED", null);
                    this.m_Socket.UnInitClientSocket();
                    System.Diagnostics.Process[] process = System.Diagnostics.Process.GetProcessesByName("RSonlineClassLive");
                    for (int i = 0; i < process.Length; i++)
                    {
                        process[i].Kill();
                    }
                }
                RunZegoSdk();
                // The socket must exist before SetView, because SetView ends by calling
                // InitClientSocket on it.
                this.m_Socket = new RSSocketClient();
                SetView(obj);
                return;
            }

            if (cmd == RSShellData.AppNotifyCmd.CmdVideoViewChatSendMessage)
            {
                SendMessageToZegoSDK(obj);
                return;
            }

            //播放视频的全屏方法
            if (cmd == RSShellData.AppNotifyCmd.CmdFullVideoView)
            {
                this.m_View.RunFullScreen();
                return;
            }

            //窗口都的 tab隐藏
            if (cmd == RSShellData.AppNotifyCmd.CmdHideTabPageVideoView)
            {
                this.m_View.HideTabControlPage((bool)obj);
                return;
            }

            //窗口都的 切换布局方法
            if (cmd == RSShellData.AppNotifyCmd.CmdChangeScreenVideoView)
            {
                this.m_View.ChangeScreen((int)obj);
                return;
            }

            //窗口都的 我发表的 列表
            if (cmd == RSShellData.AppNotifyCmd.CmdVideoWinShareList)
            {
                // Each share request gets a new RSShareController on its own background STA
                // thread, with m_Model passed as the thread argument. Being a background thread,
                // it does not keep the process alive on exit.
                Thread myThread = new Thread(new ParameterizedThreadStart(new RSShareController().CreateShareLinkView));
                myThread.IsBackground = true;
                myThread.SetApartmentState(ApartmentState.STA);
                myThread.Start(this.m_Model);
                return;
            }

            //窗口都的 创建发帖
            if (cmd == RSShellData.AppNotifyCmd.CmdVideoWinShareCreateBill)
            {
                Thread myThread = new Thread(new ParameterizedThreadStart(new RSShareController().CreateShareBillView));
                myThread.IsBackground = true;
                myThread.SetApartmentState(ApartmentState.STA);
                myThread.Start(this.m_Model);
                return;
            }
            //#================视频播放三窗口
        }

        public void SetView(Object obj)
        {
            // 获取播放信息

            RSVideoPlayInfo info = obj as RSVideoPlayInfo;

            // If the API info request fails, the user sees an error, and nothing else is set up:
            // no globals, no window, no player and no socket initialisation.
            if (!m_Model.HttpGetApiInfo())
            {
                MessageBox.Show(RSShellData.g_StrServerConnectFailed);
                return;
            }

            //赋值直播的基本信息
            RSShellData.g_LivingSdkinfo.AppID = RSShellData.g_ZegoSDKAppKey;
            RSShellData.g_LivingSdkinfo.AppSign = RSShellData.g_ZegoSDKAppSecret;

            //赋值用户房间信息
            if (RSShellData.g_UserNameID == null)
            {
                // When no logged-in user ID exists, the fixed room 261 and fixed user values are
                // used, and info is not read for the room.
                RSShellData.g_LiveRoomInfo.RoomID = 261;
                RSShellData.g_LiveRoomInfo.UserID = "TeacherTest";
                RSShellData.g_LiveRoomInfo.UserName = "Teacher";
            }
            else
            {
                RSShellData.g_LiveRoomInfo.RoomID = info.iaConfigId;
                RSShellData.g_LiveRoomInfo.UserID = RSShellData.g_UserNameID;
                RSShellData.g_LiveRoomInfo.UserName = RSShellData.g_UserRealName;
            }


            //请求网站获取课程信息 登录 直播控制信息
            this.m_Model.Get3ClassesCourseContent(info.resInfoId);
            this.m_Model.Get3ClassesLivingSpeakerInfo(info.resInfoId);

            // A window that was never loaded or has been closed is replaced with a new one; an
            // open window is reused and re-initialised.
            if (null == this.m_View || !this.m_View.IsLoaded)
            {
                this.m_View = new VideoPlayWindow();
            }

            //初始化信息
            this.m_View.InitCourseContent(m_Model.m_CourseContent);
            this.m_View.InitUserInfo(m_Model.m_SpeakerInfo);
            this.m_View.InitTabControlItem((RSShellData.VideoPlayViewResType)info.openType);

            // 显示窗口
            this.m_View.Show();


            // The previous player controller is uninitialised before it is replaced, so two
            // controllers never stay active at once.
            if (m_IPlayControl!=null)
            {
                m_IPlayControl.UnInit();
            }

            //初始化播放器

            m_Model.Get3ClassesCourseContentCommonForLivingPreView(info.resInfoId);
            m_IPlayControl = new IRSPlayControlZego(m_Model.m_CourseCommonForLivingPreview);
            this.m_View.InitPlayerControlInterface(m_IPlayControl);

            // The title comes straight from the play info. The socket is initialised only after
            // the window and player exist, as the last step.
            this.m_View.ShowTitle(info.strShowTitle);

            //启动客户端
            m_Socket.InitClientSocket(59819);  
        }


        #region //================================================//启动客户端直播//================================================//

        /// <summary>
        /// 启动客户端直播
        /// </summary>

        private void RunZegoSdk()
        {
            // Launches the live executable with the Win32 ShellExecuteEx call using the "open"
            // verb. cbSize must equal the struct size for the API to accept it, nShow 0 asks for a
            // hidden window, and fMask 0 requests no process handle, so the return value and
            // launch result are not inspected here.
            var info = new Win32Api.Shellexecuteinfo();
            info.cbSize = System.Runtime.InteropServices.Marshal.SizeOf(info);
            info.lpVerb = "open";
            info.lpFile = "RSonlineClassLive.exe";
            info.nShow = 0;
            info.fMask = 0;
            Win32Api.ShellExecuteEx(ref info);
        }
        #endregion

        #region //================================================//SDK接收 房间消息//================================================//

        /// <summary>
        /// 初始化SDK
        /// </summary>
        /// <param name="obj"></param>
        public void InitSdk(Object obj)
        {
            //发送调用SDK命令
            m_Socket.SendSocketCmd("#RS#APPSDK", RSShellData.g_LivingSdkinfo);
            // Sends the SDK info, then the room info, pausing 100 ms after each, and only then
            // starts playback with a null argument. This needs m_Socket and m_View from
            // CmdZegoVideoViewInit; the pauses block the calling thread for about 200 ms.
            System.Threading.Thread.Sleep(100);
            m_Socket.SendSocketCmd("#RS#RMWAIF", RSShellData.g_LiveRoomInfo);
            System.Threading.Thread.Sleep(100);
            m_View.PlayVideo(null);
        }

        #endregion

        #region //================================================//拉流控制操作//================================================//

        private void PullStreamControl()
        {
            m_Socket.SendSocketCmd("#RS#PULLIF", RSShellData.g_PullStreamInfo);
        }

        #endregion 

        #region ========互动聊天=========

        /// <summary>
        /// 发送信息控制
        /// </summary>
        /// <param name="ob"></param>
        private void SendMessageToZegoSDK(Object ob)
        {
            RSShellData.ZegoSendCmd sendCmd = (RSShellData.ZegoSendCmd)(ob);

            // Only "#RS#CUSCMD" is forwarded; other commands are dropped. The mode and JSON are
            // copied into the shared global g_LiveIMInfo, which is then sent, so each send
            // overwrites the previous contents.
            if (sendCmd.strcmd == "#RS#CUSCMD")
            {
                RSShellData.g_LiveIMInfo.iMode = sendCmd.iMode;
                RSShellData.g_LiveIMInfo.cMessage = sendCmd.strjson;
                m_Socket.SendSocketCmd(sendCmd.strcmd, RSShellData.g_LiveIMInfo);
            }
        }

        /// <summary>
        /// 处理房间消息
        /// </summary>
        /// <param name="ob"></param>
        private void DealZegoMessage(Object ob)
        {
            GetIMChat(ob);
        }

        /// <summary>
        /// 显示直播间人气
        /// </summary>
        /// <param name="ob"></param>
        private void LivePopularity(Object ob)
        {
            m_View.ShowPopularity(SetLiveRoomPopularity((string)ob));
        }

        public void ShowChat(string str)
        {
            m_View.InteractionShowChat(str);
        }

        public void ShowLike(string str)
        {
            m_View.InteractionShowChat(str);
        }

        public void testHttp()
        {
            m_Model.Get3ClassesCourseComment(5884);
        }
        #endregion

        public void GetIMChat(Object ob)
        {
            byte[] charbyte = ((MivaTro.RSShellData.RSChatRetInfo)ob).message;
            // The message bytes are decoded as UTF-8 and cut at the first NUL character; only the
            // text before it is parsed as JSON.
            string str = System.Text.Encoding.UTF8.GetString(charbyte);
            int strindex = str.IndexOf('\0');
            string strout = str.Substring(0, strindex);

            JObject jobj = new JObject();
            jobj = JObject.Parse(strout);


            // The "code" field picks the handling: chat and like update the window, and hush can
            // toggle liking. The remaining codes are parsed but do not reach the view.
            string strtype = ((dynamic)jobj)["code"].ToString();
            if (strtype == "vote")
            {
                if (jobj.Property("data") != null)
                {
                    string ostrdata = ((dynamic)jobj)["data"].ToString();
                    if (ostrdata == "voting")                          //举手
                    {
                        byte[] namebyte = ((MivaTro.RSShellData.RSChatRetInfo)ob).userName;
                        string namestr = System.Text.Encoding.UTF8.GetString(namebyte);
                        int nameindex = namestr.IndexOf('\0');
                        string stroutname = namestr.Substring(0, nameindex) + ":举手";
                    }
                    else if (ostrdata == "start")                  //开始签到统计
                    {

                    }
                    else if (ostrdata == "end")                     //结束
                    {

                    }
                }
            }
            else if (strtype == "chat")                            //聊天信息
            {
                byte[] namebyte = ((MivaTro.RSShellData.RSChatRetInfo)ob).userName;
                string namestr = System.Text.Encoding.UTF8.GetString(namebyte);
                int nameindex = namestr.IndexOf('\0');
                // Shows chat text as the sender name (also UTF-8, cut at its first NUL) plus ":"
                // and the data field, for example "Tom:hello".
                string stroutname = namestr.Substring(0, nameindex) + ":" + ((dynamic)jobj)["data"].ToString();
                ShowChat(stroutname);
            }
            else if (strtype == "like")                            //点赞
            {
                m_View.InteractionShowLike(1, true);
            }
            else if (strtype == "system")                          //系统消息
            {
                string ostrdata = ((dynamic)jobj)["data"].ToString();
            }
            else if (strtype == "gift")
            {

            }
            else if (strtype == "hush")                            //禁止信息
            {
                bool value = false;
                // For hush, status "open" gives false and any other status gives true. Only type
                // "like" acts on it, calling InteractionShowLike(0, value); other types are read
                // and ignored.
                string ostrdata = ((dynamic)jobj)["data"]["type"].ToString();
                if (((dynamic)jobj)["data"]["status"].ToString() == "open")
                {
                    value = false;
                }
                else
                {
                    value = true;
                }

                if (ostrdata == "like")
                {
                    m_View.InteractionShowLike(0, value);
                }
            }
            else if (strtype == "notice")                         //公告信息
            {
                if (jobj.Property("data") != null)
                {
                    string ostrdata = ((dynamic)jobj)["data"].ToString();
                }
            }
        }

        /// <summary>
        /// 基础函数
        /// </summary>
        /// <param name="strCount"></param>
        /// <returns></returns>
        public string SetLiveRoomPopularity(string strCount)
        {
            int num = 0;
            // TryParse leaves num at 0 when parsing fails, so non-numeric text and any count up to
            // 10000 are returned unchanged. For example, "9500" stays "9500" and "abc" stays
            // "abc".
            int.TryParse(strCount, out num);
            if (num > 10000)
            {
                return FormatLiveRoomPopularity(num);
            }
            return strCount;
        }

        /// <summary>
        /// 以万为单位格式化人气数
        /// </summary>
        private string FormatLiveRoomPopularity(int c)
        {
            string str = "0";
            // Adding 50 rounds the count to pick a bucket in units of 10000 (W), and the decimals
            // shrink as the value grows. Example: 123456 gives e=12, so c/10000=12, and
            // 3456/100=34 formatted D2, giving "12.34W". 10001 gives "1.000W". 1234567 gives e=123
            // and "123.4W". 9999960 gives e=1000 and "999W+". Since callers pass only counts above
            // 10000, e is at least 1 and one branch always replaces the "0" default.
            int e = (c + 50) / 10000;
            if (e >= 1000)
            {
                str = string.Format("999W+");
            }
            else if (e >= 100 && e <= 999)
            {
                str = string.Format("{0}.{1}W", c / 10000, c % 10000 / 1000);
            }
            else if (e >= 10 && e <= 99)
            {
                str = string.Format("{0}.{1:D2}W", c / 10000, c % 10000 / 100);
            }
            else if (e >= 1 && e <= 9)
            {
                str = string.Format("{0}.{1:D3}W", c / 10000, c % 10000 / 10);
            }

            return str;

        }
    }
}
