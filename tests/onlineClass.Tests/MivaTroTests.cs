using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Web;
using MivaTro;
using Newtonsoft.Json.Linq;
using Xunit;

namespace onlineClass.Tests
{
    using RSShellData = MivaTro.RSShellData;

    // The live window's socket frames to the native shell and its HTTP calls.
    // Socket and HTTP cases share process-wide statics, so they run in one collection, one at a time.
    [CollectionDefinition("MivaTro", DisableParallelization = true)]
    public class MivaTroCollection { }

    [Collection("MivaTro")]
    public class MivaTroShellDataTests
    {
        [Fact]
        public void ByteToStructRoundTripsAndRefusesShortInput()
        {
            var client = new RSSocketClient();
            var dev = new RSShellData.MivaTroDevCheck { bCamera = true, bAudio = true };
            var back = (RSShellData.MivaTroDevCheck)client.ByteToStruct(client.StructToBytes(dev), typeof(RSShellData.MivaTroDevCheck));
            Assert.True(back.bCamera && back.bAudio && !back.bDesktop && !back.bOutCamera);
            Assert.Null(client.ByteToStruct(new byte[15], typeof(RSShellData.MivaTroDevCheck)));
        }
    }

    [Collection("MivaTro")]
    public class MivaTroSocketTests
    {
        // The reader thread that InitClientSocket starts needs WPF (Application.Current), which cannot
        // load here, so the test connects the client's socket itself and checks the frames it sends.
        private static (RSSocketClient, Socket, TcpListener) Connect()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            sock.Connect((IPEndPoint)listener.LocalEndpoint);
            var client = new RSSocketClient();
            typeof(RSSocketClient).GetField("m_clientSock", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(client, sock);
            Socket shell = listener.AcceptSocket();
            shell.ReceiveTimeout = 5000;
            return (client, shell, listener);
        }

        private static byte[] Read(Socket s, int count)
        {
            var buf = new byte[count];
            int got = 0;
            while (got < count)
                got += s.Receive(buf, got, count - got, SocketFlags.None);
            return buf;
        }

        [Fact]
        public void IMToolGoesOutAsTagThenIMInfo()
        {
            var (client, shell, listener) = Connect();
            try
            {
                // The controller's camera field needs WPF types, so it is made without its field initialisers.
                var controller = (MainController)RuntimeHelpers.GetUninitializedObject(typeof(MainController));
                controller.m_SockClient = client;
                controller.SendIMTool(1, "{\"code\":\"bomb\"}", false);
                client.SendSocketCmd("#RS#LIVEED", null);
                byte[] frame = Read(shell, 10 + 2052 + 10);
                Assert.Equal("#RS#CUSCMD", Encoding.UTF8.GetString(frame, 0, 10));
                Assert.Equal(1, BitConverter.ToInt32(frame, 10));
                Assert.Equal("{\"code\":\"bomb\"}", Encoding.Unicode.GetString(frame, 14, 2048).TrimEnd('\0'));
                Assert.Equal("#RS#LIVEED", Encoding.UTF8.GetString(frame, 2062, 10));
            }
            finally
            {
                shell.Close();
                listener.Stop();
            }
        }
    }

    [Collection("MivaTro")]
    public class MivaTroHttpTests : IDisposable
    {
        private readonly HttpListener m_listener = new HttpListener();
        private readonly string m_url;
        private string m_reply = "";
        public string m_path, m_body, m_appKey, m_token;

