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
            // An empty argument (no chat-room token yet) keeps its place, so Main still reads 12 arguments.
            RSShellData.g_RSChatRoomLoginToken = "";
            string argsNoToken = (string)build.Invoke(null, new object[] { "42" });
            RSShellData.g_iSelectUrl = iOldSelectUrl;
            Assert.Equal("1 tok app \"ch 1\" \"u\\\"2\" n 99 t https://gslb 42 imtok 7", args);
            Assert.Equal("1 tok app \"ch 1\" \"u\\\"2\" n 99 t https://gslb 42 \"\" 7", argsNoToken);
        }

        // The popularity above ten thousand keeps the leading zeros of its fraction.
        [Fact]
        public void LivePopularityPadsTheFraction()
        {
            var controller = new onlineClass.Controller.RSAliRtcController();
            Assert.Equal("1.005W", controller.SetLiveRoomPopularity("10050"));
            Assert.Equal("10.05W", controller.SetLiveRoomPopularity("100500"));
        }

        class Heard : onlineClass.Controller.IReceiveNotifyInterface
        {
            public System.Collections.Generic.List<(RSShellData.AppNotifyCmd, object)> m_Cmds = new();
            public void HandleNotify(RSShellData.AppNotifyCmd cmd, object obj) => m_Cmds.Add((cmd, obj));
        }

        // 003's hook on RSSocketClient turns the live shell's frames into the events its live controller handles
        // (the reader hands them over through the WPF dispatcher, which cannot run here).
        [Fact]
        public void ShellFramesBecomeTheLiveEvents()
        {
            var app = new onlineClass.Controller.RSAppController();
            var heard = new Heard();
            app.addListener(heard);
            foreach (string strTag in new[] { "#RS#DEVCKA", "#RS#ROOMCT", "#RS#CHATIF" })
                app.ShellFrameEvent(strTag, strTag);
            Assert.Equal(new[] { (RSShellData.AppNotifyCmd.CmdZegoSDKInit, (object)"#RS#DEVCKA"), (RSShellData.AppNotifyCmd.CmdZegoLivePopularity, "#RS#ROOMCT"),
                (RSShellData.AppNotifyCmd.CmdZegoSDKChat, "#RS#CHATIF") }, heard.m_Cmds);
        }
    }
}
