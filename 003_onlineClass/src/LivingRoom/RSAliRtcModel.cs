/*
 * Extends MivaTroModel with two GET calls that feed shared RSShellData statics. HttpGetApiInfo(id)
 * sends an iaId query value and stores the chat-room login token and the room id. HttpAliRtcInfo
 * sends the stored g_strLivingRoomID as channelId and fills RSShellData.g_AliRtcInfo with join
 * parameters, so the room id must be set before it is called. Both methods parse the JSON reply
 * and succeed only on code 1. Both catch every exception and return false.
 */
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Linq;

namespace onlineClass.LivingRoom
{
    /// <summary>
    /// The string overload sits beside the inherited parameterless HttpGetApiInfo rather than
    /// replacing it, so both remain callable.
    /// </summary>
    public class RSAliRtcModel: MivaTroModel
    {
        /// <summary>
        /// http获取阿里云SDK互动API参数
        /// RSShellData.g_AliRtcInfo
        /// </summary>
        public bool HttpGetApiInfo(string id)
        {
            string strReturnData = string.Empty;
            string strPostUrl = RSShellData.g_UrlLivingRoomInfo;
            try
            {
                var client = new RestClient(strPostUrl);
                var request = new RestRequest(Method.GET);
                request.Timeout = 10000;

                // 设置请求头
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);

                // 设置参数
                request.AddParameter("iaId", id);

                // Because the method is GET, RestSharp sends the iaId parameter as a query-string
                // value.
                IRestResponse response = client.Execute(request);

                strReturnData = response.Content;

                JObject jo = new JObject();
                jo = JObject.Parse(strReturnData);

                int iRet = (int)jo["code"];
                string strMsg = jo["msg"].ToString();

                if (iRet == 1)
                {
                    //处理专属二维码参数
                    if(jo["data"]["type"] != null && jo["data"]["dynamicParameter"] != null)
                    {
                        // Unlike the base method, the type is read once and both type 1 and type 2
                        // are handled. A non-numeric type throws here and gives false.
                        int iDataType = jo["data"]["type"].Value<int>();
                        if (iDataType == 2)
                        {
                            JObject loginData = new JObject();
                            loginData = JObject.Parse(jo["data"]["dynamicParameter"].ToString());
                            // The token is replaced only when "paper" exists, so a reply without
                            // it keeps the previous g_RSChatRoomLoginToken.
                            if (loginData.Property("paper") != null)
                            {
                                // 此变量值就是用来辅助生成聊天室验证Token值的。设置房间登录token
                                RSShellData.g_RSChatRoomLoginToken = loginData["paper"].ToString();
                            }
                        }

                        //SN直播二维码，设置房间登录token
                        if (iDataType == 1)
                        {
                            JObject loginDataSN = new JObject();
                            loginDataSN = JObject.Parse(jo["data"]["dynamicParameter"].ToString());
                            // Type 1 takes the same path as type 2. Any other type leaves the
                            // token untouched.
                            if (loginDataSN.Property("paper") != null)
                            {
                                // 此变量值就是用来辅助生成聊天室验证Token值的。设置房间登录token
                                RSShellData.g_RSChatRoomLoginToken = loginDataSN["paper"].ToString();
                            }
                        }
                    }

                    //roomId
                    if (jo["data"]["roomId"] != null)
                        RSShellData.g_strLivingRoomID = jo["data"]["roomId"].ToString();
                    // Code 1 alone decides success, whether or not a token or room id was found.
                    return true;
                }
            }
            catch (Exception)
            {
                string strErr = strReturnData;
            }
            return false;

        }

        /// <summary>
        /// http获取阿里云rtc信息
        /// RSShellData.g_AliRtcInfo
        /// </summary>
        public bool HttpAliRtcInfo(string loginWay = "")
        {
            string strReturnData = string.Empty;
            string strPostUrl = RSShellData.g_UrlAliRtcInfo;
            try
            {
                var client = new RestClient(strPostUrl);
                var request = new RestRequest(Method.GET);
                request.Timeout = 10000;

                // 设置请求头
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);

                // 设置参数
                request.AddParameter("channelId", RSShellData.g_strLivingRoomID);
                // channelId is whatever room id is stored at call time. If HttpGetApiInfo has not
                // set it, the stored value is sent as is.
                request.AddParameter("loginWay", loginWay);

                IRestResponse response = client.Execute(request);

                strReturnData = response.Content;

                JObject jo = new JObject();
                jo = JObject.Parse(strReturnData);

                int iRet = (int)jo["code"];
                string strMsg = jo["msg"].ToString();

                if (iRet == 1)
                {
                    // Each field is overwritten only when present, so a partial reply leaves
                    // g_AliRtcInfo mixing new values with values from an earlier call.
                    if (jo["data"]["appId"] != null)
                        RSShellData.g_AliRtcInfo.appId = jo["data"]["appId"].ToString();
                    if (jo["data"]["channelId"] != null)
                        RSShellData.g_AliRtcInfo.channelId = jo["data"]["channelId"].ToString();
                    if (jo["data"]["userId"] != null)
                        RSShellData.g_AliRtcInfo.userId = jo["data"]["userId"].ToString();
                    if (jo["data"]["nonce"] != null)
                        RSShellData.g_AliRtcInfo.nonce = jo["data"]["nonce"].ToString();
                    if (jo["data"]["timeStamp"] != null)
                        RSShellData.g_AliRtcInfo.timeStamp = jo["data"]["timeStamp"].ToString();
                    if (jo["data"]["token"] != null)
                        RSShellData.g_AliRtcInfo.token = jo["data"]["token"].ToString();

                    // A missing gslb leaves the old list intact. A present one replaces it, so
                    // ["a","b"] gives a two-item list and [] empties it.
                    var gslbVal = jo.SelectToken("data.gslb");
                    if (gslbVal != null)
                    {
                        RSShellData.g_AliRtcInfo.gslb.Clear();
                        for (int i = 0; i < gslbVal.Count(); i++)
                        {
                            // Each entry is stored through ToString, so a string entry such as "a"
                            // is stored as that text.
                            RSShellData.g_AliRtcInfo.gslb.Add(gslbVal[i].ToString());
                        }
                    }
                    return true;
                }
            }
            catch (Exception)
            {
                string strErr = strReturnData;
            }
            return false;
        }
    }
}
