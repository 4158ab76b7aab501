using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using onlineClass.Controller;
using onlineClass.IMChatRecord.Model;
using onlineClass.IMChatRecord.ViewModel;
using onlineClass.MainView.IMModel;
using onlineClass.MainView.IMPage.ViewModel;
using Xunit;

namespace onlineClass.Tests
{
    // The IM store, models and parsing helpers: they join when the IM files are in the build (with
    // RSAppController) and RSShellFun loads on this runtime (see README).
    [Collection("RSShellData")]
    public class IMStoreTests : IDisposable
    {
        readonly string m_strOldConfig = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        readonly int m_iOldSelectUrl = RSShellData.g_iSelectUrl;

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", m_strOldConfig);
            RSShellData.g_iSelectUrl = m_iOldSelectUrl;
        }

        // %APPDATA%\elmerio\Database\<selectUrl>\<userId>.db: APPDATA is XDG_CONFIG_HOME here, a temp folder
        static void OpenStore()
        {
            string dir = Path.Combine(Path.GetTempPath(), "imstore_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", dir);
            RSShellData.g_iSelectUrl = 0;
            RSShellData.g_UserID = 9;
            RSSQLLiteController.Init();
        }

        static RSChatSessionItemViewModel Session(string id, string type, string name, int unread)
        {
            return new RSChatSessionItemViewModel() { SessionId = id, ChatSessionType = RSShellFun.ConterverSessionType(type),
                StrTitle = name, MessageCount = unread, SessionStatus = "1", PublicUnixTime = "1700000000000", CreateSessionUnixTime = "1" };
        }

        static RSShellData.RSIMRecvMessage Recv(string gid, string session, string code, string text)
        {
            return new RSShellData.RSIMRecvMessage() { msgGid = gid, sessionGId = session, sessionId = "local", msgCode = code,
                msgType = "text", msg = text, groupSettingTip = "", groupId = "7", msgTo = "tokA", msgFromUserId = "5",
                msgFromUserName = "Li", sendTime = "1700000000001" };
        }

        static List<RSChatSessionItemViewModel> Reload()
        {
            var vm = new RSChatSessionViewViewModel();
            RSSQLLiteController.SeleteAllSession(vm);
            return vm.ObsIMChatSession.ToList();
        }

        [Fact]
        public void SessionListSyncStoresEachSessionWithItsOwnValues()
        {
            OpenStore();
            var vm = new RSChatSessionViewViewModel();
            RSSQLLiteController.SyncSessionList(new List<RSChatSessionItemViewModel>
                { Session("g1", "IM_GROUP", "Group one", 2), Session("u1", "IM_O2O", "Wang", 0) }, vm);

            Assert.Equal(2, vm.ObsIMChatSession.Count);
            var g1 = vm.ObsIMChatSession.Single(o => o.SessionId == "g1");
            Assert.Equal("Group one", g1.StrTitle);
            Assert.Equal(RSShellData.EnumChatSessionType.Group, g1.ChatSessionType);
            Assert.Equal(RSShellData.EnumChatSessionType.User, vm.ObsIMChatSession.Single(o => o.SessionId == "u1").ChatSessionType);
        }

        [Fact]
        public void ReceivedMessageIsStoredUnderItsSessionAndCountedUnread()
        {
            OpenStore();
            RSSQLLiteController.SyncSessionList(new List<RSChatSessionItemViewModel> { Session("g1", "IM_GROUP", "Group one", 0) }, new RSChatSessionViewViewModel());

            RSSQLLiteController.InsertToMessageListTabel(Recv("1001", "g1", "groupr", "hi"));
            var g1 = Reload().Single(o => o.SessionId == "g1");
            Assert.Equal(1, g1.MessageCount);
            Assert.Equal("hi", g1.StrContent);

            RSSQLLiteController.SyncMessageListBySeesionID(g1, 0, 20);
            var item = g1.IMVM.ObsIMChatContent.Single();
            Assert.Equal("1001", item.StrIMID);
            Assert.Equal("7", item.StrMsgSource);
            Assert.Equal(5, item.IMSenderID);
        }

        // every session muted: the unread sum is empty, so the total becomes none instead of keeping the last count
        [Fact]
        public void UnreadTotalIsNoneWhenEverySessionIsMuted()
        {
            OpenStore();
            RSShellData.IunReadMsgCount = 4;
            var g1 = Session("g1", "IM_GROUP", "Group one", 2);
            g1.BDisturb = true;
            RSSQLLiteController.SyncSessionList(new List<RSChatSessionItemViewModel> { g1 }, new RSChatSessionViewViewModel());
            Assert.Equal(0, RSShellData.IunReadMsgCount);
        }

        [Fact]
        public void MessageOfAnUnknownSessionAddsAGroupSession()
        {
            OpenStore();
            var msg = Recv("1002", "g2", "groupr", "new");
            RSSQLLiteController.InsertToMessageListTabel(msg);
            RSSQLLiteController.RecvMsgToInsertToSessionLsit(msg);

            var g2 = Reload().Single(o => o.SessionId == "g2");
            Assert.Equal(RSShellData.EnumChatSessionType.Group, g2.ChatSessionType);
            Assert.Equal(1, g2.MessageCount);
        }

