using System;
using System.Collections.Generic;
using System.Net;
using System.Reflection;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json.Linq;
using Xunit;

namespace onlineClass.Tests
{
    // The live class: the main client's chat-room socket to the native live shell.
    [CollectionDefinition("Video", DisableParallelization = true)]
    public class VideoCollection { }

    [Collection("Video")]
    public class VideoSocketTests
    {
        private static string ReadFrame(Socket s, string tag)
        {
            // A frame is the 10-byte tag and the JSON text; read until the braces close.
            var sb = new StringBuilder();
            var buf = new byte[1];
            int depth = 0;
            while (s.Receive(buf) == 1)
            {
                sb.Append((char)buf[0]);
                if (buf[0] == '{') depth++;
                if (buf[0] == '}' && --depth == 0) break;
            }
            string text = sb.ToString();
            Assert.StartsWith(tag, text);
            return text.Substring(10);
        }

        [Fact]
        public void ChatRoomMessageGoesToTheShellAsTaggedJson()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var client = new MivaTro.RSSocketClient();
            try
            {
                // InitClientSocket's reader thread loads WPF, which cannot load here: the test connects the socket.
                var sock = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                sock.Connect((IPEndPoint)listener.LocalEndpoint);
                typeof(MivaTro.RSSocketClient).GetField("m_clientSock", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(client, sock);
                Socket shell = listener.AcceptSocket();
                shell.ReceiveTimeout = 5000;
                var controller = new onlineClass.Controller.MivaTroConrtoller { m_SocketChatRoom = client };
                controller.HandleNotify(RSShellData.AppNotifyCmd.CmdChatRoomMessageRecv, new RSShellData.RSMessageInfo { message = "hi", user = "u1" });

                JObject mess = JObject.Parse(ReadFrame(shell, "#RS#MESSRC"));
                Assert.Equal("hi", (string)mess["message"]);
                Assert.Equal("u1", (string)mess["user"]);
            }
            finally
            {
                client.UnInitClientSocket();
                listener.Stop();
            }
        }
    }

    // Starting a live class: the room info and RTC info requests that fill what the live window is started with.
    [Collection("Video")]
    public class VideoLiveRoomHttpTests : IDisposable
    {
        private readonly LoopbackServer m_server = new LoopbackServer();

        public VideoLiveRoomHttpTests()
        {
            RSShellData.g_UrlLivingRoomInfo = m_server.Url + "/room";
            RSShellData.g_UrlAliRtcInfo = m_server.Url + "/rtc";
        }

        public void Dispose()
        {
            m_server.Dispose();
        }

        [Fact]
        public void RoomInfoGivesChatTokenAndRoomThenRtcInfoForThatRoom()
        {
            m_server.Replies["/room"] = "{\"code\":1,\"msg\":\"\",\"data\":{\"type\":2,\"dynamicParameter\":\"{\\\"paper\\\":\\\"chat-tok\\\"}\",\"roomId\":\"room9\"}}";
            m_server.Replies["/rtc"] = "{\"code\":1,\"msg\":\"\",\"data\":{\"appId\":\"app\",\"channelId\":\"room9\",\"userId\":\"u1\",\"nonce\":\"n\",\"timeStamp\":123,\"token\":\"t\",\"gslb\":[\"https://gslb\"]}}";
            RSShellData.g_AliRtcInfo = new RSShellData.RSAliRtcInfo();
            var model = new onlineClass.LivingRoom.RSAliRtcModel();
            Assert.True(model.HttpGetApiInfo("42"));
            Assert.Equal("42", HttpUtility.ParseQueryString(m_server.Last("/room").Body)["iaId"]);
            Assert.Equal("chat-tok", RSShellData.g_RSChatRoomLoginToken);
            Assert.Equal("room9", RSShellData.g_strLivingRoomID);

            Assert.True(model.HttpAliRtcInfo("windows"));
            Assert.Equal("room9", HttpUtility.ParseQueryString(m_server.Last("/rtc").Body)["channelId"]);
            Assert.Equal("windows", HttpUtility.ParseQueryString(m_server.Last("/rtc").Body)["loginWay"]);
            Assert.Equal("app", RSShellData.g_AliRtcInfo.appId);
            Assert.Equal("123", RSShellData.g_AliRtcInfo.timeStamp);
            Assert.Equal("https://gslb", RSShellData.g_AliRtcInfo.gslb[0]);

            // the next class's RTC info replaces the servers, which the live window reads as gslb[0]
            m_server.Replies["/rtc"] = m_server.Replies["/rtc"].Replace("https://gslb", "https://gslb2");
            Assert.True(model.HttpAliRtcInfo("windows"));
            Assert.Equal(new[] { "https://gslb2" }, RSShellData.g_AliRtcInfo.gslb);
        }

