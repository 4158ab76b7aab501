using System.Reflection;
using Xunit;

namespace onlineClass.Tests
{
    // The main client starts MivaTroAliRtc.exe with the 12 arguments its Main reads in order.
    [Collection("RSShellData")]
    public class VideoLaunchTests
    {
        [Fact]
        public void LiveWindowArgumentsFollowMainsOrderAndQuoteSpaces()
        {
            int iOldSelectUrl = RSShellData.g_iSelectUrl;
            RSShellData.g_iSelectUrl = 1;
            RSShellData.g_AccessToken = "tok";
            RSShellData.g_AliRtcInfo = new RSShellData.RSAliRtcInfo { appId = "app", channelId = "ch 1", userId = "u\"2", nonce = "n", timeStamp = "99", token = "t" };
            RSShellData.g_AliRtcInfo.gslb.Add("https://gslb");
            RSShellData.g_RSChatRoomLoginToken = "imtok";
            RSShellData.g_UserNameID = "7";
            var build = typeof(onlineClass.Controller.MivaTroConrtoller).GetMethod("AliRtcParameters", BindingFlags.NonPublic | BindingFlags.Static);
            string args = (string)build.Invoke(null, new object[] { "42" });
            RSShellData.g_iSelectUrl = iOldSelectUrl;
            Assert.Equal("1 tok app \"ch 1\" \"u\\\"2\" n 99 t https://gslb 42 imtok 7", args);
        }
    }
}
