using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using RestSharp;

namespace onlineClass.Log
{
    /// <summary>
    /// 登录日志和操作日志（分页）
    /// </summary>
    public class RSLogWindowModel : RSCommonHttpDataAnalysis
    {
        public class RSLogInfo
        {
            public string strTime;
            public string strIp;
            public string strName;
        }

        public class RSLogData
        {
            public int iTotalLogin;
            public int iTotalOperate;
            public List<RSLogInfo> listinfo = new List<RSLogInfo>();
            public List<RSLogInfo> listoperate = new List<RSLogInfo>();
        }

        public RSLogData m_log = new RSLogData();

        public bool GetLoginLog(int page, int rows)
        {
            return GetLog(RSShellData.g_UrlLoginLog, page, rows, ref m_log.iTotalLogin, m_log.listinfo);
        }

        public bool GetOperateLog(int page, int rows)
        {
            return GetLog(RSShellData.g_UrlOperateLog, page, rows, ref m_log.iTotalOperate, m_log.listoperate);
        }

        private bool GetLog(string url, int page, int rows, ref int total, List<RSLogInfo> list)
        {
            try
            {
                RestClient client = new RestClient(url);
                RestRequest request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddParameter("page", page);
                request.AddParameter("rows", rows);
                string strRet = client.Execute(request).Content;

                JObject json = JObject.Parse(strRet);
                if ((int)json["code"] != 1)
                {
                    OperateHttpErrorCode(json, json["msg"].ToString());
                    return false;
                }

                total = (int)json["data"]["total"];
                list.Clear();
                JToken jrows = json.SelectToken("data.rows");
                if (jrows != null)
                {
                    foreach (JToken item in jrows)
                    {
                        RSLogInfo info = new RSLogInfo();
                        info.strTime = (string)item["createTime"];
                        info.strIp = (string)item["ip"];
                        info.strName = (string)item["name"];
                        list.Add(info);
                    }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
