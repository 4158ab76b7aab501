using Newtonsoft.Json.Linq;
using System.Linq;
using System.Windows;
namespace onlineClass
{
    public class RSCommonHttpDataAnalysis
    {
        public void GetUserInfo(JObject resultJson)
        {
            if (resultJson.SelectToken("data.accessToken") != null)
            {
                RSShellData.g_AccessToken = resultJson["data"]["accessToken"].ToString();
            }

            if (resultJson.SelectToken("data.user") != null)
            {
                RSShellData.g_UserHeadImgPath = resultJson["data"]["user"]["userHead"].ToString();
                RSShellData.g_UserType = (int)resultJson["data"]["user"]["userType"];
				RSShellData.g_UserRealName = resultJson["data"]["user"]["realName"].ToString();
                RSShellData.g_UserNameID = resultJson["data"]["user"]["userName"].ToString();
                RSShellData.g_UserID = RSShellFun.GetJTokenValue<int>(resultJson["data"]["user"], "id");
                RSShellData.g_dbtimestampForGetOfflineMessage = RSXMLClass.GetdbTimestamp();//上次离线消息同步的时间戳
                if (resultJson["data"]["user"]["userPwd"] != null)
                {
                    RSShellData.g_QRAutoLoginPwdMD5 = resultJson["data"]["user"]["userPwd"].ToString();
                }

                if (resultJson.SelectToken("data.user.mobilePhone")!=null)
                {
                    RSShellData.g_UserMobilePhone = resultJson["data"]["user"]["mobilePhone"].ToString();
                }
                else
                {
                    RSShellData.g_UserMobilePhone = "";
                }

                if (resultJson.SelectToken("data.user.userAlias") != null)
                {
                    RSShellData.g_UserName = resultJson["data"]["user"]["userAlias"].ToString();
                }
                else
                {
                    RSShellData.g_UserName = "";
                }

                RSShellData.g_RSIMToken = RSShellFun.GetJTokenValue<string>(resultJson["data"]["user"], "imToken");
                if (resultJson["data"]["user"]["school"].HasValues)
                {
                    RSShellData.g_currentSchool.m_iSchoolId = resultJson.SelectToken("data.user.school.id") != null ? (int)resultJson.SelectToken("data.user.school.id") : 0;
                    RSShellData.g_currentSchool.m_strSchoolName = (string)resultJson.SelectToken("data.user.school.name");
                    RSShellData.g_currentSchool.m_strSchoolLogoPath = (string)resultJson.SelectToken("data.user.school.logo");
                    RSShellData.g_iMainPage = 0;
                    var arry = resultJson.SelectToken("data.user.userSwitchers");
                    if (arry != null)
                    {
                        for (int i = 0; i < arry.Count(); i++)
                        {
                            if (arry[i].SelectToken("switcherType") != null&&(string)arry[i].SelectToken("switcherType") == "school")
                            {
                                RSShellData.g_ListSchool.Clear();
                                var list = arry[i].SelectToken("switcherList");
                                for (int j = 0; j < list.Count(); j++)
                                {
                                    RSShellData.SchoolInfo info = new RSShellData.SchoolInfo();
                                      info.m_iSchoolId = (int) list[j].SelectToken("id");
                                      info.m_strSchoolName = (string)list[j].SelectToken("name");
                                      info.m_iUserId = (int)list[j].SelectToken("userId");
                                      info.m_strSchoolLogoPath = RSShellFun.GetJTokenValue<string>(list[j], "logo");
                                      RSShellData.g_ListSchool.Add(info);
                                }

                            }
                            else
                            {
                                continue;
                            }
                        }
                    }
                    else
                    {
                        RSShellData.SchoolInfo info = new RSShellData.SchoolInfo();
                        info.m_iSchoolId = RSShellData.g_currentSchool.m_iSchoolId;
                        info.m_strSchoolName = RSShellData.g_currentSchool.m_strSchoolName;
                        info.m_iUserId = (int)resultJson["data"]["user"]["id"];
                        info.m_strSchoolLogoPath = RSShellData.g_currentSchool.m_strSchoolLogoPath;
                        RSShellData.g_ListSchool.Add(info);
                    }

                }


                RSShellData.g_iMainPage = 0;

            }

            if (RSShellData.g_AccessToken == null)
            {
                RSShellData.g_AccessToken = RSShellFun.GetJTokenValue<string>(resultJson["data"], "token");
            }
        }

        //处理http通用错误
        public void OperateHttpErrorCode(JObject resultJson, string strRet)
        {
            if (resultJson.ContainsKey("msgcode"))
            {
                if (resultJson["msgcode"].ToString().Contains("app_force_upgrade"))
                {
                    (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.AppCheckUpdataEvent);
                }
                else if (resultJson["msgcode"].ToString().Contains("auth_access_token_invalid")
                    || resultJson["msgcode"].ToString().Contains("auth_access_token_empty"))
                {
                    (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.AppAccessTokenError, strRet);
                }
            }
        }
    }
}
