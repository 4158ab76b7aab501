using System;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace onlineClass.Tests
{
    public class MainWindowTests
    {
        static readonly int[] s_Ports = { 12211, 12721, 28211, 28721, 39211, 39721, 41211, 41721, 52211, 52721 };

        static async Task<ClientWebSocket> ConnectMeetingServer()
        {
            for (int iTry = 0; iTry < 50; iTry++)
            {
                foreach (int port in s_Ports)
                {
                    var ws = new ClientWebSocket();
                    try
                    {
                        using var cts = new CancellationTokenSource(500);
                        await ws.ConnectAsync(new Uri("ws://127.0.0.1:" + port), cts.Token);
                        return ws;
                    }
                    catch (Exception)
                    {
                        ws.Dispose();
                    }
                }
                await Task.Delay(100);
            }
            throw new Exception("meeting server not listening");
        }

        [Fact]
        public async Task MeetingServerAnswersTheJoinMessageOfALoopbackClient()
        {
            new RSMeetingWebSocketServer().InitServer(null);
            using var ws = await ConnectMeetingServer();

            byte[] msg = Encoding.UTF8.GetBytes("{\"code\":\"8812345\",\"password\":\"6789\"}");
            await ws.SendAsync(msg, WebSocketMessageType.Text, true, CancellationToken.None);

            var buf = new byte[256];
            using var cts = new CancellationTokenSource(5000);
            WebSocketReceiveResult ret = await ws.ReceiveAsync(buf, cts.Token);
            Assert.Equal(WebSocketMessageType.Text, ret.MessageType);
            Assert.Equal("#RS#twCloudOk\\r\\n", Encoding.UTF8.GetString(buf, 0, ret.Count));
        }
    }
}