        // the sync once IM is connected and the IM page exists (RSIMPage.GetOffLineMessageIntoSessionViewModel): synced
        // messages from the timestamp read back at login, then offline ones from the timestamp the sync returns, stored
        [Fact]
        public async Task SyncAndOfflineMessagesAreStoredUnderTheirSession()
        {
            OpenStore();
            using var server = new LoopbackServer();
            RSShellData.g_UrlGetSyncMessageList = server.Url + "/sync";
            RSShellData.g_UrlGetOfflineMessageList = server.Url + "/offline";
            RSShellData.g_dbtimestampForGetOfflineMessage = "1700000000000";
            string row = "{\"sessionId\":\"u1\",\"sessionType\":\"IM_O2O\",\"msgType\":\"text\",\"senderId\":5,";
            server.Replies["/sync"] = "{\"code\":1,\"msg\":\"ok\",\"data\":{\"timestamp\":\"1700000000500\",\"list\":[" + row +
                "\"id\":\"3001\",\"content\":\"synced\",\"sendTimeStamp\":\"1700000000100\"}]}}";
            server.Replies["/offline"] = "{\"code\":1,\"msg\":\"ok\",\"data\":{\"finished\":true,\"list\":[" + row +
                "\"id\":\"3002\",\"content\":\"offline\",\"sendTimeStamp\":\"1700000000600\",\"offline\":true}]}}";
            var model = new RSIMAndAddrListModel();

            Assert.True(await model.GetSyncMessageList(RSShellData.g_dbtimestampForGetOfflineMessage));
            RSSQLLiteController.SyncIMMessageList(model.m_ListMessage, new RSChatSessionViewViewModel());
            Assert.True(await model.GetOffLineMessageList(RSShellData.g_dbtimestampForGetOfflineMessage));
            RSSQLLiteController.SyncIMOfflineMessageList(model.m_ListOfflineMessage);

            Assert.Contains("timestamp=1700000000000", server.Last("/sync").Body);
            Assert.Contains("timestamp=1700000000500", server.Last("/offline").Body);
            var u1 = Session("u1", "IM_O2O", "Wang", 0);
            RSSQLLiteController.SyncMessageListBySeesionID(u1, 0, 20);
            Assert.Equal(new[] { "synced", "offline" }, u1.IMVM.ObsIMChatContent.Select(o => o.StrIMContent));
        }

        // removed sessions are stored hidden and left out of the list; a new message in one stores it shown again
        [Fact]
        public void HiddenSessionsAreLeftOutOfTheList()
        {
            OpenStore();
            RSSQLLiteController.SyncSessionList(new List<RSChatSessionItemViewModel> { Session("g1", "IM_GROUP", "Group one", 0), Session("u1", "IM_O2O", "Wang", 0) }, new RSChatSessionViewViewModel());
            Assert.Equal(2, Reload().Count);

            // as RSOperateModel.FunReMoveSession stores it, and as leaving a group does (status 0, hidden 1)
            RSSQLLiteController.UpdateTabelTemplete("SessionListTable", "bHiddenSession", true, "sessionId", "u1");
            RSSQLLiteController.UpdateTabelTemplete2Cols("SessionListTable", new[] { "sessionStatus", "bHiddenSession" }, new object[] { 0, 1 }, "sessionId", "g1");
            Assert.Empty(Reload());

            // as RSIMPage.RecvIMMsg stores it for a new message
            RSSQLLiteController.UpdateTabelTemplete("SessionListTable", "bHiddenSession", 0, "sessionId", "u1");
            Assert.Equal("u1", Reload().Single().SessionId);
        }

        // a read receipt, in the form SendMessageToReaded sends ([{msgGId,msgSender}]), counts one more reader of the
        // sent message; a chat text that only looks like a list stays a message
        [Fact]
        public void ReadReceiptCountsAReaderOfTheSentMessage()
        {
            OpenStore();
            RSSQLLiteController.InsertToMessageListTabel(new RSShellData.RSIMSendPacket() { msgid = "2001", sessionId = "u1", msgCode = "o2os",
                msgType = "text", msg = "hi", msgTo = "tokB" }, 1);
            var model = new RSOperateModel(null);

            Assert.Empty(model.FunAnalysisReadReceipt(Recv("2002", "u1", "o2or", "[not a receipt]")));
            Assert.Equal(new[] { "2001" }, model.FunAnalysisReadReceipt(Recv("2003", "u1", "o2or", "[{\"msgGId\":\"2001\",\"msgSender\":\"tokA\"}]")));
            var u1 = Session("u1", "IM_O2O", "Wang", 0);
            RSSQLLiteController.SyncMessageListBySeesionID(u1, 0, 20);
            var item = u1.IMVM.ObsIMChatContent.Single();
            Assert.Equal(2, item.MsgreadCnt);
            Assert.Equal(0, item.MsgunreadCnt);
        }

