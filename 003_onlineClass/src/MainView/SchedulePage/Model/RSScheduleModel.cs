/*
 * Groups the schedule page's HTTP calls: marked dates of a month, day, week and month listings,
 * loading one schedule into either of two edit view models, deleting, publishing or editing,
 * posting a handling status, and creating a schedule group. Each call builds its own RestSharp
 * POST with a 10-second timeout and the session headers from RSShellData, awaits it, parses the
 * body as JSON and treats a "code" of 1 as success. Any other code goes to the inherited
 * OperateHttpErrorCode together with "msg", and any exception is swallowed and turned into a false
 * result. The listing methods write straight into collections owned by the RSScheduleViewModel
 * passed in. The day, week and month listings clear their slots before sending, while the
 * month-dates call clears only after a successful reply.
 */
using Newtonsoft.Json.Linq;
using onlineClass.MainView.SchedulePage.ViewModel;
using onlineClass.SelectUserWin.ViewModel;
using RestSharp;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace onlineClass.MainView.SchedulePage.Model
{
    /// <summary>
    /// Holds no per-call state: every method takes its target view model or id as arguments and
    /// reads the session headers from RSShellData when it runs, so one shared instance serves all
    /// schedule views.
    /// </summary>
    public class RSScheduleModel : RSCommonHttpDataAnalysis
    {
        /// <summary>
        /// Created by GetInstance on first use and never reset in this class.
        /// </summary>
        static RSScheduleModel staticInstance;

        /// <summary>
        /// Returns the shared instance, creating it on the first call; every later call returns
        /// that same object.
        /// </summary>
        public static RSScheduleModel GetInstance()
        {
            if (RSScheduleModel.staticInstance == null)
            {
                RSScheduleModel.staticInstance = new RSScheduleModel();
            }
            return RSScheduleModel.staticInstance;
        }


        /// <summary>
        /// 当月日程日期
        /// </summary>
        /// <returns>是否成功</returns>
        public async Task<bool> HttpScheduleHasDatesInMonth(RSScheduleViewModel mvm, string year, string month)
        {
            // Asks the server which days of the given month have schedules and replaces
            // mvm.DateControlVM.ObsDate with them, returning true on success. year and month are
            // sent unchanged as form fields, so their format is whatever the server accepts.
            string url = RSShellData.g_UrlScheduleHasDatesInMonth;

            try
            {
                // A new client is built for each call; request.Timeout is in milliseconds, so the
                // request gives up after 10 seconds.
                var client = new RestClient(url);
                var request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                // The same five headers go out on every request in this class: app key, login way,
                // access token, content type and client version. All are read from RSShellData at
                // call time, so a token refreshed there is used by the next call.
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                // With a POST request, AddParameter values travel in the form-encoded body,
                // matching the Content-Type header above.
                request.AddParameter("year", year);
                request.AddParameter("month", month);
                // The view-model collections below are changed only after this await resumes.
                IRestResponse response = await client.ExecuteAsync(request);

                string t = response.Content;

                JObject jtotal = new JObject();
                // A body that is empty, missing or not JSON makes JObject.Parse throw, which lands
                // in the catch and yields false.
                jtotal = JObject.Parse(t);
                // The explicit int cast throws if "code" is absent or not numeric, and ToString on
                // a missing "msg" throws a NullReferenceException; both end in the catch.
                int code = (int)jtotal["code"];
                string msg = (jtotal["msg"]).ToString();

                // Only code 1 counts as success; any other value is passed on as a server-side
                // error.
                if (code == 1)
                {
                    // Cleared only after a successful reply, so a failed or timed-out request
                    // leaves the previous month's dates in place.
                    mvm.DateControlVM.ObsDate.Clear();
                    // If data comes back null, the list stays empty and the call still reports
                    // success.
                    JToken jdata = RSShellFun.GetJTokenValue<JToken>(jtotal, "data");
                    if (jdata != null)
                    {
                        int total = RSShellFun.GetJTokenValue<int>(jdata, "total");
                        var jrowsJArray = RSShellFun.GetJTokenValue<JToken>(jdata, "rows");
                        // Each row holds one date. DateTime.Parse throws on text it cannot read;
                        // because ObsDate was already cleared, the list then keeps only the dates
                        // added before that row, and the method returns false.
                        for (int i = 0; i < jrowsJArray.Count(); i++)
                        {
                            DateTime date = DateTime.Parse(RSShellFun.GetJTokenValue<string>(jrowsJArray[i], ""));
                            mvm.DateControlVM.ObsDate.Add(date);
                        }
                    }


                    return true;
                }
                else
                {
                    // Hands the parsed reply and its message to the inherited handler before
                    // reporting failure.
                    OperateHttpErrorCode(jtotal, msg);
                    return false;
                }
            }
            catch
            {
                // Network errors, replies with no body, parse errors and exceptions from the view
                // models all collapse into false; no detail reaches the caller.
                return false;
            }
        }

        /// <summary>
        /// 当天日程
        /// </summary>
        /// <returns>是否成功</returns>
        public async Task<bool> HttpDaySchedule(RSScheduleViewModel mvm, string date)
        {
            // Loads one day's schedules into mvm.DayVM.ObsDayHoursList, which this code indexes by
            // hour of day; index 0 also holds all-day items. date is sent unchanged as the "date"
            // form field.
            string url = RSShellData.g_UrlScheduleDay;

            // Slots are emptied before the request, unlike in the month-dates call, so on any
            // failure the day view is left empty rather than stale.
            foreach (RSScheduleHourItemViewModel tItemModel in mvm.DayVM.ObsDayHoursList)
            {
                tItemModel.ObsItemContent.Clear();
            }

            try
            {
                var client = new RestClient(url);
                var request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddParameter("date", date);
                IRestResponse response = await client.ExecuteAsync(request);

                string resData = response.Content;

                JObject jnote = new JObject();
                jnote = JObject.Parse(resData);
                int code = (int)jnote["code"];
                string msg = (jnote["msg"]).ToString();

                if (code == 1)
                {
                    JToken jdata = RSShellFun.GetJTokenValue<JToken>(jnote, "data");
                    if (jdata != null)
                    {
                        int total = RSShellFun.GetJTokenValue<int>(jdata, "total");
                        var jrowsJArray = RSShellFun.GetJTokenValue<JToken>(jdata, "rows");
                        // Each row becomes one RSScheduleContentItemViewModel. The raw begin and
                        // end stamps are stored on the item and also converted to DateTime for
                        // placing it in a slot.
                        for (int i = 0; i < jrowsJArray.Count(); i++)
                        {
                            RSScheduleContentItemViewModel itemVm = new RSScheduleContentItemViewModel();
                            itemVm.ScheduleID = RSShellFun.GetJTokenValue<string>(jrowsJArray[i], "id");
                            itemVm.ScheduleContent = RSShellFun.GetJTokenValue<string>(jrowsJArray[i], "content");
                            itemVm.ScheduleRemindType = RSShellFun.GetJTokenValue<int>(jrowsJArray[i], "remindType");
                            itemVm.ScheduleSourceType = RSShellFun.GetJTokenValue<string>(jrowsJArray[i], "sourceType");
                            itemVm.ScheduleDate = RSShellFun.GetJTokenValue<string>(jrowsJArray[i], "scheduleDate");
                            itemVm.ScheduleTime = RSShellFun.GetJTokenValue<string>(jrowsJArray[i], "time");
                            itemVm.AllDay = RSShellFun.GetJTokenValue<bool>(jrowsJArray[i], "allDay");
                            itemVm.BeginStamp = RSShellFun.GetJTokenValue<long>(jrowsJArray[i], "beginStamp");
                            itemVm.EndStamp = RSShellFun.GetJTokenValue<long>(jrowsJArray[i], "endStamp");

                            // Only the hour of day of these values is used below; their date parts
                            // are never compared with date.
                            DateTime dbs = RSShellFun.TimeStampToDateTime(itemVm.BeginStamp, false);
                            DateTime dbe = RSShellFun.TimeStampToDateTime(itemVm.EndStamp, false);

                            // All-day items always go into slot 0, whatever their stamps say.
                            if (itemVm.AllDay)
                            {
                                mvm.DayVM.ObsDayHoursList[0].ObsItemContent.Add(itemVm);
                            }
                            else
                            {
                                // A timed item lands in one slot at most, its start hour. The loop
                                // body adds once and breaks, so it acts as an if on start hour <=
                                // end hour. Example: 09:30 to 11:15 gives hours 9 and 11, so the
                                // item goes into slot 9 only. An item from 23:00 to 01:00 the next
                                // day has 23 > 1 and is not placed.
                                int hours = dbs.TimeOfDay.Hours;

                                while (hours <= dbe.TimeOfDay.Hours)
                                {
                                    // Indexing assumes the list has an entry for each hour from 0
                                    // to the start hour. A shorter list throws
                                    // ArgumentOutOfRangeException, which ends in the catch, with
                                    // the earlier items already added.
                                    mvm.DayVM.ObsDayHoursList[hours].ObsItemContent.Add(itemVm);
                                    break;
                                }
                            }
                        }
                    }


                    return true;
                }
                else
                {
                    OperateHttpErrorCode(jnote, msg);
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 一周日程
        /// </summary>
        /// <returns>是否成功</returns>
        public async Task<bool> HttpWeekSchedule(RSScheduleViewModel mvm, string weekStart, string weekEnd)
        {
            // Loads a week's schedules into mvm.WeekVM.ObsWeekHoursList. Unlike the day view,
            // cells are matched by the ScheduleDate each one carries, not by index, so items whose
            // dates fall outside the listed cells simply find no match.
            string url = RSShellData.g_UrlScheduleWeek;


            // Cleared before the request, so a failure leaves the week view empty.
            foreach (RSScheduleHourItemViewModel tItemModel in mvm.WeekVM.ObsWeekHoursList)
            {
                tItemModel.ObsItemContent.Clear();
            }

            try
            {
                var client = new RestClient(url);
                var request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddParameter("weekStart", weekStart);
                request.AddParameter("weekEnd", weekEnd);
                IRestResponse response = await client.ExecuteAsync(request);

                string resData = response.Content;

                JObject jnote = new JObject();
                jnote = JObject.Parse(resData);
                int code = (int)jnote["code"];
                string msg = (jnote["msg"]).ToString();

                if (code == 1)
                {
                    JToken jdata = RSShellFun.GetJTokenValue<JToken>(jnote, "data");
                    if (jdata != null)
                    {
                        int total = RSShellFun.GetJTokenValue<int>(jdata, "total");
                        var jrowsJArray = RSShellFun.GetJTokenValue<JToken>(jdata, "rows");
                        for (int i = 0; i < jrowsJArray.Count(); i++)
                        {
                            RSScheduleContentItemViewModel itemVm = new RSScheduleContentItemViewModel();
                            itemVm.ScheduleID = RSShellFun.GetJTokenValue<string>(jrowsJArray[i], "id");
                            itemVm.ScheduleContent = RSShellFun.GetJTokenValue<string>(jrowsJArray[i], "content");
                            itemVm.ScheduleRemindType = RSShellFun.GetJTokenValue<int>(jrowsJArray[i], "remindType");
                            itemVm.ScheduleSourceType = RSShellFun.GetJTokenValue<string>(jrowsJArray[i], "sourceType");
                            itemVm.ScheduleDate = RSShellFun.GetJTokenValue<string>(jrowsJArray[i], "scheduleDate");
                            itemVm.ScheduleTime = RSShellFun.GetJTokenValue<string>(jrowsJArray[i], "time");
                            itemVm.AllDay = RSShellFun.GetJTokenValue<bool>(jrowsJArray[i], "allDay");
                            itemVm.BeginStamp = RSShellFun.GetJTokenValue<long>(jrowsJArray[i], "beginStamp");
                            itemVm.EndStamp = RSShellFun.GetJTokenValue<long>(jrowsJArray[i], "endStamp");

                            DateTime dbs = RSShellFun.TimeStampToDateTime(itemVm.BeginStamp, false);
                            DateTime dbe = RSShellFun.TimeStampToDateTime(itemVm.EndStamp, false);

                            // Four placement rules follow. The case is chosen by all-day versus
                            // timed, and by whether begin and end fall on the same calendar date.
                            if (itemVm.AllDay)
                            {
                                // Same-day all-day item: added only to the hour-0 cell of that
                                // date.
                                if (dbs.Date == dbe.Date)
                                {
                                    foreach (RSScheduleHourItemViewModel tItemModel in mvm.WeekVM.ObsWeekHoursList)
                                    {
                                        if (tItemModel.ScheduleDate.Date == dbs.Date)
                                        {
                                            if (tItemModel.ScheduleDate.Hour == 0)
                                            {
                                                tItemModel.ObsItemContent.Add(itemVm);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Multi-day all-day item: added to the hour-0 cell of every
                                    // date from the begin date to the end date inclusive. Example:
                                    // Monday to Wednesday fills the Monday, Tuesday and Wednesday
                                    // hour-0 cells. An end date before the begin date matches
                                    // nothing.
                                    foreach (RSScheduleHourItemViewModel tItemModel in mvm.WeekVM.ObsWeekHoursList)
                                    {
                                        if (tItemModel.ScheduleDate.Date >= dbs.Date)
                                        {
                                            if (tItemModel.ScheduleDate.Date <= dbe.Date)
                                            {
                                                if (tItemModel.ScheduleDate.Hour == 0)
                                                {
                                                    tItemModel.ObsItemContent.Add(itemVm);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Same-day timed item: added only to the cell with the same date
                                // and the same start hour; the end time does not extend it into
                                // later hours.
                                if (dbs.Date == dbe.Date)
                                {
                                    foreach (RSScheduleHourItemViewModel tItemModel in mvm.WeekVM.ObsWeekHoursList)
                                    {
                                        if (tItemModel.ScheduleDate.Date == dbs.Date)
                                        {
                                            if (tItemModel.ScheduleDate.TimeOfDay.Hours == dbs.TimeOfDay.Hours)
                                            {
                                                tItemModel.ObsItemContent.Add(itemVm);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // Multi-day timed item: added to the start-hour cell of the
                                    // begin date, then to the exact-midnight cell of each later
                                    // date up to the end date.
                                    foreach (RSScheduleHourItemViewModel tItemModel in mvm.WeekVM.ObsWeekHoursList)
                                    {
                                        if (tItemModel.ScheduleDate.Date >= dbs.Date)
                                        {
                                            if (tItemModel.ScheduleDate.Date <= dbe.Date)
                                            {
                                                if (tItemModel.ScheduleDate.Date == dbs.Date)
                                                {
                                                    if (tItemModel.ScheduleDate.TimeOfDay.Hours == dbs.TimeOfDay.Hours)
                                                    {
                                                        tItemModel.ObsItemContent.Add(itemVm);
                                                        // Once the start cell has the item, continue moves
                                                        // on to the next cell without running the midnight
                                                        // test.
                                                        continue;
                                                    }
                                                }
                                                // For the other cells in range, only exact-midnight
                                                // cells later than the start instant qualify. The
                                                // Ticks test keeps the begin date's own midnight
                                                // cell out. Example: Monday 22:00 to Wednesday 10:00
                                                // fills Monday 22:00, Tuesday 00:00 and Wednesday
                                                // 00:00, but not Monday 00:00.
                                                if (tItemModel.ScheduleDate.TimeOfDay == new TimeSpan(0, 0, 0))
                                                {
                                                    if (tItemModel.ScheduleDate.Ticks > dbs.Ticks)
                                                    {
                                                        tItemModel.ObsItemContent.Add(itemVm);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    return true;
                }
                else
                {
                    OperateHttpErrorCode(jnote, msg);
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 当月日程
        /// </summary>
        /// <returns>是否成功</returns>
        public async Task<bool> HttpMonthSchedule(RSScheduleViewModel mvm, string year, string month)
        {
            // Loads a month's schedules into mvm.MonthVM.ObsScheduleDayItem, one cell per day,
            // matched by each cell's ScheduleDate. Every item, all-day or timed, is placed by date
            // only; time of day plays no part.
            string url = RSShellData.g_UrlScheduleMonth;

            // Cleared before the request, so a failure leaves the month cells empty.
            foreach (RSScheduleDayItemViewModel tItemMode in mvm.MonthVM.ObsScheduleDayItem)
            {
                tItemMode.ObsItemContent.Clear();
            }

            try
            {
                var client = new RestClient(url);
                var request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddParameter("year", year);
                request.AddParameter("month", month);
                IRestResponse response = await client.ExecuteAsync(request);

                string resData = response.Content;

                JObject jnote = new JObject();
                jnote = JObject.Parse(resData);
                int code = (int)jnote["code"];
                string msg = (jnote["msg"]).ToString();

                if (code == 1)
                {
                    JToken jdata = RSShellFun.GetJTokenValue<JToken>(jnote, "data");
                    if (jdata != null)
                    {
                        int total = RSShellFun.GetJTokenValue<int>(jdata, "total");
                        var jrowsJArray = RSShellFun.GetJTokenValue<JToken>(jdata, "rows");
                        for (int i = 0; i < jrowsJArray.Count(); i++)
                        {
                            RSScheduleContentItemViewModel itemVm = new RSScheduleContentItemViewModel();
                            itemVm.ScheduleID = RSShellFun.GetJTokenValue<string>(jrowsJArray[i], "id");
                            itemVm.ScheduleContent = RSShellFun.GetJTokenValue<string>(jrowsJArray[i], "content");
                            itemVm.ScheduleRemindType = RSShellFun.GetJTokenValue<int>(jrowsJArray[i], "remindType");
                            itemVm.ScheduleSourceType = RSShellFun.GetJTokenValue<string>(jrowsJArray[i], "sourceType");
                            itemVm.ScheduleDate = RSShellFun.GetJTokenValue<string>(jrowsJArray[i], "scheduleDate");
                            itemVm.ScheduleTime = RSShellFun.GetJTokenValue<string>(jrowsJArray[i], "time");
                            itemVm.AllDay = RSShellFun.GetJTokenValue<bool>(jrowsJArray[i], "allDay");
                            itemVm.BeginStamp = RSShellFun.GetJTokenValue<long>(jrowsJArray[i], "beginStamp");
                            itemVm.EndStamp = RSShellFun.GetJTokenValue<long>(jrowsJArray[i], "endStamp");

                            DateTime dbs = RSShellFun.TimeStampToDateTime(itemVm.BeginStamp, false);
                            DateTime dbe = RSShellFun.TimeStampToDateTime(itemVm.EndStamp, false);

                            // A one-day item goes to every cell whose date equals its begin date.
                            if (dbs.Date == dbe.Date)
                            {
                                foreach (RSScheduleDayItemViewModel tItemMode in mvm.MonthVM.ObsScheduleDayItem)
                                {
                                    if (tItemMode.ScheduleDate.Date == dbs.Date)
                                    {
                                        tItemMode.ObsItemContent.Add(itemVm);
                                    }
                                }
                            }
                            else
                            {
                                // A multi-day item goes to every cell from the begin date to the
                                // end date inclusive. Example: the 30th to the 2nd of the next
                                // month fills the 30th, the 31st, the 1st and the 2nd, for those
                                // of them that have cells in the list.
                                foreach (RSScheduleDayItemViewModel tItemMode in mvm.MonthVM.ObsScheduleDayItem)
                                {
                                    if (tItemMode.ScheduleDate.Date >= dbs.Date)
                                    {
                                        if (tItemMode.ScheduleDate.Date <= dbe.Date)
                                        {
                                            tItemMode.ObsItemContent.Add(itemVm);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    return true;
                }
                else
                {
                    OperateHttpErrorCode(jnote, msg);
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 获取日程编辑内容
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<bool> HttpGetEditScheduleContent(RSSchedulePublishViewModel vm, string id)
        {
            // Fetches one schedule by id and loads it into the publish view model: scalar fields,
            // attachments and the selected-recipient list. Its recipient entries use the NodeType
            // codes that HttpPublishOrEditSchedule reads when building dispatchCategoryDTOS, so a
            // loaded schedule can be saved back without choosing its users again.
            string url = RSShellData.g_UrlScheduleGetEdit;

            try
            {
                var client = new RestClient(url);
                var request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddParameter("id", id);
                IRestResponse response = await client.ExecuteAsync(request);

                string resData = response.Content;

                JObject jnote = new JObject();
                jnote = JObject.Parse(resData);
                int code = (int)jnote["code"];
                string msg = (jnote["msg"]).ToString();

                if (code == 1)
                {
                    JToken jdata = RSShellFun.GetJTokenValue<JToken>(jnote, "data");
                    if (jdata != null)
                    {
                        vm.ScheduleID = RSShellFun.GetJTokenValue<string>(jdata, "id");
                        vm.ScheduleTitle = RSShellFun.GetJTokenValue<string>(jdata, "title");
                        vm.ScheduleContent = RSShellFun.GetJTokenValue<string>(jdata, "content");
                        int remind = RSShellFun.GetJTokenValue<int>(jdata, "remindType");
                        vm.ScheduleRemindType = remind;
                        vm.ScheduleisAllDay = RSShellFun.GetJTokenValue<bool>(jdata, "allDay");
                        // The stamp keys here are startTimeStamp and endTimeStamp, not the
                        // beginStamp and endStamp read by the listing calls.
                        vm.ScheduleStartTimeSp = RSShellFun.GetJTokenValue<long>(jdata, "startTimeStamp");
                        vm.ScheduleEndTimeSp = RSShellFun.GetJTokenValue<long>(jdata, "endTimeStamp");

                        DateTime dbs = RSShellFun.TimeStampToDateTime(vm.ScheduleStartTimeSp, false);
                        DateTime dbe = RSShellFun.TimeStampToDateTime(vm.ScheduleEndTimeSp, false);
                        // The stamps are also kept as "yyyy-MM-dd HH:mm" text;
                        // HttpPublishOrEditSchedule sends these strings back as startTimeStr and
                        // endTimeStr.
                        vm.ScheduleStartTime = dbs.ToString("yyyy-MM-dd HH:mm");
                        vm.ScheduleEndTime = dbe.ToString("yyyy-MM-dd HH:mm");

                        // Attachments are appended to ObsAttItemFileInfo, with each file name
                        // added to ObsAttItem in step. Neither list is cleared first, so loading
                        // twice into the same view model repeats them, and a null attachmentDTOS
                        // leaves both lists untouched.
                        var jrowsJArray = RSShellFun.GetJTokenValue<JToken>(jdata, "attachmentDTOS");
                        if (jrowsJArray != null)
                        {
                            for (int i = 0; i < jrowsJArray.Count(); i++)
                            {
                                RSShellData.IMResDbDownLoadInfo item = new RSShellData.IMResDbDownLoadInfo();

                                item.sourceuid = RSShellFun.GetJTokenValue<string>(jrowsJArray[i], "id");
                                item.filesuffix = RSShellFun.GetJTokenValue<string>(jrowsJArray[i], "fileExt");
                                item.filename = RSShellFun.GetJTokenValue<string>(jrowsJArray[i], "fileName");
                                item.sourcepath = RSShellFun.GetJTokenValue<string>(jrowsJArray[i], "fileUrl");
                                item.filesize = RSShellFun.GetJTokenValue<int>(jrowsJArray[i], "fileSize");
                                item.fileicon = RSShellFun.GetJTokenValue<string>(jrowsJArray[i], "fileIconUrl");

                                vm.ObsAttItemFileInfo.Add(item);
                                vm.ObsAttItem.Add(item.filename);
                            }
                        }

                        //编辑成员
                        var jusersJArray = RSShellFun.GetJTokenValue<JToken>(jdata, "infoDispatchers");
                        // The selection list is rebuilt only when infoDispatchers is present;
                        // otherwise any earlier selection stays.
                        if (jusersJArray != null)
                        {
                            vm.SelectUserVM.ObsItemSelected.Clear();
                            vm.SelectUserVM.UseModule = "";

                            // The list is refilled with a button entry at index 0, ahead of the
                            // real recipients, labelled from the SchedulePublishAddUsers
                            // application resource. FindResource throws if that key is missing,
                            // which ends in the catch. The entry's ItemID is not set here.
                            RSSelectUsersItemInfoViewModel buttonItem = new RSSelectUsersItemInfoViewModel();
                            buttonItem.BChecked = true;
                            buttonItem.IsButton = true;
                            buttonItem.ItemInfo.ItemName = Application.Current.FindResource("SchedulePublishAddUsers").ToString();
                            vm.SelectUserVM.ObsItemSelected.Insert(0, buttonItem);

                            for (int i = 0; i < jusersJArray.Count(); i++)
                            {
                                RSSelectUsersItemInfoViewModel item = new RSSelectUsersItemInfoViewModel();
                                item.ItemInfo.ItemID = RSShellFun.GetJTokenValue<string>(jusersJArray[i], "userId");
                                item.ItemInfo.ItemName = RSShellFun.GetJTokenValue<string>(jusersJArray[i], "userName");

                                string userType = RSShellFun.GetJTokenValue<string>(jusersJArray[i], "userType");

                                // Server user types map back to selector NodeType codes: teacher
                                // to "2", parent to "PARENT", student to "STUDENT". These are the
                                // codes HttpPublishOrEditSchedule turns into TARGET_USER entries.
                                // Any other userType leaves NodeType as the new item's default.
                                if (userType == "USER_TEACHER")
                                {
                                    item.ItemInfo.NodeType = "2";
                                }
                                else if (userType == "USER_PARENT")
                                {
                                    item.ItemInfo.NodeType = "PARENT";
                                }
                                else if (userType == "USER_STUDENT")
                                {
                                    item.ItemInfo.NodeType = "STUDENT";
                                }

                                // Loaded recipients are marked checked, like the button entry, but
                                // flagged as not being buttons.
                                item.BChecked = true;
                                item.IsButton = false;

                                vm.SelectUserVM.ObsItemSelected.Add(item);
                            }
                        }
                    }

                    return true;
                }
                else
                {
                    OperateHttpErrorCode(jnote, msg);
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// 获取日程编辑内容
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<bool> HttpGetEditScheduleContent(RSScheduleDrawerPageViewModel vm, string id)
        {
            // Same request and the same scalar and attachment handling as the overload above, but
            // it fills the drawer view model. Instead of a selector list, it builds ObsUsers, with
            // read state, organisation, school and per-user scheduleStatus for each recipient.
            string url = RSShellData.g_UrlScheduleGetEdit;

            try
            {
                var client = new RestClient(url);
                var request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddParameter("id", id);
                IRestResponse response = await client.ExecuteAsync(request);

                string resData = response.Content;

                JObject jnote = new JObject();
                jnote = JObject.Parse(resData);
                int code = (int)jnote["code"];
                string msg = (jnote["msg"]).ToString();

                if (code == 1)
                {
                    JToken jdata = RSShellFun.GetJTokenValue<JToken>(jnote, "data");
                    if (jdata != null)
                    {
                        vm.ScheduleID = RSShellFun.GetJTokenValue<string>(jdata, "id");
                        vm.ScheduleTitle = RSShellFun.GetJTokenValue<string>(jdata, "title");
                        vm.ScheduleContent = RSShellFun.GetJTokenValue<string>(jdata, "content");
                        int remind = RSShellFun.GetJTokenValue<int>(jdata, "remindType");
                        vm.ScheduleRemindType = remind;
                        vm.ScheduleisAllDay = RSShellFun.GetJTokenValue<bool>(jdata, "allDay");
                        vm.ScheduleStartTimeSp = RSShellFun.GetJTokenValue<long>(jdata, "startTimeStamp");
                        vm.ScheduleEndTimeSp = RSShellFun.GetJTokenValue<long>(jdata, "endTimeStamp");

                        DateTime dbs = RSShellFun.TimeStampToDateTime(vm.ScheduleStartTimeSp, false);
                        DateTime dbe = RSShellFun.TimeStampToDateTime(vm.ScheduleEndTimeSp, false);
                        vm.ScheduleStartTime = dbs.ToString("yyyy-MM-dd HH:mm");
                        vm.ScheduleEndTime = dbe.ToString("yyyy-MM-dd HH:mm");

                        // As in the other overload, attachments are appended without clearing the
                        // lists first.
                        var jrowsJArray = RSShellFun.GetJTokenValue<JToken>(jdata, "attachmentDTOS");
                        if (jrowsJArray != null)
                        {
                            for (int i = 0; i < jrowsJArray.Count(); i++)
                            {
                                RSShellData.IMResDbDownLoadInfo item = new RSShellData.IMResDbDownLoadInfo();

                                item.sourceuid = RSShellFun.GetJTokenValue<string>(jrowsJArray[i], "id");
                                item.filesuffix = RSShellFun.GetJTokenValue<string>(jrowsJArray[i], "fileExt");
                                item.filename = RSShellFun.GetJTokenValue<string>(jrowsJArray[i], "fileName");
                                item.sourcepath = RSShellFun.GetJTokenValue<string>(jrowsJArray[i], "fileUrl");
                                item.filesize = RSShellFun.GetJTokenValue<int>(jrowsJArray[i], "fileSize");
                                item.fileicon = RSShellFun.GetJTokenValue<string>(jrowsJArray[i], "fileIconUrl");

                                vm.ObsAttItemFileInfo.Add(item);
                                vm.ObsAttItem.Add(item.filename);
                            }
                        }

                        //编辑成员
                        var jusersJArray = RSShellFun.GetJTokenValue<JToken>(jdata, "infoDispatchers");
                        if (jusersJArray != null)
                        {
                            // ObsUsers is cleared and refilled only when infoDispatchers is
                            // present.
                            vm.ObsUsers.Clear();

                            for (int i = 0; i < jusersJArray.Count(); i++)
                            {
                                RSScheduleDrawerPageUsersViewModel item = new RSScheduleDrawerPageUsersViewModel();

                                item.ID = RSShellFun.GetJTokenValue<string>(jusersJArray[i], "id");
                                item.IsRead = RSShellFun.GetJTokenValue<bool>(jusersJArray[i], "isRead");
                                item.ObjID = RSShellFun.GetJTokenValue<string>(jusersJArray[i], "objId");
                                item.OrgID = RSShellFun.GetJTokenValue<int>(jusersJArray[i], "orgId");
                                item.OrgName = RSShellFun.GetJTokenValue<string>(jusersJArray[i], "orgName");
                                item.receiveType = RSShellFun.GetJTokenValue<string>(jusersJArray[i], "receiveType");
                                item.scheduleStatus = RSShellFun.GetJTokenValue<int>(jusersJArray[i], "scheduleStatus");
                                item.SchoolId = RSShellFun.GetJTokenValue<int>(jusersJArray[i], "schoolId");
                                // userId is read as an int here, while the publish-model overload
                                // reads the same key as a string.
                                item.userId = RSShellFun.GetJTokenValue<int>(jusersJArray[i], "userId");
                                item.userHead = RSShellFun.GetJTokenValue<string>(jusersJArray[i], "userHead");
                                item.userName = RSShellFun.GetJTokenValue<string>(jusersJArray[i], "userName");
                                item.userType = RSShellFun.GetJTokenValue<string>(jusersJArray[i], "userType");

                                vm.ObsUsers.Add(item);
                            }
                        }
                    }

                    return true;
                }
                else
                {
                    OperateHttpErrorCode(jnote, msg);
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }


        /// <summary>
        /// 删除日程
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async Task<bool> HttpDeleteSchedule(string id)
        {
            // Deletes the schedule with the given id. The result reflects only the reply's code,
            // and no view model is changed by this method.
            string url = RSShellData.g_UrlScheduleDelete;

            try
            {
                var client = new RestClient(url);
                var request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddParameter("id", id);
                IRestResponse response = await client.ExecuteAsync(request);

                string t = response.Content;

                JObject jtotal = new JObject();
                jtotal = JObject.Parse(t);
                int code = (int)jtotal["code"];
                string msg = (jtotal["msg"]).ToString();

                if (code == 1)
                {
                    return true;
                }
                else
                {
                    OperateHttpErrorCode(jtotal, msg);
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 发布 编辑
        /// </summary>
        /// <returns></returns>
        public async Task<(bool, string)> HttpPublishOrEditSchedule(RSSchedulePublishViewModel vm, int remind)
        {
            // Sends a new schedule, or saves an edit when vm.IsEdit is set, and returns the
            // success flag with the server's msg. On an exception the text is empty, so the caller
            // has no server message to show in that case.
            string resdatajson = string.Empty;

            string url = RSShellData.g_UrlScheduleAdd;
            // IsEdit switches only the endpoint; the body is built the same way in both cases.
            if (vm.IsEdit)
            {
                url = RSShellData.g_UrlScheduleEdit;
            }

            try
            {
                var client = new RestClient(url);
                var request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                // Unlike the other calls, this one sends a JSON body, so the content type is
                // application/json.
                request.AddHeader("Content-Type", "application/json");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);

                JObject jnote = new JObject();
                //dispatchCategoryDTOS
                JArray jarray = new JArray();

                // Builds one dispatchCategoryDTOS entry per selected item; items whose ItemID is
                // null are left out of the request.
                for (int i = 0; i < vm.SelectUserVM.ObsItemSelected.Count; i++)
                {
                    if (vm.SelectUserVM.ObsItemSelected[i].ItemInfo.ItemID != null)
                    {
                        JObject jobj = new JObject();

                        // NodeType together with UserType picks the target kind. ADMIN_CLASS and
                        // GRADE nodes need UserType STUDENT or PARENT; "1" gives a teacher
                        // department target, "2" a single teacher, and PARENT or STUDENT a single
                        // user. Example: NodeType GRADE with UserType PARENT gives USER_PARENT and
                        // TARGET_GRADE. A combination not listed leaves both keys out but still
                        // sends targetId and targetName.
                        if (vm.SelectUserVM.ObsItemSelected[i].ItemInfo.NodeType == "ADMIN_CLASS" && vm.SelectUserVM.ObsItemSelected[i].ItemInfo.UserType == "STUDENT")
                        {
                            jobj["userType"] = "USER_STUDENT";
                            jobj["targetType"] = "TARGET_CLASS";
                        }
                        else if (vm.SelectUserVM.ObsItemSelected[i].ItemInfo.NodeType == "ADMIN_CLASS" && vm.SelectUserVM.ObsItemSelected[i].ItemInfo.UserType == "PARENT")
                        {
                            jobj["userType"] = "USER_PARENT";
                            jobj["targetType"] = "TARGET_CLASS";
                        }
                        else if (vm.SelectUserVM.ObsItemSelected[i].ItemInfo.NodeType == "GRADE" && vm.SelectUserVM.ObsItemSelected[i].ItemInfo.UserType == "STUDENT")
                        {
                            jobj["userType"] = "USER_STUDENT";
                            jobj["targetType"] = "TARGET_GRADE";
                        }
                        else if (vm.SelectUserVM.ObsItemSelected[i].ItemInfo.NodeType == "GRADE" && vm.SelectUserVM.ObsItemSelected[i].ItemInfo.UserType == "PARENT")
                        {
                            jobj["userType"] = "USER_PARENT";
                            jobj["targetType"] = "TARGET_GRADE";
                        }
                        else if (vm.SelectUserVM.ObsItemSelected[i].ItemInfo.NodeType == "1")
                        {
                            jobj["userType"] = "USER_TEACHER";
                            jobj["targetType"] = "TARGET_DEPT";
                        }
                        else if (vm.SelectUserVM.ObsItemSelected[i].ItemInfo.NodeType == "2")
                        {
                            jobj["userType"] = "USER_TEACHER";
                            jobj["targetType"] = "TARGET_USER";
                        }
                        else if (vm.SelectUserVM.ObsItemSelected[i].ItemInfo.NodeType == "PARENT")
                        {
                            jobj["userType"] = "USER_PARENT";
                            jobj["targetType"] = "TARGET_USER";
                        }
                        else if (vm.SelectUserVM.ObsItemSelected[i].ItemInfo.NodeType == "STUDENT")
                        {
                            jobj["userType"] = "USER_STUDENT";
                            jobj["targetType"] = "TARGET_USER";
                        }

                        jobj["targetId"] = vm.SelectUserVM.ObsItemSelected[i].ItemInfo.ItemID;
                        jobj["targetName"] = vm.SelectUserVM.ObsItemSelected[i].ItemInfo.ItemName;

                        jarray.Add(jobj);
                    }
                }

                // id is sent for both add and edit; remindType comes from the remind argument, not
                // from vm.ScheduleRemindType.
                jnote["id"] = vm.ScheduleID;
                jnote["title"] = vm.ScheduleTitle;
                jnote["content"] = vm.ScheduleContent;
                jnote["remindType"] = remind;
                jnote["startTimeStr"] = vm.ScheduleStartTime;
                jnote["endTimeStr"] = vm.ScheduleEndTime;
                jnote["isAllDay"] = vm.ScheduleisAllDay;
                jnote["dispatchCategoryDTOS"] = jarray;
                request.AddJsonBody(jnote.ToString());

                IRestResponse response = await client.ExecuteAsync(request);

                resdatajson = response.Content;

                JObject junote = new JObject();
                junote = JObject.Parse(resdatajson);
                int code = (int)junote["code"];
                string msg = (junote["msg"]).ToString();

                if (code == 1)
                {
                    // On success the server's msg is returned as well, so the caller can show its
                    // text.
                    return (true, msg);
                }
                else
                {
                    OperateHttpErrorCode(junote, msg);
                    return (false, msg);
                }
            }
            catch
            {
                // Any exception, including a body that is not JSON, returns false with empty text
                // instead of the raw reply.
                resdatajson = string.Empty;
                return (false, resdatajson);
            }
        }

        /// <summary>
        /// 处理
        /// </summary>
        /// <returns></returns>
        public async Task<bool> HttpDealWithSchedule(string id, int scheduleStatus)
        {
            // Posts the integer scheduleStatus for the schedule id as form fields; the result is
            // only whether the server answered with code 1.
            string url = RSShellData.g_UrlScheduleDealwith;

            try
            {
                var client = new RestClient(url);
                var request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddParameter("id", id);
                // scheduleStatus is passed through unchecked; the accepted values are defined by
                // the server.
                request.AddParameter("scheduleStatus", scheduleStatus);
                IRestResponse response = await client.ExecuteAsync(request);

                string t = response.Content;

                JObject jtotal = new JObject();
                jtotal = JObject.Parse(t);
                int code = (int)jtotal["code"];
                string msg = (jtotal["msg"]).ToString();

                if (code == 1)
                {
                    return true;
                }
                else
                {
                    OperateHttpErrorCode(jtotal, msg);
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 创建日程群
        /// </summary>
        /// <returns></returns>
        public async Task<(bool, string)> HttpScheduleCreateGroup(string id)
        {
            // Asks the server to create a group for the schedule id and returns the success flag
            // with msg. Like the publish call, an exception yields false with empty text.
            string resdatajson = string.Empty;

            string url = RSShellData.g_UrlScheduleCreateGroup;

            try
            {
                var client = new RestClient(url);
                var request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddParameter("id", id);
                IRestResponse response = await client.ExecuteAsync(request);

                resdatajson = response.Content;

                JObject junote = new JObject();
                junote = JObject.Parse(resdatajson);
                int code = (int)junote["code"];
                string msg = (junote["msg"]).ToString();

                if (code == 1)
                {
                    return (true, msg);
                }
                else
                {
                    // The error message is returned to the caller as well as passed to the
                    // inherited handler.
                    OperateHttpErrorCode(junote, msg);
                    return (false, msg);
                }
            }
            catch
            {
                resdatajson = string.Empty;
                return (false, resdatajson);
            }
        }
    }
}
