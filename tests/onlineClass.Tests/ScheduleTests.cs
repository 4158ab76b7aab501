using System;
using System.Threading.Tasks;
using System.Linq;
using Newtonsoft.Json.Linq;
using onlineClass.SelectUserWin.ViewModel;
using onlineClass.MainView.SchedulePage.Model;
using onlineClass.MainView.SchedulePage.ViewModel;
using Xunit;

namespace onlineClass.Tests
{
    // RSScheduleModel against a loopback server.
    [Collection("RSShellData")]
    public class ScheduleTests : IDisposable
    {
        private readonly LoopbackServer m_server = new LoopbackServer();
        private readonly RSScheduleViewModel m_vm = new RSScheduleViewModel();

        public ScheduleTests()
        {
            RSShellData.g_UrlScheduleAdd = m_server.Url + "/add";
            RSShellData.g_UrlScheduleEdit = m_server.Url + "/edit";
            RSShellData.g_UrlScheduleDelete = m_server.Url + "/delete";
            RSShellData.g_UrlScheduleDealwith = m_server.Url + "/dealwith";
            RSShellData.g_UrlScheduleCreateGroup = m_server.Url + "/creategroup";
            RSShellData.g_UrlScheduleHasDatesInMonth = m_server.Url + "/hasdates";
        }

        public void Dispose()
        {
            m_server.Dispose();
        }

        [Fact]
        public async Task DeleteAnswerAndGroupPostTheEntryId()
        {
            Assert.True(await RSScheduleModel.GetInstance().HttpDeleteSchedule("s9"));
            Assert.Contains("id=s9", m_server.Last("/delete").Body);

            Assert.True(await RSScheduleModel.GetInstance().HttpDealWithSchedule("s9", (int)BtnrResType.Refuse));
            Assert.Contains("scheduleStatus=4", m_server.Last("/dealwith").Body);

            Assert.True((await RSScheduleModel.GetInstance().HttpScheduleCreateGroup("s9")).Item1);
            Assert.Contains("id=s9", m_server.Last("/creategroup").Body);
        }

        private static string Rows(params string[] rows)
        {
            return "{\"code\":1,\"msg\":\"ok\",\"data\":{\"total\":" + rows.Length + ",\"rows\":[" + string.Join(",", rows) + "]}}";
        }

        [Fact]
        public async Task MonthMarksTheDatesTheServerNames()
        {
            m_server.Replies["/hasdates"] = Rows("\"2026-03-02\"", "\"2026-03-17\"");
            m_vm.DateControlVM.ObsDate.Add(new DateTime(2026, 2, 1));

            Assert.True(await RSScheduleModel.GetInstance().HttpScheduleHasDatesInMonth(m_vm, "2026", "3"));

            Assert.Equal(new[] { new DateTime(2026, 3, 2), new DateTime(2026, 3, 17) }, m_vm.DateControlVM.ObsDate);
            var req = m_server.Last("/hasdates");
            Assert.Contains("year=2026", req.Body);
            Assert.Contains("month=3", req.Body);
        }

        private static RSSelectUsersItemInfoViewModel User(string id, string name, string nodeType, string userType = null)
        {
            var item = new RSSelectUsersItemInfoViewModel();
            item.ItemInfo.ItemID = id;
            item.ItemInfo.ItemName = name;
            item.ItemInfo.NodeType = nodeType;
            item.ItemInfo.UserType = userType;
            return item;
        }

        [Fact]
        public async Task PublishPostsTheEntryAndMapsEachChosenTargetSkippingTheAddButton()
        {
            var vm = new RSSchedulePublishViewModel() { ScheduleTitle = "t", ScheduleContent = "c", ScheduleStartTime = "2026-03-18 09:00", ScheduleEndTime = "2026-03-18 10:00" };
            vm.SelectUserVM.ObsItemSelected.Add(User("c1", "Class 1", "ADMIN_CLASS", "STUDENT"));
            vm.SelectUserVM.ObsItemSelected.Add(User("u2", "Teacher", "2"));
            vm.SelectUserVM.ObsItemSelected.Add(User("p3", "Parent", "PARENT"));

            var result = await RSScheduleModel.GetInstance().HttpPublishOrEditSchedule(vm, 3);

            Assert.True(result.Item1);
            JObject body = JObject.Parse(m_server.Last("/add").Body);
            Assert.Equal(3, (int)body["remindType"]);
            Assert.Equal("2026-03-18 09:00", (string)body["startTimeStr"]);
            var targets = (JArray)body["dispatchCategoryDTOS"];
            Assert.Equal(3, targets.Count);
            Assert.Equal(new[] { "USER_STUDENT/TARGET_CLASS/c1", "USER_TEACHER/TARGET_USER/u2", "USER_PARENT/TARGET_USER/p3" },
                targets.Select(t => t["userType"] + "/" + t["targetType"] + "/" + t["targetId"]));
        }

        [Fact]
        public async Task EditGoesToTheEditAddressAndARefusalReturnsTheServerMessage()
        {
            var vm = new RSSchedulePublishViewModel() { ScheduleID = "s1", IsEdit = true };
            m_server.Replies["/edit"] = "{\"code\":0,\"msg\":\"time taken\"}";

            var result = await RSScheduleModel.GetInstance().HttpPublishOrEditSchedule(vm, 1);

            Assert.False(result.Item1);
            Assert.Equal("time taken", result.Item2);
            Assert.Equal("s1", (string)JObject.Parse(m_server.Last("/edit").Body)["id"]);
            Assert.Null(m_server.Last("/add").Path);
        }
    }
}
