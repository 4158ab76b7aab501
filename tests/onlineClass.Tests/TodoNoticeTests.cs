using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using onlineClass.MainView.IMModel;
using onlineClass.MainView.Model;
using onlineClass.MainView.TodoPage.Model;
using onlineClass.MainView.ViewModel;
using onlineClass.SelectUserWin.ViewModel;
using Newtonsoft.Json.Linq;
using Xunit;

namespace onlineClass.Tests
{
    // RSTodoTaskModel's, RSNoticesModel's and the work bench's requests against a loopback server. Error replies
    // with a msgcode go through App, and the notice list (GetListNotices) takes a PaginationControl, whose type
    // runs PresentationCore's module initializer (it needs DirectWriteForwarder, not here): those paths are
    // checked by reading.
    [Collection("RSShellData")]
    public class TodoNoticeTests : IDisposable
    {
        private readonly LoopbackServer m_server = new LoopbackServer();

        public TodoNoticeTests()
        {
            RSShellData.g_UrlTodoTaskDel = m_server.Url + "/taskdel";
            RSShellData.g_UrlTodoTaskReadDone = m_server.Url + "/readdone";
            RSShellData.g_UrlCloudDesktopCommonAppIconAdd = m_server.Url + "/commonapp";
            RSShellData.g_UrlNoticesCount = m_server.Url + "/noticeCount";
            RSShellData.g_UrlNoticeSetAllReaded = m_server.Url + "/allRead";
            RSShellData.g_UrlNoticeCanPublish = m_server.Url + "/canPublish";
            RSShellData.g_UrlNoticeDelete = m_server.Url + "/noticeDel";
            RSShellData.g_UrlNoticePublish = m_server.Url + "/publish";
            RSShellData.g_UrlSelectUsersParent = m_server.Url + "/pickParent";
        }

