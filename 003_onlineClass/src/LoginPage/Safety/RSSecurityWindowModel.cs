/*
 * Drives the image-captcha login. GetCode fetches a captcha picture and a verify token, and
 * SubmitRequest sends the stored user name and password with that token and the typed code. The
 * token in m_strVerifyToken links the two calls, so a GetCode must succeed before a useful submit.
 * A successful login either stores an access token and loads user info, or reads user info
 * straight from the reply. A -1 reply is sorted by msgcode into a password-error captcha step, a
 * wrong-captcha step, a final error, or a new security assessment step, and the results reach the
 * app through SafetyLoginBeginEvent and SafetyLoginEndEvent.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using Newtonsoft.Json.Linq;
using RestSharp;

namespace onlineClass.LoginPage.Safety
{
    public class RSSecurityWindowModel : RSSecurityWindowModelBase
    {
        /// <summary>
        /// Token returned with the latest captcha image and sent back with the typed code. Each
        /// successful GetCode overwrites it, so it always belongs to the newest image.
        /// </summary>
        private string m_strVerifyToken = null;


        public override bool GetCode( string input = null)
        {
            // The prompt text comes from the application resources. FindResource throws if the key
            // is missing, and this line sits outside the try block.
            m_vm.strtbContent = Application.Current.FindResource("LoginverifyCode").ToString();
            m_vm.strLabRet = "";
            string errMessage = string.Empty;

            string strUrl = RSShellData.g_UrlSafetyLoginGetImageCode;
            try
            {
                RestClient client = new RestClient(strUrl);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddParameter("verifyWay", "verifyCode");

                string result = client.Execute(request).Content;
                JObject jsonObject = new JObject();
                jsonObject = JObject.Parse(result);
                int code = (int)jsonObject["code"];
                string msg = jsonObject["msg"].ToString();


                // For any code other than 1, or any exception, the previous image and token stay
                // in place and the method returns false.
                if (code == 1)
                {
                    // The image arrives as base64 text, and a malformed string throws
                    // FormatException, which ends in the catch.
                    byte[] arr = Convert.FromBase64String(jsonObject.SelectToken("data.verifyCodeImgBase64").Value<string>());
                    BitmapImage bitmapImage = new BitmapImage();         //将字符串转换成图片
                    bitmapImage.BeginInit();
                    // StreamSource must be set between BeginInit and EndInit. The image decodes
                    // from an in-memory stream over the decoded bytes.
                    bitmapImage.StreamSource = new MemoryStream(arr);
                    bitmapImage.EndInit();


                    this.m_vm.ImgCodeSource = bitmapImage;
                    // The token is saved only after the image is built, so a decoding failure
                    // leaves the old image and token paired.
                    this.m_strVerifyToken = jsonObject.SelectToken("data.verifyToken").Value<string>();
                    return true;
                }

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

            string strUrl = RSShellData.g_UrlSafetyLoginPage;
            // The view model may be absent here, so the label is cleared only when one is
            // attached.
            if(this.m_vm != null)
            {
                this.m_vm.strLabRet = "";
            }

            try
            {
                RestClient client = new RestClient(strUrl);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);


                // Source type, user name and password are fixed or global values. Only the verify
                // token and the typed code come from this object.
                request.AddParameter("sourceType", "TW_CLOUD_WINDOWS");
                request.AddParameter("userName", RSShellData.g_strSafetyUserName);
                request.AddParameter("userPwd", RSShellData.g_strSafetyUserPwd);
                request.AddParameter("verifyToken", m_strVerifyToken);
                request.AddParameter("verifyCode", input);


                string result = client.Execute(request).Content;
                JObject jsonObject = new JObject();
                jsonObject = JObject.Parse(result);
                int code = (int)jsonObject["code"];
                string msg = jsonObject["msg"].ToString();
                // msgcode sorts the -1 cases below. A reply without this field throws even when
                // code is 1, and is reported as a remote error.
                string msgCode = jsonObject["msgcode"].ToString();

                if (code == 1)
                {
                    this.m_info = new RSShellData.RSSafetyInfoClass();

                    // When the reply has an access token, user info needs a second request through
                    // GetUserInfeFromHttp, which raises the end event itself. Without a token, the
                    // reply already holds the user info and the end event is raised here with
                    // null.
                    if (jsonObject.SelectToken("data.accessToken")!=null)
                    {
                        RSShellData.g_AccessToken = jsonObject["data"]["accessToken"].ToString(); ;
                        GetUserInfeFromHttp();

                    }
                    else {
                        GetUserInfo(jsonObject);
                        (App.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.SafetyLoginEndEvent, null);
                    }



                }
                else if (code == -1)
                {
                    this.m_info = new RSShellData.RSSafetyInfoClass();
                    if (msgCode == "PWD_ERROR_VERIFY")
                    {
                        // On PWD_ERROR_VERIFY, m_info is marked with the project ImageCodeVerify
                        // and carries the server text in m_loginPageRet through the begin event.
                        this.m_info.m_executeSecurityAssessProject = "ImageCodeVerify";
                        this.m_info.m_loginPageRet = msg;
                        (App.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.SafetyLoginBeginEvent, this.m_info);
                    }
                    else if (msgCode == "VERIFY_ERROR")
                    {
                        // On VERIFY_ERROR, the project ImageCodeVerifyError is raised, and the
                        // message also goes to this view model's label when one exists.
                        this.m_info.m_executeSecurityAssessProject = "ImageCodeVerifyError";
                        (App.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.SafetyLoginBeginEvent, this.m_info);
                        if (this.m_vm != null) {
                            this.m_vm.strLabRet = msg;
                        }
                    }
                    else
                    {

                        // Any other -1 reply without an assessment token ends the login and passes
                        // the server message as the event argument.
                        if (jsonObject.SelectToken("data.securityAssessToken") == null)
                        {
                            this.m_vm.strLabRet = msg;
                            (App.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.SafetyLoginEndEvent, msg);
                        }
                        else
                        {
                            // With a token, the reply names the next assessment project. Its tip
                            // fills the main text, while the subtip and force flag are read only
                            // when present.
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
            }
            catch {
                errMessage = string.Empty;

                // Any exception ends the login with the localized LoginErrorRemote text instead of
                // a server message.
                string strRet = Application.Current.FindResource("LoginErrorRemote").ToString();
                (App.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.SafetyLoginEndEvent, strRet);
            }
        }
    }
}
