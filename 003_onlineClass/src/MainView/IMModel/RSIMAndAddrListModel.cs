/*
 * Wraps the IM and address-book HTTP endpoints behind one shared instance. Each method builds a
 * RestSharp POST to a URL from RSShellData and adds the same AppKey, LoginWay, AccessToken and
 * AppClientVersion headers. It then sends form fields or a JSON body and parses the reply as a
 * JObject whose integer "code" is 1 on success. Results are mapped into caller-supplied view
 * models or into this instance's list fields, which callers read after the awaited call returns.
 * Most failure codes reach the inherited OperateHttpErrorCode, and any exception becomes a false
 * or null result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using RestSharp;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System.Windows;

using onlineClass.SelectUserWin.ViewModel;

using onlineClass.MainView.IMPage.ViewModel;
using onlineClass.MainView.AddressListPage.ViewModel;
using onlineClass.MainView.ViewModel;

namespace onlineClass.MainView.IMModel
{
    /// <summary>
    /// Derives from RSCommonHttpDataAnalysis for OperateHttpErrorCode, which the error-reporting
    /// methods call with the parsed reply and its "msg" text. No request state is kept between
    /// calls: each method creates its own RestClient and RestRequest, so headers, timeouts and
    /// parameters never carry over from one call to the next.
    /// </summary>
    public class RSIMAndAddrListModel:RSCommonHttpDataAnalysis
    {
        /// <summary>
        /// Created on first use by GetInstance and never reset in this class, so the session and
        /// message lists below outlive any single caller and hold whatever the last load left in
        /// them.
        /// </summary>
        static RSIMAndAddrListModel staticInstance;
        /// <summary>
        /// Returns the one shared instance, creating it on the first call. Code that awaits a load
        /// method and then reads m_ListSession, m_ListMessage, m_ListOfflineMessage or
        /// m_LsitReadedList must use this same instance to see what the load produced.
        /// </summary>
        public static RSIMAndAddrListModel GetInstance()
        {
            if (staticInstance == null)
            {
                staticInstance = new RSIMAndAddrListModel();
            }
            return staticInstance;
        }
        /// <summary>
        /// Filled by AddrListGetSessionList, which clears it before sending, so after a failed load
        /// it is empty rather than stale. The three lists after it have their own fillers:
        /// m_LsitReadedList by the list overload of QueryMessageRead (cleared only on success),
        /// m_ListMessage by GetSyncMessageList and m_ListOfflineMessage by GetOffLineMessageList
        /// (both cleared before sending).
        /// </summary>
        public List<RSChatSessionItemViewModel> m_ListSession = new List<RSChatSessionItemViewModel>();
        /// <summary>
        /// 已读列表的临时变量
        /// </summary>
        public List<RSIMMessageListUserInfo> m_LsitReadedList = new List<RSIMMessageListUserInfo>();
        /// <summary>
        /// 消息列表临时变量
        /// </summary>
        public List<RSIMContentItemViewModel> m_ListMessage = new List<RSIMContentItemViewModel>();
        /// <summary>
        /// 离线消息列表
        /// </summary>
        public List<RSIMContentItemViewModel> m_ListOfflineMessage = new List<RSIMContentItemViewModel>();
        /// <summary>
        /// 查询机构信息列表
        /// </summary>
        /// <param name="vm"></param>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<bool> HttpSearchIMAddressList(RSAddressListPageTreeViewModel vm,string input)
        {
            // Searches the address book by name and replaces vm.ObsItemContent with the matches.
            // It returns true on code 1, including when "data" is absent; in that case the old
            // contents stay untouched because the clear comes after the null check. Any other
            // code, or any exception, returns false.
            string strErrMsg = string.Empty;
            string URL = RSShellData.g_UrlIMAddressSearchUser;
            try
            {
                // This is the request shape shared by the form-encoded calls: a POST with session
                // headers from RSShellData and form fields. RestRequest.Timeout is in
                // milliseconds, so 10000 lets the call wait up to ten seconds before failing into
                // the catch.
                RestClient client = new RestClient(URL);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;

                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                // The search text is posted as the form field "name" exactly as given, with no
                // trimming or length check here.
                request.AddParameter("name", input);
                var queryResult = await client.ExecuteAsync(request);
                string strContent = queryResult.Content;
                JObject obj = new JObject();
                // JObject.Parse throws on empty or non-JSON content. Casting a missing "code" to
                // int, or calling ToString on a missing "msg", also throws. Every one of these
                // lands in the catch and makes the method return false.
                obj = JObject.Parse(strContent);
                int code = (int)obj["code"];
                string msg = obj["msg"].ToString();
                if (code == 1)
                {
                    // SelectToken returns null when the reply has no "data" property. That is
                    // treated as a successful search with nothing to show.
                    JToken search = obj.SelectToken("data");
                    if (search == null)
                        return true;
                    // Clear
                    vm.ObsItemContent.Clear();
                    // Each array entry becomes one tree item. The entry's name fills MainTitle,
                    // strHeader and HeaderNode alike, so all three display fields start with the
                    // same text.
                    for (int i = 0; i < search.Count(); i++)
                    {
                        RSAddressListPageTreeItemContentViewModel item = new RSAddressListPageTreeItemContentViewModel();
                        item.MainTitle = RSShellFun.GetJTokenValue<string>(search[i], "name");
                        item.strHeader = RSShellFun.GetJTokenValue<string>(search[i], "name");
                        // NodeId is read as an int and NodeType as text. The NodeType string is
                        // what later decides, in HttpAddUserToGroup and HttpCreateGroup, whether a
                        // selected item is sent as a person or as an organisation.
                        item.NodeId = RSShellFun.GetJTokenValue<int>(search[i], "id");
                        item.NodeType = RSShellFun.GetJTokenValue<string>(search[i], "type");
                        item.HeaderNode = item.strHeader;
                        item.HasChildrens = RSShellFun.GetJTokenValue<bool>(search[i], "hasChild");

                        // attributesMap is optional. Without it, the item's VMItem and ImgItem
                        // keep the values a new RSAddressListPageTreeItemContentViewModel starts
                        // with.
                        JToken attributesMap = RSShellFun.GetJTokenValue<JToken>(search[i], "attributesMap");
                        if (attributesMap != null)
                        {
                            RSAddressListPageControlItem vmitem = new RSAddressListPageControlItem();
                            vmitem.UserName = item.strHeader;

                            vmitem.OrgName = RSShellFun.GetJTokenValue<string>(attributesMap, "orgName");                            
                            vmitem.ImgUserHead = RSShellFun.GetJTokenValue<string>(attributesMap, "userHead");
                            // The avatar read from attributesMap is copied onto the tree item as
                            // well, so the item and its detail record carry the same picture.
                            item.ImgItem = vmitem.ImgUserHead;
                            vmitem.PeopleCount = RSShellFun.GetJTokenValue<string>(attributesMap, "peopleCount");
                            vmitem.NodeType = RSShellFun.GetJTokenValue<string>(attributesMap, "type");
                            vmitem.WorkNumber = RSShellFun.GetJTokenValue<string>(attributesMap, "workNumber");
                            vmitem.Phone = RSShellFun.GetJTokenValue<string>(attributesMap, "phone");
                            vmitem.Sex = RSShellFun.GetJTokenValue<string>(attributesMap, "sex");
                            vmitem.UserId = RSShellFun.GetJTokenValue<string>(attributesMap, "userId");
                            vmitem.Email = RSShellFun.GetJTokenValue<string>(attributesMap, "email");
                            vmitem.OrgId = RSShellFun.GetJTokenValue<string>(attributesMap, "orgId");
                            // The detail record is attached only after all its fields are set, and
                            // only inside this branch.
                            item.VMItem = vmitem;
                        }
               
                        vm.ObsItemContent.Add(item);
                    }

                }
                else
                {
                    // Any code other than 1 is handed, with the reply's msg, to the inherited
                    // OperateHttpErrorCode before the method reports failure.
                    OperateHttpErrorCode(obj, msg);
                    return false;
                }
            }
            catch
            {
                strErrMsg = RSShellData.g_StrServerConnectFailed;
                return false;
            }
            return true;
        }
        /// <summary>
        /// Get IMToken
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<string> HttpGetIMToken(string userid)
        {
            // Exchanges a user id for an IM token. On code 1 it returns the string under "data";
            // on any other code, or any exception, it returns null. Callers must test the result
            // for null rather than catch an exception.
            string strErrMsg = string.Empty;
            string URL = RSShellData.g_UrlGetIMToken;
            try
            {
                RestClient client = new RestClient(URL);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;

                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                // The id is posted as the form field userId, unchanged.
                request.AddParameter("userId", userid);
                var queryResult = await client.ExecuteAsync(request);
                string strContent = queryResult.Content;
                JObject obj = new JObject();
                obj = JObject.Parse(strContent);
                int code = (int)obj["code"];
                string msg = obj["msg"].ToString();
                if (code == 1)
                {
                    // The token is the "data" value read as a string; nothing else in the reply is
                    // examined.
                    return RSShellFun.GetJTokenValue<string>(obj, "data");
                }
                else
                {
                    OperateHttpErrorCode(obj, msg);
                    return null;
                }
            }
            catch 
            {
                strErrMsg = RSShellData.g_StrServerConnectFailed;
                return null;
            }
        }


        /// <summary>
        /// 添加联系人
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="usertype"></param>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<bool> HttpAddUserToCommonContacts (string userid,string usertype)
        {
            // Adds one user to the common contacts list. Both arguments are posted unchanged, as
            // contactUserId and contactUserType. It returns true only on code 1 and never reads
            // the reply's data.
            string strErrMsg = string.Empty;
            string URL = RSShellData.g_UrlAddUserToCommonContacts;
            try
            {
                RestClient client = new RestClient(URL);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;

                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                // contactUserType is posted as the caller's string, without conversion.
                request.AddParameter("contactUserId", userid);
                request.AddParameter("contactUserType", usertype);
                var queryResult = await client.ExecuteAsync(request);
                string strContent = queryResult.Content;
                JObject obj = new JObject();
                obj = JObject.Parse(strContent);
                int code = (int)obj["code"];
                string msg = obj["msg"].ToString();
                if (code == 1)
                {
                    return true;
                }
                else
                {
                    OperateHttpErrorCode(obj, msg);
                    return false;
                }
            }
            catch
            {
                strErrMsg = RSShellData.g_StrServerConnectFailed;
                return false;
            }
        }
        /// <summary>
        /// 获取用户组织结构
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<string> HttpGetUserOrg(string id,string sessionType)
        {
            // Fetches organisation information for a session receiver and returns the raw "data"
            // value as a string. It returns null on a non-1 code or on any exception.
            string strErrMsg = string.Empty;
            string URL = RSShellData.g_UrlAddressUserOrg;
            try
            {
                RestClient client = new RestClient(URL);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;

                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddParameter("receiverId", id);
                // sessionType is posted as the caller's string, without conversion, alongside
                // receiverId.
                request.AddParameter("sessionType", sessionType);
                var queryResult = await client.ExecuteAsync(request);
                string strContent = queryResult.Content;
                JObject obj = new JObject();
                obj = JObject.Parse(strContent);
                int code = (int)obj["code"];
                string msg = obj["msg"].ToString();
                if (code == 1)
                {
                    // Only "data" is returned. Turning that string into anything structured is
                    // left to the caller.
                    return RSShellFun.GetJTokenValue<string>(obj, "data");
                }
                else
                {
                    OperateHttpErrorCode(obj, msg);
                    return null;
                }
            }
            catch
            {
                strErrMsg = RSShellData.g_StrServerConnectFailed;
                return null;
            }
        }

        /// <summary>
        /// 添加成员到群
        /// </summary>
        /// <param name="groupid"></param>
        /// <param name="ObsItemSelected"></param>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<bool> HttpAddUserToGroup(int groupid,ObservableCollection<RSAddressListPageTreeItemContentViewModel> ObsItemSelected)
        {         
            // Builds the JSON body from the selection before any network work, so the selection is
            // read once, at call time. Items flagged IsRequester are left out; of the rest,
            // STUDENT, TEACHER and PARENT nodes go into groupMemberList and every other type goes
            // into orgList.
            JObject MyJsonObjectPut = new JObject();

            JArray MyjsonArrayPut = new JArray();
            JArray MyjsonArray_Org = new JArray();
            for (int i = 0; i < ObsItemSelected.Count; i++)
            {
                // The requester is skipped so that the list sent never includes the user flagged
                // IsRequester.
                if ( ObsItemSelected[i].IsRequester)
                    continue;
                else
                {
                    // Classification is an exact, case-sensitive string match, so a NodeType of
                    // "teacher" or null goes to the organisation branch. Example: a TEACHER node
                    // with NodeId 42 yields
                    // {"userId":42,"userName":HeaderNode,"userHead":ImgItem}; any other type with
                    // NodeId 7 yields {"orgId":7,"orgType":that type}.
                    if (ObsItemSelected[i].NodeType != "STUDENT" && ObsItemSelected[i].NodeType != "TEACHER" && ObsItemSelected[i].NodeType != "PARENT")
                    {
                        JObject objPutArray = new JObject();                                                        
                        objPutArray["orgId"] = ObsItemSelected[i].NodeId;
                        objPutArray["orgType"] = ObsItemSelected[i].NodeType;
                        MyjsonArray_Org.Add(objPutArray);
                    }
                    else
                    {
                        JObject objPutArray = new JObject();
                        objPutArray["userId"] = ObsItemSelected[i].NodeId;
                        objPutArray["userName"] = ObsItemSelected[i].HeaderNode;
                        objPutArray["userHead"] = ObsItemSelected[i].ImgItem;                            
                        MyjsonArrayPut.Add(objPutArray);
                    }                                 
                }
            }
            // Both arrays are always written, possibly empty. A selection made only of
            // organisations still sends an empty groupMemberList, and one made only of people
            // sends an empty orgList.
            MyJsonObjectPut["groupId"] = groupid;
            MyJsonObjectPut["groupMemberList"] = MyjsonArrayPut;
            MyJsonObjectPut["orgList"] = MyjsonArray_Org; 
            string strErrMsg = string.Empty;
            string URL = RSShellData.g_UrlAddUserToGroup;
            try
            {
                RestClient client = new RestClient(URL);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;

                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                // JSON endpoints differ from the form calls in two ways: Content-Type is
                // application/json, and the payload is the JObject serialized to text and passed
                // to AddJsonBody.
                request.AddHeader("Content-Type", "application/json");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddJsonBody(MyJsonObjectPut.ToString());
                var queryResult = await client.ExecuteAsync(request);
                string strContent = queryResult.Content;
                JObject obj = new JObject();
                obj = JObject.Parse(strContent);
                int code = (int)obj["code"];
                string msg = obj["msg"].ToString();
                if (code == 1)
                {
                    return true;
                }
                else
                {
                    OperateHttpErrorCode(obj, msg);
                    return false;
                }
            }
            catch
            {
                strErrMsg = RSShellData.g_StrServerConnectFailed;
                return false;
            }
        }
        /// <summary>
        /// 加组
        /// </summary>
        /// <param name="name"></param>
        /// <param name="ObsItemSelected"></param>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<bool> HttpCreateGroup(string name, ObservableCollection<RSAddressListPageTreeItemContentViewModel> ObsItemSelected)
        {
            // Uses the same selection-to-JSON mapping as HttpAddUserToGroup, including skipping
            // IsRequester items and the STUDENT/TEACHER/PARENT split. The difference is that the
            // body carries the new group's name instead of a groupId. It returns true on code 1
            // and reads no group id back from the reply.
            JObject MyJsonObjectPut = new JObject();
            
            JArray MyjsonArrayPut = new JArray();
            JArray MyjsonArray_Org = new JArray();
            for (int i = 0; i < ObsItemSelected.Count; i++)
            {
                if (ObsItemSelected[i].IsRequester)
                    continue;
                else
                {

                    // Example: selecting one PARENT, one organisation node and the requester
                    // produces one groupMemberList entry and one orgList entry. Selecting only the
                    // requester sends two empty arrays.
                    if (ObsItemSelected[i].NodeType != "STUDENT" && ObsItemSelected[i].NodeType != "TEACHER" && ObsItemSelected[i].NodeType != "PARENT")
                    {
                        JObject objPutArray = new JObject();
                        objPutArray["orgId"] = ObsItemSelected[i].NodeId;
                        objPutArray["orgType"] = ObsItemSelected[i].NodeType;
                        MyjsonArray_Org.Add(objPutArray);
                    }
                    else
                    {
                        JObject objPutArray = new JObject();
                        objPutArray["userId"] = ObsItemSelected[i].NodeId;
                        objPutArray["userName"] = ObsItemSelected[i].HeaderNode;
                        objPutArray["userHead"] = ObsItemSelected[i].ImgItem;                        
                        MyjsonArrayPut.Add(objPutArray);
                    }

                }
            }

            // The name is written as given. A null name becomes a JSON null in the body.
            MyJsonObjectPut["name"] = name;
            MyJsonObjectPut["groupMemberList"] = MyjsonArrayPut;
            MyJsonObjectPut["orgList"] = MyjsonArray_Org;

            string strErrMsg = string.Empty;
            string URL = RSShellData.g_UrlIMCreateGroup;
            try
            {
                RestClient client = new RestClient(URL);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;

                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/json");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                // The body is sent as serialized JSON text, as in HttpAddUserToGroup.
                request.AddJsonBody(MyJsonObjectPut.ToString());
                var queryResult = await client.ExecuteAsync(request);
                string strContent = queryResult.Content;
                JObject obj = new JObject();
                obj = JObject.Parse(strContent);
                int code = (int)obj["code"];
                string msg = obj["msg"].ToString();
                if (code == 1)
                {
                    return true;
                }
                else
                {
                    OperateHttpErrorCode(obj, msg);
                    return false;
                }
            }
            catch
            {
                strErrMsg = RSShellData.g_StrServerConnectFailed;
                return false;
            }
        }

 

        public async System.Threading.Tasks.Task<bool> HttpGetgIMAddressCommonUsersList(RSAddressListPageTabControlViewModel mvm, int page = 1, int rows = 99999)
        {
            // Loads the common contacts into mvm.ObsAddressListTabItem. Unlike the search, the
            // collection is cleared as soon as code 1 arrives, before "data" is checked, so a
            // reply without data leaves the tab empty. page and rows default to 1 and 99999 and
            // are posted unchanged.
            string strErrMsg = string.Empty;
            string URL = RSShellData.g_UrlIMAddressCommonUsersList;
            try
            {
                RestClient client = new RestClient(URL);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;

                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddParameter("page", page);
                request.AddParameter("rows", rows);
                var queryResult = await client.ExecuteAsync(request);
                string strContent = queryResult.Content;
                JObject obj = new JObject();
                obj = JObject.Parse(strContent);
                int code = (int)obj["code"];
                string msg = obj["msg"].ToString();
                if (code == 1)
                {
                    // Clear
                    mvm.ObsAddressListTabItem.Clear();
                    // A null "data" ends the method with true, after the clear above has already
                    // emptied the tab.
                    JToken search = obj.SelectToken("data");
                    if (search == null)
                        return true;

                    // Contacts sit under data.rows. Each row becomes a user item with BGroup
                    // false; ItemId holds the contact's user id and RootId holds the row's own
                    // record id.
                    JToken search_data = search.SelectToken("rows");
                    for (int i = 0; i < search_data.Count(); i++)
                    {
                        RSAddressListPageUserItemViewModel item = new RSAddressListPageUserItemViewModel();
                        item.ImgItem = RSShellFun.GetJTokenValue<string>(search_data[i], "userHead");
                        item.ItemId = RSShellFun.GetJTokenValue<int>(search_data[i], "contactUserId");
                        item.RootId = RSShellFun.GetJTokenValue<int>(search_data[i], "id");
                        item.StrItem = RSShellFun.GetJTokenValue<string>(search_data[i], "contactUserName");        

                        #region 用户列表
                        // The nested UserInfoVM is filled from the same row, so the contact's
                        // detail record is complete from this one reply. Its title and user name
                        // reuse StrItem, and its avatar reuses ImgItem.
                        item.UserInfoVM.ImgItem = item.ImgItem;
                        item.UserInfoVM.MainTitle = item.StrItem;
                        item.UserInfoVM.VMItem.UserName = item.StrItem;
                        
                        item.UserInfoVM.VMItem.OrgName = RSShellFun.GetJTokenValue<string>(search_data[i], "orgName");
                        item.UserInfoVM.VMItem.ImgUserHead = item.ImgItem;
                        item.UserInfoVM.VMItem.PeopleCount = RSShellFun.GetJTokenValue<string>(search_data[i], "peopleCount");
                        item.UserInfoVM.VMItem.NodeType = RSShellFun.GetJTokenValue<string>(search_data[i], "type");
                        item.UserInfoVM.VMItem.WorkNumber = RSShellFun.GetJTokenValue<string>(search_data[i], "workNumber");
                        // Phone comes from mobilePhone here, while the search and tree methods
                        // read "phone" from attributesMap.
                        item.UserInfoVM.VMItem.Phone = RSShellFun.GetJTokenValue<string>(search_data[i], "mobilePhone");
                        item.UserInfoVM.VMItem.Sex = RSShellFun.GetJTokenValue<string>(search_data[i], "sex");
                        // UserId is the text form of ItemId; for example, contactUserId 1024
                        // becomes "1024".
                        item.UserInfoVM.VMItem.UserId = item.ItemId.ToString();
                        item.UserInfoVM.VMItem.Email = RSShellFun.GetJTokenValue<string>(search_data[i], "email");
                        item.UserInfoVM.VMItem.OrgId = RSShellFun.GetJTokenValue<string>(search_data[i], "orgId");
                        // This overwrites the NodeType set from "type" a few lines up, so the item
                        // keeps the contact's user type.
                        item.UserInfoVM.VMItem.NodeType = RSShellFun.GetJTokenValue<string>(search_data[i], "contactUserType");
                        item.BGroup = false;
                        #endregion

                        mvm.ObsAddressListTabItem.Add(item);
                    }
                    
                }
                else
                {
                    OperateHttpErrorCode(obj, msg);
                    return false;
                }
            }
            catch
            {
                strErrMsg = RSShellData.g_StrServerConnectFailed;
                return false;
            }
            return true;
        }

        /// <summary>
        /// 获取我的讨论组
        /// </summary>
        /// <param name="mvm"></param>
        /// <param name="page"></param>
        /// <param name="rows"></param>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<bool> HttpGetgIMAddressGroupList(RSAddressListPageTabControlViewModel mvm, int page = 1, int rows = 99999)
        {
            // Loads the user's discussion groups into the same tab collection. The collection is
            // cleared on code 1 before "data" is checked, and each entry is marked BGroup true so
            // the shared collection can tell groups from contacts.
            string strErrMsg = string.Empty;
            string URL = RSShellData.g_UrlIMAddressGroupList;
            try
            {
                RestClient client = new RestClient(URL);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;

                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddParameter("page", page);
                request.AddParameter("rows", rows);
                var queryResult = await client.ExecuteAsync(request);
                string strContent = queryResult.Content;
                JObject obj = new JObject();
                obj = JObject.Parse(strContent);
                int code = (int)obj["code"];
                string msg = obj["msg"].ToString();
                if (code == 1)
                {
                    // Clear
                    mvm.ObsAddressListTabItem.Clear();
                    JToken search = obj.SelectToken("data");
                    if (search == null)
                        return true;
                    // Here "data" is the array itself, with no rows wrapper, unlike the
                    // common-contacts reply.
                    for (int i = 0; i < search.Count(); i++)
                    {
                        RSAddressListPageUserItemViewModel item = new RSAddressListPageUserItemViewModel();
                        item.ImgItem = RSShellFun.GetJTokenValue<string>(search[i], "avatars");
                        item.ItemId = RSShellFun.GetJTokenValue<int>(search[i], "id");
                        item.RootId = RSShellFun.GetJTokenValue<int>(search[i], "schoolId");
                        item.StrItem = RSShellFun.GetJTokenValue<string>(search[i], "name");
                        // The AddresslistGroupTipFormat resource is fetched at run time and used
                        // as a composite format whose {0} receives peopleCount. With a peopleCount
                        // of 12, {0} becomes "12". A missing resource makes FindResource throw,
                        // which ends in the catch and a false result.
                        item.SubStrItem = string.Format(Application.Current.FindResource("AddresslistGroupTipFormat").ToString(), RSShellFun.GetJTokenValue<int>(search[i], "peopleCount"));
                        // createTime is kept as a long, whereas the session methods keep their
                        // times as strings.
                        item.GroupCreateTime = RSShellFun.GetJTokenValue<long>(search[i], "createTime");
                        item.GroupCreateUserID = RSShellFun.GetJTokenValue<int>(search[i], "createUser");
                        item.GrouphostUserID = RSShellFun.GetJTokenValue<int>(search[i], "hostId");
                        item.GrouphostUserName = RSShellFun.GetJTokenValue<string>(search[i], "hostName");
                        item.GroupStatus = RSShellFun.GetJTokenValue<string>(search[i], "groupStatus");
                        // The BGroup flag is the only field that separates these entries from the
                        // contact entries in the same collection type.
                        item.BGroup = true;
                        mvm.ObsAddressListTabItem.Add(item);
                    }                    
                }
                else
                {
                    OperateHttpErrorCode(obj, msg);
                    return false;
                }
            }
            catch
            {
                strErrMsg = RSShellData.g_StrServerConnectFailed;
                return false;
            }
            return true;
        }
        /// <summary>
        /// 获取子节点
        /// </summary>
        /// <param name="vm"></param>
        /// <param name="nodeId"></param>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<bool> HttpGetgIMAddressListNode(RSAddressListPageTreeViewModel vm, int nodeId, string schoolid = null, string type = null)
        {            
            // Expands one node of the organisation tree into vm, rewriting vm's header fields and
            // its ObsItemContent from the reply. It posts parentOrgId, schoolId and nodeType to
            // the same URL as HttpGetgIMAddressListRoot. A null schoolid or type is passed to
            // AddParameter as it is.
            string strErrMsg = string.Empty;
            string URL = RSShellData.g_UrlIMAddressListRoot;
            try
            {
                RestClient client = new RestClient(URL);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;

                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddParameter("parentOrgId", nodeId);
                request.AddParameter("schoolId", schoolid);
                request.AddParameter("nodeType", type);
                var queryResult = await client.ExecuteAsync(request);
                string strContent = queryResult.Content;
                JObject obj = new JObject();
                obj = JObject.Parse(strContent);
                int code = (int)obj["code"];
                string msg = obj["msg"].ToString();
                if (code == 1)
                {
                    // A reply without "data" returns true and leaves vm exactly as it was.
                    JToken search = obj.SelectToken("data");
                    if (search == null)
                        return true;
                    // Every entry in "data" rewrites vm's header fields and clears ObsItemContent.
                    // When "data" holds several entries, vm ends up describing only the last one.
                    for (int i = 0; i < search.Count(); i++)
                    {
                        // Header
                        vm.HasChildrens = RSShellFun.GetJTokenValue<bool>(search[i], "hasChild");
                        vm.HeaderNode = RSShellFun.GetJTokenValue<string>(search[i], "name");
                        vm.NodeId = RSShellFun.GetJTokenValue<int>(search[i], "id");                        
                        vm.NodeType = RSShellFun.GetJTokenValue<string>(search[i], "type");


                        vm.ObsItemContent.Clear();
                        // Children are read only when hasChild is true; otherwise the item list
                        // stays empty after the clear above.
                        if (vm.HasChildrens == true)
                        {
                            JToken search_child = RSShellFun.GetJTokenValue<JToken>(search[i], "childNodes");
                            for (int j = 0; j < search_child.Count(); j++)
                            {
                                RSAddressListPageTreeItemContentViewModel vmItem = new RSAddressListPageTreeItemContentViewModel();
                                vmItem.strHeader = RSShellFun.GetJTokenValue<string>(search_child[j], "name");
                                vmItem.NodeId = RSShellFun.GetJTokenValue<int>(search_child[j], "id");
                                vmItem.NodeType = RSShellFun.GetJTokenValue<string>(search_child[j], "type");

                                vmItem.HeaderNode = vmItem.strHeader;
                                vmItem.HasChildrens = RSShellFun.GetJTokenValue<bool>(search_child[j], "hasChild");

                                // Each child records the id of the node being expanded, as text,
                                // in its SchoolId. For example, NodeId 305 gives "305".
                                vmItem.SchoolId = vm.NodeId.ToString();
                                JToken attributesMap = RSShellFun.GetJTokenValue<JToken>(search_child[j], "attributesMap");
                                if (attributesMap != null)
                                {
                                    // The detail record is built only when attributesMap exists,
                                    // and its UserName reuses the child's header text.
                                    RSAddressListPageControlItem vmitem = new RSAddressListPageControlItem();                                    
                                    vmitem.UserName = vmItem.strHeader;
                                    vmitem.OrgName = RSShellFun.GetJTokenValue<string>(attributesMap, "orgName");                                    
                                    vmitem.ImgUserHead = RSShellFun.GetJTokenValue<string>(attributesMap, "userHead");
                                    vmItem.ImgItem = vmitem.ImgUserHead;
                                    vmitem.PeopleCount = RSShellFun.GetJTokenValue<string>(attributesMap, "peopleCount");
                                    // A type inside attributesMap takes priority. When it is null,
                                    // the child's top-level type is used instead, so
                                    // VMItem.NodeType is never left null while the child itself
                                    // has a type.
                                    vmitem.NodeType = RSShellFun.GetJTokenValue<string>(attributesMap, "type") == null
                                        ? vmItem.NodeType : RSShellFun.GetJTokenValue<string>(attributesMap, "type");
                                    vmitem.WorkNumber = RSShellFun.GetJTokenValue<string>(attributesMap, "workNumber");
                                    vmitem.Phone = RSShellFun.GetJTokenValue<string>(attributesMap, "phone");
                                    vmitem.Sex = RSShellFun.GetJTokenValue<string>(attributesMap, "sex");
                                    vmitem.UserId = RSShellFun.GetJTokenValue<string>(attributesMap, "userId");
                                    vmitem.Email = RSShellFun.GetJTokenValue<string>(attributesMap, "email");
                                    vmitem.OrgId = RSShellFun.GetJTokenValue<string>(attributesMap, "orgId");
                                    vmItem.VMItem = vmitem;
                                }

                                //用来判断是不是组织架构
                                if (vmItem.NodeType != "STUDENT" && vmItem.NodeType != "TEACHER" && vmItem.NodeType != "PARENT")
                                {
                                    // Organisation children get a title from the
                                    // AddresslistGroupTitleFormat resource, with {0} as the name
                                    // and {1} as PeopleCount, and are flagged IsGroup. STUDENT,
                                    // TEACHER and PARENT children show their plain name with
                                    // OrgName as subtitle. Both branches read VMItem, which is
                                    // filled above only when attributesMap is present.
                                    vmItem.MainTitle = string.Format(Application.Current.FindResource("AddresslistGroupTitleFormat").ToString(), vmItem.strHeader,vmItem.VMItem.PeopleCount);
                                    vmItem.IsGroup = true;
                                }
                                else
                                {
                                    vmItem.MainTitle = vmItem.strHeader;
                                    vmItem.SubTitle = vmItem.VMItem.OrgName;
                                    vmItem.IsGroup = false;
                                }
                                // Children are appended in the order the server lists them.
                                vm.ObsItemContent.Add(vmItem);
                            }
                        }
                        

                    }
                }
                else
                {
                    OperateHttpErrorCode(obj, msg);
                    return false;
                }
            }
            catch
            {
                strErrMsg = RSShellData.g_StrServerConnectFailed;
                return false;
            }
            return true;
        }
        /// <summary>
        /// 获取树
        /// </summary>
        /// <param name="vm"></param>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<bool> HttpGetgIMAddressListRoot(RSAddressListPageViewModel vm, int nodeId, string schoolid = null, string type = null)
        {
            // Builds the top level of the address-book tree. Each entry in "data" becomes one
            // RSAddressListPageTreeViewModel appended to vm.ObsAddressListTreeControl. That
            // collection is not cleared here, so a repeat call adds to what is already shown.
            string strErrMsg = string.Empty;
            string URL = RSShellData.g_UrlIMAddressListRoot;
            try
            {
                RestClient client = new RestClient(URL);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;

                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddParameter("parentOrgId", nodeId);
                request.AddParameter("schoolId", schoolid);
                request.AddParameter("nodeType", type);
                var queryResult = await client.ExecuteAsync(request);
                string strContent = queryResult.Content;
                JObject obj = new JObject();
                obj = JObject.Parse(strContent);
                int code = (int)obj["code"];
                string msg = obj["msg"].ToString();
                if (code == 1)
                {
                    // A reply without "data" returns true and appends nothing.
                    JToken search = obj.SelectToken("data");
                    if (search == null)
                        return true;
                    for (int i = 0; i < search.Count(); i++)
                    {
                        // The root item starts with the entry's own name, id and type;
                        // attributesMap may then change its id below.
                        RSAddressListPageTreeViewModel item = new RSAddressListPageTreeViewModel();
                        item.strHeader = RSShellFun.GetJTokenValue<string>(search[i], "name");
                        item.NodeId = RSShellFun.GetJTokenValue<int>(search[i], "id");
                        item.NodeType = RSShellFun.GetJTokenValue<string>(search[i], "type");

                        bool bHasChild = RSShellFun.GetJTokenValue<bool>(search[i], "hasChild");

                        JToken attributesMap = RSShellFun.GetJTokenValue<JToken>(search[i], "attributesMap");
                        if (attributesMap != null)
                        {
                            item.ImgItem = RSShellFun.GetJTokenValue<string>(attributesMap, "userHead");
                            item.SchoolId = RSShellFun.GetJTokenValue<string>(attributesMap, "schoolId");
                            // A nonzero parentOrgId in attributesMap replaces the node's own id.
                            // For example, id 10 with parentOrgId 3 gives NodeId 3, while a
                            // parentOrgId of 0 or none keeps 10. The resulting id becomes the
                            // header entry's IdRoot.
                            item.NodeId = RSShellFun.GetJTokenValue<int>(attributesMap, "parentOrgId") == 0 ? item.NodeId : RSShellFun.GetJTokenValue<int>(attributesMap, "parentOrgId");
                        }                        
                        //插入第一个节点，即root Node头
                        RSAddressListPageTreeViewModel itemHeader = new RSAddressListPageTreeViewModel();
                        // A synthetic first child, labelled with the AddresslistOrganization
                        // resource, carries the root's id, name, avatar, school and type. The
                        // tree's first row therefore stands for the root itself. It is inserted at
                        // index 0 before the real children are appended.
                        itemHeader.strHeader = Application.Current.FindResource("AddresslistOrganization").ToString();
                        itemHeader.IdRoot = item.NodeId;
                        itemHeader.HeaderRoot = item.strHeader;
                        itemHeader.ImgRoot = item.ImgItem;
                        itemHeader.SchoolId = item.SchoolId;
                        itemHeader.TypeRoot = item.NodeType;
                        item.ObsAddressListTreeItem.Insert(0, itemHeader);

                        // childNodes is optional. Without it, the root holds only the header
                        // entry.
                        JToken search_child = RSShellFun.GetJTokenValue<JToken>(search[i], "childNodes");
                        if (search_child != null)
                        {
                            for (int j = 0; j < search_child.Count(); j++)
                            {
                                RSAddressListPageTreeViewModel vmItem = new RSAddressListPageTreeViewModel();
                                vmItem.strHeader = RSShellFun.GetJTokenValue<string>(search_child[j], "name");
                                vmItem.NodeId = RSShellFun.GetJTokenValue<int>(search_child[j], "id");
                                vmItem.NodeType = RSShellFun.GetJTokenValue<string>(search_child[j], "type");

                                JToken attributesMap1 = RSShellFun.GetJTokenValue<JToken>(search_child[j], "attributesMap");

                                if (attributesMap1 != null)
                                {
                                    vmItem.ImgItem = RSShellFun.GetJTokenValue<string>(attributesMap1, "userHead");
                                    vmItem.SchoolId = RSShellFun.GetJTokenValue<string>(attributesMap1, "schoolId");
                                }
                               
                                // Each child mirrors its own id, name, avatar and type into the
                                // *Root fields the header entry uses, so the header and the
                                // children can be handled alike.
                                vmItem.IdRoot = vmItem.NodeId;
                                vmItem.HeaderRoot = vmItem.strHeader;
                                vmItem.ImgRoot = vmItem.ImgItem;                                
                                vmItem.TypeRoot = vmItem.NodeType;
                                // The root's SchoolId replaces any schoolId read from the child's
                                // attributesMap just above, so every child shares its root's
                                // school.
                                vmItem.SchoolId = item.SchoolId;
                                item.ObsAddressListTreeItem.Add(vmItem);                                
                            }
                        }
                        // The root is added only after its header and children are in place.
                        vm.ObsAddressListTreeControl.Add(item);
                    }
                }
                else
                {
                    OperateHttpErrorCode(obj, msg);
                    return false;
                }
            }
            catch
            {
                strErrMsg = RSShellData.g_StrServerConnectFailed;
                return false;
            }
            return true;
        }

        public async System.Threading.Tasks.Task<bool> HttpGetgIMAddressListRoot(RSSelectUsersViewModel vm, int nodeId, string schoolid = null, string type = null)
        {
            // Builds the same tree as the overload taking RSAddressListPageViewModel, here for the
            // select-users window's ObsAddressListTreeControl, which is also appended to and never
            // cleared. The one difference is that the root keeps its own id, with no parentOrgId
            // substitution from attributesMap.
            string strErrMsg = string.Empty;
            string URL = RSShellData.g_UrlIMAddressListRoot;
            try
            {
                RestClient client = new RestClient(URL);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;

                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddParameter("parentOrgId", nodeId);
                request.AddParameter("schoolId", schoolid);
                request.AddParameter("nodeType", type);
                var queryResult = await client.ExecuteAsync(request);
                string strContent = queryResult.Content;
                JObject obj = new JObject();
                obj = JObject.Parse(strContent);
                int code = (int)obj["code"];
                string msg = obj["msg"].ToString();
                if (code == 1)
                {
                    JToken search = obj.SelectToken("data");
                    if (search == null)
                        return true;
                    for (int i = 0; i < search.Count(); i++)
                    {
                        // Each top-level entry becomes one root item carrying its own name, id and
                        // type.
                        RSAddressListPageTreeViewModel item = new RSAddressListPageTreeViewModel();
                        item.strHeader = RSShellFun.GetJTokenValue<string>(search[i], "name");
                        item.NodeId = RSShellFun.GetJTokenValue<int>(search[i], "id");
                        item.NodeType = RSShellFun.GetJTokenValue<string>(search[i], "type");

                        JToken attributesMap = RSShellFun.GetJTokenValue<JToken>(search[i], "attributesMap");
                        if (attributesMap != null)
                        {
                            item.ImgItem = RSShellFun.GetJTokenValue<string>(attributesMap, "userHead");
                            item.SchoolId = RSShellFun.GetJTokenValue<string>(attributesMap, "schoolId");
                        }
                        //插入第一个节点，即root Node头
                        RSAddressListPageTreeViewModel itemHeader = new RSAddressListPageTreeViewModel();
                        itemHeader.strHeader = Application.Current.FindResource("AddresslistOrganization").ToString();                        
                        // IdRoot is the root's own id here. An id of 10 stays 10 whatever
                        // attributesMap holds.
                        itemHeader.IdRoot = item.NodeId;
                        itemHeader.HeaderRoot = item.strHeader;
                        itemHeader.ImgRoot = item.ImgItem;
                        itemHeader.SchoolId = item.SchoolId;
                        itemHeader.TypeRoot = item.NodeType;
                        item.ObsAddressListTreeItem.Insert(0, itemHeader);

                        // A root without childNodes keeps only its header entry.
                        JToken search_child = RSShellFun.GetJTokenValue<JToken>(search[i], "childNodes");
                        if (search_child != null)
                        {
                            for (int j = 0; j < search_child.Count(); j++)
                            {
                                RSAddressListPageTreeViewModel vmItem = new RSAddressListPageTreeViewModel();
                                vmItem.strHeader = RSShellFun.GetJTokenValue<string>(search_child[j], "name");
                                vmItem.NodeId = RSShellFun.GetJTokenValue<int>(search_child[j], "id");
                                vmItem.NodeType = RSShellFun.GetJTokenValue<string>(search_child[j], "type");

                                JToken attributesMap1 = RSShellFun.GetJTokenValue<JToken>(search_child[j], "attributesMap");

                                if (attributesMap1 != null)
                                {
                                    vmItem.ImgItem = RSShellFun.GetJTokenValue<string>(attributesMap1, "userHead");
                                    vmItem.SchoolId = RSShellFun.GetJTokenValue<string>(attributesMap1, "schoolId");
                                }

                                vmItem.IdRoot = vmItem.NodeId;
                                vmItem.HeaderRoot = vmItem.strHeader;
                                vmItem.ImgRoot = vmItem.ImgItem;
                                vmItem.TypeRoot = vmItem.NodeType;
                                // As in the other overload, children take the root's SchoolId over
                                // their own.
                                vmItem.SchoolId = item.SchoolId;
                                item.ObsAddressListTreeItem.Add(vmItem);
                            }
                        }
                        // Roots are appended in server order to the window's existing collection.
                        vm.ObsAddressListTreeControl.Add(item);


                    }
                }
                else
                {
                    OperateHttpErrorCode(obj, msg);
                    return false;
                }
            }
            catch
            {
                strErrMsg = RSShellData.g_StrServerConnectFailed;
                return false;
            }
            return true;
        }

        /// <summary>
        /// 选人窗口: 组织架构(部门"1"、老师"2")、学生、家长的下级节点, 应答同通讯录节点;
        /// 学生、家长列表中的组织(班级、年级)带上该用户类型
        /// </summary>
        public async System.Threading.Tasks.Task<bool> HttpGetPickUserNode(ObservableCollection<RSSelectUsersItemInfoViewModel> obs, string userType, int nodeId, string schoolid = null, string type = null)
        {
            // The endpoint depends on userType. STUDENT and PARENT each have their own URL, and
            // any other value, null included, uses the organisation-and-teacher URL. The form
            // fields are the same for all three.
            string URL = userType == "STUDENT" ? RSShellData.g_UrlSelectUsersStudent : userType == "PARENT" ? RSShellData.g_UrlSelectUsersParent : RSShellData.g_UrlSelectUsersOrgAndTeachers;
            try
            {
                // Same headers, form encoding and ten-second timeout as the other form-encoded
                // calls.
                RestClient client = new RestClient(URL);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;

                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddParameter("parentOrgId", nodeId);
                request.AddParameter("schoolId", schoolid);
                request.AddParameter("nodeType", type);
                var queryResult = await client.ExecuteAsync(request);
                // Parsing and the code check both happen before obs.Clear, so a non-1 code or an
                // unparsable reply leaves the caller's previous list in place.
                JObject obj = JObject.Parse(queryResult.Content);
                string msg = obj["msg"].ToString();
                if ((int)obj["code"] != 1)
                {
                    OperateHttpErrorCode(obj, msg);
                    return false;
                }
                // The list is cleared only after code 1, then refilled. A reply without "data"
                // leaves obs empty and still returns true.
                obs.Clear();
                JToken search = obj.SelectToken("data");
                if (search == null)
                    return true;
                // Only the childNodes of each returned node become items; the returned nodes
                // themselves are not listed. A node without childNodes adds nothing.
                foreach (JToken node in search)
                {
                    JToken search_child = RSShellFun.GetJTokenValue<JToken>(node, "childNodes");
                    if (search_child == null)
                        continue;
                    foreach (JToken child in search_child)
                    {
                        // ItemID is read as a string here, while the address-book methods read
                        // node ids as int.
                        RSSelectUsersItemInfoViewModel item = new RSSelectUsersItemInfoViewModel();
                        item.ItemInfo.ItemID = RSShellFun.GetJTokenValue<string>(child, "id");
                        item.ItemInfo.ItemName = RSShellFun.GetJTokenValue<string>(child, "name");
                        item.ItemInfo.NodeType = RSShellFun.GetJTokenValue<string>(child, "type");
                        // SchoolId comes from the argument, not from the reply, so every item
                        // shares the school the caller asked about.
                        item.ItemInfo.SchoolId = schoolid;
                        // Avatar and organisation name are read only when attributesMap exists.
                        JToken attributesMap = RSShellFun.GetJTokenValue<JToken>(child, "attributesMap");
                        if (attributesMap != null)
                        {
                            item.ItemInfo.UserHead = RSShellFun.GetJTokenValue<string>(attributesMap, "userHead");
                            item.ItemInfo.OrgName = RSShellFun.GetJTokenValue<string>(attributesMap, "orgName");
                        }
                        // Every type other than "2", "STUDENT" and "PARENT" is treated as a group.
                        // Only groups receive userType, so a group item records which userType it
                        // was listed under.
                        item.IsGroup = item.ItemInfo.NodeType != "2" && item.ItemInfo.NodeType != "STUDENT" && item.ItemInfo.NodeType != "PARENT";
                        if (item.IsGroup)
                            item.ItemInfo.UserType = userType;
                        obs.Add(item);
                    }
                }
            }
            catch
            {
                // Any exception returns false. By then obs may already have been cleared and
                // partly refilled.
                return false;
            }
            return true;
        }


        public string HttpGetChatRoomInfo(string token)
        {
            // Runs synchronously through Execute, so the calling thread blocks for up to the
            // ten-second timeout. It returns the data.tcpUri text on code 1, null when that field
            // is missing or the code is not 1, and null on any exception.
            string strErrMsg = string.Empty;
            string strIP = null;


            string URL = RSShellData.g_UrlChatRoomInfo;
            try
            {
                RestClient client = new RestClient(URL);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                // No Content-Type header is set on this request, and a non-1 code is not passed to
                // OperateHttpErrorCode. The token goes in the connectToken field.
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddParameter("connectToken", token);                
                var queryResult = client.Execute(request);
                string strContent = queryResult.Content;
                JObject obj = new JObject();
                obj = JObject.Parse(strContent);
                int code = (int)obj["code"];
                string msg = obj["msg"].ToString();
                if (code == 1)
                {
                    // If "data" is absent, obj["data"] is null and indexing it throws. That lands
                    // in the catch and returns null, like the other failures.
                    if (obj["data"]["tcpUri"] != null)
                    {
                        strIP = obj["data"]["tcpUri"].ToString();
                    }
                }
            }
            catch
            {
                strErrMsg = RSShellData.g_StrServerConnectFailed;
                return null;
            }
            return strIP;
        }
        /// <summary>
        /// /加载会话
        /// </summary>
        /// <param name="page"></param>
        /// <param name="rows"></param>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<bool> AddrListGetSessionList(int page = 1, int rows = 999)
        {
            // The shared list is cleared before the request, so any failure leaves m_ListSession
            // empty. Callers read the list from the shared instance after awaiting.
            m_ListSession.Clear();
            string strErrMsg = string.Empty;
            string URL = RSShellData.g_UrlGetSessionList;
            try
            {
                RestClient client = new RestClient(URL);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;

                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddParameter("page", page);
                request.AddParameter("rows", rows);
                var queryResult = await client.ExecuteAsync(request);
                string strContent = queryResult.Content;
                JObject obj = new JObject();
                obj = JObject.Parse(strContent);
                int code = (int)obj["code"];
                string msg = obj["msg"].ToString();
                if (code == 1)
                {
                    // Sessions sit under data.rows. If rows is absent, the method returns true
                    // with the list empty.
                    JToken search = obj.SelectToken("data");
                    int totail = RSShellFun.GetJTokenValue<int>(search, "total");
                    JToken valuelist = RSShellFun.GetJTokenValue<JToken>(search, "rows");
                    if (valuelist == null)
                        return true;
                    for (int i = 0; i < valuelist.Count(); i++)
                    {
                        RSChatSessionItemViewModel item = new RSChatSessionItemViewModel();
                        // createTime and latestTimeStamp are kept as the server's strings, while
                        // "order" is read as Int64 into TopSessionTimeStamp.
                        item.CreateSessionUnixTime = RSShellFun.GetJTokenValue<string>(valuelist[i], "createTime");
                        item.CreateUser = RSShellFun.GetJTokenValue<int>(valuelist[i], "createUser");
                        item.CreateUserName = RSShellFun.GetJTokenValue<string>(valuelist[i], "createUserName");
                        item.GroupId = RSShellFun.GetJTokenValue<int>(valuelist[i], "groupId");
                        item.IUserID = RSShellFun.GetJTokenValue<int>(valuelist[i], "receiverId");
                        item.PrimaryKeyId = RSShellFun.GetJTokenValue<int>(valuelist[i], "id");
                        item.StrContent = RSShellFun.GetJTokenValue<string>(valuelist[i], "latestContent");
                        item.PublicUnixTime = RSShellFun.GetJTokenValue<string>(valuelist[i], "latestTimeStamp");
                        item.RecvIMToken = RSShellFun.GetJTokenValue<string>(valuelist[i], "receiverIMToken");
                        item.ImgHeader = RSShellFun.GetJTokenValue<string>(valuelist[i], "sessionIconUrl");
                        // The icon and the name are each copied into a second property,
                        // ImgUserHeader and StrUserName, so both pairs start equal.
                        item.ImgUserHeader = item.ImgHeader;
                        item.SessionId = RSShellFun.GetJTokenValue<string>(valuelist[i], "sessionId");
                        item.StrTitle = RSShellFun.GetJTokenValue<string>(valuelist[i], "sessionName");
                        item.StrUserName = item.StrTitle;
                        item.StrTitlePY = RSShellFun.GetJTokenValue<string>(valuelist[i], "sessionNamePy");
                        item.StrTitlePyInitial = RSShellFun.GetJTokenValue<string>(valuelist[i], "sessionNamePyInitial");
                        // RSShellFun.ConterverSessionType turns the sessionType text into the
                        // enum; the raw text is not stored on the item.
                        item.ChatSessionType = RSShellFun.ConterverSessionType(RSShellFun.GetJTokenValue<string>(valuelist[i], "sessionType"));
                        item.MessageCount = RSShellFun.GetJTokenValue<int>(valuelist[i], "unreadMsg");
                        item.SessionStatus = RSShellFun.GetJTokenValue<string>(valuelist[i], "sessionStatus");
                        // A session whose status is BLACKLIST, DISANDGROUP or REMOVEFROMGROUP gets
                        // an unread count of 0. The check compares sessionStatus with each enum
                        // member's integer value written as decimal text, so it needs an exact
                        // string match.
                        if (item.SessionStatus == ((int)RSShellData.EnumIMSessionStatus.BLACKLIST).ToString() || (item.SessionStatus == ((int)RSShellData.EnumIMSessionStatus.DISANDGROUP).ToString())
                            || (item.SessionStatus == ((int)RSShellData.EnumIMSessionStatus.REMOVEFROMGROUP).ToString()))
                            item.MessageCount = 0;
                        // disturb and hidden are read from the row itself here, whereas the
                        // single-session methods read disturb from a nested setting object.
                        item.BDisturb = RSShellFun.GetJTokenValue<bool>(valuelist[i], "disturb");
                        item.BHideSession = RSShellFun.GetJTokenValue<bool>(valuelist[i], "hidden");
                        item.TopSessionTimeStamp = RSShellFun.GetJTokenValue<Int64> (valuelist[i], "order");
                        // Sessions are appended in server order; no sorting by top order or time
                        // happens here.
                        m_ListSession.Add(item);
                    }
                }
                else
                {
                    OperateHttpErrorCode(obj, msg);
                    return false;
                }
            }
            catch (Exception ex)
            {                
                string strMsg = ex.Message;
                strErrMsg = RSShellData.g_StrServerConnectFailed;
                return false;
            }
            return true;
        }
        /// <summary>
        /// 获取单个会话
        /// </summary>
        /// <param name="vm"></param>
        /// <param name="sessionId"></param>
        /// <param name="sessionType"></param>
        /// <returns></returns>
        public bool AddrListGetSingleSessionInfo(RSChatSessionItemViewModel vm, string sessionId, string sessionType)
        {
            // Refreshes one existing session view model in place, synchronously, from a sessionId
            // and sessionType. Fields are overwritten only when "data" is present; a code-1 reply
            // without data returns true and leaves vm unchanged.
            string strErrMsg = string.Empty;
            string URL = RSShellData.g_UrlIMGetSingleSessionInfo;
            try
            {
                RestClient client = new RestClient(URL);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;

                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddParameter("sessionId", sessionId);                
                request.AddParameter("sessionType", sessionType);
                var queryResult =  client.Execute(request);
                string strContent = queryResult.Content;
                JObject obj = new JObject();
                obj = JObject.Parse(strContent);
                int code = (int)obj["code"];
                string msg = obj["msg"].ToString();
                if (code == 1)
                {
                    JToken search = obj.SelectToken("data");
                    if (search != null)
                    {                        
                        // The field mapping matches a row of AddrListGetSessionList, except that
                        // MessageCount is taken as sent, with no status-based zeroing.
                        // ImgUserHeader and BHideSession are left as they were.
                        vm.CreateSessionUnixTime = RSShellFun.GetJTokenValue<string>(search, "createTime");
                        vm.CreateUser = RSShellFun.GetJTokenValue<int>(search, "createUser");
                        vm.CreateUserName = RSShellFun.GetJTokenValue<string>(search, "createUserName");
                        vm.GroupId = RSShellFun.GetJTokenValue<int>(search, "groupId");
                        vm.IUserID = RSShellFun.GetJTokenValue<int>(search, "receiverId");
                        vm.PrimaryKeyId = RSShellFun.GetJTokenValue<int>(search, "id");
                        vm.StrContent = RSShellFun.GetJTokenValue<string>(search, "latestContent");
                        vm.PublicUnixTime = RSShellFun.GetJTokenValue<string>(search, "latestTimeStamp");
                        vm.RecvIMToken = RSShellFun.GetJTokenValue<string>(search, "receiverIMToken");
                        vm.ImgHeader = RSShellFun.GetJTokenValue<string>(search, "sessionIconUrl");
                        vm.SessionId = RSShellFun.GetJTokenValue<string>(search, "sessionId");
                        vm.StrTitle = RSShellFun.GetJTokenValue<string>(search, "sessionName");
                        vm.StrUserName = vm.StrTitle;
                        vm.StrTitlePY = RSShellFun.GetJTokenValue<string>(search, "sessionNamePy");
                        vm.StrTitlePyInitial = RSShellFun.GetJTokenValue<string>(search, "sessionNamePyInitial");
                        // Session type text is converted to the enum the same way as in the list
                        // load.
                        vm.ChatSessionType = RSShellFun.ConterverSessionType(RSShellFun.GetJTokenValue<string>(search, "sessionType"));
                        vm.MessageCount = RSShellFun.GetJTokenValue<int>(search, "unreadMsg");

                        vm.SessionStatus = RSShellFun.GetJTokenValue<string>(search, "sessionStatus");

                        // disturb sits under setting. When setting is missing, BDisturb keeps its
                        // previous value.
                        JToken settingItem = RSShellFun.GetJTokenValue<JToken>(search, "setting");

                        if (settingItem != null)
                        {
                            vm.BDisturb = RSShellFun.GetJTokenValue<bool>(settingItem, "disturb");
                        }
                    }
                }
                else
                {
                    OperateHttpErrorCode(obj, msg);
                    return false;
                }
            }
            catch (Exception ex)
            {
                string strMsg = ex.Message;
                strErrMsg = RSShellData.g_StrServerConnectFailed;
                return false;
            }
            return true;
        }

        public bool AddrListGetSingleSessionInfoNew(RSChatSessionItemViewModel vm, string sessionId, string sessionType)
        {
            // Sends the same synchronous request and applies the same in-place mapping as
            // AddrListGetSingleSessionInfo, returning the same results for the same reply.
            string strErrMsg = string.Empty;
            string URL = RSShellData.g_UrlIMGetSingleSessionInfo;
            try
            {
                RestClient client = new RestClient(URL);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;

                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddParameter("sessionId", sessionId);
                request.AddParameter("sessionType", sessionType);
                var queryResult = client.Execute(request);
                string strContent = queryResult.Content;
                JObject obj = new JObject();
                obj = JObject.Parse(strContent);
                int code = (int)obj["code"];
                string msg = obj["msg"].ToString();
                if (code == 1)
                {
                    JToken search = obj.SelectToken("data");
                    if (search != null)
                    {
                        vm.CreateSessionUnixTime = RSShellFun.GetJTokenValue<string>(search, "createTime");
                        vm.CreateUser = RSShellFun.GetJTokenValue<int>(search, "createUser");
                        vm.CreateUserName = RSShellFun.GetJTokenValue<string>(search, "createUserName");
                        vm.GroupId = RSShellFun.GetJTokenValue<int>(search, "groupId");
                        vm.IUserID = RSShellFun.GetJTokenValue<int>(search, "receiverId");
                        vm.PrimaryKeyId = RSShellFun.GetJTokenValue<int>(search, "id");
                        vm.StrContent = RSShellFun.GetJTokenValue<string>(search, "latestContent");
                        vm.PublicUnixTime = RSShellFun.GetJTokenValue<string>(search, "latestTimeStamp");
                        vm.RecvIMToken = RSShellFun.GetJTokenValue<string>(search, "receiverIMToken");
                        vm.ImgHeader = RSShellFun.GetJTokenValue<string>(search, "sessionIconUrl");
                        vm.SessionId = RSShellFun.GetJTokenValue<string>(search, "sessionId");
                        vm.StrTitle = RSShellFun.GetJTokenValue<string>(search, "sessionName");
                        vm.StrUserName = vm.StrTitle;
                        vm.StrTitlePY = RSShellFun.GetJTokenValue<string>(search, "sessionNamePy");
                        vm.StrTitlePyInitial = RSShellFun.GetJTokenValue<string>(search, "sessionNamePyInitial");
                        vm.ChatSessionType = RSShellFun.ConterverSessionType(RSShellFun.GetJTokenValue<string>(search, "sessionType"));
                        vm.MessageCount = RSShellFun.GetJTokenValue<int>(search, "unreadMsg");

                        vm.SessionStatus = RSShellFun.GetJTokenValue<string>(search, "sessionStatus");

                        JToken settingItem = RSShellFun.GetJTokenValue<JToken>(search, "setting");

                        // As above, a missing setting leaves BDisturb unchanged.
                        if (settingItem != null)
                        {
                            vm.BDisturb = RSShellFun.GetJTokenValue<bool>(settingItem, "disturb");
                        }
                    }
                }
                else
                {
                    OperateHttpErrorCode(obj, msg);
                    return false;
                }
            }
            catch (Exception ex)
            {
                string strMsg = ex.Message;
                strErrMsg = RSShellData.g_StrServerConnectFailed;
                return false;
            }
            return true;
        }
        /// <summary>
        /// 获取消息列表
        /// </summary>
        /// <param name="timestamp"></param>
        /// <param name="clientType"></param>
        /// <param name="page"></param>
        /// <param name="rows"></param>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<bool> GetSyncMessageList(string timestamp, string clientType = "windows", int page = 1, int rows = 99999)
        {
            // Clears m_ListMessage before the request, so on failure the shared list is empty. On
            // code 1 it records the reply's timestamp globally and persists it for the current
            // user before reading the messages.
            m_ListMessage.Clear();
            string strErrMsg = string.Empty;
            string URL = RSShellData.g_UrlGetSyncMessageList;
            try
            {
                RestClient client = new RestClient(URL);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;

                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddParameter("timestamp", timestamp);
                request.AddParameter("clientType", clientType);
                request.AddParameter("page", page);
                request.AddParameter("rows", rows);
                var queryResult = await client.ExecuteAsync(request);
                string strContent = queryResult.Content;
                JObject obj = new JObject();
                obj = JObject.Parse(strContent);
                int code = (int)obj["code"];
                string msg = obj["msg"].ToString();
                if (code == 1)
                {
                    JToken search = obj.SelectToken("data");
                    // A reply without "data" returns true with the list empty and the stored
                    // timestamp untouched.
                    if (search == null)
                        return true;
                    string sessionid = RSShellFun.GetJTokenValue<string>(search, "sessionId");

                    // The server's timestamp replaces
                    // RSShellData.g_dbtimestampForGetOfflineMessage. It is then handed, with the
                    // current user name and id, to RSXMLClass.AddRSUserXmlClassList. This happens
                    // before the list is read, so it takes effect even when data.list is missing.
                    RSShellData.g_dbtimestampForGetOfflineMessage = RSShellFun.GetJTokenValue<string>(search, "timestamp");


                    RSXMLClass.AddRSUserXmlClassList(new RSUserXmlClass 
                    {                    
                        name = RSShellData.g_UserName,userid = RSShellData.g_UserID,
                        dbtimestamp = RSShellData.g_dbtimestampForGetOfflineMessage
                    });                    
                    JToken searchlist = RSShellFun.GetJTokenValue<JToken>(search, "list");
                    if (searchlist == null)
                        return true;
                    // Each message's fields are copied as sent: read counts come from readCnt and
                    // unreadCnt, and the sender token goes to StrMsgFrom.
                    for (int i = 0; i < searchlist.Count(); i++)
                    {
                        RSIMContentItemViewModel item = new RSIMContentItemViewModel();
                        item.GroupID = RSShellFun.GetJTokenValue<int>(searchlist[i], "groupId");
                        item.GroupUserCount = RSShellFun.GetJTokenValue<int>(searchlist[i], "groupMemberCount");
                        item.StrAppTemplateContent = RSShellFun.GetJTokenValue<string>(searchlist[i], "contentTemplate");
                        item.StrIMContent = RSShellFun.GetJTokenValue<string>(searchlist[i], "content");
                        item.StrIMID = RSShellFun.GetJTokenValue<string>(searchlist[i], "id");
                        item.StrIMMsgType = RSShellFun.GetJTokenValue<string>(searchlist[i], "msgType");
                        item.OffLine = RSShellFun.GetJTokenValue<bool>(searchlist[i], "offline");
                        item.StrIMSendTimeStamp = RSShellFun.GetJTokenValue<string>(searchlist[i], "sendTimeStamp");
                        item.StrOwnerHeader = RSShellFun.GetJTokenValue<string>(searchlist[i], "senderHead");
                        item.IMSenderID = RSShellFun.GetJTokenValue<int>(searchlist[i], "senderId");
                        item.StrOwnerName = RSShellFun.GetJTokenValue<string>(searchlist[i], "senderName");
                        item.SessionType = RSShellFun.ConterverSessionType(RSShellFun.GetJTokenValue<string>(searchlist[i], "sessionType"));
                        item.BReaded = RSShellFun.GetJTokenValue<bool>(searchlist[i], "read");
                        item.MsgreadCnt = RSShellFun.GetJTokenValue<int>(searchlist[i], "readCnt");
                        item.MsgunreadCnt = RSShellFun.GetJTokenValue<int>(searchlist[i], "unreadCnt");
                        item.StrMsgFrom = RSShellFun.GetJTokenValue<string>(searchlist[i], "senderToken");
                        // For announcement sessions, the displayed content is the contentTemplate
                        // text, which replaces the content field read above.
                        if(item.SessionType == RSShellData.EnumChatSessionType.AnnouncementNotice)
                        {
                            item.StrIMContent = item.StrAppTemplateContent;
                        }
                        item.StrSessionId = RSShellFun.GetJTokenValue<string>(searchlist[i], "sessionId");
                        
                        // Messages keep the server's order in the shared list.
                        m_ListMessage.Add(item);
                    }                    
                }
                else
                {
                    OperateHttpErrorCode(obj, msg);
                    return false;
                }
            }
            catch
            {
                strErrMsg = RSShellData.g_StrServerConnectFailed;
                return false;
            }
            return true;
        }
        /// <summary>
        /// 获取离线消息
        /// </summary>
        /// <param name="timestamp"></param>
        /// <param name="clientType"></param>
        /// <param name="page"></param>
        /// <param name="rows"></param>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<bool> GetOffLineMessageList(string timestamp, string clientType = "windows", int page = 1, int rows = 9999)
        {
            // ret starts true and is later set from the reply's data.finished flag, so the result
            // carries that flag rather than a success flag. Every exit returns the current ret. An
            // error code, an exception or a missing "data" before finished is read all return
            // true; after it is read, each exit returns that flag.
            bool ret = true;
            // Cleared up front, so after any failure the shared offline list is empty.
            m_ListOfflineMessage.Clear();
            string strErrMsg = string.Empty;
            string URL = RSShellData.g_UrlGetOfflineMessageList;
            try
            {
                RestClient client = new RestClient(URL);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;

                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddParameter("timestamp", timestamp);
                request.AddParameter("clientType", clientType);
                request.AddParameter("page", page);
                request.AddParameter("rows", rows);
                var queryResult = await client.ExecuteAsync(request);
                string strContent = queryResult.Content;
                JObject obj = new JObject();
                obj = JObject.Parse(strContent);
                int code = (int)obj["code"];
                string msg = obj["msg"].ToString();
                if (code == 1)
                {
                    // Unlike GetSyncMessageList, the timestamp stored and persisted here is the
                    // one the caller sent, not one from the reply. It is saved as soon as code 1
                    // arrives, before "data" is checked.
                    RSShellData.g_dbtimestampForGetOfflineMessage = timestamp;
                    RSXMLClass.AddRSUserXmlClassList(new RSUserXmlClass 
                    { 
                        name = RSShellData.g_UserName, userid = RSShellData.g_UserID,
                        dbtimestamp = RSShellData.g_dbtimestampForGetOfflineMessage
                    });

                    JToken search = obj.SelectToken("data");
                    if (search == null)
                        return ret;
                    string sessionid = RSShellFun.GetJTokenValue<string>(search, "sessionId");
                    // From here on, every exit, including a missing list, returns this finished
                    // value.
                    ret = RSShellFun.GetJTokenValue<bool>(search, "finished");

                    JToken searchlist = RSShellFun.GetJTokenValue<JToken>(search, "list");
                    if (searchlist == null)
                        return ret;

                    for (int i = 0; i < searchlist.Count(); i++)
                    {
                        RSIMContentItemViewModel item = new RSIMContentItemViewModel();
                        item.GroupID = RSShellFun.GetJTokenValue<int>(searchlist[i], "groupId");
                        item.GroupUserCount = RSShellFun.GetJTokenValue<int>(searchlist[i], "groupMemberCount");
                        item.StrAppTemplateContent = RSShellFun.GetJTokenValue<string>(searchlist[i], "contentTemplate");
                        item.StrIMContent = RSShellFun.GetJTokenValue<string>(searchlist[i], "content");
                        item.StrIMID = RSShellFun.GetJTokenValue<string>(searchlist[i], "id");
                        item.StrIMMsgType = RSShellFun.GetJTokenValue<string>(searchlist[i], "msgType");
                        item.OffLine = RSShellFun.GetJTokenValue<bool>(searchlist[i], "offline");
                        item.StrIMSendTimeStamp = RSShellFun.GetJTokenValue<string>(searchlist[i], "sendTimeStamp");
                        item.StrOwnerHeader = RSShellFun.GetJTokenValue<string>(searchlist[i], "senderHead");
                        item.IMSenderID = RSShellFun.GetJTokenValue<int>(searchlist[i], "senderId");
                        item.StrOwnerName = RSShellFun.GetJTokenValue<string>(searchlist[i], "senderName");
                        item.SessionType = RSShellFun.ConterverSessionType(RSShellFun.GetJTokenValue<string>(searchlist[i], "sessionType"));
                        item.BReaded = RSShellFun.GetJTokenValue<bool>(searchlist[i], "read");
                        item.MsgreadCnt = RSShellFun.GetJTokenValue<int>(searchlist[i], "readCnt");
                        item.MsgunreadCnt = RSShellFun.GetJTokenValue<int>(searchlist[i], "unreadCnt");
                        item.StrMsgFrom = RSShellFun.GetJTokenValue<string>(searchlist[i], "senderToken");

                        // Announcement sessions show their template text, as in
                        // GetSyncMessageList.
                        if (item.SessionType == RSShellData.EnumChatSessionType.AnnouncementNotice)
                        {
                            item.StrIMContent = item.StrAppTemplateContent;
                        }

                        item.StrSessionId = RSShellFun.GetJTokenValue<string>(searchlist[i], "sessionId");
                        // Offline messages go to their own shared list, separate from
                        // m_ListMessage.
                        m_ListOfflineMessage.Add(item);
                    }
                }
                else
                {
                    OperateHttpErrorCode(obj, msg);
                    return ret;
                }
            }
            catch
            {
                return ret;
            }
            return ret;
        }
        /// <summary>
        /// 取群消息
        /// </summary>
        /// <param name="groupid"></param>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<bool> AddrListGetGroupInfoById(RSChatSessionItemViewModel SessionItem, int groupid, bool bClear = false)
        {
            // With bClear the member list is emptied first, which sends the merge below down its
            // rebuild path. Without it, existing rows are updated in place, so the same row
            // objects are kept.
            if (bClear)
            {
                SessionItem.SettingsVM.ObsSettingsGroupUsers.Clear();
            }
            // Holds the members in server order. It drives both the rebuild and the incremental
            // merge below.
            List<RSIMUsersInfoViewModel> users = new List<RSIMUsersInfoViewModel>();

            string strErrMsg = string.Empty;
            string URL = RSShellData.g_UrlGetGroupInfoByGroudId;
            try
            {
                RestClient client = new RestClient(URL);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;

                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddParameter("groupId", groupid);                
                var queryResult = await client.ExecuteAsync(request);
                string strContent = queryResult.Content;
                JObject obj = new JObject();
                obj = JObject.Parse(strContent);
                int code = (int)obj["code"];
                string msg = obj["msg"].ToString();
                if (code == 1)
                {
                    // A reply without "data" returns true and changes nothing on SessionItem, not
                    // even the notice list.
                    JToken search = obj.SelectToken("data");
                    if (search != null)
                    {
                        // Gathers the group notice. It is published to ObsGroupNotice at the end
                        // only when it has a sender.
                        RSGroupNoticeItemViewModel vm = new RSGroupNoticeItemViewModel();

                        long createTime = RSShellFun.GetJTokenValue<long>(search, "createTime");                        
                        int createUser = RSShellFun.GetJTokenValue<int>(search, "createUser");
                        int groupStatus = RSShellFun.GetJTokenValue<int>(search, "groupStatus");
                        int hostId = RSShellFun.GetJTokenValue<int>(search, "hostId");
                        string hostName = RSShellFun.GetJTokenValue<string>(search, "hostName");
                        int id = RSShellFun.GetJTokenValue<int>(search, "id");
                        string name = RSShellFun.GetJTokenValue<string>(search, "name");
                        // The session item's subtitle and status are refreshed from the group
                        // record. Status is the integer groupStatus written as text.
                        SessionItem.StrSubTitle = RSShellFun.GetJTokenValue<string>(search, "orgName");
                        SessionItem.SessionStatus = groupStatus.ToString();

                        vm.NoticeContent = RSShellFun.GetJTokenValue<string>(search, "notice");
                        vm.NoticeSendTime = RSShellFun.GetJTokenValue<long>(search, "noticeSendTime");
                        vm.NoticeSenderId = RSShellFun.GetJTokenValue<int>(search, "noticeSender");
                        vm.NoticeSenderName = RSShellFun.GetJTokenValue<string>(search, "noticeSenderName");
                        vm.GroupID = groupid;

                        int schoolId = RSShellFun.GetJTokenValue<int>(search, "schoolId");
                        long updateTime = RSShellFun.GetJTokenValue<long>(search, "updateTime");
                        int updateUser = RSShellFun.GetJTokenValue<int>(search, "updateUser");

                        //群成员信息
                        JToken groupMemberList = RSShellFun.GetJTokenValue<JToken>(search, "groupMemberList");
                        if (groupMemberList != null)
                        {
                            for (int i = 0; i < groupMemberList.Count(); i++)
                            {
                                RSIMUsersInfoViewModel item = new RSIMUsersInfoViewModel();                                
                                // SettingsVM.GroupId is set from every member row, so the last
                                // row's groupId is the one that remains.
                                SessionItem.SettingsVM.GroupId = RSShellFun.GetJTokenValue<int>(groupMemberList[i], "groupId");
                                item.GroupId = RSShellFun.GetJTokenValue<int>(groupMemberList[i], "groupId");
                                item.PrimaryKeyId = RSShellFun.GetJTokenValue<int>(groupMemberList[i], "id");
                                item.MemberWeight = RSShellFun.GetJTokenValue<int>(groupMemberList[i], "memberWeight");
                                item.UserID = RSShellFun.GetJTokenValue<int>(groupMemberList[i], "userId");
                                item.StrNickName = RSShellFun.GetJTokenValue<string>(groupMemberList[i], "nickName");
                                item.ImgHeader = RSShellFun.GetJTokenValue<string>(groupMemberList[i], "userHead");
                                item.StrName = RSShellFun.GetJTokenValue<string>(groupMemberList[i], "userName");
                                

                                // The current user's row supplies the nickname shown in settings
                                // and sets the notice's permission, cast from memberWeight to
                                // EnumIMGroupPermission.
                                if (item.UserID == RSShellData.g_UserID)
                                {
                                    SessionItem.SettingsVM.StrNickName = item.StrNickName;
                                    vm.GroupPermission = (RSShellData.EnumIMGroupPermission)item.MemberWeight;
                                }

                                // The notice sender's avatar is taken from the member list, so a
                                // sender who is no longer a member gets no header image.
                                if(item.UserID == vm.NoticeSenderId)
                                {
                                    vm.NoticeSenderHeader = item.ImgHeader;
                                }

                                users.Add(item);

                                // The same check copies the permission into SettingsVM, so both
                                // the notice and the settings view carry the current user's level.
                                if (item.UserID == RSShellData.g_UserID)
                                {
                                    SessionItem.SettingsVM.GroupPermission = (RSShellData.EnumIMGroupPermission)item.MemberWeight;
                                }
                            }

                            #region
                            // If the list is empty, members are appended in server order with no
                            // sorting. Otherwise an incremental merge updates, inserts and removes
                            // rows, then sorts them.
                            if (SessionItem.SettingsVM.ObsSettingsGroupUsers.Count == 0)
                            {
                                foreach (RSIMUsersInfoViewModel iii in users)
                                {
                                    SessionItem.SettingsVM.ObsSettingsGroupUsers.Add(iii);
                                }
                            }
                            else
                            {
                                foreach (RSIMUsersInfoViewModel item in users)
                                {
                                    bool bfind = false;
                                    // Existing rows are matched by UserID and updated field by
                                    // field, so each keeps its instance.
                                    foreach (RSIMUsersInfoViewModel iii in SessionItem.SettingsVM.ObsSettingsGroupUsers)
                                    {                                       
                                        if(iii.UserID == item.UserID)
                                        {
                                            iii.MemberWeight = item.MemberWeight;
                                            iii.StrNickName = item.StrNickName;
                                            iii.StrName = item.StrName;
                                            iii.ImgHeader = item.ImgHeader;
                                            bfind = true;
                                            break;
                                        }
                                    }
                                    if(!bfind)
                                    {
                                        // A new member is placed right after the member that
                                        // precedes it in server order. Example: with server order
                                        // A, B, C and the list holding A, C, B's predecessor A
                                        // sits at index 0, so B goes to index 1. A new member at
                                        // server position 0 goes to the top.
                                        int iNewIndex = users.IndexOf(item) -1;
                                        if (iNewIndex < 0)
                                        {
                                            SessionItem.SettingsVM.ObsSettingsGroupUsers.Insert(0, item);
                                            continue;
                                        }

                                        //ObservableCollection<RSIMUsersInfoViewModel>列表只能这样遍历查找
                                        foreach (RSIMUsersInfoViewModel iii in SessionItem.SettingsVM.ObsSettingsGroupUsers.ToList())
                                        {
                                            // The loop walks a ToList snapshot so that Insert does
                                            // not break the enumeration. If the predecessor is not
                                            // in the list, the new member is not added.
                                            if (iii.UserID == users[iNewIndex].UserID)
                                            {
                                                int iii_index = SessionItem.SettingsVM.ObsSettingsGroupUsers.IndexOf(iii);
                                                SessionItem.SettingsVM.ObsSettingsGroupUsers.Insert(iii_index+1, item);                                              
                                            }
                                        }
                                    }
                                }
                                //删除
                                foreach (RSIMUsersInfoViewModel iii in SessionItem.SettingsVM.ObsSettingsGroupUsers.ToList())
                                {
                                    // This pass removes rows whose UserID no longer appears in the
                                    // server list. It iterates a snapshot, so Remove is allowed
                                    // during the loop.
                                    bool bfind = false;
                                    foreach (RSIMUsersInfoViewModel item in users)
                                    {
                                        if(iii.UserID == item.UserID)
                                        {
                                            bfind = true;
                                            break;
                                        }
                                    }
                                    if(!bfind)
                                    {
                                        SessionItem.SettingsVM.ObsSettingsGroupUsers.Remove(iii);
                                    }
                                }
                                List<RSIMUsersInfoViewModel> listCheckOrder = SessionItem.SettingsVM.ObsSettingsGroupUsers.ToList();

                                // The target order is MemberWeight descending, with ties ordered
                                // by UserID ascending. LINQ ordering is stable, so the later
                                // OrderByDescending keeps the UserID order within equal weights.
                                // Example: (id 5, weight 1), (id 3, weight 2), (id 7, weight 1)
                                // becomes 3, 5, 7.
                                List<RSIMUsersInfoViewModel> lsitOrder = SessionItem.SettingsVM.ObsSettingsGroupUsers.ToList().OrderBy(o=> o.UserID).ToList().OrderByDescending(o=>o.MemberWeight).ToList();
                                // Each target item is moved into position i in turn with
                                // ObservableCollection.Move, which raises move notifications
                                // instead of a reset. Items already in place are left alone.
                                for (int i =0;i < lsitOrder.Count;i++)
                                {
                                    int iindex = SessionItem.SettingsVM.ObsSettingsGroupUsers.IndexOf(lsitOrder[i]);
                                    if (iindex != i)
                                        SessionItem.SettingsVM.ObsSettingsGroupUsers.Move(iindex, i);
                                }
                            }
                            #endregion

                        }

                        // The notice collection is rebuilt every time: emptied, then given the
                        // notice only when noticeSender is greater than 0. A group without a
                        // notice therefore shows none.
                        SessionItem.SettingsVM.ObsGroupNotice.Clear();
                        if (vm.NoticeSenderId > 0)
                        {
                            SessionItem.SettingsVM.ObsGroupNotice.Add(vm);
                        }
                    }
                }
                else
                {
                    OperateHttpErrorCode(obj, msg);
                    return false;
                }
            }
            catch
            {
                strErrMsg = RSShellData.g_StrServerConnectFailed;
                return false;
            }
            return true;
        }
        /// <summary>
        /// 编辑群名
        /// </summary>
        /// <param name="name"></param>
        /// <param name="groupid"></param>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<bool> SettingsGroupReName(string name, int groupid)
        {
            // Renames a group by posting id and name. A non-1 code returns false without calling
            // OperateHttpErrorCode, so reporting that failure is left to the caller.
            string strErrMsg = string.Empty;
            string URL = RSShellData.g_UrlGroupReName;
            try
            {
                RestClient client = new RestClient(URL);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;

                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddParameter("id", groupid);
                request.AddParameter("name", name);
                var queryResult = await client.ExecuteAsync(request);
                string strContent = queryResult.Content;
                JObject obj = new JObject();
                obj = JObject.Parse(strContent);
                int code = (int)obj["code"];
                string msg = obj["msg"].ToString();
                if (code == 1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                strErrMsg = RSShellData.g_StrServerConnectFailed;
                return false;
            }
        }
        /// <summary>
        /// 编辑群昵称
        /// </summary>
        /// <param name="nickName"></param>
        /// <param name="groupid"></param>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<bool> SettingsGroupUserReNikeName(string nickName, int groupid)
        {
            // Posts groupId and nickName. Failure handling is the same as SettingsGroupReName:
            // false on a non-1 code or an exception, with nothing passed to OperateHttpErrorCode.
            string strErrMsg = string.Empty;
            string URL = RSShellData.g_UrlGroupUserReName;
            try
            {
                RestClient client = new RestClient(URL);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;

                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddParameter("groupId", groupid);
                request.AddParameter("nickName", nickName);
                var queryResult = await client.ExecuteAsync(request);
                string strContent = queryResult.Content;
                JObject obj = new JObject();
                obj = JObject.Parse(strContent);
                int code = (int)obj["code"];
                string msg = obj["msg"].ToString();
                if (code == 1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                strErrMsg = RSShellData.g_StrServerConnectFailed;
                return false;
            }
        }
        /// <summary>
        /// 打开关闭消息免扰
        /// </summary>
        /// <param name="sessionId"></param>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<bool> OnOffSessiondisturb(string sessionId)
        {
            // Sends only the session id, so the request names no target on or off state. The
            // caller learns only whether the server answered code 1.
            string strErrMsg = string.Empty;
            string URL = RSShellData.g_UrlSettingIMdisturbSession;
            try
            {
                RestClient client = new RestClient(URL);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;

                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddParameter("sessionId", sessionId);
                var queryResult = await client.ExecuteAsync(request);
                string strContent = queryResult.Content;
                JObject obj = new JObject();
                obj = JObject.Parse(strContent);
                int code = (int)obj["code"];
                string msg = obj["msg"].ToString();
                if (code == 1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                strErrMsg = RSShellData.g_StrServerConnectFailed;
                return false;
            }
        }
        public async System.Threading.Tasks.Task<bool> OnOffbannedGroup(int GroupId)
        {
            // Posts the group id as "id" to the banned-session URL, again with no target state. It
            // returns true on code 1 and false otherwise, with no OperateHttpErrorCode call.
            string strErrMsg = string.Empty;
            string URL = RSShellData.g_UrlSettingIMbannedSession;
            try
            {
                RestClient client = new RestClient(URL);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;

                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddParameter("id", GroupId);
                var queryResult = await client.ExecuteAsync(request);
                string strContent = queryResult.Content;
                JObject obj = new JObject();
                obj = JObject.Parse(strContent);
                int code = (int)obj["code"];
                string msg = obj["msg"].ToString();
                if (code == 1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                strErrMsg = RSShellData.g_StrServerConnectFailed;
                return false;
            }
        }
        /// <summary>
        /// 群主踢人
        /// </summary>
        /// <param name="ItemSelected"></param>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<bool> HttpRemoveUserFromGroup(RSIMUsersInfoViewModel ItemSelected)
        {
            // Builds a one-member JSON body from the selected member. The groupId comes from that
            // same member rather than a separate argument, so ItemSelected.GroupId must already
            // hold the group. Example body:
            // {"groupId":G,"groupMemberList":[{"userId":U,"userName":name,"userHead":head}]}.
            JObject MyJsonObjectPut = new JObject();

            JArray MyjsonArrayPut = new JArray();
            JObject objPutArray = new JObject();
            objPutArray["userId"] = ItemSelected.UserID;
            objPutArray["userName"] = ItemSelected.StrName;
            objPutArray["userHead"] = ItemSelected.ImgHeader;
            MyjsonArrayPut.Add(objPutArray);

            MyJsonObjectPut["groupId"] = ItemSelected.GroupId;
            MyJsonObjectPut["groupMemberList"] = MyjsonArrayPut;            
            string strErrMsg = string.Empty;
            string URL = RSShellData.g_UrlGroupRemoveUser;
            try
            {
                RestClient client = new RestClient(URL);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;

                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/json");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddJsonBody(MyJsonObjectPut.ToString());
                var queryResult = await client.ExecuteAsync(request);
                string strContent = queryResult.Content;
                JObject obj = new JObject();
                obj = JObject.Parse(strContent);
                int code = (int)obj["code"];
                string msg = obj["msg"].ToString();
                if (code == 1)
                {
                    return true;
                }
                else
                {
                    OperateHttpErrorCode(obj, msg);
                    return false;
                }
            }
            catch
            {
                strErrMsg = RSShellData.g_StrServerConnectFailed;
                return false;
            }
        }
        /// <summary>
        /// 设置群管理员
        /// </summary>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<bool> HttpAddManagersToGroup(int groupid, ObservableCollection<RSSelectUsersItemInfoViewModel> ObsItemSelected)
        {            
            // Selected people other than the requester are sent as userId and userName pairs, with
            // userId taken from the item's string ItemID. There is no orgList and no avatar here,
            // unlike group creation.
            JObject MyJsonObjectPut = new JObject();            
            JArray MyjsonArrayPut = new JArray();
            for (int i = 0; i < ObsItemSelected.Count; i++)
            {
                if (ObsItemSelected[i].IsRequester)
                    continue;
                else
                {
                    JObject objPutArray = new JObject();
                    objPutArray["userId"] = ObsItemSelected[i].ItemInfo.ItemID;
                    objPutArray["userName"] = ObsItemSelected[i].ItemInfo.ItemName;
                    MyjsonArrayPut.Add(objPutArray);
                }
            }
            // groupId comes from the argument, and the member array may be empty if only the
            // requester was selected.
            MyJsonObjectPut["groupId"] = groupid;
            MyJsonObjectPut["groupMemberList"] = MyjsonArrayPut;
            string strErrMsg = string.Empty;
            string URL = RSShellData.g_UrlAddManagersToGroup;
            try
            {
                RestClient client = new RestClient(URL);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;

                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/json");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddJsonBody(MyJsonObjectPut.ToString());
                var queryResult = await client.ExecuteAsync(request);
                string strContent = queryResult.Content;
                JObject obj = new JObject();
                obj = JObject.Parse(strContent);
                int code = (int)obj["code"];
                string msg = obj["msg"].ToString();
                if (code == 1)
                {
                    return true;
                }
                else
                {
                    OperateHttpErrorCode(obj, msg);
                    return false;
                }
            }
            catch
            {
                strErrMsg = RSShellData.g_StrServerConnectFailed;
                return false;
            }
        }
        /// <summary>
        /// 取消群管理员
        /// </summary>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<bool> HttpRemoveManagerFromGroup(RSIMUsersInfoViewModel vm)
        {
            // Mirrors HttpRemoveUserFromGroup for manager rights: one entry with userId and
            // userName, with groupId taken from the same view model.
            JObject MyJsonObjectPut = new JObject();

            JArray MyjsonArrayPut = new JArray();
            JObject objPutArray = new JObject();
            objPutArray["userId"] = vm.UserID;
            objPutArray["userName"] = vm.StrName;
            MyjsonArrayPut.Add(objPutArray);

            MyJsonObjectPut["groupId"] = vm.GroupId;
            MyJsonObjectPut["groupMemberList"] = MyjsonArrayPut;            
            string strErrMsg = string.Empty;
            string URL = RSShellData.g_UrlRemoveManagerFromGroup;
            try
            {
                RestClient client = new RestClient(URL);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;

                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/json");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddJsonBody(MyJsonObjectPut.ToString());
                var queryResult = await client.ExecuteAsync(request);
                string strContent = queryResult.Content;
                JObject obj = new JObject();
                obj = JObject.Parse(strContent);
                int code = (int)obj["code"];
                string msg = obj["msg"].ToString();
                if (code == 1)
                {
                    return true;
                }
                else
                {
                    OperateHttpErrorCode(obj, msg);
                    return false;
                }
            }
            catch
            {
                strErrMsg = RSShellData.g_StrServerConnectFailed;
                return false;
            }
        }
        /// <summary>
        /// 清除消息
        /// </summary>
        /// <param name="sessionid"></param>
        /// <param name="sessiontype"></param>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<bool> GroupDeleteSessionMsgRecord(string sessionid, string sessiontype)
        {
            // Clears a session's message record on the server, given its id and type. It returns
            // only the code-1 test and touches no local list.
            string strErrMsg = string.Empty;
            string URL = RSShellData.g_UrlClearSessionMsg;
            try
            {
                RestClient client = new RestClient(URL);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;

                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddParameter("sessionId", sessionid);
                request.AddParameter("sessionType", sessiontype);
                var queryResult = await client.ExecuteAsync(request);
                string strContent = queryResult.Content;
                JObject obj = new JObject();
                obj = JObject.Parse(strContent);
                int code = (int)obj["code"];
                string msg = obj["msg"].ToString();
                if (code == 1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                strErrMsg = RSShellData.g_StrServerConnectFailed;
                return false;
            }
        }

        public async System.Threading.Tasks.Task<bool> QuitGroupp(int GroupId)
        {
            // Posts groupId to leave the group. A non-1 code returns false and is not passed to
            // OperateHttpErrorCode.
            string strErrMsg = string.Empty;
            string URL = RSShellData.g_UrlSettingIMquitGroup;
            try
            {
                RestClient client = new RestClient(URL);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;

                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddParameter("groupId", GroupId);
                var queryResult = await client.ExecuteAsync(request);
                string strContent = queryResult.Content;
                JObject obj = new JObject();
                obj = JObject.Parse(strContent);
                int code = (int)obj["code"];
                string msg = obj["msg"].ToString();
                if (code == 1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                strErrMsg = RSShellData.g_StrServerConnectFailed;
                return false;
            }
        }
        /// <summary>
        /// 删除群聊
        /// </summary>
        /// <param name="GroupId"></param>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<bool> DisbandGroup(int GroupId)
        {
            // Posts groupId to the disband URL. Failure handling matches QuitGroupp, and no local
            // session or member list is changed here.
            string strErrMsg = string.Empty;
            string URL = RSShellData.g_UrlSettingIMdisbandGroup;
            try
            {
                RestClient client = new RestClient(URL);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;

                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddParameter("groupId", GroupId);
                var queryResult = await client.ExecuteAsync(request);
                string strContent = queryResult.Content;
                JObject obj = new JObject();
                obj = JObject.Parse(strContent);
                int code = (int)obj["code"];
                string msg = obj["msg"].ToString();
                if (code == 1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                strErrMsg = RSShellData.g_StrServerConnectFailed;
                return false;
            }
        }
        /// <summary>
        /// 发送群通知
        /// </summary>
        /// <param name="vm"></param>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<bool> GroupCreateNotice(RSGroupNoticeItemViewModel vm)
        {
            // Reads GroupID and NoticeContent from the notice view model. The reply's data is not
            // read back, so fields such as NoticeSendTime stay as they were until
            // AddrListGetGroupInfoById refreshes them.
            string strErrMsg = string.Empty;
            string URL = RSShellData.g_UrlIMGroupNoticeCreate;
            try
            {
                RestClient client = new RestClient(URL);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;

                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddParameter("groupId", vm.GroupID);
                request.AddParameter("notice", vm.NoticeContent);
                var queryResult = await client.ExecuteAsync(request);
                string strContent = queryResult.Content;
                JObject obj = new JObject();
                obj = JObject.Parse(strContent);
                int code = (int)obj["code"];
                string msg = obj["msg"].ToString();
                if (code == 1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                strErrMsg = RSShellData.g_StrServerConnectFailed;
                return false;
            }
        }

        public async System.Threading.Tasks.Task<bool> GroupUpadteNotice(RSGroupNoticeItemViewModel vm)
        {
            // Uses the same fields and handling as GroupCreateNotice, posted to the update URL.
            string strErrMsg = string.Empty;
            string URL = RSShellData.g_UrlIMGroupNoticeUpdate;
            try
            {
                RestClient client = new RestClient(URL);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;

                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddParameter("groupId", vm.GroupID);
                request.AddParameter("notice", vm.NoticeContent);
                var queryResult = await client.ExecuteAsync(request);
                string strContent = queryResult.Content;
                JObject obj = new JObject();
                obj = JObject.Parse(strContent);
                int code = (int)obj["code"];
                string msg = obj["msg"].ToString();
                if (code == 1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                strErrMsg = RSShellData.g_StrServerConnectFailed;
                return false;
            }
        }

        public async System.Threading.Tasks.Task<bool> GroupDeleteNotice(RSGroupNoticeItemViewModel vm)
        {
            // Only GroupID is sent, so the notice is addressed through its group. The view model
            // itself is not cleared here.
            string strErrMsg = string.Empty;
            string URL = RSShellData.g_UrlIMGroupNoticeDelete;
            try
            {
                RestClient client = new RestClient(URL);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;

                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddParameter("groupId", vm.GroupID);
                var queryResult = await client.ExecuteAsync(request);
                string strContent = queryResult.Content;
                JObject obj = new JObject();
                obj = JObject.Parse(strContent);
                int code = (int)obj["code"];
                string msg = obj["msg"].ToString();
                if (code == 1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                strErrMsg = RSShellData.g_StrServerConnectFailed;
                return false;
            }
        }

        /// <summary>
        /// 置顶
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="iTop"></param>
        /// <param name="sessionType"></param>
        /// <returns></returns>
        public async System.Threading.Tasks.Task<bool> SetSessionTop(string sessionId,int iTop,string sessionType)
        {
            // iTop is posted unchanged as "top", together with sessionId and sessionType. No local
            // session order is changed here.
            string strErrMsg = string.Empty;
            string URL = RSShellData.g_UrlSetSessionTop;
            try
            {
                RestClient client = new RestClient(URL);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;

                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddParameter("sessionId", sessionId);
                request.AddParameter("top", iTop);
                request.AddParameter("sessionType", sessionType);
                var queryResult = await client.ExecuteAsync(request);
                string strContent = queryResult.Content;
                JObject obj = new JObject();
                obj = JObject.Parse(strContent);
                int code = (int)obj["code"];
                string msg = obj["msg"].ToString();
                if (code == 1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                strErrMsg = RSShellData.g_StrServerConnectFailed;
                return false;
            }
        }

        public async System.Threading.Tasks.Task<bool> SetSessionHide(string sessionId,string sessionType)
        {
            // Posts sessionId and sessionType to the hide URL. The local session list is left as
            // it is; only the code-1 result is returned.
            string strErrMsg = string.Empty;
            string URL = RSShellData.g_UrlSetSessionHide;
            try
            {
                RestClient client = new RestClient(URL);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;

                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddParameter("sessionId", sessionId);
                request.AddParameter("sessionType", sessionType);
                var queryResult = await client.ExecuteAsync(request);
                string strContent = queryResult.Content;
                JObject obj = new JObject();
                obj = JObject.Parse(strContent);
                int code = (int)obj["code"];
                string msg = obj["msg"].ToString();
                if (code == 1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                strErrMsg = RSShellData.g_StrServerConnectFailed;
                return false;
            }
        }

        public async System.Threading.Tasks.Task<bool> RemoveSessionChecked(string sessionId)
        {
            // Posts only sessionId. It returns true on code 1, while any other code or exception
            // gives false with nothing reported through OperateHttpErrorCode.
            string strErrMsg = string.Empty;
            string URL = RSShellData.g_UrlCheckedRemoveSession;
            try
            {
                RestClient client = new RestClient(URL);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;

                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddParameter("sessionId", sessionId);
                var queryResult = await client.ExecuteAsync(request);
                string strContent = queryResult.Content;
                JObject obj = JObject.Parse(strContent);
                int code = (int)obj["code"];
                string msg = obj["msg"].ToString();
                if (code == 1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                strErrMsg = RSShellData.g_StrServerConnectFailed;
                return false;
            }
        }
        /// <summary>
        /// 消息列表已读未读
        /// </summary>
        /// <param name="vm"></param>
        /// <param name="msgid"></param>
        /// <returns></returns>
        public bool QueryMessageRead(RSIMMessageReceiverListViewModel vm, string msgid)
        {
            // Synchronous read-receipt query for one message id. It fills vm's totals and appends
            // readers to ObsReaded and non-readers to ObsUnRead. Neither collection is cleared
            // first, so the caller should pass a vm whose lists start empty.
            string strErrMsg = string.Empty;
            string URL = RSShellData.g_UrlIMQueryMessageRead;
            try
            {
                RestClient client = new RestClient(URL);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;

                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddParameter("objId", msgid);

                var queryResult = client.Execute(request);
                string strContent = queryResult.Content;
                JObject obj = new JObject();
                obj = JObject.Parse(strContent);
                int code = (int)obj["code"];
                string msg = obj["msg"].ToString();
                if (code == 1)
                {
                    JToken data = obj.SelectToken("data");
                    if (data != null)
                    {
                        // The totals come from the server's readCount and unreadCount, not from
                        // the lengths of the two lists built below.
                        vm.ReadCount = RSShellFun.GetJTokenValue<int>(data, "readCount"); ;
                        vm.UnReadCount = RSShellFun.GetJTokenValue<int>(data, "unreadCount"); ;                        

                        JToken readCountList = RSShellFun.GetJTokenValue<JToken>(data, "readCountList");
                        if (readCountList != null)
                        {
                            for(int i = 0;i < readCountList.Count();i++)
                            {
                                RSIMMessageListUserInfo iteminfo = new RSIMMessageListUserInfo();
                                iteminfo.Userid = RSShellFun.GetJTokenValue<string>(readCountList[i], "receiverId");
                                iteminfo.StrUserName= RSShellFun.GetJTokenValue<string>(readCountList[i], "receiverName");
                                iteminfo.ImgUserHeader = RSShellFun.GetJTokenValue<string>(readCountList[i], "receiverHead");
                                vm.ObsReaded.Add(iteminfo);
                            }
                        }
                        JToken unreadCountList = RSShellFun.GetJTokenValue<JToken>(data, "unreadCountList");
                        if (unreadCountList != null)
                        {
                            for (int i = 0; i < unreadCountList.Count(); i++)
                            {
                                RSIMMessageListUserInfo iteminfo = new RSIMMessageListUserInfo();
                                iteminfo.Userid = RSShellFun.GetJTokenValue<string>(unreadCountList[i], "receiverId");
                                iteminfo.StrUserName = RSShellFun.GetJTokenValue<string>(unreadCountList[i], "receiverName");
                                iteminfo.ImgUserHeader = RSShellFun.GetJTokenValue<string>(unreadCountList[i], "receiverHead");
                                vm.ObsUnRead.Add(iteminfo);
                            }
                        }
                    }
                    // Returns true for any code-1 reply, even one without data.
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                strErrMsg = RSShellData.g_StrServerConnectFailed;
                return false;
            }

        }

        public async System.Threading.Tasks.Task<bool> QueryMessageRead(List<RSIMContentItemViewModel> listvm)
        {
            // An empty list returns false before any request is made.
            if (listvm.Count <= 0)
                return false;

            string strErrMsg = string.Empty;
            string strMsgId = null;
            // The ids are joined with commas, so "11", "12", "13" becomes "11,12,13". The string
            // starts null, += treats null as empty, and TrimEnd then drops the trailing comma.
            foreach(RSIMContentItemViewModel vmer in listvm)
            {
                strMsgId += vmer.StrIMID;
                strMsgId += ",";
            }
            strMsgId = strMsgId.TrimEnd(new char[] { ',' });
            string URL = RSShellData.g_UrlIMQueryMessageRead;
            try
            {
                RestClient client = new RestClient(URL);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;

                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddParameter("objIds", strMsgId);
                var queryResult = await client.ExecuteAsync(request);
                string strContent = queryResult.Content;
                JObject obj = new JObject();
                obj = JObject.Parse(strContent);
                int code = (int)obj["code"];
                string msg = obj["msg"].ToString();
                if (code == 1)
                {
                    // m_LsitReadedList is cleared only on code 1, so after a failure it still
                    // holds the previous query's receivers.
                    m_LsitReadedList.Clear();

                    JToken data = RSShellFun.GetJTokenValue<JToken>(obj, "data");
                    if (data != null )
                    {
                        for(int i = 0; i < data.Count();i ++)
                        {
                            JToken jtokenMsgIDreadList = RSShellFun.GetJTokenValue<JToken>(data[i], "list");
                            string msgid = RSShellFun.GetJTokenValue<string>(data[i], "msgId");
                            int iReaded = 0;
                            int iUnReaded = 0;
                            // Each receiver becomes one entry tagged with the message id, and its
                            // read flag decides which counter grows. For example, receivers with
                            // read true, false, true give 2 read and 1 unread.
                            foreach(JToken token in jtokenMsgIDreadList)
                            {
                                RSIMMessageListUserInfo iteminfo = new RSIMMessageListUserInfo();
                                iteminfo.Msgid = msgid;
                                iteminfo.ReadStatus = RSShellFun.GetJTokenValue<bool>(token, "read");
                                iteminfo.ImgUserHeader = RSShellFun.GetJTokenValue<string>(token, "receiverHead");
                                iteminfo.Userid = RSShellFun.GetJTokenValue<string>(token, "receiverId");
                                iteminfo.StrUserName = RSShellFun.GetJTokenValue<string>(token, "receiverName");
                                if (iteminfo.ReadStatus)
                                    iReaded ++;
                                else
                                    iUnReaded ++;
                                m_LsitReadedList.Add(iteminfo);
                            }
                            // The counts go to the first view model whose StrIMID equals msgId. A
                            // msgId missing from listvm updates nothing, but its receivers still
                            // join m_LsitReadedList.
                            foreach(RSIMContentItemViewModel vmer in listvm)
                            {
                                if(vmer.StrIMID == msgid)
                                {
                                    vmer.MsgreadCnt = iReaded;
                                    vmer.MsgunreadCnt = iUnReaded;
                                    break;
                                }
                            }
                        }
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                strErrMsg = RSShellData.g_StrServerConnectFailed;
                return false;
            }

        }

        public async System.Threading.Tasks.Task<bool> HttpTransferGroup(int groupid,string userid)
        {
            // Posts groupId and userId to the group-transfer URL. A non-1 code goes through
            // OperateHttpErrorCode and returns false.
            string strErrMsg = string.Empty;
            string URL = RSShellData.g_UrlIMGroupTransfer;
            try
            {
                RestClient client = new RestClient(URL);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;

                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddParameter("groupId", groupid); 
                request.AddParameter("userId", userid);
                var queryResult = await client.ExecuteAsync(request);
                string strContent = queryResult.Content;
                JObject obj = new JObject();
                obj = JObject.Parse(strContent);
                int code = (int)obj["code"];
                string msg = obj["msg"].ToString();
                if (code == 1)
                {
                    return true;
                }
                else
                {
                    OperateHttpErrorCode(obj, msg);
                    return false;
                }
            }
            catch
            {
                strErrMsg = RSShellData.g_StrServerConnectFailed;
                return false;
            }
        }
        /// <summary>
        /// 更改群头像
        /// </summary>
        /// <param name="vm"></param>
        /// <param name="file"></param>
        /// <returns></returns>
        public bool ChangeGroupIcon(RSChatSessionItemViewModel vm, string file)
        {
            // Synchronous multipart upload: AddFile attaches the file at the given path as "file".
            // No Content-Type header is set, which leaves RestSharp to write the multipart header
            // with its boundary. A path that cannot be read ends in the catch and returns false.
            string strErrMsg = string.Empty;
            string URL = RSShellData.g_UrlChangeGroupIcon;
            try
            {
                RestClient client = new RestClient(URL);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;

                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);             
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                // The group id is taken from the session view model, which must already hold it.
                request.AddParameter("groupId", vm.GroupId);
                request.AddFile("file", file);
                var queryResult = client.Execute(request);
                string strContent = queryResult.Content;
                JObject obj = new JObject();
                obj = JObject.Parse(strContent);
                int code = (int)obj["code"];
                string msg = obj["msg"].ToString();
                if (code == 1)
                {
                    // On code 1, the "data" string from the reply is written into vm.ImgHeader, so
                    // the session picks up the new icon without another request.
                    vm.ImgHeader = RSShellFun.GetJTokenValue<string>(obj, "data");
                    return true;
                }
                else
                {
                    OperateHttpErrorCode(obj, msg);
                    return false;
                }
            }
            catch
            {
                strErrMsg = RSShellData.g_StrServerConnectFailed;
                return false;
            }
        }
    }
}
