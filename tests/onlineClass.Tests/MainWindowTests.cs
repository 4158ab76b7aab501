using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using onlineClass.PreRunAppModel;
using Xunit;

namespace onlineClass.Tests
{
    // The main window's web and school-switch paths (RSMainViewModelBase.SwitchSchool/Logout, the JS objects) reach
    // Application.Current, which needs PresentationFramework: they are checked by reading.
    [Collection("RSShellData")]
    public class MainWindowTests
    {
        static readonly int[] s_Ports = { 12211, 12721, 28211, 28721, 39211, 39721, 41211, 41721, 52211, 52721 };

        // the server takes the first port of its list that nothing listens on; it has no stop and lives as long as the client
        static async Task<ClientWebSocket> ConnectMeetingServer(int port)
        {
            for (int iTry = 0; iTry < 50; iTry++)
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
                await Task.Delay(100);
            }
            throw new Exception("meeting server not listening");
        }

        [Fact]
        public async Task MeetingServerAnswersTheJoinMessage()
        {
            var listening = IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().Select(ep => ep.Port);
            int port = s_Ports.First(p => !listening.Contains(p));
            new RSMeetingWebSocketServer().InitServer(null);
            using var ws = await ConnectMeetingServer(port);

            byte[] msg = Encoding.UTF8.GetBytes("{\"code\":\"8812345\",\"password\":\"6789\"}");
            await ws.SendAsync(msg, WebSocketMessageType.Text, true, CancellationToken.None);

            var buf = new byte[256];
            using var cts = new CancellationTokenSource(5000);
            WebSocketReceiveResult ret = await ws.ReceiveAsync(buf, cts.Token);
            Assert.Equal(WebSocketMessageType.Text, ret.MessageType);
            Assert.Equal("#RS#twCloudOk\\r\\n", Encoding.UTF8.GetString(buf, 0, ret.Count));
        }

        // the app type after login picks the main window's modular: one "classCombine" app -> the 3-class UI (-1), several -> 0
        [Theory]
        [InlineData("[{\"appAlias\":\"classCombine\"}]", 0, -1)]
        [InlineData("[{\"appAlias\":\"onlineClass\"},{\"appAlias\":\"classCombine\"}]", -1, 0)]
        [InlineData("[]", -1, 0)]
        public void AppRunTypeSelectsTheModular(string strData, int iBefore, int iAfter)
        {
            using var server = new LoopbackServer();
            server.Replies["/apptype"] = "{\"code\":1,\"msg\":\"ok\",\"data\":" + strData + "}";
            RSShellData.g_UrlRunAppType = server.Url + "/apptype";
            RSShellData.g_SoftVer = iBefore;

            new RSPreRunAppModel().GetAppRunType();

            Assert.Equal(iAfter, RSShellData.g_SoftVer);
        }

        [Fact]
        public void ClassPermissionsComeFromThePowerIds()
        {
            using var server = new LoopbackServer();
            server.Replies["/power"] = "{\"code\":1,\"msg\":\"ok\",\"data\":{\"iaConfigRolePowerDtoList\":[{\"powerId\":2}]}}";
            RSShellData.g_UrlIQ3ClassesPermission = server.Url + "/power";
            RSShellData.g_PermissionExhibition = false;
            RSShellData.g_PermissionPatrolclass = false;

            new RSPreRunAppModel().Get3ClassSomePermission();

            Assert.False(RSShellData.g_PermissionExhibition);
            Assert.True(RSShellData.g_PermissionPatrolclass);
        }
    }
}
