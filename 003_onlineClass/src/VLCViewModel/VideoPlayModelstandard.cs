/*
 * Posts a course evaluation to the server and acts on the reply. The record is turned into a JSON
 * body with its tags as an array. The body is sent synchronously with the app key, login way,
 * version and access token as headers. Success reloads the course comments and raises a refresh
 * event on the UI thread, known failure codes raise an upgrade-check or token-error event, and any
 * exception is shown in a message box on the UI thread.
 */
using System;
using System.Linq;
using System.Windows;

namespace onlineClass.VLCViewModel
{
    public class VideoPlayModelstandard: VideoPlayModelInterfaceBase
    {
        //使用接口实现, 
        public void RSSubmitComment(Object obj)
        {
            /*
             * {
	"evaluateScore": 1,//评分 1表示好评 2表示差评
	"evaluateSecond": 40,//时长
	"evaluateContent": "课程独具价值和魅力",//评价内容
	"resInfoId": "RS3C126312",//资源信息ID
	"tagList": ["课程结构有逻辑性","课程设计完善","课程内容独特有创新"]//标签数组（最大支持5条）
}
             */

            RSShellData.SendComment sendcomment = obj as RSShellData.SendComment;

            // If obj is not a SendComment, the as cast yields null, and the first member access
            // inside the try throws and ends in the message box.
            string strJSON = string.Empty;
            string url = RSShellData.g_UrlIQ3ClassesSubmitComment;

            try
            {
                var client = new RestSharp.RestClient(url);
                var request = new RestSharp.RestRequest(RestSharp.Method.POST);
                // RestSharp timeouts are in milliseconds, so the call waits at most 10 seconds.
                request.Timeout = 10000;

                Newtonsoft.Json.Linq.JArray jArr = new Newtonsoft.Json.Linq.JArray();

                // Tags are copied in list order, and an empty list gives an empty JSON array.
                for (int i = 0; i < sendcomment.m_listTags.Count; i++)
                {
                    jArr.Add(sendcomment.m_listTags[i]);
                }

                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/json");


                string strJSONTYPE = "application/json";
                Newtonsoft.Json.Linq.JObject tempcommentsubmit = new Newtonsoft.Json.Linq.JObject();


                tempcommentsubmit["evaluateScore"] = sendcomment.m_ievaluateScore;
                tempcommentsubmit["evaluateSecond"] = sendcomment.m_ievaluateSecond;
                tempcommentsubmit["evaluateContent"] = sendcomment.m_strevaluateContent;
                tempcommentsubmit["resInfoId"] = sendcomment.m_iresInfoId;
                tempcommentsubmit["tagList"] = jArr;  



                // The JObject goes out as the raw request body with the application/json content
                // type.
                request.AddParameter(strJSONTYPE, tempcommentsubmit, RestSharp.ParameterType.RequestBody);


                // Execute blocks the calling thread until a reply arrives or the timeout passes.
                var response = client.Execute(request);

                //返回的是一个字符串, 对字符串进行解析 是个JSON格式的, 然后对这个JSON格式解析
                strJSON = response.Content;


                Newtonsoft.Json.Linq.JObject temploginreccode = new Newtonsoft.Json.Linq.JObject();
                // After a timeout or network failure the content can be empty, and then Parse
                // throws, which the catch turns into a message box.
                temploginreccode = Newtonsoft.Json.Linq.JObject.Parse(strJSON);
                // A reply lacking code or msg makes these reads throw as well.
                int iret1 = (int)temploginreccode["code"];
                string strmsg = temploginreccode["msg"].ToString();


                // Only code 1 counts as success, and any other value goes to the msgcode checks.
                if (iret1 == 1) //提交成功
                {
                    // The comments for the same resource are reloaded before the view is told to
                    // refresh.
                    Get3ClassesCourseComment(sendcomment.m_iresInfoId);

                    //提交成功
                    Application.Current.Dispatcher.Invoke(delegate
                    {
                        //刷新课程评价界面
                        (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.CourseCommentViewRefreshEvent, null);
                    });
                }
                else
                {
                    // A failure with no msgcode, or with a msgcode matching neither check, ends
                    // with no event and no message.
                    if (temploginreccode.ContainsKey("msgcode"))  //发送失败有错误码
                    {
                        // Matching uses Contains, so any msgcode that includes this text takes the
                        // branch.
                        if (temploginreccode["msgcode"].ToString().Contains("app_force_upgrade"))
                        {
                            (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.AppCheckUpdataEvent, null);
                        }
                        else if (temploginreccode["msgcode"].ToString().Contains("auth_access_token_invalid") ||
                          temploginreccode["msgcode"].ToString().Contains("auth_access_token_empty"))
                        {
                            (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.AppAccessTokenError, strmsg);
                        }
                    }
                }
            
            }
            catch(Exception ex)
            {
                string strMsg = ex.Message;
                // The message box goes through the dispatcher so that it is shown on the UI
                // thread.
                Application.Current.Dispatcher.Invoke(delegate
                {
                    MessageBox.Show(strMsg);
                });
            }


            
        }
    }
}
