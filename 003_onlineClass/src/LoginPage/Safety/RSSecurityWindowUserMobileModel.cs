/*
 * Runs a mobile verification-code step of a security assessment in which no phone number is sent.
 * GetCode asks the server to send a code, and SubmitRequest posts the code the user entered. The
 * token and project from m_info are the only link between the two requests. The submit reply
 * either completes the assessment through Complete, shows the server message, or raises the next
 * step through SafetyLoginBeginEvent.
 */
using Newtonsoft.Json.Linq;
using RestSharp;
using System;

namespace onlineClass.LoginPage.Safety
{
    public class RSSecurityWindowUserMobileModel : RSSecurityWindowModelBase
    {

        public override bool GetCode(string input = null)
        {
            string errMessage = string.Empty;

            string strUrl = RSShellData.g_UrlSafetyLoginSet;
            try
            {
                RestClient client = new RestClient(strUrl);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddParameter("securityAssessToken", m_info.m_securityAssessToken);
                request.AddParameter("securityAssessProject", m_info.m_executeSecurityAssessProject);
                // Uses the same send-code action as the typed-number flow, but without a
                // mobilePhone parameter.
                request.AddParameter("setAction", "sendVerifyCode");
                string result = client.Execute(request).Content;
                JObject jsonObject = new JObject();

                jsonObject = JObject.Parse(result);
                int code = (int)jsonObject["code"];
                string msg = jsonObject["msg"].ToString();
                // On success the label is left as it is. Any other code shows the server message
                // and returns false, while exceptions return false without touching the label.
                if (code == 1)
                    return true;
                this.m_vm.strLabRet = msg;
            }
            catch
            {
                errMessage = string.Empty;
            }
            return false;
        }


        public override void SubmitRequest(string input)
        {

            string errMessage = string.Empty;

            string strUrl = RSShellData.g_UrlSafetyLoginRun;
            // Cleared outside the try block, so a missing view model throws to the caller instead
            // of being caught.
            this.m_vm.strLabRet = "";

            try
            {
                RestClient client = new RestClient(strUrl);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");

                // The typed code is the only user input, and the token and project identify which
                // step it answers.
                request.AddParameter("securityAssessToken", m_info.m_securityAssessToken);
                request.AddParameter("securityAssessProject", m_info.m_executeSecurityAssessProject);
                request.AddParameter("verifyCode", input);


                string result = client.Execute(request).Content;
                JObject jsonObject = new JObject();

                jsonObject = JObject.Parse(result);
                int code = (int)jsonObject["code"];
                string msg = jsonObject["msg"].ToString();
                if (code == 1)
                {
                    // A fresh m_info holding only the new token is all that Complete reads. The
                    // earlier project, tips and force flag are discarded.
                    this.m_info = new RSShellData.RSSafetyInfoClass();
                    this.m_info.m_securityAssessToken = jsonObject.SelectToken("data.securityAssessToken").Value<string>();
                    Complete();
                }
                else if (code == -1)
                {
                    // A rejected code with no new token shows the message and keeps m_info, so
                    // another code can be tried with the same token.
                    if (jsonObject.SelectToken("data.securityAssessToken") == null)
                    {
                        this.m_vm.strLabRet = msg;
                        return;
                    }
                    else
                    {
                        // A new token with -1 switches to another assessment project. Its tips go
                        // to the view model and its details travel in m_info with
                        // SafetyLoginBeginEvent.
                        this.m_info = new RSShellData.RSSafetyInfoClass();
                        this.m_info.m_securityAssessToken = jsonObject.SelectToken("data.securityAssessToken").Value<string>();
                        this.m_info.m_executeSecurityAssessProject = jsonObject.SelectToken("data.executeSecurityAssessProject.name").Value<string>();
                        this.m_info.m_tip = jsonObject.SelectToken("data.executeSecurityAssessProject.comment.tip").Value<string>();
                        this.m_vm.strtbContent = this.m_info.m_tip;
                        if (jsonObject.SelectToken("data.executeSecurityAssessProject.comment.subTip") != null)
                        {
                            this.m_info.m_subTip = jsonObject.SelectToken("data.executeSecurityAssessProject.comment.subTip").Value<string>();
                            this.m_vm.strtbSubContent = this.m_info.m_subTip;
                        }

                        if (jsonObject.SelectToken("data.executeSecurityAssessProject.force") != null)
                        {
                            this.m_info.m_bCannotSkip = jsonObject.SelectToken("data.executeSecurityAssessProject.force").Value<bool>();
                        }
                        (App.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.SafetyLoginBeginEvent, this.m_info);
                    }

                }

            }
            catch
            {
                errMessage = string.Empty;
                // Network failures and replies that are not JSON or lack expected fields show the
                // generic connection-failed text.
                this.m_vm.strLabRet = RSShellData.g_StrServerConnectFailed;
            }

        }
    }
}
