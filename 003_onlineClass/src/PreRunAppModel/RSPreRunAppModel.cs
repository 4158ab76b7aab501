/*
 * Queries three remote endpoints: an update check, the purchased app type and permission flags.
 * CheckUpdate sends its request through HttpPostCheckUpdate and stores what it learns in this
 * object's properties. GetAppRunType and Get3ClassSomePermission write straight into static fields
 * on RSShellData and return nothing. All three treat a reply whose code is 1 as success, and
 * errors inside the request and parsing are caught rather than passed on.
 */
using System;
using System.Linq;
using RestSharp;
using Newtonsoft.Json.Linq;

namespace onlineClass.PreRunAppModel
{
    public class RSPreRunAppModel
    {
        public string m_strTip { get; set; }         // 系统升级提示
        public string m_strUpdateUrl { get; set; }   // 系统升级网址
        /// <summary>
        /// m_iUpdateVersion is written only on the normal update path, so after a forced-upgrade
        /// reply it keeps whatever value it had before.
        /// </summary>
        public int m_iUpdateVersion { get; set; }    // 系统升级版本号
        public int m_updateType { get; set; }       // 系统升级方式

        /// <summary>
        /// 检查系统更新，同时检查是否封号（判断是否显示无权打开）
        /// </summary>
        public bool CheckUpdate()
        {
            string sUrl = RSShellData.g_UrlCheckUpdata;
            string result;
            try
            {
                result = HttpPostCheckUpdate(sUrl);
                // An empty string stands for both a failed request and an empty body, and either
                // one ends the check with false.
                if (String.IsNullOrEmpty(result))
                {
                    return false;
                }
                JObject jInfo = new JObject();
                jInfo = JObject.Parse(result);  // json对象字符串
                int iState = (int)(jInfo)["code"];        // 接口状态

                string sMsg = jInfo["msg"].ToString();      // 接口提示

                // Code 1 is treated as a normal update offer: the download address comes from
                // data.windowsUrl and the type is 0.
                if (iState == 1)
                {
                    m_strTip = jInfo["data"]["tip"].ToString();     // 更新提醒
                    m_strUpdateUrl = jInfo["data"]["windowsUrl"].ToString();    // 更新网址
                    m_iUpdateVersion = (int)jInfo["data"]["windowsNewVersion"];  // 最新版本
                    m_updateType = 0;     // 0 正常更新，1强制升级

                    return true;
                }
                else
                {
                    // For any other code the outcome depends on msgcode. A msgcode containing
                    // app_force_upgrade fills the tip and data.url with type 1. Any other msgcode
                    // still returns true without touching the properties, and no msgcode at all
                    // returns false. A true result alone therefore does not show that an update
                    // exists.
                    if (jInfo.ContainsKey("msgcode"))
                    {
                        if (jInfo["msgcode"].ToString().Contains("app_force_upgrade"))
                        {
                            m_strTip = jInfo["data"]["tip"].ToString();     // 更新提醒
                            m_strUpdateUrl = jInfo["data"]["url"].ToString();    // 更新网址
                            m_updateType = 1;     // 0 正常更新，1强制升级
                            return true;
                        }
                        else
                        {
                            // Returns true while the properties keep values from earlier calls.
                            return true;
                        }
                    }
                    else
                    {
                        return false;
                    }

                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 请求版本更新
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        private string HttpPostCheckUpdate(string url)
        {
            string retVal = string.Empty;
            try
            {
                // Unlike the other requests in this class, this one carries no AccessToken header
                // and no body parameters.
                RestClient client = new RestClient(url);
                var request = new RestRequest(Method.POST);
                request.Timeout = 10 * 1000;

                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);

                retVal = client.Execute(request).Content;
            }
            catch (Exception)
            {
                // Exceptions become an empty string, which CheckUpdate reads as failure.
                retVal = string.Empty;
            }

            return retVal;
        }

        /// <summary>
        /// 获取应用付费种类
        /// </summary>
        public void GetAppRunType()
        {
            string tempAppAlias = string.Empty;
            string sUrl = RSShellData.g_UrlRunAppType;
            try
            {
                RestClient client = new RestClient(sUrl);
                var request = new RestRequest(Method.POST);
                request.Timeout = 10 * 1000;

                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");

                string result = client.Execute(request).Content;
                JObject jInfo = new JObject();
                jInfo = JObject.Parse(result);
                int iState = (int)(jInfo)["code"];        // 接口状态
                string sMsg = jInfo["msg"].ToString();        // 接口提示

                // Only a code of 1 can change g_SoftVer, so any other code or an exception leaves
                // its earlier value.
                if (iState == 1)
                {
                    JToken child = jInfo.SelectToken("data");   // data下的节点
                    if (child != null)
                    {
                        // The number of data entries decides the result. No entries sets 0.
                        // Exactly one entry whose appAlias contains classCombine sets -1, and one
                        // entry with any other alias leaves g_SoftVer unchanged. Two or more
                        // entries set 0, so a list holding onlineClass and classCombine gives 0.
                        if (child.Count() == 0)
                        {
                            RSShellData.g_SoftVer = 0;
                        }
                        else//至少含有一个
                        {
                            if (child.Count() == 1)
                            {
                                tempAppAlias = child[0].SelectToken("appAlias").Value<string>();    // 在线课堂 onlineClass、班级通 classCombine
                                if (tempAppAlias.Contains("classCombine"))
                                {
                                    RSShellData.g_SoftVer = -1;//班级通
                                }
                            }
                            else
                            {
                                RSShellData.g_SoftVer = 0;//嵌入版
                            }
                        }
                    }
                }
            }
            catch
            {
                tempAppAlias = string.Empty;
            }
        }

    

        /// <summary>
        /// 获取教学云权限
        /// </summary>
        public void Get3ClassSomePermission()
        {
            string tempAppAlias = string.Empty;
            string sUrl = RSShellData.g_UrlIQ3ClassesPermission;

            try
            {
                RestClient client = new RestClient(sUrl);
                var request = new RestRequest(Method.POST);
                request.Timeout = 10 * 1000;

                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");

                string result = client.Execute(request).Content;
                JObject jInfo = new JObject();
                jInfo = JObject.Parse(result);
                int iState = (int)(jInfo)["code"];       // 接口状态
                string sMsg = jInfo["msg"].ToString();     // 接口提示

                if (iState == 1)
                {
                    // The path walks into data and then its iaConfigRolePowerDtoList child.
                    JToken child = jInfo.SelectToken("data.iaConfigRolePowerDtoList");   // data下的节点
                    if (child != null)
                    {
                        // The loop only ever sets the two flags to true, so a list without powerId
                        // 1 leaves g_PermissionExhibition at its previous value. For example, a
                        // list holding only powerId 2 sets g_PermissionPatrolclass and nothing
                        // else.
                        for (int i = 0; i < child.Count(); i++)
                        {
                            if (child[i].SelectToken("powerId").Value<int>() == 1)
                            {
                                RSShellData.g_PermissionExhibition = true;
                            }
                            if (child[i].SelectToken("powerId").Value<int>() == 2)
                            {
                                RSShellData.g_PermissionPatrolclass = true;
                            }
                        }
                    }
                    else
                    {
                        // Both flags are reset to false only when the reply has code 1 but no
                        // iaConfigRolePowerDtoList; a failed request keeps them as they were.
                        RSShellData.g_PermissionExhibition = false;
                        RSShellData.g_PermissionPatrolclass = false;
                    }
                }
            }
            catch
            {
                tempAppAlias = string.Empty;
            }
        }
    }
}
