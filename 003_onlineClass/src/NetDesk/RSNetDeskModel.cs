/*
 * Fetches a paged listing of cloud-disk entries under one folder from a remote POST endpoint and
 * collects every returned row into the public m_NetDeskPage list. Get3ClassesResNetDiskList clears
 * the list and then requests page 1, 2, and so on, each time with the shared AppKey, LoginWay and
 * AccessToken headers from RSShellData. It parses each JSON reply into NetDeskInfo objects. A
 * false return can leave rows from earlier pages in the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RestSharp;
using Newtonsoft.Json.Linq;
using System.Timers;

namespace onlineClass.NetDesk
{
    public class RSNetDeskModel
    {       
        // 班级圈网盘数据集合（用于demo使用）
        public List<RSShellData.NetDeskInfo> m_NetDeskPage = new List<RSShellData.NetDeskInfo>();

        /// <summary>
        /// 获取3.0的网盘（只获取文件夹）
        /// </summary>
        public virtual bool Get3ClassesResNetDiskList(int rows, string strfolderId)
        {
            // 返回值
            string sHttpResult = string.Empty;

            string sUrl = RSShellData.g_UrlIQ3ClassesPublishResNetDeskList;
            int total = 0;//总条数
            int page = 0;//开始页码

            // Clearing first means each call replaces the previous result rather than adding to
            // it.
            m_NetDeskPage.Clear();

            // Pages are requested until page times rows reaches total. For example, total 45 and
            // rows 20 gives pages 1, 2 and 3 (20 < 45, then 40 < 45, then 60 stops), so rows must
            // be positive for the loop to finish.
            do
            {
                page++;
                RestClient client = new RestClient(sUrl);
                var request = new RestRequest(Method.POST);
                request.Timeout = 10 * 1000;

                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");

                request.AddParameter("page", page);
                request.AddParameter("rows", rows);
                request.AddParameter("orderBy", "create_time");
                request.AddParameter("fileName", "");
                request.AddParameter("folderId", strfolderId);

                try
                {
                    string result = client.Execute(request).Content;
                    // 返回：{"total":4,"rows":[{"fileSize":0,"fileType":100,"id":310489150279680,
                    //"isDir":1, "fileExt":"","giveupTime":null,"fileName":"图片",
                    //"fileSizeStr":"59.83KB","orgId":1910060004,"createUserName":"3.0用户-teacher",
                    //"createTime":"2019-11-08 16:33:18","updateTime":"2019-11-08 16:33:18",
                    //"userId":209474115465216,"filePath":"用户空间/图片/",
                    //"treePath":"0-310482236122113-310489150279680",
                    //"createUserId":209474115465216,"parentId":310482236122113}]}
                    JObject jInfo = new JObject();
                    jInfo = JObject.Parse(result);
                    // total is read again from every page's reply, so the loop bound follows the
                    // latest count the server sends.
                    total = int.Parse(jInfo["total"].ToString());

                    JToken child = jInfo.SelectToken("rows");//rows下的节点
                    if (child != null)
                    {
                        // Every row is added whatever its isDir or fileType value, and no
                        // filtering happens here.
                        for (int i = 0; i < child.Count(); i++)
                        {
                            RSShellData.NetDeskInfo NetDInfo = new RSShellData.NetDeskInfo();

                            NetDInfo.m_ifileSize = child[i].SelectToken("fileSize").Value<int>();          // 当文件夹0
                            NetDInfo.m_ifileType = child[i].SelectToken("fileType").Value<int>();          // 文件类型 文件夹：100
                            NetDInfo.m_isDir = child[i].SelectToken("isDir").Value<int>();               // 是否文件夹 ：文件夹：1
                            NetDInfo.m_strfileExt = child[i].SelectToken("fileExt").Value<string>();         // 文件扩展名
                            NetDInfo.m_strfileId = child[i].SelectToken("id").Value<string>();            // 文件id
                            NetDInfo.m_strfileName = child[i].SelectToken("fileName").Value<string>();       // 文件名
                            NetDInfo.m_strfilePath = child[i].SelectToken("filePath").Value<string>();       //文件路径
                            NetDInfo.m_strfileSizeStr = child[i].SelectToken("fileSizeStr").Value<string>();   //文件大小
                            // treePath is a dash-separated chain of ids ending with the entry's
                            // own id, so the sample "0-310482236122113-310489150279680" becomes
                            // three strings.
                            NetDInfo.m_strtreePathArr = child[i].SelectToken("treePath").Value<string>().Split('-');   //文件找配段的路径

                            m_NetDeskPage.Add(NetDInfo);// 可用于获取文件夹
                        }
                    }
                }
                catch
                {
                    // Any exception from the request, the parse or a missing field ends the whole
                    // listing with false, and rows from pages already read stay in m_NetDeskPage.
                    sHttpResult = string.Empty;
                    return false;
                }
            } while ((page * rows) < total);
            return true;

        }

    }
}
