/*
 * Sends the current user's profile changes and lookups to the server as form POSTs, and turns each
 * JSON reply into a bool plus the text in strRetShow. Every request carries the app key, login
 * way, client version and access token from the shared RSShellData globals and waits at most ten
 * seconds. Replies are read the same way each time: code 1 means success. On a failure reply, a
 * msgcode naming a forced upgrade or an access-token problem is passed to the App controller as an
 * event, and any exception is caught and becomes a false result. SwitchSchool chains into
 * GetUserInfo and GetAppRunType to refresh the session. GetNewUserInfo fills a
 * ChangeUserInfoViewModel, and UpdateNewUserInfo reads the same view model back.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;

namespace onlineClass.UserHead.Model
{
    /// <summary>
    /// Only strRetShow survives between calls, and each user-facing method overwrites it, so read
    /// it right after awaiting the call whose outcome it describes.
    /// </summary>
    public class ChangeUserInfoModel : RSCommonHttpDataAnalysis
    {
        /// <summary>
        /// Text for the UI after a call: a localized resource on most successes, the server's msg
        /// on a failure reply, and the ChangeUserInfoReturn0 resource after an exception.
        /// GetNewUserInfo and UpdateNewUserInfo keep the server msg even on success.
        /// </summary>
        public string strRetShow { get; set; }
        /// <summary>
        /// Uploads the image at the local path file as the multipart part named file, and on code 1
        /// stores the server's new head URL in the global g_UserHeadImgPath. An exception from
        /// building the request, sending it or reading data.headUrl ends in the catch and returns
        /// false with ChangeUserInfoReturn0.
        /// </summary>
        public async Task<bool> UploadHead(string file)
        {
            var TempStrRet = string.Empty;
            var surl = RSShellData.g_UrlChangeHead;
            try
            {
                // A new client and request are built on each call, so calls share no connection
                // object.
                var client = new RestClient(surl);
                var request = new RestRequest(Method.POST);
                // Timeout is in milliseconds, so 10000 gives the server ten seconds.
                request.Timeout = 10000;
                // The same AppKey, LoginWay, AccessToken and AppClientVersion values from
                // RSShellData go with every request in this file. GetUserInfo instead sends the
                // token as a form field.
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddFile("file", file);
                // Awaiting keeps the calling thread free during the upload. A transport error
                // shows up as an empty or non-JSON Content, which then fails to parse below.
                IRestResponse response = await client.ExecuteAsync(request);


                var strRet = response.Content;

                //解析返回值
                JObject jOb = new JObject();
                // An empty body yields null and a non-object JSON body fails the cast, so both
                // land in the catch instead of returning a partial result.
                jOb = (JObject)JsonConvert.DeserializeObject(strRet);
                // The explicit cast accepts a number or a numeric string, so 1 and "1" both count
                // as success. A missing code field throws and is caught.
                int nRetCode = (int)jOb["code"];

                string strMsg = jOb["msg"].ToString();
                // The server's msg is the default text, and the success branch replaces it with a
                // localized string, so a failed reply shows the server's own wording.
                strRetShow = strMsg;

                if (nRetCode == 1)
                {
                    // A success reply is expected to carry data.headUrl. Without it the chained
                    // indexer throws and the catch path returns false.
                    RSShellData.g_UserHeadImgPath = jOb["data"]["headUrl"].ToString();
                    strRetShow = Application.Current.FindResource("ChangeUserInfoReturn1").ToString();
                    return true;

                }
                else
                {
                    // Only failure replies that have a msgcode reach the App controller. Matching
                    // is by substring, and the upgrade check comes first, so a msgcode containing
                    // both names raises only AppCheckUpdataEvent.
                    if (jOb.ContainsKey("msgcode"))
                    {
                        if (jOb["msgcode"].ToString().Contains("app_force_upgrade"))
                        {
                            var app = Application.Current as App;
                            app.AppController.OperateEvent(RSShellData.AppOperateEvent.AppCheckUpdataEvent, null);
                        }
                        else if (jOb["msgcode"].ToString().Contains("auth_access_token_invalid") || jOb["msgcode"].ToString().Contains("auth_access_token_empty"))
                        {
                            var app = Application.Current as App;
                            // Unlike the upgrade event, the token-error event gets the server's
                            // msg as its argument.
                            app.AppController.OperateEvent(RSShellData.AppOperateEvent.AppAccessTokenError, strMsg);
                        }
                    }
                    // A failure reply returns false whether or not an event was raised, and
                    // strRetShow keeps the server msg.
                    return false;
                }  
            }
            catch
            {
                // Any exception, from building the request through parsing, is reported with the
                // generic ChangeUserInfoReturn0 text, and the exception itself is discarded.
                strRetShow = Application.Current.FindResource("ChangeUserInfoReturn0").ToString();
                TempStrRet = string.Empty;
                return false;
            }

        }

        /// <summary>
        /// Sends the new alias as the form field userAlias. It calls Execute synchronously, so the
        /// caller blocks for up to the ten-second timeout. Results and events follow the same
        /// pattern as UploadHead, but nothing global is updated on success.
        /// </summary>
        public bool UploadUserName(string username)
        {
            var TempStrRet = string.Empty;
            var surl = RSShellData.g_UrlChangeUserName;
            try
            {
                var client = new RestClient(surl);
                var request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddParameter("userAlias", username);
                IRestResponse response = client.Execute(request);


                var strRet = response.Content;

                //解析返回值
                JObject jOb = new JObject();
                jOb = (JObject)JsonConvert.DeserializeObject(strRet);
                int nRetCode = (int)jOb["code"];

                string strMsg = jOb["msg"].ToString();

                strRetShow = strMsg;

                if (nRetCode == 1)
                {
                    strRetShow = Application.Current.FindResource("ChangeUserInfoReturn1").ToString();
                    return true;

                }
                else
                {
                    if (jOb.ContainsKey("msgcode"))
                    {
                        if (jOb["msgcode"].ToString().Contains("app_force_upgrade"))
                        {
                            var app = Application.Current as App;
                            app.AppController.OperateEvent(RSShellData.AppOperateEvent.AppCheckUpdataEvent, null);
                        }
                        else if (jOb["msgcode"].ToString().Contains("auth_access_token_invalid") || jOb["msgcode"].ToString().Contains("auth_access_token_empty"))
                        {
                            var app = Application.Current as App;
                            app.AppController.OperateEvent(RSShellData.AppOperateEvent.AppAccessTokenError, strMsg);
                        }
                    }
                    return false;
                }   
            }
            catch
            {
                strRetShow = Application.Current.FindResource("ChangeUserInfoReturn0").ToString();
                TempStrRet = string.Empty;
                return false;
            }

        }

        /// <summary>
        /// Posts the phone number as mobilePhone to g_UrlCheckMobile and only reports the server's
        /// verdict. It keeps no state, so UploadMobile must be given the number again along with
        /// the code.
        /// </summary>
        public async Task<bool> UploadMobileGetCode(string mobile)
        {
            var TempStrRet = string.Empty;
            var surl = RSShellData.g_UrlCheckMobile;
            try
            {
                var client = new RestClient(surl);
                var request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddParameter("mobilePhone", mobile);
                IRestResponse response = await client.ExecuteAsync(request);


                var strRet = response.Content;

                //解析返回值
                JObject jOb = new JObject();
                jOb = (JObject)JsonConvert.DeserializeObject(strRet);
                int nRetCode = (int)jOb["code"];
                string strMsg = jOb["msg"].ToString();
                strRetShow = strMsg;
                if (nRetCode == 1)
                {
                    strRetShow = Application.Current.FindResource("ChangeUserInfoReturn1").ToString();
                    return true;
                }
                else
                {
                    if (jOb.ContainsKey("msgcode"))
                    {
                        if (jOb["msgcode"].ToString().Contains("app_force_upgrade"))
                        {
                            var app = Application.Current as App;
                            app.AppController.OperateEvent(RSShellData.AppOperateEvent.AppCheckUpdataEvent, null);
                        }
                        else if (jOb["msgcode"].ToString().Contains("auth_access_token_invalid") || jOb["msgcode"].ToString().Contains("auth_access_token_empty"))
                        {
                            var app = Application.Current as App;
                            app.AppController.OperateEvent(RSShellData.AppOperateEvent.AppAccessTokenError, strMsg);
                        }
                    }
                    return false;
                }
            }
            catch
            {
                strRetShow = Application.Current.FindResource("ChangeUserInfoReturn0").ToString();
                TempStrRet = string.Empty;
                return false;
            }
        }

        /// <summary>
        /// Sends the new number and the code the user typed as mobilePhone and inputCode. Checking
        /// the code is left to the server, and code 1 is the only success signal.
        /// </summary>
        public async Task<bool> UploadMobile(string newmobile, string code)
        {
            var TempStrRet = string.Empty;
            var surl = RSShellData.g_UrlChangeMobile;
            try
            {
                var client = new RestClient(surl);
                var request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddParameter("mobilePhone", newmobile);
                request.AddParameter("inputCode", code);
                IRestResponse response = await client.ExecuteAsync(request);


                var strRet = response.Content;

                //解析返回值
                JObject jOb = new JObject();
                jOb = (JObject)JsonConvert.DeserializeObject(strRet);
                int nRetCode = (int)jOb["code"];
                string strMsg = jOb["msg"].ToString();
                strRetShow = strMsg;
                if (nRetCode == 1)
                {
                    strRetShow = Application.Current.FindResource("ChangeUserInfoReturn1").ToString();
                    return true;
                }
                else
                {
                    if (jOb.ContainsKey("msgcode"))
                    {
                        if (jOb["msgcode"].ToString().Contains("app_force_upgrade"))
                        {
                            var app = Application.Current as App;
                            app.AppController.OperateEvent(RSShellData.AppOperateEvent.AppCheckUpdataEvent, null);
                        }
                        else if (jOb["msgcode"].ToString().Contains("auth_access_token_invalid") || jOb["msgcode"].ToString().Contains("auth_access_token_empty"))
                        {
                            var app = Application.Current as App;
                            app.AppController.OperateEvent(RSShellData.AppOperateEvent.AppAccessTokenError, strMsg);
                        }
                    }
                    return false;
                }
            }
            catch
            {
                strRetShow = Application.Current.FindResource("ChangeUserInfoReturn0").ToString();
                TempStrRet = string.Empty;
                return false;
            }
        }

        /// <summary>
        /// Posts schoolId, and on success refreshes the session before notifying the UI. Both
        /// refresh calls swallow their own exceptions, so this method still returns true when the
        /// switch succeeded but a refresh did not.
        /// </summary>
        public async Task<bool> SwitchSchool(int sid)
        {
            var TempStrRet = string.Empty;
            var surl = RSShellData.g_UrlSwitchSchool;
            try
            {
                var client = new RestClient(surl);
                var request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddParameter("schoolId", sid);
                IRestResponse response = await client.ExecuteAsync(request);


                var strRet = response.Content;

                //解析返回值
                JObject jOb = new JObject();
                jOb = (JObject)JsonConvert.DeserializeObject(strRet);
                int nRetCode = (int)jOb["code"];
                string strMsg = jOb["msg"].ToString();
                strRetShow = strMsg;

                if (nRetCode == 1)
                {
                    strRetShow = Application.Current.FindResource("ChangeUserInfoReturn1").ToString();
                    // GetUserInfo and then GetAppRunType run synchronously one after the other, so
                    // both have finished before the event below is raised.
                    GetUserInfo();
                    GetAppRunType();
                    var TempApp = Application.Current as App;
                    // Raised last, so handlers see the g_SoftVer value that GetAppRunType has just
                    // written.
                    TempApp.AppController.OperateEvent(RSShellData.AppOperateEvent.SetUserHeadEvent, null);
                    return true;

                }
                else
                {
                    if (jOb.ContainsKey("msgcode"))
                    {
                        if (jOb["msgcode"].ToString().Contains("app_force_upgrade"))
                        {
                            var app = Application.Current as App;
                            app.AppController.OperateEvent(RSShellData.AppOperateEvent.AppCheckUpdataEvent, null);
                        }
                        else if (jOb["msgcode"].ToString().Contains("auth_access_token_invalid") || jOb["msgcode"].ToString().Contains("auth_access_token_empty"))
                        {
                            var app = Application.Current as App;
                            app.AppController.OperateEvent(RSShellData.AppOperateEvent.AppAccessTokenError, strMsg);
                        }
                    }
                    return false;
                }
            }
            catch
            {
                strRetShow = Application.Current.FindResource("ChangeUserInfoReturn0").ToString();
                TempStrRet = string.Empty;
                return false;
            }
        }

        /// <summary>
        /// 获取系统权限（学生系统、教师系统）
        /// </summary>
        public void GetAppRunType()
        {
            // Asks g_UrlRunAppType which apps the token may use and reduces the answer to
            // g_SoftVer. The result is -1 only when data holds exactly one entry whose appAlias
            // contains classCombine, and 0 otherwise. A non-1 code, a missing data field or any
            // exception leaves g_SoftVer unchanged. This call raises no App events and never sets
            // strRetShow.
            var TempStrRet = string.Empty;
            var surl = RSShellData.g_UrlRunAppType;
            try
            {
                var client = new RestClient(surl);
                var request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
               request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
               // Execute blocks until the reply arrives or the timeout passes, so g_SoftVer is
               // settled by the time this method returns to SwitchSchool.
               IRestResponse response = client.Execute(request);
               var strRet = response.Content;

                JObject jOb1 = new JObject();
                jOb1 = (JObject)JsonConvert.DeserializeObject(strRet);
                int nRetCode = (int)jOb1["code"];

                string strMsg = jOb1["msg"].ToString();

                if (nRetCode == 1)
                {
                    
                    // SelectToken returns null when data is absent, which skips the update. An
                    // entry without appAlias makes the Value<string> call throw, and the catch
                    // then leaves g_SoftVer as it was.
                    var jsondata = ((JToken)jOb1).SelectToken("data");
                    if (jsondata != null)
                    {
                        // Example: data [{"appAlias":"classCombine"}] gives -1, [] gives 0, and
                        // two entries give 0 whatever their aliases.
                        if (jsondata.Count() == 0)
                        {
                            RSShellData.g_SoftVer = 0;
                        }
                        else if (jsondata.Count() > 1)
                        {
                            RSShellData.g_SoftVer = 0;
                        }
                        else if (jsondata[0].SelectToken("appAlias").Value<string>().Contains("classCombine"))//classCombine:学生版、teacher:教师版
                        {
                            RSShellData.g_SoftVer = -1;
                        }
                        else
                        {
                            RSShellData.g_SoftVer = 0;
                        }
                    }
                }


            }
            catch
            {
                // Failures are swallowed, and the caller's only sign is that g_SoftVer did not
                // change.
                TempStrRet = string.Empty;

            }

            return;
        }
        /// <summary>
        /// 获取当前登录用户信息
        /// </summary>
        public void GetUserInfo()
        {
            // Posts the access token as the form field accessToken to
            // g_UrlSafetyLoginGetLoginInfo. On code 1 it hands the whole parsed reply to the
            // GetUserInfo overload that takes a JObject; on failure it raises the same upgrade or
            // token-error events as the other calls. It returns nothing and swallows every
            // exception, so callers cannot tell whether the refresh happened.
            var TempStrRet = string.Empty;
            var surl = RSShellData.g_UrlSafetyLoginGetLoginInfo;


            try
            {
                var client = new RestClient(surl);
                var request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddParameter("accessToken", RSShellData.g_AccessToken);
                // Synchronous, so SwitchSchool continues only after the reply has been handled.
                IRestResponse response = client.Execute(request);

                var strRet = response.Content;

                JObject jOb1 = new JObject();

                jOb1 = (JObject)JsonConvert.DeserializeObject(strRet);

                int nRetCode = (int)jOb1["code"];

                string strMsg = jOb1["msg"].ToString();
                if (nRetCode == 1)
                {
                    // The whole reply object is passed on, not only its data field.
                    GetUserInfo(jOb1);
                }
                else
                {
                    if (jOb1.ContainsKey("msgcode"))
                    {
                        if (jOb1["msgcode"].ToString().Contains("app_force_upgrade"))
                        {
                            var app = Application.Current as App;
                            app.AppController.OperateEvent(RSShellData.AppOperateEvent.AppCheckUpdataEvent, null);
                        }
                        else if (jOb1["msgcode"].ToString().Contains("auth_access_token_invalid") || jOb1["msgcode"].ToString().Contains("auth_access_token_empty"))
                        {
                            var app = Application.Current as App;
                            app.AppController.OperateEvent(RSShellData.AppOperateEvent.AppAccessTokenError, strMsg);
                        }
                    }
                }
            }
            catch
            {
                TempStrRet = string.Empty;

            }

            return;

        }


        /// <summary>
        /// łČ¡ËNвiш»©\ЇТ
        /// </summary>
        public async Task<bool> GetNewUserInfo(ChangeUserInfoViewModel vm)
        {
            // Loads the profile for editing into vm. Plain fields are copied from data, the sex,
            // nation and political-status codes become list positions, and the dict section
            // rebuilds the four option lists. Any code-1 reply returns true, even one without
            // data, which leaves vm untouched. An exception, such as a non-numeric code, returns
            // false with ChangeUserInfoReturn0 and may leave vm partly filled.
            var TempStrRet = string.Empty;
            var surl = RSShellData.g_UrlNewUserHead;
            try
            {
                var client = new RestClient(surl);
                var request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("accessToken", RSShellData.g_AccessToken);
                IRestResponse response = await client.ExecuteAsync(request);


                string strRet = response.Content;

                //解析返回值
                JObject jOb = new JObject();
                jOb = (JObject)JsonConvert.DeserializeObject(strRet);

                int nRetCode = (int)jOb["code"];

                string strMsg = jOb["msg"].ToString();
                // On success strRetShow keeps this server msg, because no localized success text
                // is set here.
                strRetShow = strMsg;
                if (nRetCode == 1)
                {
                    JToken data = jOb.SelectToken("data");
                    if (data != null)
                    {
                        // The lists are cleared before refilling so that repeated loads do not
                        // append duplicate options. If the reply has no dict they stay empty, and
                        // UpdateNewUserInfo then throws when it indexes them.
                        vm.ListSex.Clear();
                        vm.ListInterest.Clear();
                        vm.ListNationals.Clear();
                        vm.ListPolitical.Clear();

                        vm.Birthday = RSShellFun.GetJTokenValue<string>(data, "birthday");
                        vm.QQ = RSShellFun.GetJTokenValue<string>(data, "qq");
                        vm.EMail = RSShellFun.GetJTokenValue<string>(data, "email");
                        vm.Weibo = RSShellFun.GetJTokenValue<string>(data, "weibo");
                        vm.UserAlias = RSShellFun.GetJTokenValue<string>(data, "userAlias");

                        string sex = RSShellFun.GetJTokenValue<string>(data, "sex");
                        if (!string.IsNullOrEmpty(sex))
                        {
                            // Server codes are treated as 1-based and stored as 0-based positions:
                            // sex "2" gives SelectSexId 1, and "0" or a negative value falls back
                            // to 0. UpdateNewUserInfo sends back the ID at that position, so code
                            // k round-trips only when the dictionary lists its entries in code
                            // order from 1.
                            vm.SelectSexId = int.Parse(sex) > 0 ? int.Parse(sex) - 1 : 0;
                        }

                        string national = RSShellFun.GetJTokenValue<string>(data, "national");
                        if (!string.IsNullOrEmpty(national))
                        {
                            // Same 1-based to 0-based mapping as sex, used later as a position in
                            // ListNationals.
                            vm.SelectNationalId = int.Parse(national) > 0 ? int.Parse(national) - 1 : 0;
                        }


                        vm.IDNO = RSShellFun.GetJTokenValue<string>(data, "idCardNumber");
                        vm.strUserName = RSShellFun.GetJTokenValue<string>(data, "userName");
                        vm.EducationNumber = RSShellFun.GetJTokenValue<string>(data, "educationNumber");
                        vm.ExaminationNumber = RSShellFun.GetJTokenValue<string>(data, "unifiedExaminationNumber");
                        vm.FromTeachingDate = RSShellFun.GetJTokenValue<string>(data, "fromTeachingDate");

                        string politics_status = RSShellFun.GetJTokenValue<string>(data, "politicsStatus");
                        if (!string.IsNullOrEmpty(politics_status))
                        {
                            // Same mapping again, used later as a position in ListPolitical.
                            vm.SelectPoliticallId = int.Parse(politics_status) > 0 ? int.Parse(politics_status) - 1 : 0;
                        }

                        vm.UserHead = RSShellFun.GetJTokenValue<string>(data, "userHead");
                        vm.Address = RSShellFun.GetJTokenValue<string>(data, "currentAddress");
                        vm.strMobilePhone = RSShellFun.GetJTokenValue<string>(data, "mobilePhone");//手机号码
                        JToken Jprofessions = RSShellFun.GetJTokenValue<JToken>(data, "professions");//{"code":"1","value":"校长"},{"code":"2","value":"教研人员"}
                        if (Jprofessions != null)
                        {
                            // Only the first three entries reach Professions1 to Professions3, and
                            // later entries are read and dropped. Slots beyond the entry count are
                            // not reset and keep whatever they held before.
                            for (int i = 0; i < Jprofessions.Count(); i++)
                            {
                                string value = RSShellFun.GetJTokenValue<string>(Jprofessions[i], "");
                                if (i == 0)
                                {
                                    vm.Professions1 = value;
                                }
                                if (i == 1)
                                {
                                    vm.Professions2 = value;
                                }
                                if (i == 2)
                                {
                                    vm.Professions3 = value;
                                }
                            }
                        }

                        JToken JdRet = RSShellFun.GetJTokenValue<JToken>(data, "dict");
                        if (JdRet != null)
                        {
                            JToken JRetsex = RSShellFun.GetJTokenValue<JToken>(JdRet, "sex");//性别字典
                            if (JRetsex != null)
                            {
                                // Each dictionary entry becomes a Datedict with the code as ID and
                                // the display text as ValueName, in the order the server sends
                                // them. The selection positions set above refer to that order.
                                for (int i = 0; i < JRetsex.Count(); i++)
                                {
                                    Datedict TempD = new Datedict();
                                    TempD.ID = RSShellFun.GetJTokenValue<string>(JRetsex[i], "code");
                                    TempD.ValueName = RSShellFun.GetJTokenValue<string>(JRetsex[i], "value");
                                    vm.ListSex.Add(TempD);
                                }
                            }

                            JToken JRetnation = RSShellFun.GetJTokenValue<JToken>(JdRet, "nation");//民族字典
                            if (JRetnation != null)
                            {
                                for (int i = 0; i < JRetnation.Count(); i++)
                                {
                                    Datedict TempD = new Datedict();
                                    TempD.ID = RSShellFun.GetJTokenValue<string>(JRetnation[i], "code");
                                    TempD.ValueName = RSShellFun.GetJTokenValue<string>(JRetnation[i], "value");
                                    vm.ListNationals.Add(TempD);
                                }
                            }

                            // These dictionary keys (nation, political_status) differ from the
                            // field names read from data (national, politicsStatus), and each must
                            // match the server reply exactly.
                            JToken JRetpolitics_status = RSShellFun.GetJTokenValue<JToken>(JdRet, "political_status");//政治面貌字典
                            if (JRetpolitics_status != null)
                            {
                                for (int i = 0; i < JRetpolitics_status.Count(); i++)
                                {
                                    Datedict TempD = new Datedict();
                                    TempD.ID = RSShellFun.GetJTokenValue<string>(JRetpolitics_status[i], "code");
                                    TempD.ValueName = RSShellFun.GetJTokenValue<string>(JRetpolitics_status[i], "value");
                                    vm.ListPolitical.Add(TempD);
                                }
                            }

                            JToken JRetinterest = RSShellFun.GetJTokenValue<JToken>(JdRet, "interest");//兴趣爱好字典
                            if (JRetinterest != null)
                            {
                                for (int i = 0; i < JRetinterest.Count(); i++)
                                {
                                    Datedict TempD = new Datedict();
                                    TempD.ID = RSShellFun.GetJTokenValue<string>(JRetinterest[i], "code");
                                    TempD.ValueName = RSShellFun.GetJTokenValue<string>(JRetinterest[i], "value");
                                    vm.ListInterest.Add(TempD);
                                }
                            }
                        }

                        // Runs after the dict block because it marks items already in
                        // ListInterest: each code in interests sets BChecked on the item with that
                        // ID. For example, [{"code":"1"}] checks the item with ID "1". Codes with
                        // no dictionary entry are ignored, and with no dict nothing is checked.
                        JToken JRetInterests = RSShellFun.GetJTokenValue<JToken>(data, "interests");//{"code":"1","value":"教育、管理"}
                        if (JRetInterests != null)
                        {
                            for (int i = 0; i < JRetInterests.Count(); i++)
                            {
                                string code = RSShellFun.GetJTokenValue<string>(JRetInterests[i], "code");
                                foreach (Datedict item in vm.ListInterest)
                                {
                                    if (item.ID == code)
                                    {
                                        item.BChecked = true;
                                    }
                                }

                            }
                        }
                    }
                    return true;


                }
                else
                {
                    if (jOb.ContainsKey("msgcode"))
                    {
                        if (jOb["msgcode"].ToString().Contains("app_force_upgrade"))
                        {
                            var app = Application.Current as App;
                            app.AppController.OperateEvent(RSShellData.AppOperateEvent.AppCheckUpdataEvent, null);
                        }
                        else if (jOb["msgcode"].ToString().Contains("auth_access_token_invalid") || jOb["msgcode"].ToString().Contains("auth_access_token_empty"))
                        {
                            var app = Application.Current as App;
                            app.AppController.OperateEvent(RSShellData.AppOperateEvent.AppAccessTokenError, strMsg);
                        }
                    }
                    return false;
                }

            }
            catch
            {
                strRetShow = Application.Current.FindResource("ChangeUserInfoReturn0").ToString();
                TempStrRet = string.Empty;

            }

            // Reached only from the catch, because both branches of the try return.
            return false;

        }
        /// <summary>
        /// >e]үvi
        /// </summary>
        public async Task<bool> UpdateNewUserInfo(ChangeUserInfoViewModel vm)
        {
            // Posts every editable field of vm to g_UrlNewUserHeadUpdate and expects vm to have
            // been filled by GetNewUserInfo. Sex, national and politicsStatus are sent as the ID
            // at the selected list position, so an empty list or an index past its end throws, and
            // the catch returns false with ChangeUserInfoReturn0. On code 1 strRetShow keeps the
            // server msg.
            var TempStrRet = string.Empty;
            var surl = RSShellData.g_UrlNewUserHeadUpdate;
            try
            {
                var client = new RestClient(surl);
                var request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("accessToken", RSShellData.g_AccessToken);
                request.AddParameter("birthday", vm.Birthday);
                request.AddParameter("qq", vm.QQ);
                request.AddParameter("email", vm.EMail);
                request.AddParameter("weibo", vm.Weibo);
                request.AddParameter("userAlias", vm.UserAlias);
                // Example: SelectSexId 1 sends ListSex[1].ID, the code of the second sex
                // dictionary entry.
                request.AddParameter("sex", vm.ListSex[vm.SelectSexId].ID);
                request.AddParameter("national", vm.ListNationals[vm.SelectNationalId].ID);
                request.AddParameter("idCardNumber", vm.IDNO);
                request.AddParameter("userName", vm.strUserName);
                request.AddParameter("educationNumber", vm.EducationNumber);
                request.AddParameter("unifiedExaminationNumber", vm.ExaminationNumber);
                request.AddParameter("fromTeachingDate", vm.FromTeachingDate);
                request.AddParameter("politicsStatus", vm.ListPolitical[vm.SelectPoliticallId].ID);
                request.AddParameter("currentAddress", vm.Address);
                // professions is repeated once for each non-null slot, so two filled slots send
                // two professions fields. Only null is skipped, so an empty string is still sent.
                if (vm.Professions1 != null)
                {
                    request.AddParameter("professions", vm.Professions1);
                }
                if (vm.Professions2 != null)
                {
                    request.AddParameter("professions", vm.Professions2);
                }
                if (vm.Professions3 != null)
                {
                    request.AddParameter("professions", vm.Professions3);
                }
                // One interests field is sent for each checked item, and with nothing checked the
                // field is left out entirely.
                foreach (Datedict item in vm.ListInterest)
                {
                    if (item.BChecked)
                    {
                        request.AddParameter("interests", item.ID);
                    }
                }

                IRestResponse response = await client.ExecuteAsync(request);


                string strRet = response.Content;

                //解析返回值
                JObject jOb = new JObject();
                jOb = (JObject)JsonConvert.DeserializeObject(strRet);

                int nRetCode = (int)jOb["code"];

                string strMsg = jOb["msg"].ToString();
                strRetShow = strMsg;
                if (nRetCode == 1)
                {
                    return true;


                }
                else
                {
                    if (jOb.ContainsKey("msgcode"))
                    {
                        if (jOb["msgcode"].ToString().Contains("app_force_upgrade"))
                        {
                            var app = Application.Current as App;
                            app.AppController.OperateEvent(RSShellData.AppOperateEvent.AppCheckUpdataEvent, null);
                        }
                        else if (jOb["msgcode"].ToString().Contains("auth_access_token_invalid") || jOb["msgcode"].ToString().Contains("auth_access_token_empty"))
                        {
                            var app = Application.Current as App;
                            app.AppController.OperateEvent(RSShellData.AppOperateEvent.AppAccessTokenError, strMsg);
                        }
                    }
                    return false;
                }

            }
            catch
            {
                strRetShow = Application.Current.FindResource("ChangeUserInfoReturn0").ToString();
                TempStrRet = string.Empty;

            }

            return false;

        }

    }
}
