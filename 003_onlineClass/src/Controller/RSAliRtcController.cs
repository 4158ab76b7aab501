/*
 * Drives the live-class video window and a hidden helper executable that it talks to over socket
 * commands. HandleNotify is the single entry point. A view-init command starts the helper, creates
 * two socket clients and builds the window through SetView. Later commands either forward stream,
 * chat and room settings to the helper over m_Socket, or update the window from chat-room and SDK
 * messages. m_View, m_Model and the sockets are shared by every handler, so the view-init command
 * must come before the commands that use them, and most window commands are dropped once the
 * window or its play area is gone.
 */
using MivaTro;
using System;
using System.Text;

namespace onlineClass.Controller
{
    public class RSAliRtcController: IReceiveNotifyInterface
    {

        /// <summary>
        /// Command channel to the helper; created in the view-init branch and only connected at the
        /// end of SetView, so it is null before the first view-init command.
        /// </summary>
        public RSSocketClient m_Socket=null;

        /// <summary>
        /// Second socket client, connected on port 59820 in the view-init branch and closed
        /// together with m_Socket when the SDK is uninitialised.
        /// </summary>
        public RSSocketClient m_SocketChatRoom = null;
        /// <summary>
        /// Kept across SetView calls while still loaded; HandleNotify checks it and its play area
        /// to ignore commands after the window has closed.
        /// </summary>
        public onlineClass.VLCView.VideoPlayWindow m_View = null;
        //播放器控制界面
        private onlineClass.VLCView.IPlayAreaControllerInterface m_IPlayControl;

        /// <summary>
        /// Holds whatever the Get3Classes* requests last fetched (course content, speaker, preview
        /// data, chat records), which SetView and NextChatRecords then hand to the view.
        /// </summary>
        public onlineClass.VLCViewModel.VideoPlayModel m_Model = new onlineClass.VLCViewModel.VideoPlayModel();

