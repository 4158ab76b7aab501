/*
 * Uploads local files as hand-built multipart/form-data POSTs and deletes uploaded files through a
 * RestSharp form post. Both upload methods copy the whole file into a MemoryStream in 1024-byte
 * chunks, reporting progress on the UI dispatcher as they read, then append form fields and send
 * the buffer in one write. The server's JSON reply counts as success only when its code is 1; file
 * details are then read from its data object. Add3ClassesUploadRes sends the session values as
 * form parts and reports through App.AppController events, RSUploadRes sends them as headers and
 * returns the parsed file info, and RSDelUploadRes returns a bool.
 */
using System;
using System.Text;
using System.IO;
using System.Windows;
using onlineClass.CommonUserControl;
using System.Net;
using Newtonsoft.Json.Linq;
using onlineClass.MainView.IMPage.ViewModel;
using System.Threading;
using System.Threading.Tasks;
using RestSharp;

namespace onlineClass.UploadModel
{
    public class RSUploadModel
    {
        /// <summary>
        /// 视频或者文档审核表单提交
        /// </summary>
        /// <param name="info"></param>
        public virtual void Add3ClassesUploadRes(RSShellData.UpLoadInfo info)
        {
            HttpWebResponse wr = null;
            string strResult = string.Empty;
            string strUrl = RSShellData.g_UrlIQ3ClassesUploadRes;
            FileStream fileStream = null;
            // Stays false unless the reply code is 1, so any exception or any other code leads to
            // the failure prompt after the try block.
            bool bUploadOk = false;
            try
            {
                MemoryStream post_data = new MemoryStream();
                // 设置参数
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(strUrl);

                // The boundary is built from the current tick count in hexadecimal, so it differs
                // on each request; by the multipart rules it must not occur inside the file bytes.
                string boundary = "---------------" + DateTime.Now.Ticks.ToString("x");
                byte[] beginBoundary = System.Text.Encoding.ASCII.GetBytes("--" + boundary + "\r\n");
                // Opening the file happens before anything is sent, so a missing or locked file
                // throws into the catch and ends as a failed upload.
                fileStream = new FileStream(info.m_strfile, FileMode.Open, FileAccess.Read);

                byte[] endBoundary = System.Text.Encoding.ASCII.GetBytes("--" + boundary + "--\r\n");

                request.Method = "POST";
                // The 30-second timeout covers GetRequestStream and GetResponse.
                request.Timeout = 30000;
                request.ContentType = "multipart/form-data; boundary=" + boundary;

                // Keeps the text after the last backslash, so "C:\docs\a.mp4" gives "a.mp4"; with
                // no backslash LastIndexOf returns -1 and the whole path is used.
                string shortfilename = info.m_strfile.Substring(info.m_strfile.LastIndexOf("\\") + 1);

                string fileHeader = string.Format("Content-Disposition: form-data; name=\"{0}\"; filename=" +
             shortfilename + "\r\nContent-Type:application/octet-stream \r\n\r\n", "file",
                    info.m_strfile);

                byte[] fileHeaderByte = System.Text.Encoding.UTF8.GetBytes(fileHeader);

                post_data.Write(beginBoundary, 0, beginBoundary.Length);
                post_data.Write(fileHeaderByte, 0, fileHeaderByte.Length);

                byte[] buffer = new byte[1024];
                int bytesRead = 0;

                // Progress is shown only when m_UI is exactly ResourcesControl, since GetType()
                // does not match subclasses; the slider range is set to the file length in bytes
                // before reading starts.
                if (info.m_UI.GetType() == typeof(ResourcesControl))
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        (info.m_UI as ResourcesControl).m_vm.SPSizeVisibility =
                            Visibility.Collapsed;
                        (info.m_UI as ResourcesControl).m_vm.UploadSliderVisibility =
                        Visibility.Visible;
                        (info.m_UI as ResourcesControl).m_vm.UploadSliderMinValue = 0;
                        (info.m_UI as ResourcesControl).m_vm.UploadSliderMaxValue = GetFileSize(info.m_strfile);
                    }));
                }
                // Each chunk's byte count is added to the slider, so a 10,000-byte file takes ten
                // passes, nine of 1024 bytes and one of 784; the lambda captures bytesRead, which
                // is correct only because Invoke waits for the UI thread before the next Read.
                while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) != 0)
                {
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        if (info.m_UI.GetType() == typeof(ResourcesControl))
                        {
                            (info.m_UI as ResourcesControl).m_vm.UploadSliderValue += bytesRead;
                        }
                    }));
                    // Adds a pause of at least a millisecond per 1 KB chunk, so buffering time
                    // grows with file size.
                    Thread.Sleep(1);
                    post_data.Write(buffer, 0, bytesRead);
                }

                // The slider is hidden once the file is fully buffered, before the request is
                // sent.
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    if (info.m_UI.GetType() == typeof(ResourcesControl))
                    {
                        (info.m_UI as ResourcesControl).m_vm.UploadSliderVisibility = Visibility.Collapsed;
                    }
                }));

                // Each field part is the boundary line, a Content-Disposition naming the field, a
                // blank line, the value and a CRLF.
                string itemFormat = "--" + boundary + "\r\nContent-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}\r\n";

                post_data.Write(beginBoundary, 0, beginBoundary.Length);

                byte[] appKeyByte = System.Text.Encoding.UTF8.GetBytes(string.Format(itemFormat, "AppKey", RSShellData.g_AppKey));
                post_data.Write(appKeyByte, 0, appKeyByte.Length);

                post_data.Write(beginBoundary, 0, beginBoundary.Length);
                appKeyByte = System.Text.Encoding.UTF8.GetBytes(string.Format(itemFormat, "LoginWay", RSShellData.g_LoginWay));
                post_data.Write(appKeyByte, 0, appKeyByte.Length);

                post_data.Write(beginBoundary, 0, beginBoundary.Length);
                appKeyByte = System.Text.Encoding.UTF8.GetBytes(string.Format(itemFormat, "AccessToken", RSShellData.g_AccessToken));
                post_data.Write(appKeyByte, 0, appKeyByte.Length);

                // The closing boundary ends the body; ContentLength is taken from the finished
                // buffer and must be set before GetRequestStream.
                post_data.Write(endBoundary, 0, endBoundary.Length);
                request.ContentLength = post_data.Length;


                Stream requestStream = request.GetRequestStream();
                // Rewinds the buffer so Read copies the body from its start.
                post_data.Position = 0;

                byte[] file = new byte[post_data.Length];
                post_data.Read(file, 0, file.Length);

                post_data.Close();

                requestStream.Write(file, 0, file.Length);
                requestStream.Close();
                // GetResponse throws WebException for an error HTTP status, which reaches the
                // catch and counts as a failed upload.
                wr = (HttpWebResponse)request.GetResponse();

                using (StreamReader streamReader = new StreamReader(wr.GetResponseStream(), Encoding.GetEncoding("utf-8")))
                {
                    strResult = streamReader.ReadToEnd();
                }

                fileStream.Close();
                wr.Close();
                request.Abort();

                JObject AddRes = new JObject();
                AddRes = JObject.Parse(strResult);
                // A missing or non-numeric code, or a missing msg, throws here and is treated as a
                // failure.
                int intCode = (int)AddRes["code"];
                string strMsg = AddRes["msg"].ToString();
                if (intCode == 1)
                {
                    RSShellData.fileInfo tempFileInfo = new RSShellData.fileInfo();
                    JToken tempinfo = AddRes.SelectToken("data");
                    // This endpoint's id comes from resContentId, whereas RSUploadRes reads the id
                    // key.
                    tempFileInfo.m_strid = (string)tempinfo.SelectToken("resContentId");
                    tempFileInfo.m_strFileType = (string)tempinfo.SelectToken("fileExt");
                    tempFileInfo.m_strFileName = (string)tempinfo.SelectToken("fileName");
                    tempFileInfo.m_strFilePath = (string)tempinfo.SelectToken("fileUrl");
                    tempFileInfo.m_iSize = (int)tempinfo.SelectToken("fileSize");
                    tempFileInfo.m_strFileSize = (string)tempinfo.SelectToken("fileSizeStr");
                    // Runs on the UI thread; the size label is set only for ResourcesControl, but
                    // UploadSingleFileCallBackEvent fires for any m_UI.
                    Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        if (info.m_UI.GetType() == typeof(ResourcesControl))
                        {
                            (info.m_UI as ResourcesControl).m_vm.SPSizeVisibility = Visibility.Visible;
                            (info.m_UI as ResourcesControl).m_vm.LabSizeValue = tempFileInfo.m_strFileSize;
                        }
                        (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.UploadSingleFileCallBackEvent, tempFileInfo);
                    }));
                    bUploadOk = true;
                }
            }
            catch (Exception ex)
            {
                string EstrResult = ex.Message;
            }
            finally
            {
                // Covers the paths where an exception skipped the earlier Close; closing a
                // FileStream a second time does no harm.
                if (fileStream != null)
                {
                    fileStream.Close();
                }
            }
            // On failure the user sees the connect-failed message, and the short file name is
            // passed with DeleteResourcesControlEvent.
            if (!bUploadOk)
            {
                //上传失败: 提示, 再问是否把这个文件从发布列表去掉
                string strFileName = info.m_strfile.Substring(info.m_strfile.LastIndexOf("\\") + 1);
                Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    MessageBox.Show(RSShellData.g_StrServerConnectFailed);
                    (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.DeleteResourcesControlEvent, strFileName);
                }));
            }
        }

        /// <summary>
        /// 获取文件大小
        /// </summary>
        /// <returns></returns>
        private long GetFileSize(string sFullName)
        {
            long lSize = 0;
            // A missing path yields 0 instead of throwing.
            if (File.Exists(sFullName))
            {
                FileInfo fileInfo = new FileInfo(sFullName);
                lSize = fileInfo.Length;
            }
            //得到的返回值是字节为单位，如果想要得到以M为单位，要除以1024*1024
            return (lSize);
        }

        /// <summary>
        /// 删除上传资源
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public virtual async Task<bool> RSDelUploadRes(string id)
        {
            string strUrl = RSShellData.g_UrlResDelUploadCommon;
            try
            {
                // 设置参数
                var client = new RestClient(strUrl);

                // Sends fileId as a form-urlencoded body with the session values as headers, with
                // a 10-second timeout.
                var request = new RestRequest(Method.POST);
                request.Timeout = 10000;
                request.AddHeader("AppKey", RSShellData.g_AppKey);
                request.AddHeader("LoginWay", RSShellData.g_LoginWay);
                request.AddHeader("AccessToken", RSShellData.g_AccessToken);
                request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
                request.AddHeader("AppClientVersion", RSShellData.g_AppVersion);
                request.AddParameter("fileId", id);

                // RestSharp reports network errors through the response rather than by throwing,
                // so an empty or non-JSON Content makes Parse throw and the catch returns false.
                IRestResponse response = await client.ExecuteAsync(request, CancellationToken.None);
                string content = response.Content;

                JObject AddRes = new JObject();
                AddRes = JObject.Parse(content);
                int intCode = (int)AddRes["code"];
                string strMsg = AddRes["msg"].ToString();
                // True only when code is 1; msg does not affect the result, but a missing msg
                // throws and yields false.
                if (intCode == 1)
                {
                    return true;
                }
                return false;
            }
            catch 
            {
                return false;
            }
        }

        /// <summary>
        /// 视频或者文档上传
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public virtual RSShellData.fileInfo RSUploadRes(string path, string uuid, RSIMContentItemViewModel vm)
        {
            HttpWebResponse wr = null;
            string strResult = string.Empty;
            string strUrl = RSShellData.g_UrlResUploadCommon;
            // Stays null unless the reply code is 1; exceptions before that point are swallowed,
            // so callers see null for a failed upload.
            RSShellData.fileInfo tempFileInfo = null;
            FileStream fileStream = null;
            Stream requestStream = null;
            try
            {
                MemoryStream post_data = new MemoryStream();
                // 设置参数
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(strUrl);

                string boundary = "---------------" + DateTime.Now.Ticks.ToString("x");
                byte[] beginBoundary = System.Text.Encoding.ASCII.GetBytes("--" + boundary + "\r\n");
                fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);

                byte[] endBoundary = System.Text.Encoding.ASCII.GetBytes("--" + boundary + "--\r\n");

                request.Method = "POST";
                // The timeout here is ten minutes, against 30 seconds in Add3ClassesUploadRes.
                request.Timeout = 600000;
                request.ContentType = "multipart/form-data; boundary=" + boundary;

                // The session values travel as HTTP headers here instead of as form fields.
                request.Headers.Add("AppKey", RSShellData.g_AppKey);
                request.Headers.Add("LoginWay", RSShellData.g_LoginWay);
                request.Headers.Add("AccessToken", RSShellData.g_AccessToken);
                request.Headers.Add("AppClientVersion", RSShellData.g_AppVersion);

                string shortfilename = path.Substring(path.LastIndexOf("\\") + 1);

                // Only one placeholder is used, so the file part is named "file" and the short
                // name follows filename=.
                string fileHeader = string.Format("Content-Disposition: form-data; name=\"{0}\"; filename=" +
             shortfilename + "\r\nContent-Type:application/octet-stream \r\n\r\n", "file");

                byte[] fileHeaderByte = System.Text.Encoding.UTF8.GetBytes(fileHeader);

                post_data.Write(beginBoundary, 0, beginBoundary.Length);
                post_data.Write(fileHeaderByte, 0, fileHeaderByte.Length);

                byte[] buffer = new byte[1024];
                int bytesRead = 0;
                // vm is optional; with null no progress is shown. MaxProgress is set from the
                // calling thread, while Progress changes go through the dispatcher.
                if (vm != null)
                {
                    vm.MaxProgress = GetFileSize(path);
                }
                while ((bytesRead = fileStream.Read(buffer, 0, buffer.Length)) != 0)
                {
                    if (vm != null)
                    {
                        // bytesRead is copied because BeginInvoke runs the lambda later, by which
                        // point the next Read may have overwritten bytesRead; capturing it
                        // directly could add wrong amounts.
                        int readCount = bytesRead;
                        Application.Current.Dispatcher.BeginInvoke(
                               new Action(
                                   () =>
                                   {
                                       vm.Progress += readCount;
                                   }), null);
                    }
                    Thread.Sleep(1);
                    post_data.Write(buffer, 0, bytesRead);
                }

                string itemFormat = "--" + boundary + "\r\nContent-Disposition: form-data; name=\"{0}\"\r\n\r\n{1}\r\n";

                post_data.Write(beginBoundary, 0, beginBoundary.Length);

                // The fields bid, holding uuid, and fileName, holding the short name, follow the
                // file part.
                byte[] bidIdByte = System.Text.Encoding.UTF8.GetBytes(string.Format(itemFormat, "bid", uuid));
                post_data.Write(bidIdByte, 0, bidIdByte.Length);

                post_data.Write(beginBoundary, 0, beginBoundary.Length);
                bidIdByte = System.Text.Encoding.UTF8.GetBytes(string.Format(itemFormat, "fileName", shortfilename));
                post_data.Write(bidIdByte, 0, bidIdByte.Length);


                post_data.Write(endBoundary, 0, endBoundary.Length);
                request.ContentLength = post_data.Length;


                // Declared outside the try so the finally block can still close it if the write or
                // response fails.
                requestStream = request.GetRequestStream();
                post_data.Position = 0;

                byte[] file = new byte[post_data.Length];
                post_data.Read(file, 0, file.Length);

                post_data.Close();

                requestStream.Write(file, 0, file.Length);
                requestStream.Close();
                wr = (HttpWebResponse)request.GetResponse();

                using (StreamReader streamReader = new StreamReader(wr.GetResponseStream(), Encoding.GetEncoding("utf-8")))
                {
                    strResult = streamReader.ReadToEnd();
                }

                fileStream.Close();
                wr.Close();
                request.Abort();

                JObject AddRes = new JObject();
                AddRes = JObject.Parse(strResult);
                int intCode = (int)AddRes["code"];
                string strMsg = AddRes["msg"].ToString();
                if (intCode == 1)
                {
                    if (vm != null)
                    {
                        Application.Current.Dispatcher.BeginInvoke(
                               new Action(
                                   () =>
                                   {
                                       // Progress is set to its maximum once the server confirms
                                       // the upload.
                                       vm.Progress = vm.MaxProgress;
                                   }), null);
                    }


                    // The object is assigned before the fields are read, so if a read below
                    // throws, the catch swallows it and this partly filled object is still
                    // returned instead of null.
                    tempFileInfo = new RSShellData.fileInfo();
                    JToken tempinfo = AddRes.SelectToken("data");
                    tempFileInfo.m_strid = (string)tempinfo.SelectToken("id");
                    tempFileInfo.m_strFileType = (string)tempinfo.SelectToken("fileExt");
                    tempFileInfo.m_strFileName = (string)tempinfo.SelectToken("fileName");
                    tempFileInfo.m_strFilePath = (string)tempinfo.SelectToken("fileUrl");
                    // fileSize must be present and fit in an int; otherwise the cast throws.
                    tempFileInfo.m_iSize = (int)tempinfo.SelectToken("fileSize");
                    tempFileInfo.m_strFileIcon = (string)tempinfo.SelectToken("fileIconUrl");
                }
            }
            catch (Exception ex)
            {
                string EstrResult = ex.Message;
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Close();
                }
                if (requestStream != null)
                {
                    // Errors from closing the request stream are ignored so they cannot escape the
                    // finally block; on success it was already closed.
                    try
                    {
                        requestStream.Close();
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            return tempFileInfo;
        }
    }
}
