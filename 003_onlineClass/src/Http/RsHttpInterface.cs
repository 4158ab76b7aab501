using System;
using System.IO;
using System.Net;
using RestSharp;

namespace onlineClass.Http
{
    //文件的下载和上传
    public class RsHttpInterface
    {
        //单文件下载到 savefile
        public static void DownloadFile(string url, string savefile)
        {
            using (WebClient client = new WebClient())
            {
                client.DownloadFile(url, savefile);
            }
        }

        //下载线程: 已有部分文件时从断点继续, 暂停(bPause)时停止
        public static void DowLoadFile(object data)
        {
            ClassDownloadbitchInfo info = data as ClassDownloadbitchInfo;
            long lStart = (!info.bRedown && File.Exists(info.savepath)) ? new FileInfo(info.savepath).Length : 0;
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(info.url);
            if (lStart > 0)
            {
                req.AddRange(lStart);
            }
            using (WebResponse response = req.GetResponse())
            using (Stream input = response.GetResponseStream())
            using (FileStream output = new FileStream(info.savepath, lStart > 0 ? FileMode.Append : FileMode.Create))
            {
                byte[] buffer = new byte[8192];
                int iRead;
                while (!info.bPause && (iRead = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    output.Write(buffer, 0, iRead);
                }
            }
            info.bRedown = false;
            if (!info.bPause && info.bOpenit)
            {
                System.Diagnostics.Process.Start(info.savepath);
            }
        }

        //上传线程: 文件和附加字段以 multipart 提交到 url
        public static void UploadFile(object data)
        {
            ClassUpLoadInfo info = data as ClassUpLoadInfo;
            RestClient client = new RestClient(info.url);
            RestRequest request = new RestRequest(Method.POST);
            request.AddHeader("AccessToken", info.accessToken ?? "");
            foreach (var item in info.list)
            {
                request.AddParameter(item.Key, item.Value);
            }
            request.AddFile(info.fileKeyName, info.filePath);
            client.Execute(request);
        }
    }
}
