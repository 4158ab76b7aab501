using System;
using System.IO;
using Newtonsoft.Json.Linq;
using Xunit;

namespace onlineClass.Tests
{
    // The settings files shipped in 003_onlineClass/AppData/tianwayun/Config, read and written through RSXMLClass
    // with the settings folder (ApplicationData, XDG_CONFIG_HOME here) pointed at a test folder.
    [Collection("RSShellData")]
    public class RSXMLClassTests : IDisposable
    {
        readonly string m_dir = Path.Combine(Path.GetTempPath(), "rsxml" + Guid.NewGuid().ToString("N"));
        readonly string m_strOldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        readonly int m_iOldSelectUrl = RSShellData.g_iSelectUrl;

        public RSXMLClassTests()
        {
            Directory.CreateDirectory(Path.Combine(m_dir, "cfg"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(m_dir, "cfg"));
            RSXMLClass.users.Clear();
            foreach (string name in new[] { "onlineClassLoginConfig.xml", "onlineClassAddress.xml" })
            {
                File.Copy(Path.Combine(AppContext.BaseDirectory, "AppData", "tianwayun", "Config", name), ConfigFile(name));
            }
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", m_strOldConfig);
            RSShellData.g_iSelectUrl = m_iOldSelectUrl;
            Directory.Delete(m_dir, true);
        }

        static string ConfigFile(string name)
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\tianwayun\" + "Config\\" + name;
        }

        [Fact]
        public void ShippedSettingsAreRead()
        {
            RSXMLClass.RSXmlRead();
            Assert.Equal(0, RSShellData.g_LanguageIndex);
            Assert.Equal(0, RSShellData.g_iSelectUrl);
            Assert.True(RSShellData.g_bSafetyLogin);
            Assert.Equal(-1, RSXMLClass.iUser);
            Assert.Empty(RSXMLClass.users);
        }

        // no saved account and the index at its default 0: there is no last login user
        [Fact]
        public void NoSavedUserGivesNoLastLoginUser()
        {
            RSXMLClass.SetXmlSelectid(0);
            Assert.Null(RSXMLClass.GetLastLoginUserInfo());
        }

        [Theory]
        [InlineData(1, "http://127.0.0.1:8081")]
        public void UrlMapFollowsTheServerChoice(int iSelectUrl, string gateway)
        {
            RSXMLClass.RSXmlRead();
            RSShellData.g_iSelectUrl = iSelectUrl;
            RSXMLClass.RSXmlWrite();
            RSXMLClass.users.Clear();
            RSShellData.g_iSelectUrl = -1;

            RSXMLClass.RSXmlRead();
            RSXMLClass.RSXmlReadAddress();
            Assert.Equal(iSelectUrl, RSShellData.g_iSelectUrl);
            Assert.Equal(gateway + "/LoginGetQRImg", RSShellData.g_UrlGetQRImage);
            Assert.Equal(gateway + "/CheckUpadta", RSShellData.g_UrlCheckUpdata);
            Assert.Equal(gateway + "/IMGetSingleSessionInfoNew", RSShellData.g_UrlIMGetSingleSessionInfoNew);
        }

        [Fact]
        public void SavedUsersAndSafetyLoginComeBack()
        {
            RSXMLClass.RSXmlRead();
            RSXMLClass.AddRSUserXmlClassList(new RSUserXmlClass { name = "teacher1", pwd = RSEncryption.DesEncrypt("Pass1234"), bsave = 1, bauto = 0, userid = 11, dbtimestamp = "100" });
            RSXMLClass.AddRSUserXmlClassList(new RSUserXmlClass { name = "teacher2", pwd = "", bsave = 0, bauto = 1, userid = 12, dbtimestamp = "200" });
            RSXMLClass.iSafetyAutoLogin = 1;
            RSShellData.g_AccessToken = "token-1";
            RSXMLClass.RSXmlWrite();

            RSXMLClass.users.Clear();
            RSShellData.g_AccessToken = null;
            RSXMLClass.RSXmlRead();
            Assert.Equal(1, RSXMLClass.iUser);
            Assert.Equal(2, RSXMLClass.users.Count);
            Assert.Equal("teacher1", RSXMLClass.users[0].name);
            Assert.Equal("Pass1234", RSEncryption.DesDecrypt(RSXMLClass.users[0].pwd));
            Assert.Equal(1, RSXMLClass.users[0].bsave);
            Assert.Equal(12, RSXMLClass.GetLastLoginUserInfo().userid);
            Assert.Equal(1, RSXMLClass.GetLastLoginUserInfo().bauto);
            Assert.Equal("token-1", RSShellData.g_AccessToken);

            // switching account clears auto login; the saved token is then not read back
            RSXMLClass.UndoAutoStart();
            RSXMLClass.RSXmlWrite();
            RSXMLClass.users.Clear();
            RSShellData.g_AccessToken = null;
            RSXMLClass.RSXmlRead();
            Assert.Equal(0, RSXMLClass.users[1].bauto);
            Assert.Null(RSShellData.g_AccessToken);
        }

        // the offline-sync timestamp saved for a user id is read back at login, so the first sync goes on from it
        [Fact]
        public void LoginReadsBackTheSavedSyncTimestamp()
        {
            int iUserID = RSShellData.g_UserID;
            string strStamp = RSShellData.g_dbtimestampForGetOfflineMessage;
            RSXMLClass.RSXmlRead();
            RSXMLClass.AddRSUserXmlClassList(new RSUserXmlClass { name = "teacher1", userid = 11, dbtimestamp = "1700000000123" });
            RSXMLClass.RSXmlWrite();
            RSXMLClass.users.Clear();
            RSXMLClass.RSXmlRead();

            new RSCommonHttpDataAnalysis().GetUserInfo(JObject.Parse("{\"data\":{\"user\":{\"userHead\":\"\",\"userType\":1,\"realName\":\"\",\"userName\":\"teacher1\",\"id\":11,\"school\":{}}}}"));
            Assert.Equal("1700000000123", RSShellData.g_dbtimestampForGetOfflineMessage);
            RSShellData.g_UserID = iUserID;
            RSShellData.g_dbtimestampForGetOfflineMessage = strStamp;
        }
    }
}