        [Theory]
        [InlineData("{\"memberUserId\":\"3,9,12\"}", true)]
        [InlineData("{\"memberUserId\":\"3,,12\"}", false)]
        [InlineData("not json", false)]
        public void RemovedMembersListNamesMe(string msg, bool bMe)
        {
            RSShellData.g_UserID = 9;
            Assert.Equal(bMe, new RSOperateModel(null).FunAnalysisOutofGroupUserMySelf(new RSShellData.RSIMRecvMessage() { msg = msg }));
        }

        [Fact]
        public void FileMessageJsonGivesTheAttachment()
        {
            var info = new RSOperateModel(null).FunAnalysisAppFileAndImg("{\"fileUrl\":\"http://f/a.png\",\"fileName\":\"a.png\",\"fileSize\":42,\"fileExt\":\"png\",\"id\":\"u1\"}");
            Assert.Equal("http://f/a.png", info.sourcepath);
            Assert.Equal("a.png", info.filename);
            Assert.Equal(42, info.filesize);
        }

        [Fact]
        public async Task SessionListAndChatRoomAddressComeFromTheServer()
        {
            using var server = new LoopbackServer();
            RSShellData.g_AccessToken = "tok";
            RSShellData.g_UrlGetSessionList = server.Url + "/sessions";
            RSShellData.g_UrlChatRoomInfo = server.Url + "/room";
            server.Replies["/sessions"] = "{\"code\":1,\"msg\":\"ok\",\"data\":{\"total\":1,\"rows\":[{\"sessionId\":\"g1\",\"sessionType\":\"IM_GROUP\"," +
                "\"sessionName\":\"Group one\",\"groupId\":7,\"unreadMsg\":3,\"sessionStatus\":\"1\",\"disturb\":true,\"order\":5}," +
                "{\"sessionId\":\"g2\",\"sessionType\":\"IM_GROUP\",\"unreadMsg\":3,\"sessionStatus\":\"2\"},{\"sessionId\":\"g3\",\"sessionType\":\"IM_GROUP\",\"unreadMsg\":3,\"sessionStatus\":\"3\"}]}}";
            server.Replies["/room"] = "{\"code\":1,\"msg\":\"ok\",\"data\":{\"tcpUri\":\"tcp://127.0.0.1:7000\"}}";
            var model = new RSIMAndAddrListModel();

            Assert.True(await model.AddrListGetSessionList());
            var s = model.m_ListSession[0];
            Assert.Equal(RSShellData.EnumChatSessionType.Group, s.ChatSessionType);
            // a normal ("1") or all-muted ("2") session keeps its unread count; a removed one ("3") has none
            Assert.Equal(new[] { 3, 3, 0 }, model.m_ListSession.Select(o => o.MessageCount));
            Assert.Equal(7, s.GroupId);
            Assert.True(s.BDisturb);
            Assert.Equal(5, s.TopSessionTimeStamp);
            Assert.Equal("tok", server.Last("/sessions").Token);

            Assert.Equal("tcp://127.0.0.1:7000", model.HttpGetChatRoomInfo("imtok"));
            Assert.Contains("connectToken=imtok", server.Last("/room").Body);
        }

        // chat history: a page of 10 filtered by type and keyword; file rows carry their attachment
        [Fact]
        public async Task HistoryPageSendsTheFilterAndReadsRowsWithFiles()
        {
            using var server = new LoopbackServer();
            RSShellData.g_UrlGetHistoryMessage = server.Url + "/history";
            server.Replies["/history"] = "{\"code\":1,\"msg\":\"ok\",\"data\":{\"rows\":[" +
                "{\"senderId\":5,\"sessionId\":\"s1\",\"msgType\":\"file\",\"senderName\":\"Li\",\"sendTimeStamp\":\"1700000000000\"," +
                "\"content\":\"{\\\"fileUrl\\\":\\\"http://f/a.pdf\\\",\\\"fileName\\\":\\\"a.pdf\\\",\\\"fileSize\\\":12,\\\"fileExt\\\":\\\"pdf\\\"}\"}," +
                "{\"senderId\":6,\"sessionId\":\"s1\",\"msgType\":\"text\",\"content\":\"hi\"}]}}";
            var vm = new RSIMChatRecordWindowViewModel() { SessionId = "s1", SessionType = "IM_GROUP" };

            new RSIMChatRecordModel().GetIMHistoryMessage(vm, "file", 1, 10, "plan");
            for (int i = 0; i < 100 && vm.ObsListHistory.Count < 2; i++)
                await Task.Delay(50);

            var req = server.Last("/history");
            Assert.Contains("rows=10", req.Body);
            Assert.Contains("msgType=file", req.Body);
            Assert.Contains("keyword=plan", req.Body);
            Assert.Equal(2, vm.ObsListHistory.Count);
            Assert.Equal("a.pdf", vm.ObsListHistory[0].FileInfo.filename);
            Assert.Equal(6, vm.ObsListHistory[1].OwnerId);
        }
    }
}
