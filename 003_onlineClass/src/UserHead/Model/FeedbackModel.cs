/*
 * Submits a user feedback report with optional screenshots as one multipart POST, and turns the
 * JSON reply into a bool plus the text in strRetShow. It uses the same session headers, ten-second
 * timeout, code-1 success rule and upgrade or token-error events as the profile calls. It stands
 * alone, without a base class.
 */
using System;
using System.Linq;
using System.Windows;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;

namespace onlineClass.UserHead.Model
{
    public class FeedbackModel
    {
        public string strRetShow { get; set; }



        /// <summary>
        /// 提交反馈意见
        /// </summary>
        public virtual bool SubmitFeedBack(RSShellData.RSFeedBackInfo info)
        {
            // Runs synchronously and blocks the caller until the reply arrives or the timeout
            // passes. Any exception, including a null strImages array, returns false with the
            // FeedBackReturn0 text.
            var TempStrRet = string.Empty;
            var surl = RSShellData.g_UrlFeedBack;


            try
            {
                var client = new RestClient(surl);
                var request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddParameter("suggestContent", info.strUserQuestion);
                request.AddParameter("device", info.strUserPlatform);
                request.AddParameter("questionType", info.strQuestionType);
                request.AddParameter("contact", info.strUserLine);

                // Images are taken in order up to the first null slot, each as a file part named
                // pics. For example, {"a.png", null, "b.png"} sends only a.png.
                for (int i = 0; i < info.strImages.Length; i++)
                {
                    if (info.strImages[i] == null)
                        break;
                    request.AddFile("pics", info.strImages[i]);
                }
                IRestResponse response = client.Execute(request);


                var strRet = response.Content;

                //解析返回值{“code”：“1”，“msg”：“”}
                JObject jOb = new JObject();
                jOb = (JObject)JsonConvert.DeserializeObject(strRet);

                // The explicit cast also accepts the string form "1" shown in the reply sample
                // above.
                int nRetCode = (int)jOb["code"];

                string strMsg = jOb["msg"].ToString();
                strRetShow = strMsg;
                if (nRetCode == 1)
                {
                    // The success text comes from the FeedBackReturn1 resource rather than the
                    // server's msg.
                    strRetShow = Application.Current.FindResource("FeedBackReturn1").ToString();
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
                strRetShow = Application.Current.FindResource("FeedBackReturn0").ToString();
                TempStrRet = string.Empty;
                return false;
            }

        }

    }
}