        private static void WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++)
            {
                Thread.Sleep(20);
            }
        }

        public void Dispose()
        {
            m_server.Dispose();
        }

        [Fact]
        public async Task MarkingATaskDoneNamesTheTaskAndTheKindOfMark()
        {
            Assert.True(await new RSTodoTaskModel().HttpTaskTodoItemReadDone("t7", "DONE_ONE"));

            var req = m_server.Last("/readdone");
            Assert.Contains("objId=t7", req.Body);
            Assert.Contains("receiveType=RECEIVE_TYPE_TASK", req.Body);
            Assert.Contains("readDoneType=DONE_ONE", req.Body);
        }

        [Fact]
        public async Task DeletingATaskPostsItsIdAndAFailedReplyIsFalse()
        {
            m_server.Replies["/taskdel"] = "{\"code\":0,\"msg\":\"no right\"}";
            Assert.False(await new RSTodoTaskModel().HttpTaskTodoItemDelete("t8"));
            Assert.Contains("taskId=t8", m_server.Last("/taskdel").Body);
        }

        [Fact]
        public void CommonAppsAreSavedAsTheThemeAndEveryTileId()
        {
            var group = new RSCloudDesktopViewModel();
            group.CloudDesktopItem.Add(new RSCloudDesktopItemViewModel() { FunID = "a1", ModularID = "th1" });
            group.CloudDesktopItem.Add(new RSCloudDesktopItemViewModel() { FunID = "a2", ModularID = "th1" });
            group.CloudDesktopItem.Add(new RSCloudDesktopItemViewModel() { FunID = "" });

            new RSWorkBenchModel().SetCommonAppCloudDesktopItem(new ObservableCollection<RSCloudDesktopViewModel>() { group });

            for (int i = 0; i < 100 && m_server.Last("/commonapp").Path == null; i++)
            {
                Thread.Sleep(20);
            }
            var req = m_server.Last("/commonapp");
            Assert.Contains("themeId=th1", req.Body);
            Assert.Contains("itemIds=a1,a2,,", req.Body);
        }
    
        [Fact]
        public void MarkingAllReadRefreshesTheCountsAndThePublishRightIsRead()
        {
            m_server.Replies["/noticeCount"] = "{\"code\":1,\"msg\":\"ok\",\"data\":{\"total\":5,\"unRead\":0}}";
            m_server.Replies["/canPublish"] = "{\"code\":1,\"msg\":\"ok\",\"data\":true}";
            var vm = new RSNoticesViewModel();
            new RSNoticesModel().SetNoticesAllRead(vm);
            new RSNoticesModel().CanNoticePublish(vm);
            WaitFor(() => vm.UnReadNotices != null && vm.CanNoticePublish);
            Assert.NotNull(m_server.Last("/allRead").Path);
            Assert.Equal("5", vm.NoticesTotal);
            Assert.Equal("0", vm.UnReadNotices);
            Assert.True(vm.CanNoticePublish);
        }

        [Fact]
        public async Task DeletingANoticePostsItsIdAndARefusalIsFalse()
        {
            Assert.True(await new RSNoticesModel().NoticeDelete("n1"));
            Assert.Contains("id=n1", m_server.Last("/noticeDel").Body);
            m_server.Replies["/noticeDel"] = "{\"code\":0,\"msg\":\"no right\"}";
            Assert.False(await new RSNoticesModel().NoticeDelete("n2"));
        }
    
        [Fact]
        public async Task PublishingANoticeSendsTheWholeGroupsFirstThenEachChosenTarget()
        {
            var vm = new RSNoticePublishViewModel() { NoticeTitle = "放假", NoticeContent = "<p>x</p>", NoticeOrg = "教务处" };
            var chosen = new RSSelectUsersItemInfoViewModel();
            chosen.ItemInfo.ItemID = "g1";
            chosen.ItemInfo.ItemName = "一年级";
            chosen.ItemInfo.NodeType = "GRADE";
            chosen.ItemInfo.UserType = "PARENT";
            vm.SelectUserVM.ObsItemSelected.Add(chosen);

            Assert.True(await new RSNoticesModel().PublishNotice(vm, "u1", new[] { false, true, false }));
            var body = JObject.Parse(m_server.Last("/publish").Body);
            Assert.Equal("u1", (string)body["id"]);
            Assert.Equal("放假", (string)body["title"]);
            Assert.Equal("教务处", (string)body["publishOrg"]);
            Assert.Equal(new[] { "USER_STUDENT/TARGET_ALL/", "USER_PARENT/TARGET_GRADE/g1" },
                ((JArray)body["dispatchCategories"]).Select(t => t["userType"] + "/" + t["targetType"] + "/" + t["targetId"]));
        }

        [Fact]
        public async Task AClassPickedFromTheParentListIsPublishedToItsParents()
        {
            m_server.Replies["/pickParent"] = "{\"code\":1,\"msg\":\"ok\",\"data\":[{\"name\":\"一年级\",\"id\":3,\"type\":\"GRADE\",\"hasChild\":true,\"childNodes\":["
                + "{\"name\":\"一班\",\"id\":31,\"type\":\"ADMIN_CLASS\",\"hasChild\":true},{\"name\":\"张三家长\",\"id\":70,\"type\":\"PARENT\",\"hasChild\":false}]}]}";
            var vm = new RSNoticePublishViewModel() { NoticeTitle = "放假", NoticeContent = "x" };
            Assert.True(await RSIMAndAddrListModel.GetInstance().HttpGetPickUserNode(vm.SelectUserVM.ObsItemSelected, "PARENT", 3, "9", "GRADE"));
            Assert.Equal("3", HttpUtility.ParseQueryString(m_server.Last("/pickParent").Body)["parentOrgId"]);

            Assert.True(await new RSNoticesModel().PublishNotice(vm, "u2", new[] { false, false, false }));
            var body = JObject.Parse(m_server.Last("/publish").Body);
            Assert.Equal(new[] { "USER_PARENT/TARGET_CLASS/31", "USER_PARENT/TARGET_USER/70" },
                ((JArray)body["dispatchCategories"]).Select(t => t["userType"] + "/" + t["targetType"] + "/" + t["targetId"]));
        }
    }
}