        /// <summary>
        /// Dispatches one notification; SDK init and uninit are handled before the window check, so
        /// they run even with no open window, while every later branch except the three chat-room
        /// commands and view init assumes a live window.
        /// </summary>
        public void HandleNotify(RSShellData.AppNotifyCmd cmd, object obj)
        {
            if (cmd == RSShellData.AppNotifyCmd.CmdZegoSDKInit)
            {
                InitSdk(obj);
            }
            else if (cmd == RSShellData.AppNotifyCmd.CmdLiveRoomSDKUnInit)
            {
                // Both sockets are created together in the view-init branch, so a non-null
                // m_Socket means the chat-room socket exists too; the end command is sent before
                // the socket is closed.
                if (m_Socket != null)
                {
                    m_Socket.SendSocketCmd("#RS#LIVEED", null);
                    m_Socket.UnInitClientSocket();
                    m_SocketChatRoom.UnInitClientSocket();
                }
            }
            else if (cmd != RSShellData.AppNotifyCmd.CmdZegoVideoViewInit && cmd != RSShellData.AppNotifyCmd.CmdChatRoomInfoChange
                && cmd != RSShellData.AppNotifyCmd.CmdChatRoomMessageRecv && cmd != RSShellData.AppNotifyCmd.CmdChatRoomBroadCastMessageRecv
                && (m_View == null || m_View.m_IPlayAreaControl == null))
            {
                //窗口已关闭(播放区已释放): 命令来自另一视频窗口, 不处理
                //聊天室的三个命令除外: 它们在 SetView 设好播放区前就到, 自己切到界面线程, 等 SetView 完成后再显示
                return;
            }
            else if (cmd == RSShellData.AppNotifyCmd.CmdSDKChangePullStream)
            {
                // Only forwards the global pull-stream settings to the helper; nothing is read
                // back.
                PullStreamControl();
            }
            else if (cmd == RSShellData.AppNotifyCmd.CmdZegoSDKChangeStream)
            {
                ((onlineClass.VLCView.IRSPlayControlSdk)m_IPlayControl).ClosePreView();
            } else if (cmd == RSShellData.AppNotifyCmd.CmdZegoSDKChat)
            {
                DealZegoMessage(obj);
            }
            else if (cmd == RSShellData.AppNotifyCmd.CmdZegoLivePopularity)
            {
                LivePopularity (obj);
             }
            else if (cmd == RSShellData.AppNotifyCmd.CmdZegoVideoViewInit)
            {
                // Order matters: the helper is launched first, m_Socket gets its receive callback
                // before SetView connects it on port 59819, and the chat-room socket connects here
                // before the window is built.
                RunZegoSdk();
                m_Socket = new RSSocketClient();
                // Frames received on m_Socket go straight to the app controller's shell frame
                // handler rather than back into this class.
                m_Socket.m_OnRecvFrame = (System.Windows.Application.Current as App).AppController.ShellFrameEvent;
                m_SocketChatRoom = new RSSocketClient();
                m_SocketChatRoom.InitClientSocket(59820);
                SetView(obj);
            } else if (cmd == RSShellData.AppNotifyCmd.CmdVideoViewChatSendMessage)
            {
                SendMessageToZegoSDK(obj);
            }
            else if (cmd == RSShellData.AppNotifyCmd.CmdNextChatRecord)
            {
                NextChatRecords();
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
            else if (cmd == RSShellData.AppNotifyCmd.CmdVideoWinShareList)
            {
                // The share view gets its own background STA thread, since WPF windows need an STA
                // thread and the background flag keeps it from holding the process open; the model
                // goes in as the thread argument.
                onlineClass.ShareModular.RSShareController ssm = new onlineClass.ShareModular.RSShareController();

                System.Threading.Thread thShareLink = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(ssm.CreateShareLinkView))
                {
                    IsBackground = true
                };

                thShareLink.SetApartmentState(System.Threading.ApartmentState.STA);
                thShareLink.Start(m_Model);
         
            }
            else if (cmd == RSShellData.AppNotifyCmd.CmdVideoWinShareCreateBill)
            {
                onlineClass.ShareModular.RSShareController ssm = new onlineClass.ShareModular.RSShareController();
                // Same threading pattern as the share-list branch, but it opens the bill view
                // instead.
                System.Threading.Thread thCreateBill = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(ssm.CreateShareBillView))
                {
                    IsBackground = true
                };
                thCreateBill.SetApartmentState(System.Threading.ApartmentState.STA);
                thCreateBill.Start(m_Model);
            }
            else if (cmd == RSShellData.AppNotifyCmd.CmdChatRoomInfoChange)
            {
                RSIMRoomInfo(obj);
            }
            else if (cmd == RSShellData.AppNotifyCmd.CmdChatRoomMessageRecv)
            {
                RSIMChat(obj);
            }
            else if (cmd == RSShellData.AppNotifyCmd.CmdChatRoomBroadCastMessageRecv)
            {
                RSIMBroadCast(obj);
            }
            else if (cmd == RSShellData.AppNotifyCmd.CmdChatRoomTokenError)
            {
                //单点登陆重复后重新登陆
                RSMessageBoxNormalChanelOk dlg = new RSMessageBoxNormalChanelOk();
                dlg.getViewModel().strTitle = System.Windows.Application.Current.FindResource("MessageBoxTitle").ToString();
                dlg.getViewModel().strBtnOk = System.Windows.Application.Current.FindResource("MessageBoxBtnLogin").ToString(); ;
                dlg.getViewModel().strBtnCencel = System.Windows.Application.Current.FindResource("MessageBoxBtnClose").ToString(); ;
                dlg.getViewModel().strContent = System.Windows.Application.Current.FindResource("VideoWinInteractionChatroomTokenError1").ToString(); ;
                dlg.getViewModel().ImgLogoVisibility = System.Windows.Visibility.Visible;
                dlg.getViewModel().strImgLogoPath = "../Image/Res/Imglogo.png";
                dlg.Topmost = true;
                // Confirming raises the live-room info event again with the same payload to log in
                // anew; cancelling closes the video window.
                if (dlg.ShowDialog() == true)
                {
                    (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.LiveRoomInfoEvent, obj);
                } else
                {
                    m_View.Close();
                }
            }
        }
        /// <summary>
        /// Builds or refreshes the window for one resource: it raises the live-room info event,
        /// fetches course and speaker data into the model, fills the view, loads the first chat
        /// page, then swaps in a fresh play control and finally connects m_Socket.
        /// </summary>
        public void SetView(object obj)
        {
            onlineClass.MainView.RSVideoPlayInfo playInfo = obj as onlineClass.MainView.RSVideoPlayInfo;
            (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.LiveRoomInfoEvent, playInfo.iaConfigId);
            m_Model.Get3ClassesCourseContent(playInfo.resInfoId);
            //更新视频区界面
            m_Model.Get3ClassesLivingSpeakerInfo(playInfo.resInfoId);

            // A window that is no longer loaded (closed, or never shown) is replaced by a new
            // instance; a loaded one is reused and just refilled.
            if (m_View == null || (m_View.IsLoaded == false))
                m_View = new onlineClass.VLCView.VideoPlayWindow();
           
            m_View.InitCourseContent(m_Model.m_CourseContent);
            m_View.InitUserInfo(m_Model.m_SpeakerInfo);
            m_View.InitTabControlItem((RSShellData.VideoPlayViewResType)playInfo.openType);
            // Resetting the page to 0 makes the following NextChatRecords call always load page 1
            // for the new resource.
            m_iResInfoId = playInfo.resInfoId;
            m_iChatPage = 0;
            NextChatRecords();
            m_View.Show();
            
            //3.3创建控制界面
            if (m_IPlayControl != null)
            {
                // The previous play control is released before it is replaced, so only one is
                // active per window.
                m_IPlayControl.UnInit();
 
            }
            m_Model.Get3ClassesCourseContentCommonForLivingPreView(playInfo.resInfoId);
            m_IPlayControl = new onlineClass.VLCView.IRSPlayControlSdk(m_Model.m_CourseCommonForLivingPreview);
            m_View.InitPlayerControlInterface(m_IPlayControl);

            m_View.ShowTitle(playInfo.strShowTitle);
            // Connecting last means the helper's socket is opened only after the window and its
            // play control exist.
            m_Socket.InitClientSocket(59819);
        }

