/*
 * Logs a user in with account name and password and reports the outcome to the login view model.
 * The password is passed through RSEncryption.EncryptMd5 and posted as a form with the app's
 * identifying headers. On code 1 the JSON reply is handed to GetUserInfo, which comes from the
 * RSCommonHttpDataAnalysis base class. Every failure path writes a message into LoginRet and
 * returns false.
 */
using System;

using Newtonsoft.Json.Linq;
using RestSharp;


namespace onlineClass.LoginModel
{
    class RSLoginModel: RSCommonHttpDataAnalysis
    {
        /// <summary>
        /// Receives LoginRet messages. It must be set through the view-model constructor before
        /// AccountLogin runs, or the failure paths throw NullReferenceException.
        /// </summary>
        private RSLoginViewModel m_ViewModel;

        public RSLoginModel()
        {

        }

        public RSLoginModel(RSLoginViewModel vm)
        {
            m_ViewModel = vm;
        }


        /// <summary>
        /// Returns true only when the server answers code 1 and GetUserInfo completes without
        /// throwing. An empty reply, unreadable JSON, a missing code and exceptions from
        /// GetUserInfo all end with the LoginErrorRemote resource text. A non-1 code shows the
        /// server's own msg.
        /// </summary>
        public bool AccountLogin(string user, string pwd)
        {
            string encodePwd = RSEncryption.EncryptMd5(pwd);
          
            string strRetInfo = string.Empty;
            string strurl = RSShellData.g_UrlLoginPage;
            string strRet = HttpPostLogin(strurl, user, encodePwd);
            if (string.IsNullOrEmpty(strRet))
            {
                // An empty body is what HttpPostLogin returns when the request throws, so network
                // failures land here.
                string sLoginMsg = System.Windows.Application.Current.FindResource("LoginErrorRemote").ToString();
                m_ViewModel.LoginRet = sLoginMsg;

                return false;
            }
            else
            {
                try
                {
                    JObject json = new JObject();
                    json = JObject.Parse(strRet);
                    int iRetCode = (int)json["code"];
                    string strMsg = ((System.Object)json["msg"]).ToString();
                    if (iRetCode == 1)
                    {
                        GetUserInfo(json);
                    }
                    else
                    {
                        // The same msgcode substring checks as the other server calls: a
                        // force-upgrade code raises the update-check event, and an invalid or
                        // empty token raises the token-error event with the message.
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

                        m_ViewModel.LoginRet = strMsg;
                        return false;
                    }
                }
                catch (System.Exception e)
                {
                    m_ViewModel.LoginRet = System.Windows.Application.Current.FindResource("LoginErrorRemote").ToString();
                    return false;
                }
            }
            return true;
        }



        public void Destroy()
        {
            
        }



        /// <summary>
        /// Posts loginName and the already hashed password with a 10-second timeout. Any exception
        /// gives an empty string.
        /// </summary>
        private string HttpPostLogin(string url, string user, string pwd)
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
                request.AddParameter("loginName", user);
                request.AddParameter("loginPwd", pwd);
                strRetInfo = client.Execute(request).Content;
            }
            catch (System.Exception ex)
            {
                strRetInfo = string.Empty;
            }
            return strRetInfo;

        }
    }
}
