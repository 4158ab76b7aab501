/*
 * Runs the forgot-password flow against the server in three steps, and they must be called in
 * order: CheckAccount, then SendMobileCode, then ReSetNewPwd. CheckAccount stores the phone number
 * returned by the server in RSShellData.g_AccessMobilePhone, and each later request sends that
 * stored number instead of taking it as an argument. Every step posts a form through RestSharp
 * with the app's identifying headers and parses the JSON reply with ParseRetCode. A code of 1
 * means success. Any other code may raise an app-wide upgrade or token-error event, and the
 * server's msg is written into a result property on the view model for the page to show.
 */
using System;
using Newtonsoft.Json.Linq;

namespace onlineClass.LoginModel
{
    class RSForgetPwdModel
    {
        /// <summary>
        /// View model given by the page. CheckAccount casts it to RSForgetPwdPage1ViewModel and
        /// every other step casts it to RSForgetPwdPage2ViewModel. With the parameterless
        /// constructor, or a view model of the other type, the `as` cast gives null and the first
        /// property write throws NullReferenceException.
        /// </summary>
        private object m_objectViewModel;
        public RSForgetPwdModel()
        { }

        public RSForgetPwdModel(object vm)
        {
            m_objectViewModel = vm;
            
        }
        /// <summary>
        /// Returns true only when the server answers with code 1. An empty or non-JSON reply
        /// returns false without touching CheckAccountRet, so the page shows no message for a
        /// network failure. Any other code puts the server msg into CheckAccountRet.
        /// </summary>
        public bool CheckAccount(string strAccount)
        {
            string strRetInfo = string.Empty;
            string strurl = RSShellData.g_UrlCheckAccount;

            string strRet = HttpPostCheckAccount(strurl, strAccount);

            if (string.IsNullOrEmpty(strRet))
            {
                return false;
            }
            else
            {
                JObject json;
                int iRetCode;
                if (!ParseRetCode(strRet, out json, out iRetCode))
                {
                    return false;
                }
                string strMsg = ((System.Object)json["msg"]).ToString();
                if (iRetCode == 1)
                {
                    // The stored phone is overwritten only when the server sends a non-empty
                    // sendMobilePhone. Otherwise the number from any earlier call stays in
                    // RSShellData and is what the later steps send.
                    if (json["data"]["sendMobilePhone"] != null && !(((System.Object)json["data"][("sendMobilePhone")]).ToString() == ""))
                    {
                        RSShellData.g_AccessMobilePhone = ((System.Object)json["data"][("sendMobilePhone")]).ToString();
                    }
                    return true;
                }
                else
                {
                    // msgcode is matched by substring. A code containing app_force_upgrade raises
                    // the update-check event with no payload. A code containing
                    // auth_access_token_invalid or auth_access_token_empty raises the token-error
                    // event with the server message. Any other msgcode only reaches the page
                    // through CheckAccountRet below.
                    if (json.ContainsKey("msgcode"))
                    {
                        if (((System.Object)json["msgcode"]).ToString().Contains("app_force_upgrade"))
                        {
                            (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.AppCheckUpdataEvent, null);
                        }
                        else if (((System.Object)json["msgcode"]).ToString().Contains("auth_access_token_invalid")
                                 || ((System.Object)json["msgcode"]).ToString().Contains("auth_access_token_empty"))
                        {
                            (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.AppAccessTokenError, strMsg);
                        }
                    }

                    (m_objectViewModel as RSForgetPwdPage1ViewModel).CheckAccountRet = strMsg;
                    return false;
                }
            }
        }

