using System;
using onlineClass.LoginModel;
using Xunit;

namespace onlineClass.Tests
{
    // Login models against a loopback server, the address settings pointed at it. Methods that also
    // reach Application (message resources, app events) cannot load here; their paths are checked by reading.
    [Collection("RSShellData")]
    public class LoginTests : IDisposable
    {
        private readonly LoopbackServer m_server = new LoopbackServer();

        public LoginTests()
        {
            // other test classes run alongside: fill the shared headers only where unset
            RSShellData.g_AppKey ??= "key1";
            RSShellData.g_LoginWay ??= "way";
            RSShellData.g_AppVersion ??= "010000";
            RSShellData.g_UrlLoginPage = m_server.Url + "/login";
            RSShellData.g_UrlGetQRImage = m_server.Url + "/qr";
            RSShellData.g_UrlQRSacnRet = m_server.Url + "/qrret";
            RSShellData.g_UrlCheckAccount = m_server.Url + "/account";
            RSShellData.g_UrlCheckMobileCode = m_server.Url + "/code";
            RSShellData.g_UrlSendNewPwd = m_server.Url + "/newpwd";
        }

        public void Dispose()
        {
            m_server.Dispose();
        }

        [Fact]
        public void QRCodeIsFetchedThenPolledWithItsSign()
        {
            m_server.Replies["/qr"] = "{\"code\":1,\"msg\":\"\",\"data\":{\"qrCodeBase64\":\"\",\"expired\":120000,\"qrCodeSign\":\"sign9\"}}";
            m_server.Replies["/qrret"] = "{\"code\":-1,\"msg\":\"\",\"msgcode\":\"WAIT_SCAN\"}";
            var vm = new RSQRLoginViewModel();
            var model = new RSQRLoginModel(vm);

            Assert.True(model.GetQRCodeImage());
            Assert.Equal("terminalSrc=PC", m_server.Last("/qr").Body);
            Assert.Equal(120, vm.iExpiredTime);

            Assert.False(model.GetQRScanRet());
            Assert.Equal("qrcSign=sign9", m_server.Last("/qrret").Body);

            // scanned: the user info is read, the user type as g_UserType and the school list from its switcher
            m_server.Replies["/qrret"] = "{\"code\":1,\"msg\":\"ok\",\"msgcode\":\"OK\",\"data\":{\"accessToken\":\"tok1\",\"user\":{" +
                "\"userHead\":\"h.png\",\"userType\":99,\"realName\":\"Li\",\"userName\":\"li01\",\"id\":7,\"school\":{\"id\":3,\"name\":\"S3\"}," +
                "\"userSwitchers\":[{\"switcherType\":\"school\",\"switcherList\":[{\"id\":3,\"name\":\"S3\",\"userId\":7},{\"id\":4,\"name\":\"S4\",\"userId\":8}]}]}}}";
            Assert.True(model.GetQRScanRet());
            Assert.Equal("Li", RSShellData.g_UserRealName);
            Assert.Equal(99, RSShellData.g_UserType);
            Assert.Equal(new[] { 3, 4 }, RSShellData.g_ListSchool.ConvertAll(i => i.m_iSchoolId));
        }

        [Fact]
        public void QRCodeRequestFailsOnAnErrorReply()
        {
            m_server.Replies["/qr"] = "{\"code\":-1,\"msg\":\"busy\"}";
            var vm = new RSQRLoginViewModel();
            Assert.False(new RSQRLoginModel(vm).GetQRCodeImage());
            Assert.Equal(0, vm.iExpiredTime);
        }

        [Fact]
        public void QRAutoLoginPostsTheSavedNameAndPasswordAndFailsOnAnErrorReply()
        {
            m_server.Replies["/login"] = "{\"code\":-1,\"msg\":\"wrong password\"}";
            Assert.False(new RSQRLoginModel().AccountLogin("li01", "md5pwd"));
            Assert.Equal("loginName=li01&loginPwd=md5pwd", m_server.Last("/login").Body);
        }

        [Fact]
        public void ForgottenPasswordStepsCarryTheAccountsMobile()
        {
            RSShellData.g_AccessMobilePhone = null;
            m_server.Replies["/account"] = "{\"code\":1,\"msg\":\"ok\",\"data\":{\"sendMobilePhone\":\"138\"}}";
            Assert.True(new RSForgetPwdPage1ViewModel().m_Model.CheckAccount("teacher01"));
            Assert.Equal("account=teacher01", m_server.Last("/account").Body);

            // the second page checks the code, then sends the new password, both for the mobile the account gave
            Assert.True(new RSForgetPwdPage2ViewModel().ReSetNewPwd("5678", "Abcdef12", "Abcdef12"));
            Assert.Equal("sendMobilePhone=138&inputCode=5678", m_server.Last("/code").Body);
            Assert.Equal("sendMobilePhone=138&newPwd=Abcdef12", m_server.Last("/newpwd").Body);
        }

        // a proxy's error page instead of JSON: the account check fails rather than throwing
        [Fact]
        public void AccountCheckFailsOnAReplyThatIsNotJson()
        {
            m_server.Replies["/account"] = "<html><body>502 Bad Gateway</body></html>";
            Assert.False(new RSForgetPwdPage1ViewModel().m_Model.CheckAccount("teacher01"));
        }
    }
}