        [Fact]
        public void RoomInfoErrorLeavesTheRoomAsItWas()
        {
            RSShellData.g_strLivingRoomID = "old";
            m_server.Replies["/room"] = "{\"code\":0,\"msg\":\"no\"}";
            Assert.False(new onlineClass.LivingRoom.RSAliRtcModel().HttpGetApiInfo("42"));
            Assert.Equal("old", RSShellData.g_strLivingRoomID);
            // an error page is a failure too, so the launchers start no live window for it
            m_server.Replies["/rtc"] = "<html>502</html>";
            Assert.False(new onlineClass.LivingRoom.RSAliRtcModel().HttpAliRtcInfo(""));
        }
    }
}


namespace onlineClass.Tests
{
    // The video window's share and comment tab: the model calls the controller makes, against a loopback server.
    [Collection("RSShellData")]
    public class VideoShareCommentTests : IDisposable
    {
        private readonly LoopbackServer m_server = new LoopbackServer();

        public VideoShareCommentTests()
        {
            RSShellData.g_UrlIQ3ClassesCourseContentCommon = m_server.Url + "/common";
            RSShellData.g_UrlShareLinkQRUrl = m_server.Url + "/share";
            RSShellData.g_UrlIQ3ClassesCourseComment = m_server.Url + "/comment";
            RSShellData.g_UrlIQ3ClassesCourseCommentTags = m_server.Url + "/tags";
            RSShellData.g_UrlIQ3ClassesChatRecords = m_server.Url + "/chat";
        }

        public void Dispose()
        {
            m_server.Dispose();
        }

        [Fact]
        public void ShareTakesTheCourseTypeAndTheLinkOfTheCourseSource()
        {
            m_server.Replies["/common"] = "{\"code\":1,\"msg\":\"\",\"data\":{\"resInfoCommon\":{\"isHost\":false,\"speaker\":\"sp\",\"sourceId\":\"S1\",\"introduce\":\"\",\"collected\":0,\"coverUrl\":\"\",\"likeNumber\":0,\"resInfoId\":5,\"status\":1,\"beginTimeStamp\":0,\"name\":\"c\",\"livingNotice\":\"\",\"timeStr\":\"\",\"courseType\":2,\"shareUrl\":\"\"}}}";
            m_server.Replies["/share"] = "{\"code\":1,\"msg\":\"\",\"data\":\"https://link\"}";
            var model = new onlineClass.VLCViewModel.VideoPlayModel();
            model.Get3ClassesCourseContentCommonForLivingPreView(5);
            model.Get3ClassesShareLinkQRCodeUrl();
            // RSShareController.CreateShareLinkView / CreateShareBillView name the course by this type (their windows need WPF)
            Assert.Equal(2, model.m_CourseCommonForLivingPreview.m_iCourseType);
            Assert.Contains("id=S1", m_server.Last("/share").Body);
            Assert.Equal("https://link", model.m_ShareLinkQRCodeUrl);
        }

        [Fact]
        public void CourseCommentLoadsTheCommentTags()
        {
            m_server.Replies["/tags"] = "{\"code\":1,\"msg\":\"\",\"data\":[\"t1\",\"t2\"]}";
            m_server.Replies["/comment"] = "{\"code\":1,\"msg\":\"\",\"data\":{\"groupList\":[]}}";
            var model = new onlineClass.VLCViewModel.VideoPlayModel();
            model.Get3ClassesCourseComment(5);
            Assert.Equal(new[] { "t1", "t2" }, model.m_ListCommentTags);
        }

        [Fact]
        public void ChatRecordsErrorPageLeavesTheRecordsAsTheyWere()
        {
            m_server.Replies["/chat"] = "<html>502 Bad Gateway</html>";
            var model = new onlineClass.VLCViewModel.VideoPlayModel();
            model.Get3ClassesChatRecords(5, 1, 20);
            Assert.Empty(model.m_ChatRecords.m_ListRows);
        }
    }
}
