using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Newtonsoft.Json.Linq;

namespace MivaTro
{
    /// <summary>
    /// 直播窗口总控：持有与直播壳的socket、各窗口、摄像头和麦克风测试
    /// </summary>
    public class MainController
    {
        public RSSocketClient m_SockClient = new RSSocketClient();
        public RSFrogfloatWin m_FrogfloatWin;
        public RSIMWindow m_IMWindow;
        public RSSecLiveStreamWindow m_SecLiveWin;
        public RSThirdLiveStreamWindow m_ThirdLiveWin;
        public RSLiveEndingWindow m_LiveEndingWin;
        public RSMessageWindow m_MessageWin;
        public Window m_QRCodeWin;
        public CRSCVCameraController m_CameraController = new CRSCVCameraController();
        internal RSAudioTest m_AudioTest = new RSAudioTest();
        public bool m_bMainLiveView = false;
        public short m_sAudioLine = 0;
        public int m_iTalleNixShow = 1;

        public void InitMivaTro()
        {
            RSShellData.g_AliLiveRoomInfo.AppID = MainApp.g_appId;
            RSShellData.g_AliLiveRoomInfo.ChannelID = MainApp.g_channelId;
            RSShellData.g_AliLiveRoomInfo.UserID = MainApp.g_userId;
            RSShellData.g_AliLiveRoomInfo.Nonce = MainApp.g_nonce;
            RSShellData.g_AliLiveRoomInfo.TimeStamp = MainApp.g_timeStamp;
            RSShellData.g_AliLiveRoomInfo.Token = MainApp.g_token;
            RSShellData.g_AliLiveRoomInfo.GSLB = MainApp.g_gslb;
            RSShellData.g_AliLiveRoomInfo.IMToken = MainApp.g_IMtoken;
            RSShellData.g_AliLiveRoomInfo.IMUserID = MainApp.g_IMUserID;
            RSShellData.g_AliLiveRoomInfo.IMIP = "";
            RSShellData.g_AliLiveRoomInfo.IMPort = -1;
            RSShellData.g_LivingSdkinfo.AppID = MainApp.g_appId;
            RSShellData.g_LiveRoomInfo.RoomID = MainApp.g_RoomID;
            RSShellData.g_strLiveStartTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            m_FrogfloatWin = new RSFrogfloatWin();
            m_FrogfloatWin.Show();
            m_IMWindow = new RSIMWindow();
            m_AudioTest.InitAudioTest();
            m_CameraController.GetCameraCount();
            m_FrogfloatWin.m_FrogWinViewModel.GetLiveViewWinCount();

            m_SockClient.InitClientSocket();
            m_SockClient.SendSocketCmd("#RS#APPSDK", RSShellData.g_LivingSdkinfo);

            // 房间参数、二维码、老师名字后连接IM并发送房间信息(#RS#ALRMIF)
            RSHttpIO.GetQRCodeImage();
            Thread thread = new Thread(() =>
            {
                RSHttpIO.GetApiInfo(MainApp.g_RoomID);
                RSHttpIO.GetUserNameByIDAsync();
            });
            thread.IsBackground = true;
            thread.Start();
        }

        public void GetCheckDevReturn()
        {
            m_FrogfloatWin.m_FrogWinViewModel.SetCameraCheckBox();
            m_FrogfloatWin.m_FrogWinViewModel.GetLiveViewWinCount();
        }

        public void SetLiveRoomPopularity(string strCount)
        {
            int iCount = 0;
            int.TryParse(strCount, out iCount);
            RSShellData.g_iLivePopularityCount = iCount;
            m_FrogfloatWin.m_FrogWinViewModel.LivePopularityCount = iCount > 10000 ? string.Format("{0:F1}W", iCount / 10000.0) : strCount;
        }

        public void GetIMChat()
        {
            string strMessage = m_SockClient.GetDefaultString(RSShellData.g_ChatRetInfo.message);
            string strUserName = m_SockClient.GetDefaultString(RSShellData.g_ChatRetInfo.userName);
            JObject res = JObject.Parse(strMessage);
            string scode = res["code"].ToString();
            string sdata = res["data"] == null ? "" : res["data"].ToString();
            if (scode == "chat")
            {
                m_IMWindow.m_ChatViewModel.AddData(strUserName + ":" + sdata);
                RSChatsInfo.AddChatsInfo(strUserName, sdata);
            }
            else if (scode == "vote")
            {
                if (sdata == "voting")
                {
                    m_IMWindow.iHand++;
                    m_IMWindow.labHandCount.Content = m_IMWindow.iHand.ToString();
                }
                else
                {
                    m_IMWindow.ReFrushTool("vote", sdata == "start");
                }
            }
            else if (scode == "like")
            {
                RSShellData.g_iLikesCount++;
                m_IMWindow.m_iLikeCount++;
                m_IMWindow.labLike.Content = m_IMWindow.m_iLikeCount.ToString();
            }
            else if (scode == "gift")
            {
                RSShellData.g_iGiftCount++;
            }
            else if (scode == "hush")
            {
                m_IMWindow.ReFrushTool(res["data"]["type"].ToString(), res["data"]["status"].ToString() == "open");
            }
            else if (scode == "notice")
            {
                m_IMWindow.ShowNotify(sdata);
            }
        }

