using System.Windows;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RestSharp;

namespace onlineClass.UserHead.Model
{
    /// <summary>
    /// 修改密码
    /// </summary>
    public class ChangePasswordModel : RSCommonHttpDataAnalysis
    {
        public string strRetShow { get; set; }

        /// <summary>
        /// 提交修改密码（密码以MD5提交，与登录一致）
        /// </summary>
        public bool SubmitChange(string oldpwd, string newpwd, string ckpwd)
        {
            try
            {
                string strRet = HttpPostChangePwd(RSShellData.g_UrlChangePwd, oldpwd, newpwd);

                //解析返回值
                JObject jOb = (JObject)JsonConvert.DeserializeObject(strRet);
                int nRetCode = (int)jOb["code"];
                strRetShow = jOb["msg"].ToString();
                if (nRetCode == 1)
                {
                    return true;
                }
                OperateHttpErrorCode(jOb, strRetShow);
                return false;
            }
            catch
            {
                strRetShow = Application.Current.FindResource("ChangeUserInfoReturn0").ToString();
                return false;
            }
        }

        private string HttpPostChangePwd(string url, string oldpwd, string newpwd)
        {
            RestClient client = new RestClient(url);
            RestRequest request = new RestRequest(Method.POST);
            request.Timeout = 10000;
            request.AddHeader("AppKey", RSShellData.g_AppKey);
            request.AddHeader("LoginWay", RSShellData.g_LoginWay);
            request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
            request.AddHeader("AccessToken", RSShellData.g_AccessToken);
            request.AddParameter("oldPwd", RSEncryption.EncryptMd5(oldpwd));
            request.AddParameter("newPwd", RSEncryption.EncryptMd5(newpwd));
            return client.Execute(request).Content;
        }
    }
}