        /// <summary>
        /// Asks the server to send a verification code to the number stored by CheckAccount.
        /// SendMobileCodeRet is cleared first so that text from an earlier attempt is not left on
        /// screen. It stays empty when the reply is empty or not JSON. Unlike CheckAccount, the
        /// server msg is shown on success as well as on failure.
        /// </summary>
        public bool SendMobileCode()
        {
            (m_objectViewModel as RSForgetPwdPage2ViewModel).SendMobileCodeRet = "";
            string strRetInfo = string.Empty;
            string strurl = RSShellData.g_UrlSendMobileCode;
            string strRet = HttpPostSendMobileCode(strurl);

            if (string.IsNullOrEmpty(strRet))
            {
                return false;
            }
            else
            {
                JObject json;
                int iRetCode;
                if (!ParseRetCode(strRet, out json, out iRetCode))
                {
                    return false;
                }
                string strMsg = ((System.Object)json["msg"]).ToString();
                if (iRetCode == 1)
                {
                    (m_objectViewModel as RSForgetPwdPage2ViewModel).SendMobileCodeRet = strMsg;
                    return true;
                }
                else
                {
                    if (json.ContainsKey("msgcode"))
                    {
                        if (((System.Object)json["msgcode"]).ToString().Contains("app_force_upgrade"))
                        {
                            (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.AppCheckUpdataEvent, null);
                        }
                        else if (((System.Object)json["msgcode"]).ToString().Contains("auth_access_token_invalid")
                                 || ((System.Object)json["msgcode"]).ToString().Contains("auth_access_token_empty"))
                        {
                            (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.AppAccessTokenError, strMsg);
                        }
                    }

                    (m_objectViewModel as RSForgetPwdPage2ViewModel).SendMobileCodeRet = strMsg;
                    return false;
                }
            }
        }

        /// <summary>
        /// Posts the new password only after the server accepts the SMS code. A rejected code, an
        /// empty reply or a reply that is not JSON returns false before any password request is
        /// made. The result of the password request is then returned as it is.
        /// </summary>
        public bool ReSetNewPwd(string code, string newpwd)
        {
           
            bool bCheckRet = CheckMobileCode(code);
            if (bCheckRet)
            {
                return SetNewPwd(newpwd);
            }
            return bCheckRet;

        }

        /// <summary>
        /// Clears ReSetPwdRet, which SetNewPwd also writes. On success it leaves the property
        /// empty, so after a full reset only SetNewPwd's message is shown. The code is sent
        /// together with the phone number stored by CheckAccount.
        /// </summary>
        private bool CheckMobileCode(string code)
        {
            (m_objectViewModel as RSForgetPwdPage2ViewModel).ReSetPwdRet = "";

            string strRetInfo = string.Empty;
            string strurl = RSShellData.g_UrlCheckMobileCode;
            string strRet = HttpPostCheckMobileCode(strurl, code);

            if (string.IsNullOrEmpty(strRet))
            {
                return false;
            }
            else
            {
                JObject json;
                int iRetCode;
                if (!ParseRetCode(strRet, out json, out iRetCode))
                {
                    return false;
                }
                string strMsg = ((System.Object)json["msg"]).ToString();
                if (iRetCode == 1)
                {
                    return true;
                }
                else
                {
                    if (json.ContainsKey("msgcode"))
                    {
                        if (((System.Object)json["msgcode"]).ToString().Contains("app_force_upgrade"))
                        {
                            (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.AppCheckUpdataEvent, null);
                        }
                        else if (((System.Object)json["msgcode"]).ToString().Contains("auth_access_token_invalid")
                                 || ((System.Object)json["msgcode"]).ToString().Contains("auth_access_token_empty"))
                        {
                            (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.AppAccessTokenError, strMsg);
                        }
                    }

                    (m_objectViewModel as RSForgetPwdPage2ViewModel).ReSetPwdRet = strMsg;
                    return false;
                }
            }
        }

       

        /// <summary>
        /// Sends pwd unchanged as the newPwd field for the stored phone number. It clears
        /// ReSetPwdRet first, then fills it with the server msg on both success and failure. An
        /// empty or non-JSON reply leaves it empty.
        /// </summary>
        private bool SetNewPwd(string pwd)
        {
            (m_objectViewModel as RSForgetPwdPage2ViewModel).ReSetPwdRet = "";
            string strRetInfo = string.Empty;
            string strurl = RSShellData.g_UrlSendNewPwd;
            string strRet = HttpPostReSetNewPwd(strurl, pwd);

            if (string.IsNullOrEmpty(strRet))
            {
                return false;
            }
            else
            {
                JObject json;
                int iRetCode;
                if (!ParseRetCode(strRet, out json, out iRetCode))
                {
                    return false;
                }
                string strMsg = ((System.Object)json["msg"]).ToString();
                if (iRetCode == 1)
                {
                    (m_objectViewModel as RSForgetPwdPage2ViewModel).ReSetPwdRet = strMsg;
                    return true;
                }
                else
                {
                    if (json.ContainsKey("msgcode"))
                    {
                        if (((System.Object)json["msgcode"]).ToString().Contains("app_force_upgrade"))
                        {
                            (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.AppCheckUpdataEvent, null);
                        }
                        else if (((System.Object)json["msgcode"]).ToString().Contains("auth_access_token_invalid")
                                 || ((System.Object)json["msgcode"]).ToString().Contains("auth_access_token_empty"))
                        {
                            (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.AppAccessTokenError, strMsg);
                        }
                    }

                    (m_objectViewModel as RSForgetPwdPage2ViewModel).ReSetPwdRet = strMsg;
                    return false;
                }
            }
        }

