/*
 * Asks the server for chat-room connection details. It POSTs the connect token with the app's key,
 * login mode, version and access token as headers, then reads the JSON reply. It returns
 * data.tcpUri only when code is 1, and null otherwise.
 */
using RestSharp;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace onlineClass.ChatRoom
{
    public class RSChatRoomModel
    {
        public string HttpGetChatRoomInfo(string token)
        {
            string data = null;
            
            string Url = RSShellData.g_UrlChatRoomInfo;
            try
            {
                var client = new RestClient(Url);
                var request = new RestRequest(Method.POST);
                // The timeout is in milliseconds, so the request gives up after ten seconds.
                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                
                request.AddParameter("connectToken", token);
                IRestResponse response = client.Execute(request);
                string backResult = response.Content;
                JObject robj = new JObject();
                robj = JObject.Parse(backResult);
                int code = (int)robj["code"];
                string message = robj["msg"].ToString();
                // For example, {"code":1,"data":{"tcpUri":"x"}} yields "x", while code 0 leaves
                // data null.
                if (code == 1)
                    if (robj["data"]["tcpUri"] != null)
                    {
                        data = robj["data"]["tcpUri"].ToString();
                    }
            }
            catch (System.Exception ex)
            {
                // Failures are logged and swallowed, so the caller only sees null. These include
                // an empty or non-JSON body, a missing code, msg or data field, or a network
                // error.
                System.Diagnostics.Trace.WriteLine("HttpGetChatRoomInfo failed: " + ex);
            }
            return data;
        }
    }
}
