/*
 * Talks to the to-do task service over HTTP and maps its JSON replies onto the task page's view
 * models. Each request method builds a fresh RestSharp POST to a URL held in RSShellData, adds the
 * session headers, awaits the reply, parses it and treats code 1 as success; any other code, or
 * any exception, makes it return false. The list readers clear and refill observable collections,
 * and two of them end by calling GetSevenDaysCount to split the loaded items by start date. The
 * detail readers overwrite fields of the view model they are given, while PublishTask turns the
 * publish form and its selected recipients into a JSON body. Calls share no state beyond m_strRet,
 * which only PublishTask writes.
 */
using GalaSoft.MvvmLight.Messaging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using onlineClass.MainView.IMPage.ViewModel;
using onlineClass.MainView.TodoPage.ViewModel;
using onlineClass.SelectUserWin.ViewModel;
using RestSharp;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace onlineClass.MainView.TodoPage.Model
{
    /// <summary>
    /// OperateHttpErrorCode is called unqualified below and is not defined in this class, so it
    /// comes from the RSCommonHttpDataAnalysis base; every request method except PublishTask hands
    /// it non-success replies. Each method creates its own RestClient and RestRequest, so calls
    /// share no connection object.
    /// </summary>
    public class RSTodoTaskModel : RSCommonHttpDataAnalysis
    {
        /// <summary>
        /// Set only by PublishTask, to the msg text of the last reply that parsed and carried both
        /// code and msg, whether that reply reported success or failure; a call that throws before
        /// that point leaves the previous text in place.
        /// </summary>
        public string m_strRet;
        public async Task<bool> HttpGetTaskTodoList(ObservableCollection<RSCloudDesktopTodoItemViewModel> ObsCloudDesktopTodoItem, int iTaskTodoCount)
        {
            string StrPostResult = string.Empty;
            try
            {
                //-- RestSharp请求
                var client = new RestClient(RSShellData.g_UrlTaskGetTodoList);
                // This request carries no form parameters, only the session headers, so the server
                // alone decides which items and counts it sends back.
                var request = new RestRequest(Method.POST);
                // RestSharp reads Timeout in milliseconds, so the call gives up after 10 seconds;
                // the empty or missing content that follows then fails to parse below and the
                // method returns false.
                request.Timeout = 10000;
                //-- 消息头相关参数
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                // The token, app key, login way and version are read from RSShellData at call
                // time, so a token refreshed elsewhere applies to the next request without
                // rebuilding anything here.
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);

                // Awaited without ConfigureAwait(false), so the code that clears and fills the
                // observable collection resumes on the captured synchronization context, which for
                // a call made from the UI thread is that thread.
                var response = await client.ExecuteAsync(request);
                StrPostResult = response.Content;

                //-- 解析Json
                JObject Json = new JObject();
                // Empty or non-JSON content makes Parse throw; the catch turns that into false
                // without touching the collection.
                Json = JObject.Parse(StrPostResult);
                // The explicit int cast throws if code is missing or not a number, and the
                // ToString below throws if msg is missing, so a reply needs both fields before
                // anything else is read.
                int iRetCode = (int)Json["code"];
                string strErrorCode = (Json["msg"]).ToString();
                if (iRetCode == 1)
                {
                    // Cleared only after a success code, so a failed or thrown request leaves the
                    // previously shown items in place.
                    ObsCloudDesktopTodoItem.Clear();
                    JToken token = Json.SelectToken("data");
                    // A success reply without data counts as success and leaves an empty list.
                    if (token == null)
                        return true;

                    int iCommingCount = Convert.ToInt32(RSShellFun.GetJTokenValue<int>(token, "commingCount"));
                    int iHasDoneCount = Convert.ToInt32(RSShellFun.GetJTokenValue<int>(token, "hasDoneCount"));
                    int iNotDoneCount = Convert.ToInt32(RSShellFun.GetJTokenValue<int>(token, "notDoneCount"));
                    int iSelfCreateCount = Convert.ToInt32(RSShellFun.GetJTokenValue<int>(token, "selfCreateCount"));
                    int iTodoCount = Convert.ToInt32(RSShellFun.GetJTokenValue<int>(token, "todoCount"));
                    bool bHasTodoNext = Convert.ToBoolean(RSShellFun.GetJTokenValue<bool>(token, "hasTodoNext"));

                    JToken children = RSShellFun.GetJTokenValue<JToken>(token, "todoList");
                    for (int i = 0; i < children.Count(); i++)
                    {
                        // The cap is checked inside the loop rather than in its condition, so the
                        // loop stops as soon as iTaskTodoCount items have been added.
                        if (i >= iTaskTodoCount)
                            break;
                        RSCloudDesktopTodoItemViewModel vm = new RSCloudDesktopTodoItemViewModel();
                        vm.TodoTaskID = RSShellFun.GetJTokenValue<string>(children[i], "id");
                        vm.TodoTaskContent = RSShellFun.GetJTokenValue<string>(children[i], "content");
                        vm.TodoTaskTitle = RSShellFun.GetJTokenValue<string>(children[i], "title");
                        vm.TodoTaskEndTime = RSShellFun.GetJTokenValue<string>(children[i], "endTimeStr");
                        vm.TodoTaskEndTimeUnixTime = RSShellFun.GetJTokenValue<long>(children[i], "endTime");
                        vm.TodoTaskStartTimeUnixTime = RSShellFun.GetJTokenValue<long>(children[i], "startTime");
                        vm.StartUserId = RSShellFun.GetJTokenValue<string>(children[i], "startUser");
                        vm.StartUserName = RSShellFun.GetJTokenValue<string>(children[i], "startUserName");
                        vm.SourceType = RSShellFun.GetJTokenValue<string>(children[i], "sourceType");
                        vm.StrSourceType = RSShellFun.GetJTokenValue<string>(children[i], "sourceTypeZh");
                        vm.ForwardUrl = RSShellFun.GetJTokenValue<string>(children[i], "webForwardUrl");
                        vm.IsAbleEnter = RSShellFun.GetJTokenValue<bool>(children[i], "isAbleEnter");
                        vm.IsHasFile = RSShellFun.GetJTokenValue<bool>(children[i], "hasFile");
                        vm.IsNeedReceive = RSShellFun.GetJTokenValue<bool>(children[i], "isNeedReceive");
                        vm.IsWithToken = RSShellFun.GetJTokenValue<bool>(children[i], "isWithToken");
                        ObsCloudDesktopTodoItem.Add(vm);
                    }
                }
                else
                {
                    // Non-success codes go to the inherited handler with the whole reply and its
                    // msg, and the method reports false to its caller.
                    OperateHttpErrorCode(Json, strErrorCode);
                    return false;
                }
            }
            catch
            {
                StrPostResult = string.Empty;
                return false;
            }
            return true;
        }

        //-- 获取所有TabItem数量
        public async Task<bool> HttpGetTaskTodoTabItemCount(RSTodoTaskViewModel vm)
        {
            string StrPostResult = string.Empty;

            try
            {
                //-- RestSharp请求
                var client = new RestClient(RSShellData.g_UrlTaskGetTodoList);
                // Uses g_UrlTaskGetTodoList with no parameters, so the items placed in tab 0 are
                // the same list the capped desktop list reads.
                var request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                //-- 消息头相关参数
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);

                var response = await client.ExecuteAsync(request);
                StrPostResult = response.Content;

                //-- 解析Json
                JObject Json = new JObject();
                Json = JObject.Parse(StrPostResult);
                int iRetCode = (int)Json["code"];
                string strErrorCode = (Json["msg"]).ToString();
                if (iRetCode == 1)
                {
                    JToken token = Json.SelectToken("data");
                    // Tab 0 is cleared before the data check, so a success reply without data
                    // leaves tab 0 empty while the counters of every tab keep their old values.
                    vm.ObsTaskTabList[0].ObsTaskContent.Clear();
                    if (token == null)
                        return true;

                    int iCommingCount = Convert.ToInt32(RSShellFun.GetJTokenValue<int>(token, "commingCount"));
                    int iHasDoneCount = Convert.ToInt32(RSShellFun.GetJTokenValue<int>(token, "hasDoneCount"));
                    int iNotDoneCount = Convert.ToInt32(RSShellFun.GetJTokenValue<int>(token, "notDoneCount"));
                    int iSelfCreateCount = Convert.ToInt32(RSShellFun.GetJTokenValue<int>(token, "selfCreateCount"));
                    int iTodoCount = Convert.ToInt32(RSShellFun.GetJTokenValue<int>(token, "todoCount"));
                    bool bHasTodoNext = Convert.ToBoolean(RSShellFun.GetJTokenValue<bool>(token, "hasTodoNext"));

                    vm.ObsTaskTabList[1].TodoTaskTabItemCount = iCommingCount;
                    vm.ObsTaskTabList[3].TodoTaskTabItemCount = iHasDoneCount;
                    vm.ObsTaskTabList[2].TodoTaskTabItemCount = iNotDoneCount;
                    vm.ObsTaskTabList[4].TodoTaskTabItemCount = iSelfCreateCount;
                    vm.ObsTaskTabList[0].TodoTaskTabItemCount = iTodoCount;

                    JToken children = RSShellFun.GetJTokenValue<JToken>(token, "todoList");
                    // Unlike HttpGetTaskTodoList there is no iTaskTodoCount cap here; every entry
                    // is added.
                    for (int i = 0; i < children.Count(); i++)
                    {
                        RSCloudDesktopTodoItemViewModel item = new RSCloudDesktopTodoItemViewModel();
                        item.TodoTaskID = RSShellFun.GetJTokenValue<string>(children[i], "id");
                        item.TodoTaskContent = RSShellFun.GetJTokenValue<string>(children[i], "content");
                        item.TodoTaskTitle = RSShellFun.GetJTokenValue<string>(children[i], "title");
                        item.TodoTaskEndTime = RSShellFun.GetJTokenValue<string>(children[i], "endTimeStr");
                        item.TodoTaskEndTimeUnixTime = RSShellFun.GetJTokenValue<long>(children[i], "endTime");
                        item.TodoTaskStartTimeUnixTime = RSShellFun.GetJTokenValue<long>(children[i], "startTime");
                        item.StartUserId = RSShellFun.GetJTokenValue<string>(children[i], "startUser");
                        item.StartUserName = RSShellFun.GetJTokenValue<string>(children[i], "startUserName");
                        item.SourceType = RSShellFun.GetJTokenValue<string>(children[i], "sourceType");
                        item.StrSourceType = RSShellFun.GetJTokenValue<string>(children[i], "sourceTypeZh");
                        item.ForwardUrl = RSShellFun.GetJTokenValue<string>(children[i], "webForwardUrl");
                        item.IsAbleEnter = RSShellFun.GetJTokenValue<bool>(children[i], "isAbleEnter");
                        item.IsHasFile = RSShellFun.GetJTokenValue<bool>(children[i], "hasFile");
                        item.IsNeedReceive = RSShellFun.GetJTokenValue<bool>(children[i], "isNeedReceive");
                        item.IsWithToken = RSShellFun.GetJTokenValue<bool>(children[i], "isWithToken");

                        vm.ObsTaskTabList[0].ObsTaskContent.Add(item);
                    }

                    // Runs after the loop so the seven-day split covers exactly the items just
                    // loaded into tab 0.
                    GetSevenDaysCount(vm.ObsTaskTabList[0]);
                }
                else
                {
                    OperateHttpErrorCode(Json, strErrorCode);
                    return false;
                }
            }
            catch
            {
                StrPostResult = string.Empty;
                return false;
            }
            return true;

        }

        public async Task<bool> HttpGetTaskTodoTabItemContent(RSTodoTaskListViewModel vm, int page = 1, int rows = 10)
        {
            string StrPostResult = string.Empty;

            try
            {
                //-- RestSharp请求
                var client = new RestClient(RSShellData.g_UrlTaskGetTodoTabItemList);
                var request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                //-- 消息头相关参数
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                // These three form fields are what set this call apart from the parameterless list
                // request; listType selects which tab's items the server returns.
                request.AddParameter("listType", vm.TodoTaskTabItemQueryCondition);
                request.AddParameter("page", page);
                request.AddParameter("rows", rows);

                var response = await client.ExecuteAsync(request);
                StrPostResult = response.Content;

                //-- 解析Json
                JObject Json = new JObject();
                Json = JObject.Parse(StrPostResult);
                int iRetCode = (int)Json["code"];
                string strErrorCode = (Json["msg"]).ToString();
                if (iRetCode == 1)
                {
                    // Content is replaced, not appended, so paging shows one page at a time.
                    vm.ObsTaskContent.Clear();
                    JToken token = Json.SelectToken("data");
                    if (token == null)
                        return true;

                    bool boHasNext = Convert.ToBoolean(RSShellFun.GetJTokenValue<bool>(token, "hasNext"));
                    vm.TodoTaskTabItemCount = Convert.ToInt32(RSShellFun.GetJTokenValue<int>(token, "total"));
                    JToken children = RSShellFun.GetJTokenValue<JToken>(token, "taskViewDTOS");
                    for (int i = 0; i < children.Count(); i++)
                    {
                        RSCloudDesktopTodoItemViewModel item = new RSCloudDesktopTodoItemViewModel();
                        item.TodoTaskID = RSShellFun.GetJTokenValue<string>(children[i], "id");
                        item.TodoTaskContent = RSShellFun.GetJTokenValue<string>(children[i], "content");
                        item.TodoTaskTitle = RSShellFun.GetJTokenValue<string>(children[i], "title");
                        item.TodoTaskEndTime = RSShellFun.GetJTokenValue<string>(children[i], "endTimeStr");
                        item.TodoTaskEndTimeUnixTime = RSShellFun.GetJTokenValue<long>(children[i], "endTime");
                        item.TodoTaskStartTimeUnixTime = RSShellFun.GetJTokenValue<long>(children[i], "startTime");
                        item.StartUserId = RSShellFun.GetJTokenValue<string>(children[i], "startUser");
                        item.StartUserName = RSShellFun.GetJTokenValue<string>(children[i], "startUserName");
                        item.SourceType = RSShellFun.GetJTokenValue<string>(children[i], "sourceType");
                        item.StrSourceType = RSShellFun.GetJTokenValue<string>(children[i], "sourceTypeZh");
                        item.ForwardUrl = RSShellFun.GetJTokenValue<string>(children[i], "webForwardUrl");
                        item.IsAbleEnter = RSShellFun.GetJTokenValue<bool>(children[i], "isAbleEnter");
                        item.IsHasFile = RSShellFun.GetJTokenValue<bool>(children[i], "hasFile");
                        item.IsNeedReceive = RSShellFun.GetJTokenValue<bool>(children[i], "isNeedReceive");
                        item.IsWithToken = RSShellFun.GetJTokenValue<bool>(children[i], "isWithToken");

                        vm.ObsTaskContent.Add(item);
                    }

                    // Counts only the items of this page, so MoreSevenDaysCount and
                    // LessSevenDaysCount describe the current page, not the whole tab total.
                    GetSevenDaysCount(vm);
                }
                else
                {
                    OperateHttpErrorCode(Json, strErrorCode);
                    return false;
                }
            }
            catch
            {
                StrPostResult = string.Empty;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Asks the server to delete one task by id and reports true only for code 1; nothing local
        /// changes here, so the caller removes the item from any list itself.
        /// </summary>
        public async Task<bool> HttpTaskTodoItemDelete(string id)
        {
            string StrPostResult = string.Empty;

            try
            {
                //-- RestSharp请求
                var client = new RestClient(RSShellData.g_UrlTodoTaskDel);
                var request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                //-- 消息头相关参数
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddParameter("taskId", id);

                // ConfigureAwait(false) lets the rest of the method continue on a pool thread;
                // what follows touches no collection, only the parsed reply and the inherited
                // error handler.
                var response = await client.ExecuteAsync(request).ConfigureAwait(false);
                StrPostResult = response.Content;

                //-- 解析Json
                JObject Json = new JObject();
                Json = JObject.Parse(StrPostResult);
                int iRetCode = (int)Json["code"];
                string strErrorCode = (Json["msg"]).ToString();
                if (iRetCode == 1)
                {
                    return true;
                }
                else
                {
                    OperateHttpErrorCode(Json, strErrorCode);
                    return false;
                }
            }
            catch
            {
                StrPostResult = string.Empty;
                return false;
            }
        }

        /// <summary>
        /// Marks one task as read or done for the current user. receiveType is fixed to
        /// RECEIVE_TYPE_TASK and readDoneType defaults to READ_ONE, with callers passing another
        /// value to change the kind of marking. Like the delete call it changes nothing locally and
        /// returns true only for code 1.
        /// </summary>
        public async Task<bool> HttpTaskTodoItemReadDone(string id, string doneType = "READ_ONE")
        {
            string StrPostResult = string.Empty;
            try
            {
                //-- RestSharp请求
                var client = new RestClient(RSShellData.g_UrlTodoTaskReadDone);
                var request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                //-- 消息头相关参数
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddParameter("objId", id);
                request.AddParameter("receiveType", "RECEIVE_TYPE_TASK");
                request.AddParameter("readDoneType", doneType);

                var response = await client.ExecuteAsync(request).ConfigureAwait(false);
                StrPostResult = response.Content;

                //-- 解析Json
                JObject Json = new JObject();
                Json = JObject.Parse(StrPostResult);
                int iRetCode = (int)Json["code"];
                string strErrorCode = (Json["msg"]).ToString();
                if (iRetCode == 1)
                {
                    return true;
                }
                else
                {
                    OperateHttpErrorCode(Json, strErrorCode);
                    return false;
                }
            }
            catch
            {
                StrPostResult = string.Empty;
                return false;
            }
        }

        public async Task<bool> HttpGetTaskTodoTabItemContentDetail(RSCloudDesktopTodoItemViewModel vm)
        {
            string StrPostResult = string.Empty;

            try
            {
                //-- RestSharp请求
                var client = new RestClient(RSShellData.g_UrlTodoTaskDetail);
                var request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                //-- 消息头相关参数
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddParameter("taskId", vm.TodoTaskID);

                // Because of ConfigureAwait(false), the property assignments below may run on a
                // pool thread rather than on the caller's thread.
                var response = await client.ExecuteAsync(request).ConfigureAwait(false);
                StrPostResult = response.Content;

                //-- 解析Json
                JObject Json = new JObject();
                Json = JObject.Parse(StrPostResult);
                int iRetCode = (int)Json["code"];
                string strErrorCode = (Json["msg"]).ToString();
                if (iRetCode == 1)
                {
                    JToken token = Json.SelectToken("data");
                    // Success without data returns true and leaves the view model untouched.
                    if (token == null)
                        return true;

                    vm.TodoTaskID = RSShellFun.GetJTokenValue<string>(token, "id");
                    vm.TodoTaskContent = RSShellFun.GetJTokenValue<string>(token, "content");
                    vm.TodoTaskTitle = RSShellFun.GetJTokenValue<string>(token, "title");
                    vm.TodoTaskEndTime = RSShellFun.GetJTokenValue<string>(token, "endTimeStr");
                    vm.TodoTaskEndTimeUnixTime = RSShellFun.GetJTokenValue<long>(token, "endTime");
                    vm.TodoTaskStartTimeUnixTime = RSShellFun.GetJTokenValue<long>(token, "startTime");
                    vm.StartUserId = RSShellFun.GetJTokenValue<string>(token, "startUser");
                    vm.StartUserName = RSShellFun.GetJTokenValue<string>(token, "startUserName");
                    vm.IsNeedReceive = RSShellFun.GetJTokenValue<bool>(token, "isNeedReceive");

                    // FileInfo is always replaced with a fresh record built from fileId, fileUrl
                    // and fileName, whether or not the task has an attachment.
                    RSShellData.IMResDbDownLoadInfo FileDownItem = new RSShellData.IMResDbDownLoadInfo();
                    FileDownItem.sourceuid = RSShellFun.GetJTokenValue<string>(token, "fileId");
                    FileDownItem.sourcepath = RSShellFun.GetJTokenValue<string>(token, "fileUrl");
                    FileDownItem.filename = RSShellFun.GetJTokenValue<string>(token, "fileName");
                    // IsHasFile is only ever raised here, never lowered, so an empty fileId leaves
                    // the value the list call set.
                    if (!String.IsNullOrEmpty(FileDownItem.sourceuid))
                    {
                        vm.IsHasFile = true;
                    }
                    vm.FileInfo = FileDownItem;
                }
                else
                {
                    OperateHttpErrorCode(Json, strErrorCode);
                    return false;
                }
            }
            catch
            {
                StrPostResult = string.Empty;
                return false;
            }
            return true;
        }

        //-- 获取指定任务Item内容 任务发布界面VM
        public async Task<bool> HttpGetTaskTodoTabItemContentDetail(RSTodoTaskPublishViewModel vm)
        {
            // Overload that loads a task into the publish form: text, remind type,
            // receive-confirmation checkbox, end time, attachment and the recipients, which it
            // rebuilds in the user selector.
            string StrPostResult = string.Empty;

            try
            {
                //-- RestSharp请求
                var client = new RestClient(RSShellData.g_UrlTodoTaskDetail);
                var request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                //-- 消息头相关参数
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                // The request is keyed by vm.TaskID, which is then overwritten with the id the
                // server returns.
                request.AddParameter("taskId", vm.TaskID);

                var response = await client.ExecuteAsync(request);
                StrPostResult = response.Content;

                //-- 解析Json
                JObject Json = new JObject();
                Json = JObject.Parse(StrPostResult);
                int iRetCode = (int)Json["code"];
                string strErrorCode = (Json["msg"]).ToString();
                if (iRetCode == 1)
                {
                    JToken token = Json.SelectToken("data");
                    if (token == null)
                        return true;

                    vm.TaskID = RSShellFun.GetJTokenValue<string>(token, "id");
                    vm.TaskContent = RSShellFun.GetJTokenValue<string>(token, "content");
                    vm.TaskTitle = RSShellFun.GetJTokenValue<string>(token, "title");
                    vm.TodoTaskRemindType = RSShellFun.GetJTokenValue<int>(token, "remindType");
                    // isNeedReceive drives the form's checkbox, the same flag PublishTask sends
                    // back as isNeedReceive.
                    vm.BChecked = RSShellFun.GetJTokenValue<bool>(token, "isNeedReceive");   //-- 勾选确认收到
                    vm.TodoTaskEndTime = RSShellFun.GetJTokenValue<string>(token, "endTimeStr");
                    vm.TodoTaskEndTimeUnixTime = RSShellFun.GetJTokenValue<long>(token, "endTime");

                    RSShellData.IMResDbDownLoadInfo FileDownItem = new RSShellData.IMResDbDownLoadInfo();
                    FileDownItem.sourceuid = RSShellFun.GetJTokenValue<string>(token, "fileId");
                    FileDownItem.sourcepath = RSShellFun.GetJTokenValue<string>(token, "fileUrl");
                    FileDownItem.filename = RSShellFun.GetJTokenValue<string>(token, "fileName");
                    vm.FileInfo = FileDownItem;
                    // The attachment name is appended to ObsAttItem without clearing it first, so
                    // the caller controls whether that list starts empty.
                    if (!String.IsNullOrEmpty(FileDownItem.sourceuid))
                    {
                        vm.IsHasFile = true;
                        vm.ObsAttItem.Add(FileDownItem.filename);
                    }
                    vm.TodoTaskStartTimeUnixTime = RSShellFun.GetJTokenValue<long>(token, "startTime");
                    JToken children = RSShellFun.GetJTokenValue<JToken>(token, "dispatchCategoryDTOS");
                    // No dispatch list means no recipient change: the method returns true before
                    // touching the selector, with the text fields and start time already set.
                    if (children == null)
                        return true;
                    //-- 组织用户
                    vm.SelectUserVM.UseModule = "";
                    // Element 0 of ObsItemSelected is kept across the rebuild: it is held, the
                    // list cleared and it is reinserted first, so only the entries after it are
                    // replaced. An empty list makes the index throw and the method return false
                    // with the text fields already filled.
                    RSSelectUsersItemInfoViewModel tmpVM = vm.SelectUserVM.ObsItemSelected[0];
                    vm.SelectUserVM.ObsItemSelected.Clear();
                    vm.SelectUserVM.ObsItemSelected.Insert(0, tmpVM);

                    for (int i = 0; i < children.Count(); i++)
                    {
                        RSSelectUsersItemInfoViewModel item = new RSSelectUsersItemInfoViewModel();
                        item.ItemInfo.ItemID = RSShellFun.GetJTokenValue<string>(children[i], "targetId");
                        item.ItemInfo.ItemName = RSShellFun.GetJTokenValue<string>(children[i], "targetName");
                        string strUserType = RSShellFun.GetJTokenValue<string>(children[i], "userType");
                        // Reverse of PublishTask's user-level mapping, using userType only:
                        // USER_TEACHER becomes NodeType 2, USER_PARENT becomes PARENT,
                        // USER_STUDENT becomes STUDENT, and any other value leaves NodeType as the
                        // new item had it. targetType is not read, so on a later publish an item
                        // with NodeType STUDENT takes PublishTask's branch that sends USER_STUDENT
                        // with TARGET_USER.
                        if (strUserType == "USER_TEACHER")
                        {
                            item.ItemInfo.NodeType = "2";
                        }
                        else if (strUserType == "USER_PARENT")
                        {
                            item.ItemInfo.NodeType = "PARENT";
                        }
                        else if (strUserType == "USER_STUDENT")
                            item.ItemInfo.NodeType = "STUDENT";

                        // Loaded recipients are shown as already selected and not as buttons.
                        item.BChecked = true;
                        item.IsButton = false;

                        vm.SelectUserVM.ObsItemSelected.Add(item);
                    }
                }
                else
                {
                    OperateHttpErrorCode(Json, strErrorCode);
                    return false;
                }
            }
            catch
            {
                StrPostResult = string.Empty;
                return false;
            }
            return true;
        }

        //-- 获取指定任务Item阅读、未读、已完成用户列表内容
        public async Task<bool> HttpGetTaskTodoTabItemContentReadList(RSCloudDesktopTodoItemViewModel vm)
        {
            // Fills the item's read and done statistics and two user lists. Done users go to
            // ObsDoneUsers with DealWith true; not-done users go to ObsUnDoneUsers with DealWith
            // false. The read and unread passes then adjust DealWith only inside ObsUnDoneUsers,
            // so there a true value marks a user listed as read.
            string StrPostResult = string.Empty;

            try
            {
                //-- RestSharp请求
                var client = new RestClient(RSShellData.g_UrlTodoTaskReadList);
                var request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                //-- 消息头相关参数
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddParameter("taskId", vm.TodoTaskID);

                var response = await client.ExecuteAsync(request);
                StrPostResult = response.Content;

                //-- 解析Json
                JObject Json = new JObject();
                Json = JObject.Parse(StrPostResult);
                int iRetCode = (int)Json["code"];
                string strErrorCode = (Json["msg"]).ToString();
                if (iRetCode == 1)
                {
                    JToken token = Json.SelectToken("data");
                    if (token == null)
                        return true;

                    // Flags and counts are copied as the server sends them; they are not
                    // recomputed from the user lists below.
                    vm.isDone = Convert.ToBoolean(RSShellFun.GetJTokenValue<bool>(token, "isDone"));
                    vm.isNeedDone = Convert.ToBoolean(RSShellFun.GetJTokenValue<bool>(token, "isNeedDone"));
                    vm.isNeedRead = Convert.ToBoolean(RSShellFun.GetJTokenValue<bool>(token, "isNeedRead"));
                    vm.isRead = Convert.ToBoolean(RSShellFun.GetJTokenValue<bool>(token, "isRead"));
                    vm.readCount = Convert.ToInt32(RSShellFun.GetJTokenValue<int>(token, "readCount"));
                    vm.unReadCount = Convert.ToInt32(RSShellFun.GetJTokenValue<int>(token, "unReadCount"));
                    vm.doneCount = Convert.ToInt32(RSShellFun.GetJTokenValue<int>(token, "doneCount"));
                    vm.unDoneCount = Convert.ToInt32(RSShellFun.GetJTokenValue<int>(token, "unDoneCount"));

                    //-- 已办用户
                    JToken children = RSShellFun.GetJTokenValue<JToken>(token, "doneUsers");
                    // Each user list is cleared right before its own loop, so an exception in the
                    // done loop leaves ObsUnDoneUsers still holding its previous users.
                    vm.ObsDoneUsers.Clear();
                    for (int i = 0; i < children.Count(); i++)
                    {
                        RSIMViewModelBase item = new RSIMViewModelBase();
                        // userId is read as an int, and the read and unread passes below match
                        // users by comparing these ints.
                        item.IUserID = Convert.ToInt32(RSShellFun.GetJTokenValue<int>(children[i], "userId"));
                        item.StrUserName = RSShellFun.GetJTokenValue<string>(children[i], "userName");
                        item.ImgUserHeader = (RSShellFun.GetJTokenValue<string>(children[i], "userHead"));
                        item.DealWith = true;
                        vm.ObsDoneUsers.Add(item);
                    }
                    //-- 未办用户
                    children = RSShellFun.GetJTokenValue<JToken>(token, "unDoneUsers");
                    vm.ObsUnDoneUsers.Clear();
                    for (int i = 0; i < children.Count(); i++)
                    {
                        RSIMViewModelBase item = new RSIMViewModelBase();
                        item.IUserID = Convert.ToInt32(RSShellFun.GetJTokenValue<int>(children[i], "userId"));
                        item.StrUserName = RSShellFun.GetJTokenValue<string>(children[i], "userName");
                        item.ImgUserHeader = (RSShellFun.GetJTokenValue<string>(children[i], "userHead"));
                        item.DealWith = false;
                        vm.ObsUnDoneUsers.Add(item);
                    }

                    //-- 已读用户：未办列表中对应user设为true
                    children = RSShellFun.GetJTokenValue<JToken>(token, "readUsers");
                    // Each readUsers entry sets DealWith true on the first ObsUnDoneUsers item
                    // with the same userId. Only the id is compared; the name, head and flag built
                    // on tmpItem are not copied, and ids absent from ObsUnDoneUsers change
                    // nothing.
                    for (int i = 0; i < children.Count(); i++)
                    {
                        RSIMViewModelBase tmpItem = new RSIMViewModelBase();
                        tmpItem.IUserID = Convert.ToInt32(RSShellFun.GetJTokenValue<int>(children[i], "userId"));
                        tmpItem.StrUserName = RSShellFun.GetJTokenValue<string>(children[i], "userName");
                        tmpItem.ImgUserHeader = (RSShellFun.GetJTokenValue<string>(children[i], "userHead"));
                        tmpItem.DealWith = true;

                        foreach (RSIMViewModelBase item in vm.ObsUnDoneUsers)
                        {
                            if (item.IUserID == tmpItem.IUserID)
                            {
                                item.DealWith = true;
                                break;
                            }
                        }
                    }
                    //-- 未读用户：未办列表中对应user设为false
                    JToken tokenUnread = RSShellFun.GetJTokenValue<JToken>(token, "unReadUsers");
                    // The unread pass runs after the read pass, so an id in both lists ends false.
                    // Example: ObsUnDoneUsers holds ids 5 and 7, readUsers has 7 and unReadUsers
                    // has 5; afterwards 7 is true and 5 is false.
                    for (int i = 0; i < tokenUnread.Count(); i++)
                    {
                        RSIMViewModelBase unreadUser = new RSIMViewModelBase();
                        unreadUser.IUserID = Convert.ToInt32(RSShellFun.GetJTokenValue<int>(tokenUnread[i], "userId"));
                        unreadUser.StrUserName = RSShellFun.GetJTokenValue<string>(tokenUnread[i], "userName");
                        unreadUser.ImgUserHeader = (RSShellFun.GetJTokenValue<string>(tokenUnread[i], "userHead"));

                        foreach (RSIMViewModelBase item in vm.ObsUnDoneUsers)
                        {
                            if (item.IUserID == unreadUser.IUserID)
                            {
                                item.DealWith = false;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    OperateHttpErrorCode(Json, strErrorCode);
                    return false;
                }
            }
            catch
            {
                StrPostResult = string.Empty;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sends a new or edited task as a JSON body. uuid becomes the task id, endtime goes as
        /// endTimeStr text and remind as remindType; title, content and the receive-confirmation
        /// flag come from the form. Returns true only for code 1, and every other outcome,
        /// exceptions included, reaches the final return false. Instead of the inherited error
        /// handler it reacts to msgcode itself.
        /// </summary>
        public async Task<bool> PublishTask(RSTodoTaskPublishViewModel vm, string uuid, string endtime, int remind)
        {
            string StrPostResult = string.Empty;

            try
            {
                //-- RestSharp请求
                var client = new RestClient(RSShellData.g_UrlTodoTaskAdd);
                var request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                //-- 消息头相关参数
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                // This request sends JSON, so its Content-Type differs from the form-encoded
                // header of the other calls.
                request.AddHeader("Content-Type", "application/json");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                JObject joBodyValue = new JObject();
                JArray jaDispatchCategory = new JArray();
                //-- 组织参数
                for (int i = 0; i < vm.SelectUserVM.ObsItemSelected.Count; i++)
                {
                    // Only selected entries with a non-null ItemID become dispatch targets;
                    // entries without one are skipped entirely.
                    if (vm.SelectUserVM.ObsItemSelected[i].ItemInfo.ItemID != null)
                    {
                        JObject joDispatchCategoryItem = new JObject();

                        // NodeType and UserType pick the pair: ADMIN_CLASS or GRADE nodes combine
                        // with the STUDENT or PARENT user type to give TARGET_CLASS or
                        // TARGET_GRADE, NodeType 1 gives a teacher department, and NodeType 2,
                        // PARENT and STUDENT give single users. Example: NodeType GRADE with
                        // UserType PARENT sends USER_PARENT and TARGET_GRADE. An entry matching no
                        // branch still goes out, carrying only targetId and targetName.
                        if (vm.SelectUserVM.ObsItemSelected[i].ItemInfo.NodeType == "ADMIN_CLASS" && vm.SelectUserVM.ObsItemSelected[i].ItemInfo.UserType == "STUDENT")
                        {
                            joDispatchCategoryItem["userType"] = "USER_STUDENT";
                            joDispatchCategoryItem["targetType"] = "TARGET_CLASS";
                        }
                        else if (vm.SelectUserVM.ObsItemSelected[i].ItemInfo.NodeType == "ADMIN_CLASS" && vm.SelectUserVM.ObsItemSelected[i].ItemInfo.UserType == "PARENT")
                        {
                            joDispatchCategoryItem["userType"] = "USER_PARENT";
                            joDispatchCategoryItem["targetType"] = "TARGET_CLASS";
                        }
                        else if (vm.SelectUserVM.ObsItemSelected[i].ItemInfo.NodeType == "GRADE" && vm.SelectUserVM.ObsItemSelected[i].ItemInfo.UserType == "STUDENT")
                        {
                            joDispatchCategoryItem["userType"] = "USER_STUDENT";
                            joDispatchCategoryItem["targetType"] = "TARGET_GRADE";
                        }
                        else if (vm.SelectUserVM.ObsItemSelected[i].ItemInfo.NodeType == "GRADE" && vm.SelectUserVM.ObsItemSelected[i].ItemInfo.UserType == "PARENT")
                        {
                            joDispatchCategoryItem["userType"] = "USER_PARENT";
                            joDispatchCategoryItem["targetType"] = "TARGET_GRADE";
                        }
                        else if (vm.SelectUserVM.ObsItemSelected[i].ItemInfo.NodeType == "1")
                        {
                            joDispatchCategoryItem["userType"] = "USER_TEACHER";
                            joDispatchCategoryItem["targetType"] = "TARGET_DEPT";
                        }
                        else if (vm.SelectUserVM.ObsItemSelected[i].ItemInfo.NodeType == "2")
                        {
                            joDispatchCategoryItem["userType"] = "USER_TEACHER";
                            joDispatchCategoryItem["targetType"] = "TARGET_USER";
                        }
                        else if (vm.SelectUserVM.ObsItemSelected[i].ItemInfo.NodeType == "PARENT")
                        {
                            joDispatchCategoryItem["userType"] = "USER_PARENT";
                            joDispatchCategoryItem["targetType"] = "TARGET_USER";
                        }
                        else if (vm.SelectUserVM.ObsItemSelected[i].ItemInfo.NodeType == "STUDENT")
                        {
                            joDispatchCategoryItem["userType"] = "USER_STUDENT";
                            joDispatchCategoryItem["targetType"] = "TARGET_USER";
                        }
                        joDispatchCategoryItem["targetId"] = vm.SelectUserVM.ObsItemSelected[i].ItemInfo.ItemID;
                        joDispatchCategoryItem["targetName"] = vm.SelectUserVM.ObsItemSelected[i].ItemInfo.ItemName;

                        jaDispatchCategory.Add(joDispatchCategoryItem);
                    }
                }
                int iRemind = remind;

                joBodyValue["id"] = uuid;
                joBodyValue["title"] = vm.TaskTitle;
                joBodyValue["content"] = vm.TaskContent;
                joBodyValue["remindType"] = iRemind;
                // isSelfDone is always sent as false.
                joBodyValue["isSelfDone"] = false;
                joBodyValue["isNeedReceive"] = vm.BChecked;
                joBodyValue["endTimeStr"] = endtime;
                joBodyValue["dispatchCategoryDTOS"] = jaDispatchCategory;

                // The body is the serialized JObject text; dispatchCategoryDTOS is an empty array
                // when no selected entry had an ItemID.
                request.AddJsonBody(joBodyValue.ToString());
                // Because of ConfigureAwait(false), the parsing and the application event calls
                // below may run on a pool thread.
                var response = await client.ExecuteAsync(request).ConfigureAwait(false);
                StrPostResult = response.Content;

                //-- 解析Json
                JObject Json = new JObject();
                Json = JObject.Parse(StrPostResult);
                int iRetCode = (int)Json["code"];
                string strErrorCode = (Json["msg"]).ToString();
                // Stored before the code check, so the caller can show the server's msg after
                // either result.
                m_strRet = strErrorCode;
                if (iRetCode == 1)
                {
                    return true;
                }
                else
                {
                    // msgcode is matched by substring: a force-upgrade code triggers the update
                    // check, an invalid or empty access token raises the token error event with
                    // msg, and any other code or a reply without msgcode only yields false.
                    if (Json.ContainsKey("msgcode"))
                    {
                        if (((Json["msgcode"]).ToString()).Contains("app_force_upgrade"))
                        {
                            App app = Application.Current as App;
                            app.AppController.OperateEvent(RSShellData.AppOperateEvent.AppCheckUpdataEvent, null);
                        }
                        else if ((((Json["msgcode"]).ToString()).Contains("auth_access_token_invalid")) ||
                                (((Json["msgcode"]).ToString()).Contains("auth_access_token_empty")))
                        {
                            App app = Application.Current as App;
                            app.AppController.OperateEvent(RSShellData.AppOperateEvent.AppAccessTokenError, strErrorCode);
                        }
                    }
                }
            }
            catch
            {
                // Exceptions from the request, the parsing or the event calls end here, and the
                // method then falls through to false like any non-success reply.
                StrPostResult = string.Empty;
            }
            return false;
        }

        /// <summary>
        /// Splits a tab's loaded items by how far each item's start date lies from today: within
        /// seven days either way counts toward LessSevenDaysCount, everything else toward
        /// MoreSevenDaysCount, so the two always add up to the item count. An empty list sets both
        /// to zero.
        /// </summary>
        private void GetSevenDaysCount(RSTodoTaskListViewModel vm)
        {
            int lessDayCount = 0;
            int moreDayCount = 0;
            foreach (RSCloudDesktopTodoItemViewModel item in vm.ObsTaskContent)
            {
                DateTime endTime = RSShellFun.TimeStampToDateTime(item.TodoTaskStartTimeUnixTime, false);
                // Both sides are cut to midnight with Date, so the difference counts calendar days
                // and the time of day cannot move an item across the boundary.
                TimeSpan ts = endTime.Date - DateTime.Now.Date;
                // Inclusive on both ends. Example: a start date eight days before today gives Days
                // -8 and counts as more; seven days before gives -7 and counts as less; seven days
                // ahead gives 7 and also counts as less.
                if (ts.Days <= 7 && ts.Days >= -7)
                {
                    ++lessDayCount;
                }
                else
                {
                    ++moreDayCount;
                }
            }
            vm.MoreSevenDaysCount = moreDayCount;
            vm.LessSevenDaysCount = lessDayCount;
        }
    }
}
