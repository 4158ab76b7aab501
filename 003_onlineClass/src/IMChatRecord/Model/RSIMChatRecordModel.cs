/*
 * Loads one page of a chat session's message history from the server and appends it to the history
 * window's list. The request is a form-encoded POST that carries the session, paging, keyword and
 * type filters. Each returned row becomes a content view model, and attachment messages also get
 * their file details parsed from the message content. Requesting page 1 clears the list first, so
 * later pages extend it. Any network or parsing failure is swallowed silently.
 */
using onlineClass.IMChatRecord.ViewModel;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Linq;

namespace onlineClass.IMChatRecord.Model
{
   public class RSIMChatRecordModel
    {
       /// <summary>
       /// 调用接口获取历史消息
       /// </summary>
       /// <param name="vm">开平VM</param>
       /// <param name="msgType">类型ALL,text,img,video,file,emoticon</param>
       /// <param name="page">页数</param>
       /// <param name="row">行数</param>
       /// <param name="KeyWord">搜索内容</param>
       public async void GetIMHistoryMessage(RSIMChatRecordWindowViewModel vm, string msgType, int page, int row,string KeyWord="")
       {
           // Only the first page resets the list. For example, page 1 with row 20 clears the list
           // and adds up to 20 items, and page 2 then appends the next ones.
           if(page==1)
              vm.ObsListHistory.Clear();
           var strUrl = RSShellData.g_UrlGetHistoryMessage; ;//地址
           try
           {
               var client = new RestClient(strUrl);
               var request = new RestRequest(Method.POST);
               // The value is in milliseconds, so the request gives up after 10 seconds.
               request.Timeout = 10000;//连接超时，您根据项目需要看是否需要修改
               request.AddHeader("AppKey", RSShellData.g_AppKey);
               request.AddHeader("LoginWay", RSShellData.g_LoginWay);
               request.AddHeader("AccessToken", RSShellData.g_AccessToken);
               request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
               request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);

               request.AddParameter("page", page);//页数
               request.AddParameter("rows",row);//行数
               request.AddParameter("sessionId", vm.SessionId);
               request.AddParameter("keyword", KeyWord);//查询的消息内容
               request.AddParameter("msgType", msgType);//消息类型
               request.AddParameter("sessionType", vm.SessionType);
               IRestResponse response = await client.ExecuteAsync(request);
               // The body is parsed whatever the HTTP status is. An empty or non-JSON body makes
               // JObject.Parse throw, which drops the whole page.
               string strData = response.Content;
               JObject jsonCreateCourse = new JObject();
               jsonCreateCourse = JObject.Parse(strData);
               int code = (int)jsonCreateCourse["code"];
               string msg = jsonCreateCourse["msg"].ToString();
               // Only code 1 fills the list. Any other code leaves it as it was, which is empty
               // after a page-1 call.
               if (code == 1)//参数请求正确
               {
                   //解析协议
                   var jTokenData = RSShellFun.GetJTokenValue<JToken>(jsonCreateCourse, "data");
                   if (jTokenData != null)
                   {
                       var jToken = RSShellFun.GetJTokenValue<JToken>(jTokenData, "rows");
                       if (jToken != null)
                       {
                           // Each entry in data.rows maps to one new item, in server order.
                           for (int i = 0; i < jToken.Count(); i++)
                           {
                               RSIMChatRecordContentViewModel conttentVM = new RSIMChatRecordContentViewModel();
                               //插入列表
                               conttentVM.OwnerId = RSShellFun.GetJTokenValue<int>(jToken[i], "senderId");//发送者ID
                               conttentVM.SessionId = RSShellFun.GetJTokenValue<string>(jToken[i], "sessionId");//会话ID
                               conttentVM.SessionType = RSShellFun.GetJTokenValue<string>(jToken[i], "sessionType");//会话类型
                               conttentVM.StrIMContent = RSShellFun.GetJTokenValue<string>(jToken[i], "content");//消息内容
                               conttentVM.StrIMMsgType = RSShellFun.GetJTokenValue<string>(jToken[i], "msgType");//消息内容类型
                               conttentVM.StrOwnerHeader = RSShellFun.GetJTokenValue<string>(jToken[i], "senderHead");//发送者头像
                               conttentVM.StrOwnerName = RSShellFun.GetJTokenValue<string>(jToken[i], "senderName");//发送者名字
                               conttentVM.IMSendTimeStamp = RSShellFun.GetJTokenValue<string>(jToken[i], "sendTime");//具体时间
                               conttentVM.StrIMSendTimeStamp = RSShellFun.GetJTokenValue<string>(jToken[i], "sendTimeStamp");//时间戳
                               // Attachment details are filled before the item is added, so the
                               // list never holds a file, image or video item without its file
                               // info.
                               FunAnalysisAppFileAndImg(conttentVM);
                               vm.ObsListHistory.Add(conttentVM);
                               
                           }
                       }
                   }
               }
           }
           catch
           {
           }
       }

       /// <summary>
       /// 解析接收到的图片和附件
       /// </summary>
       /// <param name="vm"></param>
       public void FunAnalysisAppFileAndImg(RSIMChatRecordContentViewModel vm)
       {
           try
           {
               if (vm.StrIMContent != null)
               {
                   if (vm.StrIMMsgType == "file" || vm.StrIMMsgType == "img" || vm.StrIMMsgType == "video")
                   {
                       // Checking for JSON first lets plain-text content return quietly instead of
                       // throwing in JObject.Parse.
                       if (!JsonSplit.IsJson(vm.StrIMContent))
                       {
                           return;
                       }

                       JObject jsonInfo = new JObject();
                       jsonInfo = JObject.Parse(vm.StrIMContent);//解析

                       // The server's fileUrl, fileName and id map to sourcepath, filename and
                       // sourceuid.
                       vm.FileInfo.sourcepath = RSShellFun.GetJTokenValue<string>(jsonInfo, "fileUrl");
                       vm.FileInfo.filename = RSShellFun.GetJTokenValue<string>(jsonInfo, "fileName");
                       vm.FileInfo.sourceuid = RSShellFun.GetJTokenValue<string>(jsonInfo, "id");
                       vm.FileInfo.filesuffix = RSShellFun.GetJTokenValue<string>(jsonInfo, "fileExt");//文件格式
                       // fileSize is read as a long, so sizes above the int range still fit.
                       vm.FileInfo.filesize = RSShellFun.GetJTokenValue<long>(jsonInfo, "fileSize");//文件大小
                       vm.FileInfo.fileicon = RSShellFun.GetJTokenValue<string>(jsonInfo, "fileIconUrl");//文件图标url
                   }
               }
           }
           catch
           {
           }
       }

    }
}
