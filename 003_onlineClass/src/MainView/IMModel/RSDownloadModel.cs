/*
 * Turns download clicks from chat messages, task to-do items and schedule attachments into
 * DownLoadInfo records. Each record is queued on the UI dispatcher as a DownLoadEvent for the
 * AppController. For chat messages, image messages open the shared image viewer instead of
 * downloading. File details come from the local SQLite resource table looked up by message id. The
 * file length is queried from the URL when it is not already known.
 */
using onlineClass.Controller;
using System.IO;
using System.Windows;

namespace onlineClass.MainView.IMModel
{
    public class RSDownloadModel
    {
        static RSDownloadModel staticInstance;

        /// <summary>
        /// The instance is created lazily on the first call and reused afterwards, without locking.
        /// </summary>
        public static RSDownloadModel GetInstance()
        {
            if (staticInstance == null)
            {
                staticInstance = new RSDownloadModel();
            }
            return staticInstance;
        }

        /// <summary>
        /// The argument is cast with "as", so a different type yields null and then throws when
        /// StrIMID is read.
        /// </summary>
        public void IMResDownloadBtnClicked(object obj)
        {
            IMPage.ViewModel.RSIMContentItemViewModel imContextViewModel = obj as IMPage.ViewModel.RSIMContentItemViewModel;

            long iMID = -1;
            // A message id that does not parse as a long ends the method silently.
            if (long.TryParse(imContextViewModel.StrIMID , out iMID))
            {
                // The row is fetched before the type check, though only the non-image branch reads
                // it.
                RSShellData.IMResDbDownLoadInfo fileInfo = (RSShellData.IMResDbDownLoadInfo)RSSQLLiteController.GetResInfoByMsgIdFromResTabel(iMID);

                // Image messages reuse the single image viewer window, rebinding it to this
                // message and bringing it to the front.
                if (imContextViewModel.StrIMMsgType == "img")
                {
                    ImageViewer.RSImageViewer imageViewer = ImageViewer.RSImageViewer.GetInstance();
                    imageViewer.DataContext = imContextViewModel;
                    imageViewer.Show();
                    imageViewer.Activate();
                }
                else
                {
                    RSShellData.DownLoadInfo downLoadInfo = new RSShellData.DownLoadInfo();
                    // An empty source uid is stored as "0"; a null uid is passed through
                    // unchanged.
                    downLoadInfo.m_resId = fileInfo.sourceuid == "" ? "0" : fileInfo.sourceuid;
                    downLoadInfo.m_strUrl = fileInfo.sourcepath;
                    downLoadInfo.len = fileInfo.filesize;
                    downLoadInfo.m_strfilename = fileInfo.filename;
                    // A size of zero or less from the table is replaced by the length reported for
                    // the URL, for example a stored size of 0 with a valid URL. No query is made
                    // when the URL is null.
                    if (downLoadInfo.len <= 0 && downLoadInfo.m_strUrl != null)
                    {
                        downLoadInfo.len = RSShellFun.GetFileContentLength(downLoadInfo.m_strUrl);
                    }

                    // BeginInvoke queues the event on the UI thread and returns at once, so the
                    // download starts after this handler exits.
                    Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
                    {
                        (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.DownLoadEvent, downLoadInfo);
                    }));
                    return;
                }
            }
            return;
        }

        /// <summary>
        /// 任务附件下载点击
        /// </summary>
        /// <param name="obj"></param>
        public void TaskTodoResDownloadBtnClicked(object obj)
        {
            // Task attachments always get their length from the URL, because the item carries no
            // stored size here.
            var taskAttach = obj as TodoPage.ViewModel.RSCloudDesktopTodoItemViewModel;
            RSShellData.DownLoadInfo downLoadInfo = new RSShellData.DownLoadInfo();
            downLoadInfo.m_resId = taskAttach.FileInfo.sourceuid;
            downLoadInfo.m_strUrl = taskAttach.FileInfo.sourcepath;
            downLoadInfo.len = RSShellFun.GetFileContentLength(taskAttach.FileInfo.sourcepath);
            downLoadInfo.m_strfilename = taskAttach.FileInfo.filename;

            Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.DownLoadEvent, downLoadInfo);
            }));
        }

        public void ScheduleResDownloadBtnClicked(object obj)
        {
            // Schedule attachments arrive as table rows already, so no database lookup is needed.
            RSShellData.IMResDbDownLoadInfo fileInfo = obj as RSShellData.IMResDbDownLoadInfo;
            RSShellData.DownLoadInfo downLoadInfo = new RSShellData.DownLoadInfo();

            downLoadInfo.m_resId = fileInfo.sourceuid;
            downLoadInfo.m_strUrl = fileInfo.sourcepath;
            // The stored size is used as given, with no URL fallback when it is zero.
            downLoadInfo.len = fileInfo.filesize;
            downLoadInfo.m_strfilename = fileInfo.filename;
            Application.Current.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.DownLoadEvent, downLoadInfo);
            }));
            return;
        }


    }
}
