using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows;

namespace onlineClass.DownloadView
{
    //下载引擎: 每个下载项一个实例, 一个线程写文件(DowLoadFile), 一个线程刷新进度(ShowDownloadInfo); bRun 置 false 即暂停/删除
    public class RSDownloadModel
    {
        public bool bRun = true;
        private long m_lDownloaded = 0;
        private bool m_bEnd = false;

        public bool DirectoryExists(string path)
        {
            return !string.IsNullOrEmpty(path) && Directory.Exists(path);
        }

        public bool IfHaveFile(string path)
        {
            return !string.IsNullOrEmpty(path) && File.Exists(path);
        }

        //已有部分文件时从断点续传, 完成后状态为 0
        public void DowLoadFile(RSShellData.DownLoadInfo info)
        {
            try
            {
                if (!DirectoryExists(info.m_strSavePathExFile))
                {
                    Directory.CreateDirectory(info.m_strSavePathExFile);
                }
                long lStart = IfHaveFile(info.m_strSavePath) ? new FileInfo(info.m_strSavePath).Length : 0;
                if (info.len > 0 && lStart >= info.len)
                {
                    lStart = 0;
                }
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(info.m_strUrl);
                if (lStart > 0)
                {
                    req.AddRange(lStart);
                }
                using (HttpWebResponse response = (HttpWebResponse)req.GetResponse())
                {
                    if (response.StatusCode != HttpStatusCode.PartialContent)
                    {
                        lStart = 0;
                    }
                    if (info.len <= 0 && response.ContentLength > 0)
                    {
                        info.len = lStart + response.ContentLength;
                    }
                    m_lDownloaded = lStart;
                    using (Stream input = response.GetResponseStream())
                    using (FileStream output = new FileStream(info.m_strSavePath, lStart > 0 ? FileMode.Append : FileMode.Create))
                    {
                        byte[] buffer = new byte[8192];
                        int iRead;
                        while (bRun && (iRead = input.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            output.Write(buffer, 0, iRead);
                            m_lDownloaded += iRead;
                        }
                    }
                }
                if (bRun)
                {
                    info.m_ViewMode.m_iState = 0;
                }
            }
            catch
            {
                info.m_ViewMode.m_iState = 1;
            }
            m_bEnd = true;
        }

        //刷新下载项的进度和大小, 结束时刷新状态并保存下载列表
        public void ShowDownloadInfo(RSShellData.DownLoadInfo info)
        {
            while (!m_bEnd)
            {
                ShowProgress(info);
                Thread.Sleep(300);
            }
            ShowProgress(info);
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (info.m_ViewMode.m_iState == 0)
                {
                    info.m_ViewMode.m_lTimestamp = RSShellFun.GetTimespamoNow();
                    info.m_ViewMode.LabDownloadItemState = string.Format("{0} -{1}",
                        Application.Current.FindResource("DownLoadEnd").ToString(), RSShellFun.HumanReadableFilesize(info.len));
                    info.m_ViewMode.LabFileSize = "";
                }
                info.m_control.RunState();
                RSXMLClass.RSDownloadListXmlWrite();
            });
        }

        private void ShowProgress(RSShellData.DownLoadInfo info)
        {
            if (info.len > 0)
            {
                info.m_ViewMode.SilderProgress = m_lDownloaded * 100 / info.len;
                info.m_ViewMode.LabFileSize = RSShellFun.HumanReadableFilesize(m_lDownloaded) + "/" + RSShellFun.HumanReadableFilesize(info.len);
            }
        }
    }
}
