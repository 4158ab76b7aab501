using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Threading;
using Fleck;
using System.Net.NetworkInformation;


namespace onlineClass
{
    public class RSMeetingWebSocketServer
    {
        private object m_MeetingControl = null;

        /// <summary>
        /// Returns at once because the work happens on a background thread, which does not keep the
        /// process alive once the foreground threads end.
        /// </summary>
        public void InitServer(object control)
        {
            this.m_MeetingControl = control;
            Thread thread = new Thread(new ParameterizedThreadStart(RSMeetingWebSocketServer.ThreadWebSockServerMethod));
            thread.IsBackground = true;
            thread.Start(this.m_MeetingControl);
        }


        /// <summary>
        /// Only active TCP listeners are checked, so a port used by an outbound connection still
        /// counts as free.
        /// </summary>
        private static bool PortInUse(int port)
        {
            bool inUse = false;

            IPGlobalProperties ipProperties = IPGlobalProperties.GetIPGlobalProperties();
            IPEndPoint[] ipEndPoints = ipProperties.GetActiveTcpListeners();

            foreach (IPEndPoint endPoint in ipEndPoints)
            {
                if (endPoint.Port == port)
                {
                    inUse = true;
                    break;
                }
            }
            return inUse;
        }

        private static void ThreadWebSockServerMethod(object control)
        {
            IDictionary<string, IWebSocketConnection> dic_Sockets = new Dictionary<string, IWebSocketConnection>(); //socket集合
            int[] port_all = { 12211, 12721, 28211, 28721, 39211, 39721, 41211, 41721, 52211,52721 };
            int port_current = 0;
            // If every listed port is busy, no match is found and port_current stays 0, so the
            // server still tries the first port, 12211.
            for (int i = 0; i < 10; i++)
            {
                if (!PortInUse(port_all[i]))
                {
                    port_current = i;
                    break;
                }
            }

            WebSocketServer _server = new WebSocketServer(string.Format("ws://127.0.0.1:{0}", port_all[port_current]), true);
            // Tells the library to resume listening after a listen error rather than stay stopped.
            _server.RestartAfterListenError = true;
            _server.Start(socket =>
            {
                socket.OnOpen = () =>
                {
                    string strConnInfo = socket.ConnectionInfo.ClientIpAddress + ":" + socket.ConnectionInfo.ClientPort.ToString();
                    dic_Sockets.Add(strConnInfo, socket);
                };

                socket.OnClose = () =>
                {
                    string strConnInfo = socket.ConnectionInfo.ClientIpAddress + ":" + socket.ConnectionInfo.ClientPort.ToString();
                    if (dic_Sockets.ContainsKey(strConnInfo))
                    {
                        dic_Sockets.Remove(strConnInfo);
                    }
                };

                socket.OnMessage = message =>
                {

                    string strFrom = socket.ConnectionInfo.ClientIpAddress + ":" + socket.ConnectionInfo.ClientPort.ToString();

                    JObject requestData = new JObject();
                    // A message that is not a JSON object makes Parse throw before the
                    // acknowledgment is sent.
                    requestData = JObject.Parse(message);
                    //発送成功验证信息
                    socket.Send("#RS#twCloudOk\\r\\n");

                    string strCode=string.Empty;
                    string strPassword = string.Empty;

                    // A missing field leaves its value empty, and a present field goes through
                    // ToString, so a numeric code becomes its text form.
                    if (requestData.Property("code") != null)
                    {
                        //解析加入会议
                        strCode = requestData["code"].ToString();
                    }

                    if (requestData.Property("password") != null)
                    {
                        //解析加入会议
                        strPassword = requestData["password"].ToString();
                    }

                    RSShellData.JoinLinkData joinLinkData;
                    joinLinkData.code = strCode;
                    joinLinkData.pwd = strPassword;

                };
            });


        }
    }
}
