using System;
using onlineClass.Log;
using onlineClass.UserHead.Model;
using Xunit;

namespace onlineClass.Tests
{
    // User menu models against a loopback server, the address settings pointed at it.
    [Collection("RSShellData")]
    public class UserHeadTests : IDisposable
    {
        private readonly LoopbackServer m_server = new LoopbackServer();

        public UserHeadTests()
        {
            // other test classes run alongside: fill the shared headers only where unset
            RSShellData.g_AppKey ??= "key1";
            RSShellData.g_LoginWay ??= "way";
            RSShellData.g_AppVersion ??= "010000";
            RSShellData.g_UrlLoginLog = m_server.Url + "/loginlog";
            RSShellData.g_UrlOperateLog = m_server.Url + "/operatelog";
            RSShellData.g_UrlChangePwd = m_server.Url + "/pwd";
        }

        public void Dispose()
        {
            m_server.Dispose();
        }

        [Fact]
        public void LogWindowPagesLoginAndOperateLogs()
        {
            m_server.Replies["/loginlog"] = "{\"code\":1,\"msg\":\"\",\"data\":{\"total\":25,\"rows\":[" +
                "{\"createTime\":\"2020-01-02 08:00\",\"name\":\"Li\"},{\"createTime\":\"2020-01-01 08:00\",\"name\":\"Li\"}]}}";
            m_server.Replies["/operatelog"] = "{\"code\":1,\"msg\":\"\",\"data\":{\"total\":1,\"rows\":[" +
                "{\"createTime\":\"2020-01-02 09:00\",\"ip\":\"10.0.0.1\",\"name\":\"upload\"}]}}";
            var model = new RSLogWindowModel();

            Assert.True(model.GetLoginLog(3, 10));
            Assert.Equal("page=3&rows=10", m_server.Last("/loginlog").Body);
            Assert.Equal(25, model.m_log.iTotalLogin);
            Assert.Equal(new[] { "2020-01-02 08:00", "2020-01-01 08:00" }, model.m_log.listinfo.ConvertAll(i => i.strTime));

            Assert.True(model.GetOperateLog(1, 10));
            Assert.Equal(1, model.m_log.iTotalOperate);
            Assert.Equal("10.0.0.1", model.m_log.listoperate[0].strIp);
            Assert.Equal("upload", model.m_log.listoperate[0].strName);

            // an error reply leaves the page shown as it was
            m_server.Replies["/loginlog"] = "{\"code\":-1,\"msg\":\"no right\"}";
            Assert.False(model.GetLoginLog(4, 10));
            Assert.Equal(2, model.m_log.listinfo.Count);
        }

        // switching to a school whose one app is the teacher system leaves the 3-class UI (-1) for 0
        [Fact]
        public void SchoolWithOnlyTheTeacherAppLeavesTheClassCombineModular()
        {
            m_server.Replies["/apptype"] = "{\"code\":1,\"msg\":\"ok\",\"data\":[{\"appAlias\":\"teacher\"}]}";
            RSShellData.g_UrlRunAppType = m_server.Url + "/apptype";
            RSShellData.g_SoftVer = -1;

            new ChangeUserInfoModel().GetAppRunType();

            Assert.Equal(0, RSShellData.g_SoftVer);
        }

        [Fact]
        public void ChangePasswordSendsBothPasswordsAsMd5()
        {
            Assert.True(new ChangePasswordModel().SubmitChange("Old12345", "New12345a", "New12345a"));
            Assert.Equal("oldPwd=970b478a537168a902896757417ca3cb&newPwd=42cff74f9d4daf5fcc6ceec8386c2f82", m_server.Last("/pwd").Body);
        }
    }
}
