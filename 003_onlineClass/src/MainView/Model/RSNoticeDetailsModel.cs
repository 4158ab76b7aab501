/*
 * Fetches one notice's full details from the server with a blocking POST and copies them onto an
 * RSNoticeDetailsViewModel. The request carries the notice id as a form field, plus the app key,
 * login way, access token and client version taken from RSShellData. A code of 1 fills the view
 * model and appends an attachment item for each attachmentList entry. Otherwise a msgcode asking
 * for a forced upgrade, or reporting an invalid or empty access token, is passed on to the
 * application controller. Any exception is caught and discarded, leaving the view model as far as
 * it had been filled.
 */
using System;
using System.Windows;

using System.Linq;
using Newtonsoft.Json.Linq;

using onlineClass.MainView.ViewModel;
using RestSharp;
using RestSharp.Serialization.Json;

namespace onlineClass.MainView.Model
{
    public class RSNoticeDetailsModel
    {
        public void GetNoticeContent(RSNoticeDetailsViewModel vm, string noticeId)
        {
            string vstrMethodName = string.Empty;
            try
            {
                string _url = RSShellData.g_UrlNoticeContent;

                var client = new RestClient(_url);
                var request = new RestRequest(Method.POST);

                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);

                request.AddParameter("noticeId", noticeId);

                // Execute is synchronous, so the calling thread waits for the reply or for the
                // 10000 ms timeout set above.
                IRestResponse response = client.Execute(request);
                var responseContent = response.Content;

                JObject json = new JObject();
                // A body that is not JSON, such as empty Content after a timeout, makes Parse
                // throw, and the method ends in the catch with the view model untouched.
                json = JObject.Parse(responseContent);

                int code = (int)json["code"];

                // msg is read before code is checked, so a reply without a msg field throws even
                // when code is 1.
                string msg = json["msg"].ToString();

                if(code == 1)
                { 
                    vm.NoticeContent = json["data"]["content"].ToString();
                    vm.NoticeID = json["data"]["id"].ToString();
                    vm.NoticePublicOrg = RSShellFun.GetJTokenValue<string>(json["data"], "publishOrg");
                    vm.NoticePublicTime = json["data"]["publishTimeStr"].ToString();
                    vm.NoticePublisher = json["data"]["createUserName"].ToString();
                    // isRead and the three counts are converted to bool and int. A missing or
                    // unconvertible field throws there, and the fields set before it stay set.
                    vm.NoticeReaded = json["data"]["isRead"].ToObject<bool>();
                    vm.NoticeReadedCount = json["data"]["readCount"].ToObject<int>();
                    vm.NoticeTitle = json["data"]["title"].ToString();
                    vm.NoticeUnReadCount = json["data"]["unReadCount"].ToObject<int>();
                    vm.NoticeWillReadCount = json["data"]["totalCount"].ToObject<int>();

                    // attachmentList is optional: when it is absent, SelectToken returns null and
                    // no attachments are added. ObListAttachment is not cleared first, so a second
                    // call on the same view model appends the attachments again.
                    var token = (JToken)json.SelectToken("data." + "attachmentList");

                    if (token != null)
                    {
                        var tkcount = token.Count();

                        for (int i = 0; i < token.Count(); i++)
                        {
                            RSNoticeAttachmentViewModel oitem = new RSNoticeAttachmentViewModel();
                            oitem.FileID = token[i].SelectToken("id").Value<string>();
                            oitem.FileName = token[i].SelectToken("fileName").Value<string>();
                            oitem.FileUrl = token[i].SelectToken("fileUrl").Value<string>();
                            oitem.FileType = token[i].SelectToken("fileExt").Value<string>();
                            oitem.FileSize = token[i].SelectToken("fileSizeStr").Value<string>();
                            oitem.LongFileSize = token[i].SelectToken("fileSize").Value<Int64>();

                            vm.ObListAttachment.Add(oitem);
                        }
                    }
                }
                else if (json.ContainsKey("msgcode"))
                {
                    if (json["msgcode"].ToString().Contains("app_force_upgrade"))
                    {
                        (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.AppCheckUpdataEvent, null);
                    }
                    else if (json["msgcode"].ToString().Contains("auth_access_token_invalid") || json["msgcode"].ToString().Contains("auth_access_token_empty"))
                    {
                        (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.AppAccessTokenError, msg);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }
    }
}
