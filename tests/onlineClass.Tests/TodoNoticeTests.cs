using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using onlineClass.MainView.Model;
using onlineClass.MainView.TodoPage.Model;
using onlineClass.MainView.ViewModel;
using Xunit;

namespace onlineClass.Tests
{
    // RSTodoTaskModel's and the work bench's requests against a loopback server. The notice models and the
    // list readers handle errors through App or parse with RSShellFun, neither of which loads without WPF:
    // those paths are checked by reading.
    [Collection("RSShellData")]
    public class TodoNoticeTests : IDisposable
    {
        private readonly LoopbackServer m_server = new LoopbackServer();

        public TodoNoticeTests()
        {
            RSShellData.g_UrlTodoTaskDel = m_server.Url + "/taskdel";
            RSShellData.g_UrlTodoTaskReadDone = m_server.Url + "/readdone";
            RSShellData.g_UrlCloudDesktopCommonAppIconAdd = m_server.Url + "/commonapp";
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
    }
}