        //解析返回数据的code，返回的不是JSON时为false
        private static bool ParseRetCode(string strRet, out JObject json, out int iRetCode)
        {
            json = null;
            iRetCode = 0;
            try
            {
                json = JObject.Parse(strRet);
                // The int cast throws when "code" is missing or not a number. The catch below
                // turns that into false, the same result as a parse failure.
                iRetCode = (int)json["code"];
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        #region 请求HTTP
       

        /// <summary>
        /// Each HTTP helper posts a form with a 10-second timeout and the AppKey, LoginWay and
        /// AppClientVersion headers taken from RSShellData. It returns the response body. Any
        /// exception is turned into an empty string, and every caller treats an empty string as
        /// failure.
        /// </summary>
        private string HttpPostCheckAccount(string url, string strAccount)
        {
            string strRetInfo = string.Empty;
            try
            {
                RestSharp.RestClient client = new RestSharp.RestClient(url);
                RestSharp.RestRequest request = new RestSharp.RestRequest(RestSharp.Method.POST);
                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddParameter("account", strAccount);
                strRetInfo = client.Execute(request).Content;
            }
            catch (System.Exception ex)
            {
                strRetInfo = string.Empty;
            }
            return strRetInfo;

        }

        private string HttpPostSendMobileCode(string url)
        {
            string strRetInfo = string.Empty;
            try
            {
                RestSharp.RestClient client = new RestSharp.RestClient(url);
                RestSharp.RestRequest request = new RestSharp.RestRequest(RestSharp.Method.POST);
                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                // The number comes from the last successful CheckAccount. If CheckAccount never
                // stored one, this sends whatever RSShellData holds.
                request.AddParameter("sendMobilePhone", RSShellData.g_AccessMobilePhone);
                strRetInfo = client.Execute(request).Content;
            }
            catch (System.Exception ex)
            {
                strRetInfo = string.Empty;
            }
            return strRetInfo;

        }

        private string HttpPostCheckMobileCode(string url, string code)
        {
            string strRetInfo = string.Empty;
            try
            {
                RestSharp.RestClient client = new RestSharp.RestClient(url);
                RestSharp.RestRequest request = new RestSharp.RestRequest(RestSharp.Method.POST);
                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddParameter("sendMobilePhone", RSShellData.g_AccessMobilePhone);
                // The code typed by the user is checked by the server against the number it sent
                // the code to.
                request.AddParameter("inputCode", code);
                strRetInfo = client.Execute(request).Content;
            }
            catch (System.Exception ex)
            {
                strRetInfo = string.Empty;
            }
            return strRetInfo;

        }

        private string HttpPostReSetNewPwd(string url, string pwdMd5)
        {
            string strRetInfo = string.Empty;
            try
            {
                RestSharp.RestClient client = new RestSharp.RestClient(url);
                RestSharp.RestRequest request = new RestSharp.RestRequest(RestSharp.Method.POST);
                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddParameter("sendMobilePhone", RSShellData.g_AccessMobilePhone);
                // Sent as given by SetNewPwd. Nothing in this class transforms it.
                request.AddParameter("newPwd", pwdMd5);
                strRetInfo = client.Execute(request).Content;
            }
            catch (System.Exception ex)
            {
                strRetInfo = string.Empty;
            }
            return strRetInfo;
        }
        #endregion
    }
}