        public void SendIMTool(int iMode, string strJson, bool bSelf)
        {
            RSShellData.g_LiveIMInfo.iMode = iMode;
            RSShellData.g_LiveIMInfo.cMessage = strJson;
            m_SockClient.SendSocketCmd("#RS#CUSCMD", RSShellData.g_LiveIMInfo);
        }

        public void ChangeLiveChannel(int iChannel)
        {
            RSShellData.g_LiveMixerStreamInfo.LiveMode = iChannel;
        }

        public void CreateMainLiveViewWindow(bool bShow)
        {
            // 桌面由直播壳采集，本程序没有主画面窗口
            m_bMainLiveView = bShow;
        }

        public void CreateSecLiveViewWindow(bool bShow)
        {
            if (!bShow)
            {
                if (m_SecLiveWin != null)
                    m_SecLiveWin.Hide();
                return;
            }
            if (m_SecLiveWin == null)
            {
                m_SecLiveWin = new RSSecLiveStreamWindow();
                m_SecLiveWin.Closed += (s, e) => { m_SecLiveWin = null; };
            }
            m_SecLiveWin.Show();
            if (m_CameraController.m_InCamera != null)
                m_CameraController.m_InCamera.ShowObjectChange(m_SecLiveWin.imgCamera);
            m_CameraController.CreateCVInCamera(0, m_SecLiveWin.imgCamera, m_FrogfloatWin.m_FrogWinViewModel.cbBeautyChecked);
        }

        public void CreateThirdLiveViewWindow(bool bShow)
        {
            if (!bShow)
            {
                if (m_ThirdLiveWin != null)
                    m_ThirdLiveWin.Hide();
                return;
            }
            if (m_ThirdLiveWin == null)
            {
                m_ThirdLiveWin = new RSThirdLiveStreamWindow();
                m_ThirdLiveWin.Closed += (s, e) => { m_ThirdLiveWin = null; };
            }
            m_ThirdLiveWin.Show();
            if (m_CameraController.m_OutCamera != null)
                m_CameraController.m_OutCamera.ShowObjectChange(m_ThirdLiveWin.imgCamera);
            m_CameraController.CreateCVOutCamera(1, m_ThirdLiveWin.imgCamera);
        }

        public void OnSecLiveFaceBeautfy(bool bOn)
        {
            m_CameraController.OnOffAppearance(bOn);
        }

        public void ShowIMWin(bool bShow)
        {
            if (bShow)
                m_IMWindow.Show();
            else
                m_IMWindow.Hide();
        }

        public void TalleNixShow(int iShow)
        {
            // 直播壳没有对应的命令帧，只记录状态
            m_iTalleNixShow = iShow;
        }

        public void ShowQRCodeWin(bool bShow)
        {
            if (m_QRCodeWin != null)
            {
                m_QRCodeWin.Close();
                m_QRCodeWin = null;
            }
            if (bShow && !string.IsNullOrEmpty(RSShellData.QRImageUrl))
            {
                Image img = new Image();
                img.Source = new BitmapImage(new Uri(RSShellData.QRImageUrl));
                m_QRCodeWin = new Window() { Width = 300, Height = 400, Topmost = true, ShowInTaskbar = false, Content = img };
                m_QRCodeWin.Show();
            }
        }

        public void MivaTroClose()
        {
            m_MessageWin = new RSMessageWindow() { Owner = m_FrogfloatWin };
            m_MessageWin.Init("确定结束直播吗？", true, false, 0);
            if (m_MessageWin.ShowDialog() != true)
                return;

            m_SockClient.SendSocketCmd("#RS#LIVEED", null);
            m_CameraController.CloseCamera();
            RSHttpIO.EndLiving();
            RSHttpIO.EndLivingSendChatsInfo();
            RSHttpIO.GetEndingInfo();

            m_FrogfloatWin.Hide();
            m_IMWindow.Hide();
            CreateSecLiveViewWindow(false);
            CreateThirdLiveViewWindow(false);
            ShowQRCodeWin(false);

            m_LiveEndingWin = new RSLiveEndingWindow();
            m_LiveEndingWin.rsucClass.NumStr = RSShellData.g_EndingShowInfo.iLiveClassCount.ToString();
            m_LiveEndingWin.rsucRank.NumStr = RSShellData.g_EndingShowInfo.strRanking;
            m_LiveEndingWin.rsucLikes.NumStr = RSShellData.g_EndingShowInfo.strLikesCount;
            m_LiveEndingWin.rsucGifts.NumStr = RSShellData.g_EndingShowInfo.strGiftCount;
            m_LiveEndingWin.rsucPopularity.NumStr = RSShellData.g_EndingShowInfo.strPopularity;
            m_LiveEndingWin.ShowDialog();
            Application.Current.Shutdown();
        }

        public void ShowAudioLine(short sValue)
        {
            m_sAudioLine = sValue;
        }
    }
}
