/*
 * Fetches live-room settings for the current user. It sends a GET to
 * RSShellData.g_UrlLivingRoomInfo with the app key, login way, app version and access token from
 * RSShellData as headers, then parses the JSON reply. When the reply's code is 1, it copies the
 * SDK key, the secret and the room id back into RSShellData statics. The method returns true only
 * on code 1; a network, parse or missing-field exception is caught and yields false.
 */
using Newtonsoft.Json.Linq;
using RestSharp;
using System;

namespace onlineClass.LivingRoom
{
    public class MivaTroModel
    {
        /// <summary>
        /// http获取信令ApiKey，用于聊天室服务器登陆
        /// </summary>
        public bool HttpGetApiInfo()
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

                // RestSharp's Execute stores transport failures on the response instead of
                // throwing, so a failed call leaves Content empty or non-JSON and the Parse below
                // throws into the catch.
                IRestResponse response = client.Execute(request);

                strReturnData = response.Content;

                JObject jo = new JObject();
                jo = JObject.Parse(strReturnData);

                // If "code" is absent, the explicit int conversion of a null token throws, and the
                // method returns false.
                int iRet = (int)jo["code"];
                string strMsg = jo["msg"].ToString();

                if (iRet == 1)
                {

                    // The key and secret are read only when both keys exist and type equals 2. Any
                    // other type skips straight to the room id. A missing "data" object throws
                    // here, so a code-1 reply without data still returns false.
                    if (jo["data"]["type"] != null && jo["data"]["dynamicParameter"] != null && 
                        jo["data"]["type"].Value<int>() == 2)
                    {
                        // dynamicParameter is converted to its JSON text and parsed again as a
                        // separate object.
                        JObject jo2 = new JObject();

                        // 如果不是SN长直播专属二维码，是通用二维码会返回null
                        jo2 = JObject.Parse(jo["data"]["dynamicParameter"].ToString());

                        // Each key is checked on its own, so a reply carrying only livingApiKey
                        // updates the key and leaves the previous secret in place.
                        if (jo2.Property("livingApiKey") != null)
                            RSShellData.g_ZegoSDKAppKey = jo2["livingApiKey"].ToString();
                        if (jo2.Property("livingSecret") != null)
                            RSShellData.g_ZegoSDKAppSecret = jo2["livingSecret"].ToString();
                    }


                    // 房间号
                    if (jo["data"]["roomId"] != null)
                        RSShellData.g_strLivingRoomID = jo["data"]["roomId"].ToString();
                    // True is returned for any code-1 reply, even one that set nothing, so callers
                    // may see values left over from an earlier call.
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
