/*
 * Shared base for the security-assessment step models, whose subclasses implement GetCode and
 * SubmitRequest. A view model attached through SetVM shows result text, and m_info carries the
 * current assessment token and project between calls. Complete closes an assessment. When its
 * reply has an access token, Complete calls GetUserInfeFromHttp to fetch user info; otherwise it
 * reads user info from the reply. A successful chain ends with GetUserInfo followed by
 * SafetyLoginEndEvent with a null argument.
 */
using System;
using System.Windows;
using Newtonsoft.Json.Linq;
using RestSharp;

namespace onlineClass.LoginPage.Safety
{
    public abstract class RSSecurityWindowModelBase : RSCommonHttpDataAnalysis
    {
        /// <summary>
        /// Set through SetVM. Complete writes its label without a null check, so a view model must
        /// be attached before Complete runs.
        /// </summary>
        public RSSecurityWindowViewModel m_vm = null;
        public RSShellData.RSSafetyInfoClass m_info { get; set; }

        public abstract bool GetCode(string input = null);
        public abstract void SubmitRequest(string input);

        public void SetVM(RSSecurityWindowViewModel vm)
        {
            this.m_vm = vm;
        }

        public void Complete()
        {
            string errMessage = String.Empty;

            string strUrl = RSShellData.g_UrlSafetyLoginComplete;
            // Cleared up front, and it stays empty on failure because every error below is
            // swallowed.
            this.m_vm.strLabRet = "";

            try
            {
                RestClient client = new RestClient(strUrl);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                request.AddHeader("AppClientVersion",RSShellData.g_AppVersion);
                request.AddHeader("AppKey",RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                // Only the assessment token from m_info is sent, so callers set the new token just
                // before calling.
                request.AddParameter("securityAssessToken", m_info.m_securityAssessToken);

                string result = client.Execute(request).Content;
                JObject jsonObject = new JObject();
                jsonObject = JObject.Parse(result);
                int code = (int)jsonObject["code"];
                string msg = jsonObject["msg"].ToString();


                if (code == 1)
                {
                     
                    // The access token is stored globally so that GetUserInfeFromHttp can post it.
                    // Reply codes other than 1 raise no event.
                    if (jsonObject.SelectToken("data.accessToken")!=null)
                    {
                        RSShellData.g_AccessToken = jsonObject["data"]["accessToken"].ToString();
                        GetUserInfeFromHttp();

                    }
                    else
                    {
                        GetUserInfo(jsonObject);
                        (App.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.SafetyLoginEndEvent, null);
                    }

                }


            }
            catch{
                errMessage = string.Empty;
            }
        }

        public void GetUserInfeFromHttp()
        {
            string errMessage = string.Empty;

            string strUrl = RSShellData.g_UrlSafetyLoginGetLoginInfo;
            // The view model is optional here, and only its label is touched.
            if(this.m_vm != null)
            {
                this.m_vm.strLabRet = "";
            }
            try
            {
                RestClient client = new RestClient(strUrl);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddParameter("accessToken", RSShellData.g_AccessToken);

                string result = client.Execute(request).Content;
                JObject jsonObject = new JObject();
                jsonObject = JObject.Parse(result);
                int code = (int)jsonObject["code"];
                string msg = jsonObject["msg"].ToString();

                // Code 1 loads user info and ends the login with a null argument, and code -1 ends
                // it with the server message. Other codes and exceptions raise no event.
                if (code == 1)
                {
                    GetUserInfo(jsonObject);

                   // Dispatcher.Invoke runs the event on the UI thread and waits for it to finish,
                   // so the handler can touch WPF objects whichever thread called this method.
                   Application.Current.Dispatcher.Invoke(new Action(() => {
                        (App.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.SafetyLoginEndEvent, null);                        
                    }));

                }
                else if (code == -1)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() => {
                        (App.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.SafetyLoginEndEvent, msg);
                    }));
                }

            }
            catch
            {
                errMessage = string.Empty;
            }
        }
    }
}
