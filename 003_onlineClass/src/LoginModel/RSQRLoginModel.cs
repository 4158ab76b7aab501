/*
 * Drives login against the server: account login by name and password, fetching a QR code, and
 * checking whether it was scanned. Each request is a RestSharp POST with the same app headers and
 * a 10-second timeout, and its body comes back as text, empty on exception. Responses are parsed
 * as JSON and code 1 counts as success; successful logins hand the parsed object to GetUserInfo.
 * GetQRCodeImage must run before GetQRScanRet, because it stores the QR sign that the scan check
 * sends, and it pushes the image and expiry time to the view model.
 */
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Windows.Media.Imaging;

namespace onlineClass.LoginModel
{
    class RSQRLoginModel : RSCommonHttpDataAnalysis
    {
        /// <summary>
        /// View model that receives the QR image and expiry; null with the parameterless
        /// constructor, in which case GetQRCodeImage throws at the expiry assignment and its catch
        /// returns false.
        /// </summary>
        RSQRLoginViewModel m_ViewModel = null;

        /// <summary>
        /// Sign of the current QR code, sent by HttpPostGetScanRet; cleared on each GetQRCodeImage
        /// call and set only when the response carries one.
        /// </summary>
        string m_strQRCodeSign = string.Empty;

        public RSQRLoginModel()
        {

        }

        public RSQRLoginModel(RSQRLoginViewModel vm)
        {
            m_ViewModel = vm;

        }

        public bool AccountLogin(string user, string pwd)
        {
            string urlStr = RSShellData.g_UrlLoginPage;

            // An empty body, from a failed request or a caught exception, means failure without
            // parsing.
            string strContent = HttpPostLogin(urlStr, user, pwd);
            if (string.IsNullOrEmpty(strContent))
                return false;

            try
            {
                JObject obj = new JObject();

                obj = JObject.Parse(strContent);

                int stateCode = -1;
                // A missing code or msg field throws, which the catch turns into false, so the
                // response must carry both.
                stateCode = (int)obj["code"];
                string msg = obj["msg"].ToString();

                if (stateCode == 1)
                {
                    //推送数据
                    GetUserInfo(obj);
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                return false;
            }

            return true;
        }
        //http 推送数据
        string HttpPostLogin(string url, string user, string pwd)
        {
            string strContent = string.Empty;

            try
            {
                var client = new RestClient(url);
                var request = new RestRequest(Method.POST);

                // Timeout is in milliseconds: 10000 is ten seconds.
                request.Timeout = 10000;

                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);

                request.AddParameter("loginName", user);
                request.AddParameter("loginPwd", pwd);

                // execute the request
                IRestResponse response = client.Execute(request);

                strContent = response.Content;
            }
            catch (Exception e)
            {
                strContent = string.Empty;
            }

            return strContent;
        }


        public bool GetQRCodeImage()
        {
            //1:获取二维码图片
            string urlStr = RSShellData.g_UrlGetQRImage;

            string strContent = HttpPostGetImage(urlStr);
            if (string.IsNullOrEmpty(strContent))
                return false;

            try
            {
                JObject obj = new JObject();

                obj = JObject.Parse(strContent);

                int stateCode = -1;
                stateCode = (int)obj["code"];
                string msg = obj["msg"].ToString();
                // Cleared before checking the code so a failed refresh never leaves an old sign
                // for the scan check.
                m_strQRCodeSign = string.Empty;
                if (stateCode == 1)
                {                    
                    if(obj["data"]["qrCodeBase64"] != null && !(obj["data"]["qrCodeBase64"].ToString().Equals("")))
                    {
                        GetBitMapByBase64(obj["data"]["qrCodeBase64"].ToString());

                    }

                    // expired is divided by 1000 with integer division, for example 120000 gives
                    // 120 and 1500 gives 1.
                    m_ViewModel.iExpiredTime = (int)obj["data"]["expired"] / 1000;

                    if (obj["data"]["qrCodeSign"] != null && !(obj["data"]["qrCodeSign"].ToString().Equals("")))
                    {
                        m_strQRCodeSign = obj["data"]["qrCodeSign"].ToString();                        

                    }
                    return true;
                }
                else{

                    return false;
                }
            }
            catch (Exception e)
            {
                return false;
            }
        }

        public bool GetQRScanRet()
        {
            string urlStr = RSShellData.g_UrlQRSacnRet;

            string strContent = HttpPostGetScanRet(urlStr);

            if (string.IsNullOrEmpty(strContent))
                return false;

            try
            {
                JObject obj = new JObject();

                obj = JObject.Parse(strContent);

                int stateCode = -1;
                stateCode = (int)obj["code"];
                string msg = obj["msg"].ToString();

                // WAIT_SCAN is checked before the code, so it returns false whatever the code is;
                // a response without msgcode throws and also returns false.
                if(obj["msgcode"].ToString() == "WAIT_SCAN")
                {
                    return false;
                }
                // Any code other than 1 falls through to the final false.
                if (stateCode == 1)
                {
                    //推送数据
                    GetUserInfo(obj);
                    return true;

                }
            }
            catch (Exception e)
            {
                return false;
            }

            return false;
        }

        ///http 推送数据
        string HttpPostGetImage(string url)
        {
            string strContent = string.Empty;

            try
            {
                var client = new RestClient(url);
                var request = new RestRequest(Method.POST);

                request.Timeout = 10000;

                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);


                request.AddParameter("terminalSrc", "PC");

                // execute the request
                IRestResponse response = client.Execute(request);

                strContent = response.Content;
            }
            catch (Exception e)
            {
                strContent = string.Empty;
            }

            return strContent;
        }
        string HttpPostGetScanRet(string url)
        {
            string strContent = string.Empty;

            try
            {
                var client = new RestClient(url);
                var request = new RestRequest(Method.POST);

                request.Timeout = 10000;

                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);

                // Sends the sign stored by the last GetQRCodeImage call; empty if none was
                // received.
                request.AddParameter("qrcSign", m_strQRCodeSign);

                // execute the request
                IRestResponse response = client.Execute(request);

                strContent = response.Content;
            }
            catch (Exception e)
            {
                strContent = string.Empty;
            }

            return strContent;
        }

        void GetBitMapByBase64(string strCodeBase)
        {
            //得到base-64编码的字符串  
            byte[] byteArray = System.Convert.FromBase64String(strCodeBase);

            BitmapImage b = new BitmapImage();
            b.BeginInit();
            // The image is read from the in-memory bytes between BeginInit and EndInit.
            b.StreamSource = new System.IO.MemoryStream(byteArray);
            b.EndInit();
            if (m_ViewModel != null)
                m_ViewModel.QRImage = b;
        }

     
    }

}