        /// <summary>
        /// Resource whose chat history is paged; set in SetView.
        /// </summary>
        private int m_iResInfoId;
        /// <summary>
        /// Number of chat pages already loaded; 0 means none yet.
        /// </summary>
        private int m_iChatPage = 0;
        private const int m_iChatRows = 20;
        //互动页的聊天记录: 首页及向上滚动时的下一页
        private void NextChatRecords()
        {
            // Page 1 always loads; after that it stops once loaded pages cover the total, e.g.
            // total 45 at 20 rows loads pages 1, 2 and 3, then 3 × 20 = 60 ≥ 45 ends paging.
            if (m_View == null || (m_iChatPage > 0 && m_iChatPage * m_iChatRows >= m_Model.m_ChatRecords.m_iTotal))
                return;
            m_iChatPage++;
            m_Model.Get3ClassesChatRecords(m_iResInfoId, m_iChatPage, m_iChatRows);
            // The view receives the zero-based index of the page just fetched.
            m_View.InitChatRecords(m_Model.m_ChatRecords, m_iChatPage - 1, m_iChatRows);
        }

        public void testHttp()
        {
            m_Model.Get3ClassesCourseComment(5884);
        }
        private void RunZegoSdk()
        {
   
            Win32Api.Shellexecuteinfo info;
            info = new Win32Api.Shellexecuteinfo();
            // ShellExecuteEx requires cbSize to hold the struct's own size before the call.
            info.cbSize = System.Runtime.InteropServices.Marshal.SizeOf(info);
            info.lpVerb = "open";
            info.lpFile = @"RSonlineClassLiveAliRtc.exe";
            info.nShow = 0;//window.Hidden; 
            // With nShow 0 the helper starts with no visible window, and with fMask 0 no process
            // handle is requested, so the call returns without waiting on or tracking the process.
            info.fMask = 0;
            Win32Api.ShellExecuteEx(ref info);
        }
        /// <summary>
        /// Sends the SDK setup and then the room login details to the helper over m_Socket, and
        /// starts playback; it needs m_Socket and m_View from the view-init branch.
        /// </summary>
        public void InitSdk(object obj)
        {
            m_Socket.SendSocketCmd("#RS#APPSDK", RSShellData.g_LivingSdkinfo);
            // The 100 ms pauses put a gap between the socket commands before the next one goes
            // out.
            System.Threading.Thread.Sleep(100);
            RSShellData.g_AliLiveRoomInfo.ChannelID = RSShellData.g_AliRtcInfo.channelId;
            RSShellData.g_AliLiveRoomInfo.AppID = RSShellData.g_AliRtcInfo.appId;
            // Only the first GSLB entry from the RTC info is passed on.
            RSShellData.g_AliLiveRoomInfo.GSLB = RSShellData.g_AliRtcInfo.gslb[0];
            RSShellData.g_AliLiveRoomInfo.Nonce = RSShellData.g_AliRtcInfo.nonce;
            RSShellData.g_AliLiveRoomInfo.TimeStamp = RSShellData.g_AliRtcInfo.timeStamp;
            RSShellData.g_AliLiveRoomInfo.Token = RSShellData.g_AliRtcInfo.token;
            RSShellData.g_AliLiveRoomInfo.UserID = RSShellData.g_AliRtcInfo.userId;
            RSShellData.g_AliLiveRoomInfo.UserName = RSShellData.g_UserName;
            // IM token and host are sent blank and the port as -1 in this room-info message.
            RSShellData.g_AliLiveRoomInfo.IMToken = "";
            RSShellData.g_AliLiveRoomInfo.IMIP = "";
            RSShellData.g_AliLiveRoomInfo.IMPort = -1;

            m_Socket.SendSocketCmd("#RS#ALRMIF", RSShellData.g_AliLiveRoomInfo);
             
            System.Threading.Thread.Sleep(100);
            // Playback starts only after both setup commands have been sent.
            m_View.PlayVideo(null);

        }

