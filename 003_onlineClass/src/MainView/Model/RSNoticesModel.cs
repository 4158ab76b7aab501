/*
 * Wraps the server's notice endpoints: counting notices, marking all read, checking publish
 * permission, listing a page, publishing and deleting. Each method builds a fresh RestSharp POST
 * to a URL held in RSShellData, adds the same app key, login way, access token and client version
 * headers, sets a 10000 ms timeout and parses the reply as JSON. A code of 1 means success.
 * Otherwise a msgcode containing app_force_upgrade raises the update-check event, and one
 * reporting an invalid or empty access token raises the token-error event with the server msg.
 * Exceptions are caught and discarded, so failures show only as unchanged view models or a false
 * result.
 */
using System;
using System.Windows;

using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json.Linq;

using onlineClass.MainView.ViewModel;
using RestSharp;
using RestSharp.Serialization.Json;
using onlineClass.CommonUserControl;
using System.Windows.Shapes;
using Path = System.IO.Path;
using Application = System.Windows.Application;
using System.Threading.Tasks;

namespace onlineClass.MainView.Model
{
    /// <summary>
    /// Holds no state: each call creates its own client and request, so overlapping calls on one
    /// instance do not share anything here.
    /// </summary>
    public class RSNoticesModel
    {
        /// <summary>
        /// 获取通知的数量
        /// </summary>
        /// <param name="vm"></param>
        public async void GetNoticeCount(RSNoticesViewModel vm)
        {
            string vstrMethodName = string.Empty;

            try
            {
                // The count endpoint takes no parameters beyond the common headers.
                string _url = RSShellData.g_UrlNoticesCount;


                var client = new RestClient(_url);
                var request = new RestRequest(Method.POST);

                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);


                // Control returns to the caller at this await. Because the method is async void,
                // the caller cannot await it or learn whether it failed, and the view model
                // changes only after the reply arrives.
                IRestResponse response = await client.ExecuteAsync(request);
                var responseContent = response.Content;

                JObject json = new JObject();
                // An empty or non-JSON body, as after a timeout, makes Parse throw, so the method
                // falls to the catch.
                json = JObject.Parse(responseContent);

                // A missing code field also throws. msg is read next, so a reply lacking msg
                // throws even when code is 1.
                int code = (int)json["code"];

                string msg = json["msg"].ToString();

                if (code == 1)
                {
                    // Both counts are stored as text, copied from data.total and data.unRead.
                    vm.NoticesTotal = json["data"]["total"].ToString();
                    vm.UnReadNotices = json["data"]["unRead"].ToString();
                }
                else if (json.ContainsKey("msgcode"))
                {
                    // msgcode is matched by substring, so any value containing app_force_upgrade
                    // triggers the update check. A failing reply with some other msgcode, or with
                    // none, changes nothing.
                    if (json["msgcode"].ToString().Contains("app_force_upgrade"))
                    {
                        (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.AppCheckUpdataEvent, null);
                    }
                    else if (json["msgcode"].ToString().Contains("auth_access_token_invalid") || json["msgcode"].ToString().Contains("auth_access_token_empty"))
                    {
                        (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.AppAccessTokenError, msg);
                    }
                }
            }
            catch (Exception)
            {
                // Every failure ends here and is discarded; NoticesTotal and UnReadNotices keep
                // their old values.
                string temp = string.Empty;
            }
        }


