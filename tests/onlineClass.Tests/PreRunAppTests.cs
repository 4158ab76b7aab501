using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using onlineClass.PreRunAppModel;
using Xunit;

namespace onlineClass.Tests
{
    // The update check at start (RSPreRunAppModel.CheckUpdate) against a loopback server.
    [Collection("RSShellData")]
    public class PreRunAppTests
    {
        static bool CheckUpdateWithReply(string reply, out RSPreRunAppModel model, out string headers)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            string prefix = "http://127.0.0.1:" + port + "/";
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(prefix);
                listener.Start();
                string seen = null;
                var server = new Thread(() =>
                {
                    var ctx = listener.GetContext();
                    seen = ctx.Request.HttpMethod + " " + ctx.Request.Url.AbsolutePath + " AppClientVersion=" + ctx.Request.Headers["AppClientVersion"];
                    byte[] body = Encoding.UTF8.GetBytes(reply);
                    ctx.Response.ContentType = "application/json";
                    ctx.Response.OutputStream.Write(body, 0, body.Length);
                    ctx.Response.Close();
                });
                server.Start();
                RSShellData.g_UrlCheckUpdata = prefix + "CheckUpadta";
                RSShellData.g_AppVersion = "10203";
                model = new RSPreRunAppModel();
                bool ret = model.CheckUpdate();
                server.Join(5000);
                headers = seen;
                return ret;
            }
        }

        [Fact]
        public void NewVersionIsOfferedAsANormalUpdate()
        {
            bool ret = CheckUpdateWithReply("{\"code\":1,\"msg\":\"ok\",\"data\":{\"tip\":\"new\",\"windowsUrl\":\"http://127.0.0.1/setup.exe\",\"windowsNewVersion\":10300}}", out var model, out var seen);
            Assert.True(ret);
            Assert.Equal(0, model.m_updateType);
            Assert.Equal(10300, model.m_iUpdateVersion);
            Assert.Equal("http://127.0.0.1/setup.exe", model.m_strUpdateUrl);
            Assert.Equal("POST /CheckUpadta AppClientVersion=10203", seen);
        }

        [Fact]
        public void ForcedUpgradeStaysForced()
        {
            bool ret = CheckUpdateWithReply("{\"code\":-1,\"msg\":\"upgrade\",\"msgcode\":\"app_force_upgrade\",\"data\":{\"tip\":\"must\",\"url\":\"http://127.0.0.1/force.exe\"}}", out var model, out _);
            Assert.True(ret);
            Assert.Equal(1, model.m_updateType);
            Assert.Equal("http://127.0.0.1/force.exe", model.m_strUpdateUrl);
        }

        [Fact]
        public void NoUpdateWithoutMessageCode()
        {
            Assert.False(CheckUpdateWithReply("{\"code\":0,\"msg\":\"latest\"}", out _, out _));
        }
    }
}