        public MivaTroHttpTests()
        {
            int port;
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            m_url = "http://127.0.0.1:" + port;
            m_listener.Prefixes.Add(m_url + "/");
            m_listener.Start();
            RSHttpIO.g_strServerUrl = m_url;
            MainApp.g_RoomID = "42";
            MainApp.g_AccessToken = "tok";
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    var ctx = m_listener.GetContext();
                    m_path = ctx.Request.Url.AbsolutePath;
                    m_appKey = ctx.Request.Headers["AppKey"];
                    m_token = ctx.Request.Headers["AccessToken"];
                    using (var r = new StreamReader(ctx.Request.InputStream))
                        m_body = r.ReadToEnd();
                    byte[] b = Encoding.UTF8.GetBytes(m_reply);
                    ctx.Response.OutputStream.Write(b, 0, b.Length);
                    ctx.Response.Close();
                }
            }
            catch
            {
            }
        }

        public void Dispose()
        {
            m_listener.Close();
            RSHttpIO.g_strServerUrl = null;
        }

        private NameValueCollection Form() => HttpUtility.ParseQueryString(m_body);

        [Fact]
        public void SendNoticePostsTheNoticeAndReturnsTheCode()
        {
            m_reply = "{\"code\":1,\"msg\":\"ok\"}";
            Assert.Equal(1, RSHttpIO.SendNotice("明天 8点"));
            Assert.Equal("/apps/interaction/iaRecord/updateNoticeInfo", m_path);
            Assert.Equal("42", Form()["id"]);
            Assert.Equal("明天 8点", Form()["resInfo"]);
            Assert.Equal(RSShellData.g_AppKey, m_appKey);
            Assert.Equal("tok", m_token);

            m_reply = "";
            Assert.Equal(-1, RSHttpIO.SendNotice("x"));
        }

        [Fact]
        public void ChatRecordIsBoundAsJsonAndOnlyCodeOneCounts()
        {
            RSShellData.g_chatJsonArr.Clear();
            RSChatsInfo.AddChatsInfo("stu1", "hello");
            m_reply = "{\"code\":1,\"msg\":\"ok\"}";
            Assert.True(RSHttpIO.EndLivingSendChatsInfo());
            Assert.Equal("/apps/interaction/iaRecordedHost/bindLiveRes", m_path);
            JObject sent = JObject.Parse(m_body);
            Assert.Equal("42", (string)sent["iaId"]);
            Assert.Equal("stu1", (string)sent["resChatRecordDTOS"][0]["userName"]);
            Assert.Equal("hello", (string)sent["resChatRecordDTOS"][0]["content"]);
            Assert.Equal(1, (int)sent["resChatRecordDTOS"][0]["contentType"]);

            m_reply = "{\"code\":0,\"msg\":\"no\"}";
            Assert.False(RSHttpIO.EndLivingSendChatsInfo());
            RSShellData.g_chatJsonArr.Clear();
        }

        [Fact]
        public void EndingInfoSendsTheCountsAndFillsTheFiveFigures()
        {
            RSShellData.g_iLikesCount = 3;
            RSShellData.g_iGiftCount = 2;
            RSShellData.g_iLivePopularityCount = 120;
            m_reply = "{\"code\":1,\"msg\":\"\",\"data\":{\"courseCount\":7,\"rate\":\"12%\",\"likeNum\":\"30\",\"giftNum\":\"20\",\"popularityRanks\":\"1.2W\"}}";
            RSHttpIO.GetEndingInfo();
            Assert.Equal("/apps/interaction/iaRecord/getTeachCountInfo", m_path);
            Assert.Equal("3", Form()["likeNum"]);
            Assert.Equal("2", Form()["giftNum"]);
            Assert.Equal("120", Form()["topNum"]);
            Assert.Equal(7, RSShellData.g_EndingShowInfo.iLiveClassCount);
            Assert.Equal("12%", RSShellData.g_EndingShowInfo.strRanking);
            Assert.Equal("30", RSShellData.g_EndingShowInfo.strLikesCount);
            Assert.Equal("20", RSShellData.g_EndingShowInfo.strGiftCount);
            Assert.Equal("1.2W", RSShellData.g_EndingShowInfo.strPopularity);
        }

        [Fact]
        public void ExitCallsOutliveAnErrorPage()
        {
            // MivaTroClose and the notice buttons run these on the UI thread: an HTML error page must not throw
            m_reply = "<html><body>502 Bad Gateway</body></html>";
            Assert.False(RSHttpIO.EndLivingSendChatsInfo());
            RSHttpIO.GetEndingInfo();
            Assert.Equal(-1, RSHttpIO.SendNotice("x"));
        }

        [Fact]
        public void LivingParamGivesTheIMTokenAndRoom()
        {
            RSShellData.g_AliLiveRoomInfo.IMToken = "old";
            m_reply = "{\"code\":1,\"msg\":\"\",\"data\":{\"type\":2,\"dynamicParameter\":\"{\\\"paper\\\":\\\"p1\\\"}\",\"roomId\":\"r9\"}}";
            RSHttpIO.GetApiInfo("42");
            Assert.Equal("/apps/interaction/iaConfig/getLivingParam", m_path);
            Assert.Equal("42", Form()["iaId"]);
            Assert.Equal("p1", RSShellData.g_AliLiveRoomInfo.IMToken);
            Assert.Equal("r9", MainApp.g_IMRoomID);
        }

        [Fact]
        public void TeacherNameThenConnectUriAreRead()
        {
            // MainController.InitMivaTro runs GetUserNameByIDAsync, which then asks for the IM address with the IM token
            RSShellData.g_AliLiveRoomInfo.UserName = "";
            RSShellData.g_AliLiveRoomInfo.IMIP = "";
            RSShellData.g_AliLiveRoomInfo.IMPort = -1;
            MainApp.g_IMtoken = "imtok";
            m_reply = "{\"code\":1,\"msg\":\"\",\"data\":{\"teacherName\":\"王老师\",\"tcpUri\":\"tcp://127.0.0.1:7901\"}}";
            RSHttpIO.GetUserNameByIDAsync();
            SpinWait.SpinUntil(() => RSShellData.g_AliLiveRoomInfo.IMPort != -1, 5000);
            Assert.Equal("王老师", RSShellData.g_AliLiveRoomInfo.UserName);
            Assert.Equal("127.0.0.1", RSShellData.g_AliLiveRoomInfo.IMIP);
            Assert.Equal(7901, RSShellData.g_AliLiveRoomInfo.IMPort);
            Assert.Equal("/base/socketServer/getConnectUri", m_path);
            Assert.Equal("imtok", Form()["connectToken"]);
        }

        [Fact]
        public void PosterUrlIsStoredForTheQRCodeWindow()
        {
            RSShellData.QRImageUrl = null;
            m_reply = "{\"code\":1,\"msg\":\"\",\"data\":\"http://127.0.0.1/poster.png\"}";
            RSHttpIO.GetQRCodeImage();
            SpinWait.SpinUntil(() => RSShellData.QRImageUrl != null, 5000);
            Assert.Equal("http://127.0.0.1/poster.png", RSShellData.QRImageUrl);
            Assert.Equal("/apps/interaction/iaConfig/getPosterUrl", m_path);
        }
    }
}
