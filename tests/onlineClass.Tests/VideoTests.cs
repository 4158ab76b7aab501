using System.Net;
using System.Reflection;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json.Linq;
using Xunit;

namespace onlineClass.Tests
{
    // The live class: the main client's chat-room socket to the native live shell.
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
}
