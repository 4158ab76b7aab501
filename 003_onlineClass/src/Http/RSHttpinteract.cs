/*
 * Starts file downloads and uploads on separate threads and tracks batch downloads by id. A single
 * download first blocks on an STA thread that shows a folder picker. It then downloads into that
 * folder, using the name stored earlier by HttpDownLoadGetFileName. Batch downloads keep one
 * ClassDownloadbitchInfo per id in a shared static list. A call with a known id starts a fresh
 * thread on the stored entry, and a new id adds an entry. EndDownLoadThread either keeps the entry
 * paused or removes it. The transfer itself is done by RsHttpInterface, which receives the info
 * object as its thread argument.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Windows.Threading;
using System.Threading;
using System.Windows;
using RestSharp;
using System.Xml.Linq;

namespace onlineClass.Http
{
    /// <summary>
    /// Per-id state for one batch download, passed whole to RsHttpInterface.DowLoadFile as the
    /// thread argument; the same instance is reused when a download with that id is started again.
    /// </summary>
    public class ClassDownloadbitchInfo  //批量下载
    {
        public string url;
        public string savepath;
        public int len;
        public string id;
        public string funname;
        public object webControl;
        /// <summary>
        /// Thread currently running this entry; replaced each time the download is restarted, and
        /// aborted by EndDownLoadThread.
        /// </summary>
        public Thread thread;
        /// <summary>
        /// Set to true by EndDownLoadThread with state 0 before the thread is aborted; new entries
        /// start with false.
        /// </summary>
        public bool bPause;
        public bool bRedown = true;
        public bool bOpenit;
    }
    /// <summary>
    /// Upload request built by HttpUpLoadThread; list holds the form fields and fileKeyName the
    /// field name for the file part.
    /// </summary>
    class ClassUpLoadInfo
    {
        public string url;
        public string submiturl;
        public string filePath;
        public int fileType;

        public string fileKeyName;

        public string accessToken;
        public string fileMd5;

        public string funname;
        public object webControl;

        public Dictionary<string, string> list;

    }
    public class RSHttpinteract
    {
        //http inteface
        public  static MainWindow MainWin;
        public static string m_savefilepath = "";  //批量下载保存目录
        public static string m_savefilename = "";  //
        /// <summary>
        /// Read by the full-path overload of HttpDownLoadThread, which only adds a new download
        /// when this is non-empty.
        /// </summary>
        public static string m_savefileallpath = "";  //下载文件的绝对路径及文件名

        public static string pwdmd5 { get; set; }

        public static string pwdsha1 { get; set; }

        //单文件下载
        public static int HttpDownLoad(string url)
        {
            string _url = url;
            // FolderBrowserDialog is a WinForms dialog and needs an STA thread, so it runs on its
            // own STA thread; Join blocks the caller until the dialog closes and m_savefilepath is
            // set.
            Thread thread = new Thread(new ThreadStart(InvokeMethod));
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();


            // An empty path means the dialog was cancelled and nothing is downloaded; 0 is
            // returned in every case.
            if (!string.IsNullOrEmpty(m_savefilepath))
            {
                RsHttpInterface.DownloadFile(_url, m_savefilepath + "\\" + m_savefilename);
            }
            
            return 0;
        }

        /// <summary>
        /// Shared registry of batch downloads keyed by id; entries are added by HttpDownLoadThread
        /// and removed only by EndDownLoadThread with a non-zero state.
        /// </summary>
        static List<ClassDownloadbitchInfo> m_listDownloadinfo = new List<ClassDownloadbitchInfo>();

        //批量处理：多线程--使用全路径
        public static int HttpDownLoadThread(string url,int len,string id, string funname,object web,bool bfullpath)
        {
            string _url = null;


            //标记下载 全路径下载
            if (!bfullpath)
            {
                _url = url;
            }
            else
            {
                _url = url;
            }
            //
            int index = -1;
            // Linear search for an existing entry with the same id; CompareTo is a
            // culture-sensitive string comparison, and the first match wins.
            for(int i = 0; i < m_listDownloadinfo.Count;i++)
            {
                if(m_listDownloadinfo[i].id.CompareTo(id) == 0)
                {
                    index = i;
                    break;
                }
            }

            //继续下载
            if (index > -1)
            {
                Thread thread = new Thread(new ParameterizedThreadStart(ThreadDownloadMethod));
                m_listDownloadinfo[index].thread = thread;
                thread.IsBackground = true;
                thread.Start(m_listDownloadinfo[index]);
            }
            else
            //新增下载
            if (!string.IsNullOrEmpty(m_savefileallpath))
            {
                ClassDownloadbitchInfo info = new ClassDownloadbitchInfo();
                info.id = id;
                info.url = _url;
                info.savepath = m_savefileallpath;
                info.len = len;
                info.funname = funname;
                info.webControl = web;

                Thread thread = new Thread(new ParameterizedThreadStart(ThreadDownloadMethod));
                info.thread = thread;
                info.bPause = false;
                m_listDownloadinfo.Add(info);
                // Background threads do not keep the process alive when the application exits.
                thread.IsBackground = true;
                thread.Start(info);
                
            }

            return 0;

            

        }

        ////批量处理：多线程--使用保存路径
        public static int HttpDownLoadThread(string url, int len, string id, string funname, object web,string savefilename,bool bopenit)
        {
            string _url = null;
            _url = url;
            ////
            int index = -1;
            for (int i = 0; i < m_listDownloadinfo.Count; i++)
            {
                if (m_listDownloadinfo[i].id.CompareTo(id) == 0)
                {
                    index = i;
                    break;
                }
            }

            //继续下载
            if (index > -1)
            {
                Thread thread = new Thread(new ParameterizedThreadStart(ThreadDownloadMethod));
                m_listDownloadinfo[index].thread = thread;
                thread.IsBackground = true;
                thread.Start(m_listDownloadinfo[index]);
            }
            else
            //新增下载
            if (!string.IsNullOrEmpty(savefilename))
            {
                ClassDownloadbitchInfo info = new ClassDownloadbitchInfo();
                info.id = id;
                info.url = _url;
                info.savepath = savefilename;
                info.len = len;
                info.funname = funname;
                info.webControl = web;

                Thread thread = new Thread(new ParameterizedThreadStart(ThreadDownloadMethod));
                info.thread = thread;
                info.bPause = false;
                info.bOpenit = bopenit;
                m_listDownloadinfo.Add(info);
                thread.IsBackground = true;
                thread.Start(info);

            }

            return 0;



        }



        public static int HttpUpLoadThread(string funname, object web, string mp3filePath)
        {
            string _url = null;

          
            // Endpoints and token are read from RSShellData at call time, so they must be set
            // before uploading.
            _url = RSShellData.g_uploadUrl;

            string _submiturl = RSShellData.g_submitUrl;
            ////
            Thread thread = new Thread(new ParameterizedThreadStart(ThreadUploadMethod));

            ClassUpLoadInfo info = new ClassUpLoadInfo();
            info.url = _url;
            info.submiturl = _submiturl;
            info.accessToken = RSShellData.g_AccessToken;
            info.filePath = mp3filePath;
            info.fileType = 3;

            // The MD5 is computed on the calling thread before the upload thread starts, so a
            // large file delays the return.
            info.fileMd5 = RSEncryption.GetMD5HashFromFile(mp3filePath);


            info.funname = funname;
            info.webControl = web;
            info.fileKeyName = "file";
            // Form fields sent with the file: fileType 3, the MD5 and the access token.
            info.list = new Dictionary<string, string>();
            info.list.Add("fileType", "3");
            info.list.Add("filemd5", info.fileMd5);
            info.list.Add("accessToken", info.accessToken);

            thread.IsBackground = true;
            thread.Start(info);



            return 0;



        }

        static void ThreadDownloadMethod(object data)
        {
            RsHttpInterface.DowLoadFile(data);
        }

        static void ThreadUploadMethod(object data)
        {
            RsHttpInterface.UploadFile(data);
        }

        //批量下载保存文件 并保存文件名 单线程
        public static void HttpDownLoadGetFileName(string name)
        {
            // Must be called before HttpDownLoad, which joins this name to the chosen folder.
            m_savefilename = name;
        }

        static void InvokeMethod()
        {
            m_savefilepath = SelectPath();
        }
        static string SelectPath()
        {
            string strSelectPath = string.Empty;
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                strSelectPath = dialog.SelectedPath;
            }

            return strSelectPath;
        }

        //判断是否正在下载
        public static bool ifStartingDownLoadThread(string id)
        {
            // True for paused entries too, since pausing keeps the entry in the list.
            for (int i = 0; i < m_listDownloadinfo.Count; i++)
            {
                if (m_listDownloadinfo[i].id.CompareTo(id) == 0)
                {
                    return true;
                }
            }
            return false;
        }


        //结束下载 附带
        /// <summary>
        /// 处理线程
        /// </summary>
        /// <param name="state"></param>
        public static void EndDownLoadThread(string id,int state)
        {
            // Only the first entry with the id is handled. State 0 pauses: bPause is set, the
            // thread is aborted and joined, and the entry stays so a later HttpDownLoadThread call
            // with that id resumes it. Any other state removes the entry before aborting, so the
            // id counts as new afterwards.
            for (int i = 0; i < m_listDownloadinfo.Count; i++)
            {
                if (m_listDownloadinfo[i].id.CompareTo(id) == 0)
                {
                    if (m_listDownloadinfo[i].thread == null)
                    {
                        return;
                    }
                    else
                    {
                        if (state == 0)
                        { 
                            m_listDownloadinfo[i].bPause = true;
                            m_listDownloadinfo[i].thread.Abort();

                            m_listDownloadinfo[i].thread.Join();
                            //暂停删除线程？再次启动在进行判断！ 不应删除信息
                            return;
                        }
                        else
                        {
                            // The thread is captured before the entry is removed so it can still
                            // be aborted and joined.
                            Thread thread = m_listDownloadinfo[i].thread;
                            m_listDownloadinfo.Remove(m_listDownloadinfo[i]);
                            thread.Abort();

                            thread.Join();
                            return;
                        }
                    }

                }
            }
        }

        //检测线程是否存活
        public static bool reStartDownLoadThread(string id)
        {
            // Same membership test as ifStartingDownLoadThread: true whenever an entry with this
            // id exists, paused or not.
            for (int i = 0; i < m_listDownloadinfo.Count; i++)
            {
                if (m_listDownloadinfo[i].id.CompareTo(id) == 0)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
