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
    // RSScheduleModel against a loopback server; the day/week/month cells are built as RSSchedulePage does.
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
            RSShellData.g_UrlScheduleDay = m_server.Url + "/day";
            RSShellData.g_UrlScheduleWeek = m_server.Url + "/week";
            RSShellData.g_UrlScheduleMonth = m_server.Url + "/month";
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

        private static long Stamp(DateTime local)
        {
            return new DateTimeOffset(local).ToUnixTimeMilliseconds();
        }

        private static string Rows(params string[] rows)
        {
            return "{\"code\":1,\"msg\":\"ok\",\"data\":{\"total\":" + rows.Length + ",\"rows\":[" + string.Join(",", rows) + "]}}";
        }

        private static string Row(string id, DateTime begin, DateTime end, bool allDay)
        {
            return "{\"id\":\"" + id + "\",\"content\":\"c" + id + "\",\"allDay\":" + (allDay ? "true" : "false") + ",\"beginStamp\":" + Stamp(begin) + ",\"endStamp\":" + Stamp(end) + "}";
        }

        // as RSSchedulePage.UpadateTabItem: a week from Sunday, 7 x 24 hour cells, 24 day hours
        private void BuildCells(DateTime select)
        {
            int dow = (int)select.DayOfWeek;
            for (int i = -dow; i < 7 - dow; i++)
            {
                m_vm.WeekVM.ObsScheduleDayItem.Add(new RSScheduleDayItemViewModel() { ScheduleDate = select.AddDays(i) });
                m_vm.MonthVM.ObsScheduleDayItem.Add(new RSScheduleDayItemViewModel() { ScheduleDate = select.AddDays(i) });
            }
            for (int h = 0; h < 24; h++)
            {
                for (int day = 0; day < 7; day++)
                {
                    m_vm.WeekVM.ObsWeekHoursList.Add(new RSScheduleHourItemViewModel() { ScheduleDate = m_vm.WeekVM.ObsScheduleDayItem[day].ScheduleDate + new TimeSpan(h, 0, 0) });
                }
                m_vm.DayVM.ObsDayHoursList.Add(new RSScheduleHourItemViewModel() { ScheduleDate = select + new TimeSpan(h, 0, 0) });
            }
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

        [Fact]
        public async Task DayPutsAllDayEntriesFirstAndTimedOnesAtTheirStartHour()
        {
            var day = new DateTime(2026, 3, 18);
            BuildCells(day);
            m_server.Replies["/day"] = Rows(Row("1", day.AddHours(9), day.AddHours(11), false), Row("2", day, day.AddHours(23), true));

            Assert.True(await RSScheduleModel.GetInstance().HttpDaySchedule(m_vm, "2026-03-18"));

            Assert.Equal("2", m_vm.DayVM.ObsDayHoursList[0].ObsItemContent.Single().ScheduleID);
            Assert.Equal("1", m_vm.DayVM.ObsDayHoursList[9].ObsItemContent.Single().ScheduleID);
            Assert.Equal(2, m_vm.DayVM.ObsDayHoursList.Sum(h => h.ObsItemContent.Count));
            Assert.Contains("date=2026-03-18", m_server.Last("/day").Body);
        }

        [Fact]
        public async Task WeekSpreadsAnEntryOverItsDays()
        {
            var day = new DateTime(2026, 3, 18);
            BuildCells(day);
            // timed entry from Tuesday 22:00 to Thursday 01:00: its start hour, then midnight of each later day
            m_server.Replies["/week"] = Rows(Row("5", new DateTime(2026, 3, 17, 22, 0, 0), new DateTime(2026, 3, 19, 1, 0, 0), false),
                                             Row("6", new DateTime(2026, 3, 20), new DateTime(2026, 3, 21), true));

            Assert.True(await RSScheduleModel.GetInstance().HttpWeekSchedule(m_vm, "2026-03-15", "2026-03-21"));

            var cells = m_vm.WeekVM.ObsWeekHoursList.Where(h => h.ObsItemContent.Any(c => c.ScheduleID == "5")).Select(h => h.ScheduleDate);
            Assert.Equal(new[] { new DateTime(2026, 3, 18), new DateTime(2026, 3, 19), new DateTime(2026, 3, 17, 22, 0, 0) }, cells);
            var allDay = m_vm.WeekVM.ObsWeekHoursList.Where(h => h.ObsItemContent.Any(c => c.ScheduleID == "6")).Select(h => h.ScheduleDate);
            Assert.Equal(new[] { new DateTime(2026, 3, 20), new DateTime(2026, 3, 21) }, allDay);
            Assert.Contains("weekStart=2026-03-15", m_server.Last("/week").Body);
        }

        [Fact]
        public async Task MonthPutsAnEntryInEveryDayItSpans()
        {
            var day = new DateTime(2026, 3, 18);
            BuildCells(day);
            m_vm.MonthVM.ObsScheduleDayItem[0].ObsItemContent.Add(new RSScheduleContentItemViewModel());
            m_server.Replies["/month"] = Rows(Row("7", new DateTime(2026, 3, 16, 8, 0, 0), new DateTime(2026, 3, 18, 9, 0, 0), false));

            Assert.True(await RSScheduleModel.GetInstance().HttpMonthSchedule(m_vm, "2026", "3"));

            var days = m_vm.MonthVM.ObsScheduleDayItem.Where(d => d.ObsItemContent.Count > 0).Select(d => d.ScheduleDate.Day);
            Assert.Equal(new[] { 16, 17, 18 }, days);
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
