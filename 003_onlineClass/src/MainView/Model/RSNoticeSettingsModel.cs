/*
 * Reads, saves and removes the server's list of notice administrators. Each call sends one
 * blocking RestSharp POST that carries the app key, login way, access token and client version
 * from RSShellData, with a 10 second timeout. GetNoticeAdminList turns the reply's data array into
 * checked RSSelectUsersItemInfoViewModel entries in a view model. SetNoticeAdminList and
 * DelNoticeAdminList go the other way, turning selected entries into JSON arrays keyed by
 * targetType and targetId. All three read the reply the same way: code 1 means success, and on any
 * other code a msgcode naming a forced upgrade or a bad or empty token becomes an App controller
 * event.
 */
using onlineClass.SelectUserWin.ViewModel;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace onlineClass.MainView.Model
{
    /// <summary>
    /// Holds no fields, so the three calls share no state and may be made in any order; each builds
    /// its own client and request.
    /// </summary>
    public class RSNoticeSettingsModel
    {

        /// <summary>
        /// Loads the current administrators into vm.ObsItemSelected and replaces its contents only
        /// when the server answers code 1. On any other code the collection keeps what it held
        /// before.
        /// </summary>
        public void GetNoticeAdminList(RSSelectUserButtonViewModel vm)
        {
            string strRet = string.Empty;
            string strUrl = RSShellData.g_UrlNoticeGetAdminList;
            try
            {
                RestClient restClient = new RestClient(strUrl);
                RestRequest restRequest = new RestRequest(Method.POST);

                // RestRequest.Timeout is in milliseconds, so 1000 * 10 gives 10 seconds.
                restRequest.Timeout = 1000 * 10;
                restRequest.AddHeader("AppKey", RSShellData.g_AppKey);
                restRequest.AddHeader("LoginWay", RSShellData.g_LoginWay);
                restRequest.AddHeader("AccessToken", RSShellData.g_AccessToken);
                restRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                restRequest.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                // Execute blocks the calling thread until the reply or the timeout. Content that
                // is not a JSON object makes Parse below throw, and the catch then ends the call.
                strRet = restClient.Execute(restRequest).Content;
                JObject deskContent = new JObject();
                deskContent = JObject.Parse(strRet);
                // The explicit cast throws if the reply has no code field, which also ends the
                // call through the catch.
                int ret = (int)deskContent["code"];
                string strErrorInfo = deskContent["msg"].ToString();
                if (ret != 1)
                {
                    // msgcode is matched with Contains, so any code that includes one of these
                    // texts raises the event. Failure codes that match neither text give no
                    // feedback.
                    if (deskContent.ContainsKey("msgcode"))
                    {
                        if (deskContent["msgcode"].ToString().Contains("app_force_upgrade"))
                        {
                            (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.AppCheckUpdataEvent, null);
                        }
                        else if (deskContent["msgcode"].ToString().Contains("auth_access_token_invalid") || deskContent["msgcode"].ToString().Contains("auth_access_token_empty"))
                        {
                            (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.AppAccessTokenError, strErrorInfo);
                        }
                    }
                }
                else
                {
                    // Cleared only after a successful reply, so a failed request leaves the
                    // previously shown list in place.
                    vm.ObsItemSelected.Clear();
                    // If GetJTokenValue yields null for data, the list stays empty after the
                    // clear.
                    JToken jTokens = RSShellFun.GetJTokenValue<JToken>(deskContent, "data");
                    if (jTokens != null)
                    {
                        foreach (JToken jToken in jTokens)
                        {
                            RSSelectUsersItemInfoViewModel vmTmp = new RSSelectUsersItemInfoViewModel() ;
                            vmTmp.ItemInfo.ItemName = RSShellFun.GetJTokenValue<string>(jToken, "teacherName");
                            vmTmp.ItemInfo.NodeType = RSShellFun.GetJTokenValue<string>(jToken, "targetType");
                            vmTmp.ItemInfo.UserHead = RSShellFun.GetJTokenValue<string>(jToken, "targetPicUrl");
                            vmTmp.ItemInfo.OrgName = RSShellFun.GetJTokenValue<string>(jToken, "orgName");
                            vmTmp.ItemInfo.ItemID = RSShellFun.GetJTokenValue<string>(jToken, "targetId");
                            // Entries loaded from the server start out selected.
                            vmTmp.BChecked = true;
                            // Entries without teacherName show their orgName instead. For example,
                            // an item with no teacherName and orgName "Grade 3" is listed as
                            // "Grade 3".
                            if(vmTmp.ItemInfo.ItemName == null && vmTmp.ItemInfo.OrgName != null)
                            {
                                vmTmp.ItemInfo.ItemName = vmTmp.ItemInfo.OrgName;
                            }
                            vm.ObsItemSelected.Add(vmTmp);
                        }

                    }

                }
            }
            catch (Exception e)
            {
                e.ToString();
            }
        }

        /// <summary>
        /// Sends the whole given selection as the administrator list, in one form field named json.
        /// Nothing is returned, so callers learn of a failure code only through the upgrade and
        /// token events; an exception is shown in a MessageBox.
        /// </summary>
        public void SetNoticeAdminList(ObservableCollection<RSSelectUsersItemInfoViewModel> ObsItemSelected)
        {
            string strRet = string.Empty;
            string strUrl = RSShellData.g_UrlNoticeSetAdminList;
            try
            {
                RestClient restClient = new RestClient(strUrl);
                RestRequest restRequest = new RestRequest(Method.POST);


                restRequest.Timeout = 1000 * 10;
                restRequest.AddHeader("AppKey", RSShellData.g_AppKey);
                restRequest.AddHeader("LoginWay", RSShellData.g_LoginWay);
                restRequest.AddHeader("AccessToken", RSShellData.g_AccessToken);
                restRequest.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                restRequest.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                JArray userList = new JArray();
                for (int i = 0; i < ObsItemSelected.Count; i++)
                {
                    // Entries with a null NodeType are left out of the array entirely.
                    if (ObsItemSelected[i].ItemInfo.NodeType != null)
                    {
                        JObject data = new JObject();
  
                            // NodeType picks the targetType. For ADMIN_CLASS and GRADE it is
                            // combined with UserType: ADMIN_CLASS with STUDENT or PARENT gives
                            // TARGET_CLASS, and GRADE with either gives TARGET_GRADE. "1" maps to
                            // TARGET_DEPT, while "2", PARENT and STUDENT map to TARGET_USER.
                            if ("ADMIN_CLASS" == ObsItemSelected[i].ItemInfo.NodeType && "STUDENT" == ObsItemSelected[i].ItemInfo.UserType)
                            {
                                data["userType"] = "USER_STUDENT";
                                data["targetType"] = "TARGET_CLASS";
                            }
                            else if ("ADMIN_CLASS" == ObsItemSelected[i].ItemInfo.NodeType && "PARENT" == ObsItemSelected[i].ItemInfo.UserType)
                            {
                                data["userType"] = "USER_PARENT";
                                data["targetType"] = "TARGET_CLASS";
                            }
                            else if ("GRADE" == ObsItemSelected[i].ItemInfo.NodeType && "STUDENT" == ObsItemSelected[i].ItemInfo.UserType)
                            {
                                data["userType"] = "USER_STUDENT";
                                data["targetType"] = "TARGET_GRADE";
                            }
                            else if ("GRADE" == ObsItemSelected[i].ItemInfo.NodeType && "PARENT" == ObsItemSelected[i].ItemInfo.UserType)
                            {
                                data["userType"] = "USER_PARENT";
                                data["targetType"] = "TARGET_GRADE";
                            }
                            else if ("1" == ObsItemSelected[i].ItemInfo.NodeType)
                            {
                                data["userType"] = "USER_TEACHER";
                                data["targetType"] = "TARGET_DEPT";
                            }
                            else if ("2" == ObsItemSelected[i].ItemInfo.NodeType)
                            {
                                data["userType"] = "USER_TEACHER";
                                data["targetType"] = "TARGET_USER";
                            }
                            else if ("PARENT" == ObsItemSelected[i].ItemInfo.NodeType)
                            {
                                data["userType"] = "USER_PARENT";
                                data["targetType"] = "TARGET_USER";
                            }
                            else if ("STUDENT" == ObsItemSelected[i].ItemInfo.NodeType)
                            {
                                data["userType"] = "USER_STUDENT";
                                data["targetType"] = "TARGET_USER";
                            }
                            else
                            {
                                // Any other NodeType is sent unchanged as targetType. This
                                // includes ADMIN_CLASS or GRADE paired with a UserType other than
                                // STUDENT or PARENT.
                                data["targetType"] = ObsItemSelected[i].ItemInfo.NodeType;
                            }
                            data["targetId"] = ObsItemSelected[i].ItemInfo.ItemID;
                            data["targetName"] = ObsItemSelected[i].ItemInfo.ItemName;
                        data["userType"] = "USER_TEACHER";
                        // As in GetNoticeAdminList, a missing ItemName falls back to OrgName, here
                        // for the targetName sent to the server.
                        if (ObsItemSelected[i].ItemInfo.ItemName == null && ObsItemSelected[i].ItemInfo.OrgName != null)
                        {
                            data["targetName"] = ObsItemSelected[i].ItemInfo.OrgName;
                        }
                            userList.Add(data);

                    }
                }

                // The array goes out as text in a form field, matching the form-urlencoded
                // Content-Type header set above, not as a JSON body.
                restRequest.AddParameter("json", userList.ToString());

                strRet = restClient.Execute(restRequest).Content;
                JObject deskContent = new JObject();
                deskContent = JObject.Parse(strRet);
                int ret = (int)deskContent["code"];
                string strErrorInfo = deskContent["msg"].ToString();
                if (ret != 1)
                {
                    if (deskContent.ContainsKey("msgcode"))
                    {
                        if (deskContent["msgcode"].ToString().Contains("app_force_upgrade"))
                        {
                            (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.AppCheckUpdataEvent, null);
                        }
                        else if (deskContent["msgcode"].ToString().Contains("auth_access_token_invalid") || deskContent["msgcode"].ToString().Contains("auth_access_token_empty"))
                        {
                            (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.AppAccessTokenError, strErrorInfo);
                        }
                    }
                }

            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Asks the server to remove the given entries. Unlike SetNoticeAdminList, every entry is
        /// sent, including those with a null NodeType, and only targetType and targetId are
        /// included, as a JSON array in the request body.
        /// </summary>
        public void DelNoticeAdminList(ObservableCollection<RSSelectUsersItemInfoViewModel> ObsItemSelected)
        {
            string strRet = string.Empty;
            string strUrl = RSShellData.g_UrlNoticeDelAdminList;
            try
            {
                RestClient restClient = new RestClient(strUrl);
                RestRequest restRequest = new RestRequest(Method.POST);

                restRequest.Timeout = 1000 * 10;
                restRequest.AddHeader("content-type", "application/json");
                restRequest.AddHeader("AppKey", RSShellData.g_AppKey);
                restRequest.AddHeader("LoginWay", RSShellData.g_LoginWay);
                restRequest.AddHeader("AccessToken", RSShellData.g_AccessToken);
                restRequest.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                JArray userList = new JArray();
                
                for (int i = 0; i < ObsItemSelected.Count; i++)
                {
                    JObject data = new JObject();

                    // Uses the same targetType mapping as SetNoticeAdminList, so an entry is named
                    // the same way when saved and when removed. For example, NodeType "2" gives
                    // TARGET_USER in both.
                    if ("ADMIN_CLASS" == ObsItemSelected[i].ItemInfo.NodeType && "STUDENT" == ObsItemSelected[i].ItemInfo.UserType)
                    {
                        data["targetType"] = "TARGET_CLASS";
                    }
                    else if ("ADMIN_CLASS" == ObsItemSelected[i].ItemInfo.NodeType && "PARENT" == ObsItemSelected[i].ItemInfo.UserType)
                    {
                        data["targetType"] = "TARGET_CLASS";
                    }
                    else if ("GRADE" == ObsItemSelected[i].ItemInfo.NodeType && "STUDENT" == ObsItemSelected[i].ItemInfo.UserType)
                    {
                        data["targetType"] = "TARGET_GRADE";
                    }
                    else if ("GRADE" == ObsItemSelected[i].ItemInfo.NodeType && "PARENT" == ObsItemSelected[i].ItemInfo.UserType)
                    {
                        data["targetType"] = "TARGET_GRADE";
                    }
                    else if ("1" == ObsItemSelected[i].ItemInfo.NodeType)
                    {
                        data["targetType"] = "TARGET_DEPT";
                    }
                    else if ("2" == ObsItemSelected[i].ItemInfo.NodeType)
                    {
                        data["targetType"] = "TARGET_USER";
                    }
                    else if("PARENT" == ObsItemSelected[i].ItemInfo.NodeType)
                    {
                        data["targetType"] = "TARGET_USER";
                    }
                    else if ("STUDENT" == ObsItemSelected[i].ItemInfo.NodeType)
                    {
                        data["targetType"] = "TARGET_USER";
                    }
                    else
                    {
                        // A null NodeType reaches this branch and is written as a JSON null
                        // targetType.
                        data["targetType"] = ObsItemSelected[i].ItemInfo.NodeType;
                    }
                    data["targetId"] = ObsItemSelected[i].ItemInfo.ItemID;

                    userList.Add(data);
                }
                string contentType = "application/json";
                
                // With ParameterType.RequestBody, RestSharp takes the parameter name as the body's
                // content type, so the array is sent as an application/json body.
                restRequest.AddParameter(contentType, userList, ParameterType.RequestBody);
                strRet = restClient.Execute(restRequest).Content;
                JObject deskContent = new JObject();
                deskContent = JObject.Parse(strRet);
                int ret = (int)deskContent["code"];
                string strErrorInfo = deskContent["msg"].ToString();
                if (ret != 1)
                {
                    if (deskContent.ContainsKey("msgcode"))
                    {
                        if (deskContent["msgcode"].ToString().Contains("app_force_upgrade"))
                        {
                            (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.AppCheckUpdataEvent, null);
                        }
                        else if (deskContent["msgcode"].ToString().Contains("auth_access_token_invalid") || deskContent["msgcode"].ToString().Contains("auth_access_token_empty"))
                        {
                            (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.AppAccessTokenError, strErrorInfo);
                        }
                    }
                }

            }
            catch (Exception e)
            {
                // Exceptions here, including a non-JSON reply, are shown to the user as a
                // MessageBox with the exception message.
                MessageBox.Show(e.Message);
            }
        }

    }
}