        private void PullStreamControl()
        {
            m_Socket.SendSocketCmd("#RS#PULLIF", RSShellData.g_PullStreamInfo);
        }
        private void SendMessageToZegoSDK(object ob)
        {
            RSShellData.ZegoSendCmd sendCmd = (RSShellData.ZegoSendCmd)ob;

            // Only custom commands are forwarded; any other command string is dropped without a
            // reply. The shared global IM info is overwritten on each send.
            if (sendCmd.strcmd == "#RS#CUSCMD")
            {
                RSShellData.g_LiveIMInfo.iMode = sendCmd.iMode;
                RSShellData.g_LiveIMInfo.cMessage = sendCmd.strjson;
                m_Socket.SendSocketCmd(sendCmd.strcmd, RSShellData.g_LiveIMInfo);
            }
        }
 
        private void DealZegoMessage(object ob)
        {
            GetIMChat(ob);
        }

        private void LivePopularity(object ob)
        {
            m_View.ShowPopularity(SetLiveRoomPopularity((string)ob));
        }
        public void ShowChat(string str)
        {
            // Invoke runs the update on the UI thread and blocks the caller until it finishes, so
            // chat can arrive from any thread.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            { 
            m_View.InteractionShowChat(str);
            });
        }

        public void ShowLike(string str)
        {
        }

