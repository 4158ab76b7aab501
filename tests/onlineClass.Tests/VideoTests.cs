using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Reflection;
using System.Net.Sockets;
using System.Text;
using System.Threading;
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
        public void ChatRoomSocketSendsRoomThenMessagesAsTaggedJson()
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
                client.InitLivingRoomSocket(true, "42");
                client.SendSocketLivingRoom("#RS#MESSRC", new RSShellData.RSMessageInfo { message = "hi", user = "u1" });

                JObject room = JObject.Parse(ReadFrame(shell, "#RS#LVROOM"));
                Assert.True((bool)room["init"]);
                Assert.Equal("42", (string)room["classid"]);
                JObject mess = JObject.Parse(ReadFrame(shell, "#RS#MESSRC"));
                Assert.Equal("hi", (string)mess["message"]);
                Assert.Equal("u1", (string)mess["user"]);

                client.UnInitClientSocket();
                Assert.Equal(0, shell.Receive(new byte[1]));
            }
            finally
            {
                listener.Stop();
            }
        }
    }

    // Starting a live class: the room info and RTC info requests that fill what the live window is started with.
    [Collection("Video")]
    public class VideoLiveRoomHttpTests : IDisposable
    {
        private readonly HttpListener m_listener = new HttpListener();
        private readonly string m_url;
        private readonly Dictionary<string, string> m_replies = new Dictionary<string, string>();
        private readonly Dictionary<string, NameValueCollection> m_queries = new Dictionary<string, NameValueCollection>();

        public VideoLiveRoomHttpTests()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            m_url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            m_listener.Prefixes.Add(m_url);
            m_listener.Start();
            RSShellData.g_UrlLivingRoomInfo = m_url + "room";
            RSShellData.g_UrlAliRtcInfo = m_url + "rtc";
            new Thread(Serve) { IsBackground = true }.Start();
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    var ctx = m_listener.GetContext();
                    string path = ctx.Request.Url.AbsolutePath.Trim('/');
                    m_queries[path] = ctx.Request.QueryString;
                    byte[] b = Encoding.UTF8.GetBytes(m_replies[path]);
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
        }

        [Fact]
        public void RoomInfoGivesChatTokenAndRoomThenRtcInfoForThatRoom()
        {
            m_replies["room"] = "{\"code\":1,\"msg\":\"\",\"data\":{\"type\":2,\"dynamicParameter\":\"{\\\"paper\\\":\\\"chat-tok\\\"}\",\"roomId\":\"room9\"}}";
            m_replies["rtc"] = "{\"code\":1,\"msg\":\"\",\"data\":{\"appId\":\"app\",\"channelId\":\"room9\",\"userId\":\"u1\",\"nonce\":\"n\",\"timeStamp\":123,\"token\":\"t\",\"gslb\":[\"https://gslb\"]}}";
            RSShellData.g_AliRtcInfo = new RSShellData.RSAliRtcInfo();
            var model = new onlineClass.LivingRoom.RSAliRtcModel();
            model.HttpGetApiInfo("42");
            Assert.Equal("42", m_queries["room"]["iaId"]);
            Assert.Equal("chat-tok", RSShellData.g_RSChatRoomLoginToken);
            Assert.Equal("room9", RSShellData.g_strLivingRoomID);

            model.HttpAliRtcInfo("windows");
            Assert.Equal("room9", m_queries["rtc"]["channelId"]);
            Assert.Equal("windows", m_queries["rtc"]["loginWay"]);
            Assert.Equal("app", RSShellData.g_AliRtcInfo.appId);
            Assert.Equal("123", RSShellData.g_AliRtcInfo.timeStamp);
            Assert.Equal("https://gslb", RSShellData.g_AliRtcInfo.gslb[0]);
        }

        [Fact]
        public void RoomInfoErrorLeavesTheRoomAsItWas()
        {
            RSShellData.g_strLivingRoomID = "old";
            m_replies["room"] = "{\"code\":0,\"msg\":\"no\"}";
            new onlineClass.LivingRoom.RSAliRtcModel().HttpGetApiInfo("42");
            Assert.Equal("old", RSShellData.g_strLivingRoomID);
        }
    }
}