        /// <summary>
        /// 设置通知全部已读
        /// </summary>
        /// <param name="vm"></param>
        public async void SetNoticesAllRead(RSNoticesViewModel vm)
        {
            string vstrMethodName = string.Empty;
            try
            {
                string _url = RSShellData.g_UrlNoticeSetAllReaded;


                var client = new RestClient(_url);
                var request = new RestRequest(Method.POST);


                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);

                // This request also carries no parameters beyond the headers.
                IRestResponse response = await client.ExecuteAsync(request);
                var responseContent = response.Content;

                JObject json = new JObject();
                json = JObject.Parse(responseContent);

                int code = (int)json["code"];

                string msg = json["msg"].ToString();


                if (code == 1)
                {
                    // After a successful reply the counts are refreshed through GetNoticeCount.
                    // That call is not awaited, so this method finishes before the new counts
                    // arrive.
                    GetNoticeCount(vm);
                }
                else if (json.ContainsKey("msgcode"))
                {
                    if (json["msgcode"].ToString().Contains("app_force_upgrade"))
                    {
                        (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.AppCheckUpdataEvent, null);
                    }
                    else if (json["msgcode"].ToString().Contains("auth_access_token_invalid") || json["msgcode"].ToString().Contains("auth_access_token_empty"))
                    {
                        (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.AppAccessTokenError, msg);
                    }
                }
            }
            catch (Exception)
            {
                string tem = string.Empty;
            }
        }

        /// <summary>
        /// 获取是否可以发布通知
        /// </summary>
        /// <param name="vm"></param>
        public async void CanNoticePublish(RSNoticesViewModel vm)
        {
            string vstrMethodName = string.Empty;

            try
            {
                string _url = RSShellData.g_UrlNoticeCanPublish;


                var client = new RestClient(_url);
                var request = new RestRequest(Method.POST);

                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);


                IRestResponse response = await client.ExecuteAsync(request);
                var responseContent = response.Content;

                JObject json = new JObject();
                json = JObject.Parse(responseContent);

                int code = (int)json["code"];

                string msg = json["msg"].ToString();

                if (code == 1)
                {
                    // data is read as a bool through the RSShellFun helper. When the call fails,
                    // CanNoticePublish keeps its previous value.
                    vm.CanNoticePublish = RSShellFun.GetJTokenValue<bool>(json, "data");                
                }
                else if (json.ContainsKey("msgcode"))
                {
                    if (json["msgcode"].ToString().Contains("app_force_upgrade"))
                    {
                        (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.AppCheckUpdataEvent, null);
                    }
                    else if (json["msgcode"].ToString().Contains("auth_access_token_invalid") || json["msgcode"].ToString().Contains("auth_access_token_empty"))
                    {
                        (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.AppAccessTokenError, msg);
                    }
                }
            }
            catch (Exception)
            {
                string temp = string.Empty;
            }
        }

        /// <summary>
        /// 获取通知的列表
        /// </summary>
        /// <param name="ob"></param>
        /// <param name="page"></param>
        /// <param name="row"></param>
        public async void GetListNotices(ObservableCollection<RSCloudDesktopNoticeItemViewModel> ob, int page = 1, int row = 10, int all = -1, PaginationControl ctrl = null,string title = null)
        {
            string vstrMethodName = string.Empty;

            try
            {
                string _url = RSShellData.g_UrlNoticePage;

                // When g_UserType is 99, the manager listing URL replaces g_UrlNoticePage; every
                // other user type uses the default.
                if (RSShellData.g_UserType == 99 )
                { 
                    _url = RSShellData.g_UrlNoticePageManager;               
                }

                var client = new RestClient(_url);
                var request = new RestRequest(Method.POST);

                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);

                // page and rows are sent as form fields, with defaults of page 1 and 10 rows.
                request.AddParameter("page", page);//页码
                request.AddParameter("rows", row);//行目
                // all selects the read filter. Any negative value, including the default -1, sends
                // no isRead field; 1 sends true; 0 or any other positive value sends false. For
                // example, all=0 requests notices with isRead false.
                if(all>-1)
                    request.AddParameter("isRead", all==1 ? true : false);
                // A null title omits the filter, while an empty string is still sent.
                if (title != null)
                    request.AddParameter("title", title);

                IRestResponse response = await client.ExecuteAsync(request);
                var responseContent = response.Content;

                JObject json = new JObject();
                json = JObject.Parse(responseContent);

                int code = (int)json["code"];

                string msg = json["msg"].ToString();


                if (code == 1)
                {
                    //页码数
                    if (code == 1)
                    {
                        if (ctrl != null)
                        {
                            // The page count rounds up at ten per page: a total of 25 gives
                            // (25+9)/10 = 3, 20 gives 2, and 0 gives 0. Both values are set only
                            // when a pagination control is passed in.
                            ctrl.PageCount = (json.SelectToken("data." + "total").Value<int>() + 9) / 10;
                            ctrl.RecordCount = json.SelectToken("data." + "total").Value<int>();
                        }

                        // The collection is cleared only after a successful reply, so a failed
                        // call keeps the previous page. Clearing and each Add on the
                        // ObservableCollection raise their own change notifications.
                        ob.Clear();

                        // When data.rows is missing, the list stays empty after the clear.
                        var obdata = (JToken)json.SelectToken("data." + "rows");

                        if (obdata != null)
                        {
                            for (int i = 0; i < obdata.Count(); i++)
                            {
                                RSCloudDesktopNoticeItemViewModel oitem = new RSCloudDesktopNoticeItemViewModel();

                                // id, title, publishTimeStr and content are read directly, so one
                                // missing in a row throws and stops the loop; the items already
                                // added stay in ob.
                                oitem.NoticeID = obdata[i].SelectToken("id").Value<string>();
                                oitem.NoticeTitle = obdata[i].SelectToken("title").Value<string>();
                                oitem.NoticePublicOrg = RSShellFun.GetJTokenValue<string>(obdata[i], "publishOrg");
                                oitem.NoticePublicTime = obdata[i].SelectToken("publishTimeStr").Value<string>();
                                oitem.NoticeContent = obdata[i].SelectToken("content").Value<string>();
                                oitem.NoticeReaded = RSShellFun.GetJTokenValue<bool>(obdata[i], "isRead");

                                ob.Add(oitem);
                            }
                        }
                    }
                }
                else if (json.ContainsKey("msgcode"))
                {
                    if (json["msgcode"].ToString().Contains("app_force_upgrade"))
                    {
                        (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.AppCheckUpdataEvent, null);
                    }
                    else if (json["msgcode"].ToString().Contains("auth_access_token_invalid") || json["msgcode"].ToString().Contains("auth_access_token_empty"))
                    {
                        (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.AppAccessTokenError, msg);
                    }
                }
            }
            catch (Exception)
            {
                // On any failure, ob and the pagination control keep whatever they held at that
                // point.
                string temp = string.Empty;
            }
        }

        /// <summary>
        /// 发布通知
        /// </summary>
        /// <param name="vm"></param>
        /// <param name="uuid"></param>
        /// <param name="SelectAll"></param>
        public async Task<bool>  PublishNotice(RSNoticePublishViewModel vm, string uuid, bool[] SelectAll)
        {
            string vstrMethodName = string.Empty;

            try
            {
                string _url = RSShellData.g_UrlNoticePublish;

                var client = new RestClient(_url);
                var request = new RestRequest(Method.POST);

                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                // Only this request sends a JSON body instead of form fields.
                request.AddHeader("Content-Type", "application/json");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);

                JObject json = new JObject();

                //Examine if we select all user。

                    JArray ja = new JArray();

                    // SelectAll must hold at least three entries. Index 0, 1 and 2 each add an
                    // all-teachers, all-students or all-parents target with an empty targetId and
                    // type TARGET_ALL. A shorter array throws before any request is sent, and the
                    // method returns false.
                    if (SelectAll[0])
                    {
                        JObject jo = new JObject();
                        jo["userType"] = "USER_TEACHER";
                        jo["targetId"] = "";
                        jo["targetName"] = "全体老师";
                        jo["targetType"] = "TARGET_ALL";
                        ja.Add(jo);
                    }

                    if(SelectAll[1])
                    {
                        JObject jo = new JObject();
                        jo["userType"] = "USER_STUDENT";
                        jo["targetId"] = "";
                        jo["targetName"] = "全体学生";
                        jo["targetType"] = "TARGET_ALL";
                        ja.Add(jo);
                    }

                    if(SelectAll[2])
                    {
                        JObject jo = new JObject();
                        jo["userType"] = "USER_PARENT";
                        jo["targetId"] = "";
                        jo["targetName"] = "全体家长";
                        jo["targetType"] = "TARGET_ALL";
                        ja.Add(jo);
                    }

                    // Each selected item with a non-null ItemID becomes one more target; items
                    // whose ItemID is null are skipped.
                    for (int i = 0; i < vm.SelectUserVM.ObsItemSelected.Count; i++)
                    {
                        if (vm.SelectUserVM.ObsItemSelected[i].ItemInfo.ItemID != null)
                        {
                            JObject jo = new JObject();
                            // userType and targetType come from NodeType and UserType. ADMIN_CLASS
                            // maps to TARGET_CLASS and GRADE to TARGET_GRADE, for STUDENT or
                            // PARENT. NodeType 1 gives a teacher TARGET_DEPT, 2 a teacher
                            // TARGET_USER, and PARENT or STUDENT a single user of that kind. Any
                            // other combination, such as GRADE with another UserType, leaves both
                            // fields unset, so that target carries only its id and name.
                            if (vm.SelectUserVM.ObsItemSelected[i].ItemInfo.NodeType == "ADMIN_CLASS" && vm.SelectUserVM.ObsItemSelected[i].ItemInfo.UserType == "STUDENT")
                            {
                                jo["userType"] = "USER_STUDENT";
                                jo["targetType"] = "TARGET_CLASS";
                            }
                            else if (vm.SelectUserVM.ObsItemSelected[i].ItemInfo.NodeType == "ADMIN_CLASS" && vm.SelectUserVM.ObsItemSelected[i].ItemInfo.UserType == "PARENT")
                            {
                                jo["userType"] = "USER_PARENT";
                                jo["targetType"] = "TARGET_CLASS";
                            }
                            else if (vm.SelectUserVM.ObsItemSelected[i].ItemInfo.NodeType == "GRADE" && vm.SelectUserVM.ObsItemSelected[i].ItemInfo.UserType == "STUDENT")
                            {
                                jo["userType"] = "USER_STUDENT";
                                jo["targetType"] = "TARGET_GRADE";
                            }
                            else if (vm.SelectUserVM.ObsItemSelected[i].ItemInfo.NodeType == "GRADE" && vm.SelectUserVM.ObsItemSelected[i].ItemInfo.UserType == "PARENT")
                            {
                                jo["userType"] = "USER_PARENT";
                                jo["targetType"] = "TARGET_GRADE";
                            }
                            else if (vm.SelectUserVM.ObsItemSelected[i].ItemInfo.NodeType == "1")
                            {
                                jo["userType"] = "USER_TEACHER";
                                jo["targetType"] = "TARGET_DEPT";
                            }
                            else if (vm.SelectUserVM.ObsItemSelected[i].ItemInfo.NodeType == "2")
                            {
                                jo["userType"] = "USER_TEACHER";
                                jo["targetType"] = "TARGET_USER";
                            }
                            else if (vm.SelectUserVM.ObsItemSelected[i].ItemInfo.NodeType == "PARENT")
                            {
                                jo["userType"] = "USER_PARENT";
                                jo["targetType"] = "TARGET_USER";
                            }
                            else if (vm.SelectUserVM.ObsItemSelected[i].ItemInfo.NodeType == "STUDENT")
                            {
                                jo["userType"] = "USER_STUDENT";
                                jo["targetType"] = "TARGET_USER";
                            }

                            // targetId and targetName are set for every kept item, whichever
                            // branch above matched.
                            jo["targetId"] = vm.SelectUserVM.ObsItemSelected[i].ItemInfo.ItemID;
                            jo["targetName"] = vm.SelectUserVM.ObsItemSelected[i].ItemInfo.ItemName;
                            ja.Add(jo);
                        }
                    }

                // The caller supplies uuid as the notice id; it is passed through unchanged.
                json["id"] = uuid;
                json["title"] = vm.NoticeTitle;
                json["content"] = vm.NoticeContent;
                json["publishOrg"] = vm.NoticeOrg;
                json["dispatchCategories"] = ja;


                request.AddJsonBody(json.ToString());

                IRestResponse response = await client.ExecuteAsync(request);
                var responseContent = response.Content;

                JObject jsoncallback = new JObject();
                jsoncallback = JObject.Parse(responseContent);

                int code = (int)jsoncallback["code"];

                string msg = jsoncallback["msg"].ToString();

                // true only for code 1. Any other code, an unparseable reply or any exception
                // leads to the final return false.
                if (code == 1)
                {
                    return true;
                }
                else if (jsoncallback.ContainsKey("msgcode"))
                {
                    if (jsoncallback["msgcode"].ToString().Contains("app_force_upgrade"))
                    {
                        (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.AppCheckUpdataEvent, null);
                    }
                    else if (jsoncallback["msgcode"].ToString().Contains("auth_access_token_invalid") || jsoncallback["msgcode"].ToString().Contains("auth_access_token_empty"))
                    {
                        (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.AppAccessTokenError, msg);
                    }
                }
            }
            catch (Exception)
            {
                // Failures both before the request, such as a short SelectAll, and after it end
                // here and return false.
                string temp = string.Empty;
            }

            return false;
        } 
        

        /// <summary>
        /// 删除通知
        /// </summary>
        /// <param name="id"></param>
        public async Task<bool>  NoticeDelete(string id)
        {
            string vstrMethodName = string.Empty;

            try
            {

                string _url = RSShellData.g_UrlNoticeDelete;

                var client = new RestClient(_url);
                var request = new RestRequest(Method.POST);

                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);

                // The notice id is sent as a form field. The result is true only when the server
                // answers code 1, and false for any other code or an exception.
                request.AddParameter("id", id);

                IRestResponse response = await client.ExecuteAsync(request);
                var responseContent = response.Content;


                JObject json = new JObject();
                json = JObject.Parse(responseContent);

                int code = (int)json["code"];

                string msg = json["msg"].ToString();

                if (code == 1)
                {
                    return true;
                }
                else if (json.ContainsKey("msgcode"))
                {
                    if (json["msgcode"].ToString().Contains("app_force_upgrade"))
                    {
                        (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.AppCheckUpdataEvent, null);
                    }
                    else if (json["msgcode"].ToString().Contains("auth_access_token_invalid") || json["msgcode"].ToString().Contains("auth_access_token_empty"))
                    {
                        (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.AppAccessTokenError, msg);
                    }
                }
            }
            catch (Exception)
            {
                string temp = string.Empty;
            }

            return false;
        }
    }
}