#region"ImSDK"
        /// <summary>
        /// Applies a room-info snapshot on the UI thread: speaking permission, like count and
        /// online member count.
        /// </summary>
        public void RSIMRoomInfo(object obj)
        {
            RSShellData.ChatRoomInfo info = (RSShellData.ChatRoomInfo)obj;
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                // Only allowSpeaking == 1 enables chat; any other value disables it and shows the
                // "not allowed" text.
                bool bUSerSpeak = info.allowSpeaking == 1 ? true : false;
                if (bUSerSpeak)
                {
                    m_View.EnableChatControl(bUSerSpeak, System.Windows.Application.Current.FindResource("VideoWinInteractionText").ToString());
                }
                else
                {
                    m_View.EnableChatControl(bUSerSpeak, System.Windows.Application.Current.FindResource("VideoWinInteractionSetNoText").ToString());
                }
                m_View.InteractionShowLike(info.like, true);

                string strCount = String.Format("{0}", info.onlineMember);
                // The member count goes through the same formatting as broadcasts, e.g. 123456 is
                // shown as "12.34W".
                m_View.ShowPopularity(SetLiveRoomPopularity(strCount));
            });
        }
        /// <summary>
        /// Handles three broadcast actions and ignores any other; eventData carries an integer for
        /// likes and member count, and a "true"/"false" value for speaking permission.
        /// </summary>
        public void RSIMBroadCast(object obj)
        {
            RSShellData.RSBroadCastMessageInfo info = (RSShellData.RSBroadCastMessageInfo)obj;
            if (info.eventAction == "LikeChange")
            {
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    int like = Int32.Parse(info.eventData);
                    m_View.InteractionShowLike(like, true);
                });
            }
            else if (info.eventAction == "OnlineMemberChange")
            {
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    int like = Int32.Parse(info.eventData);
                    string strCount = String.Format("{0}", like);
                    m_View.ShowPopularity(SetLiveRoomPopularity(strCount));
                });
            }
            else if (info.eventAction == "AllowSpeakingSet")
            {
                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                {
                    bool bUSerSpeak = Boolean.Parse(info.eventData);
                    if (bUSerSpeak)
                    {
                        m_View.EnableChatControl(bUSerSpeak, System.Windows.Application.Current.FindResource("VideoWinInteractionText").ToString());
                    } else
                    {
                        m_View.EnableChatControl(bUSerSpeak, System.Windows.Application.Current.FindResource("VideoWinInteractionSetNoText").ToString());

                    }
                });
            }
        }

        public void RSIMChat(object obj)
        {

            // Chat messages show as "user:message", join messages as the user name plus a
            // localised joined text; other message types are ignored.
            RSShellData.RSMessageInfo info = (RSShellData.RSMessageInfo)obj;
            if (info.mssageType == "chat")
            {
                string str = info.user + ":" + info.message;
                ShowChat( str);
            } else  if (info.mssageType == "join")
            {
                string str = info.user + System.Windows.Application.Current.FindResource("VideoWinInteractionJoinRoom").ToString();
                ShowChat(str);
            }
        }
#endregion
#region"ZegoSdk"
        /// <summary>
        /// Decodes an SDK chat payload and acts on its JSON "code": chat lines go to ShowChat,
        /// "like" bumps the like display by 1, and "hush" toggles the like control; other codes
        /// change nothing on screen.
        /// </summary>
        public void GetIMChat(object ob)
        {
            // The payload arrives as a fixed-size UTF-8 byte buffer, so the text is cut at the
            // first NUL before JSON parsing; user names are cut the same way.
            string strMessage = Encoding.UTF8.GetString(((MivaTro.RSShellData.RSChatRetInfo)ob).message);
            int tmpidxt = strMessage.IndexOf('\0');
            string strJson = strMessage.Substring(0, tmpidxt);
            Newtonsoft.Json.Linq.JObject res = new Newtonsoft.Json.Linq.JObject();
            res = Newtonsoft.Json.Linq.JObject.Parse(strJson);
            string scode = res["code"].ToString();
            if(scode== "vote")
            {
                if (res.Property("data") != null)
                {
                    string sdata = res["data"].ToString();
                    if (sdata== "voting")
                    {
                        string strRawUserName = Encoding.UTF8.GetString(((MivaTro.RSShellData.RSChatRetInfo)ob).userName);
                        int tmpidx = strRawUserName.IndexOf('\0');
                        string strtemp = strRawUserName.Substring(0, tmpidx);

                        strMessage = strtemp + ":" + "举手";
                    }
                    else if (sdata == "start")
                    {
                    }
                    else if (sdata == "end")
                    {
                    }
                }
            }
            else if (scode == "chat")
            {
                string strRawUserName = Encoding.UTF8.GetString(((MivaTro.RSShellData.RSChatRetInfo)ob).userName);
                int tmpidx = strRawUserName.IndexOf('\0');
                string strtemp = strRawUserName.Substring(0, tmpidx);
               
                  
                strMessage = strtemp + ":" + res["data"].ToString();
                ShowChat(strMessage);

            }
            else  if (scode == "like")
            {
           
                    m_View.InteractionShowLike(1, true);
               
            }
            else if (scode == "system")
            {
                string strSystem = res["data"].ToString();
            }else if (scode == "gift")
            {
            }
            else if (scode == "hush")
            {
                bool showLike = false;
                string type = res["data"]["type"].ToString();
                // Status "open" hides the like control and any other status shows it; only a
                // "like" type applies, and 0 is passed as the count.
                if(res["data"]["status"].ToString()=="open")
                {
                    showLike = false;
                }
                else
                {
                    showLike = true;
                }
                if (type == "like")
                {
                    m_View.InteractionShowLike(0, showLike);
                }
            }
            else if (scode == "notice")
            {
                if (res.Property("data") != null)
                {
                    string tipText = res["data"].ToString();
                }
    }
        }
        /// <summary>
        /// Returns the count unchanged up to 10000, e.g. "10000" stays "10000"; text that is not a
        /// number parses to 0 and is also returned as given.
        /// </summary>
        public string SetLiveRoomPopularity(string strCount)
        {

            int popularity = 0;
            int.TryParse(strCount, out popularity);
            if (popularity > 10000)
            {
                return FormatLiveRoomPopularity(popularity);
            } else
                return strCount;
        }
        private  string FormatLiveRoomPopularity(int c)
        {
            string str = "0";
            // Counts in units of ten thousand (0x2710) after adding 50; the unit count picks the
            // precision: over 999 gives "999W+", 100–999 one decimal, 10–99 two, 1–9 three.
            int iTenThousands = (c + 50) / 0x2710;
            if (iTenThousands > 0x3e7)
            {
                str = string.Format("999W+", new object[0]);
                return str;
            }
            if ((iTenThousands >= 100) && (iTenThousands <= 0x3e7))
            {
                // e.g. c = 1234567: units = 123, so 1234567 / 10000 = 123 and 4567 / 1000 = 4,
                // giving "123.4W".
                str = string.Format("{0}.{1}W", c / 0x2710, (c % 0x2710) / 0x3e8);
                return str;
            }
            if ((iTenThousands >= 10) && (iTenThousands <= 0x63))
            {
                // e.g. c = 123456: units = 12, so 12 and 3456 / 100 = 34, giving "12.34W".
                str = string.Format("{0}.{1:D2}W", c / 0x2710, (c % 0x2710) / 100);
                return str;
            }
            if ((iTenThousands >= 1) && (iTenThousands <= 9))
            {
                // e.g. c = 15000: units = 1, so 1 and 5000 / 10 = 500, giving "1.500W".
                str = string.Format("{0}.{1:D3}W", c / 0x2710, (c % 0x2710) / 10);
            }
            return str;
        }
        #endregion
    }
}
