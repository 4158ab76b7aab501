/*
 * Runs the download dialog, the download list window and the download threads. Every item lives in
 * RSShellData.g_DownloadItemList, keyed by resource id, and each DownLoadInfo carries its view
 * model, its list control and a thread model. The state code in the view model picks the action: 2
 * starts or restarts the download, 1 stops the threads, -1 deletes after confirmation, and 0
 * re-sorts the list. A run starts two background threads that share one RSDownloadModel, one
 * downloading and one showing progress. After a state change the list is written out through
 * RSXMLClass.
 */
using System.Collections.Generic;
using System.Linq;
using onlineClass.CommonUserControl;
using onlineClass.DownloadView;
using System.Windows;
using System.Threading;
using System.Diagnostics;

namespace onlineClass.Controller
{
    public class RSDownloadController : IReceiveNotifyInterface
    {
        /// <summary>
        /// Created lazily by ShowDownloadListView; EndDownloadItem and DeleteDownloadItem use it
        /// directly, so the list window must have been shown first.
        /// </summary>
        private RSDownloadListView m_ListView = null;
        /// <summary>
        /// One view model shared by every download dialog, so each dialog keeps the previous values
        /// until they are overwritten.
        /// </summary>
        RSDownloadViewModel m_DownloadVM = new RSDownloadViewModel();
        RSDownloadModel m_model = new RSDownloadModel();

  
        /// <summary>
        /// A null payload opens the list and a DownLoadInfo opens the download dialog; the state
        /// and open-path commands carry a resource id string.
        /// </summary>
        public void HandleNotify(RSShellData.AppNotifyCmd cmd, object obj)
        {
            if (RSShellData.AppNotifyCmd.CmdRunDownloadFileView == cmd)
            {
                if (obj == null)
                {
                    ShowDownloadListView();
                   
                }
                else
                {
                    ShowDownloadView(obj);
                }
            }
            else if (RSShellData.AppNotifyCmd.CmdChangeDownloadState == cmd)
            {
                ChangeState(obj);
            }
            else if (RSShellData.AppNotifyCmd.CmdOpenDownloadPath == cmd)
            {
                OpenDownloadPath(obj);
            }
        }

        private void ShowDownloadListView()
        {
            // A closed WPF window cannot be shown again, so a window that is not loaded is
            // replaced with a new one.
            if (m_ListView == null || m_ListView.IsLoaded == false )
            {
                m_ListView = new RSDownloadListView();
            }
            RSXMLClass.RSDownloadListXmlWrite();
            m_ListView.Show();
            m_ListView.Activate();
        }

        private void ChangeState(object obj)
        {
            string value = obj as string;
            // The id must be a key of the dictionary, or the indexer throws KeyNotFoundException;
            // the state read below is whatever the item's view model already holds.
            RSShellData.DownLoadInfo info = RSShellData.g_DownloadItemList[value];
            if (-1 == info.m_ViewMode.m_iState)
            {
                DeleteDownloadItem(info);
            }
            else if (1 == info.m_ViewMode.m_iState)
            {
                EndDownLoadThread(info.m_resId, info.m_ViewMode.m_iState);
            }
            else if (2 == info.m_ViewMode.m_iState)
            {
                RunDownloadModel(info);
            }
            else if (0 == info.m_ViewMode.m_iState)
            {
                EndDownloadItem(info);
            }
            RSXMLClass.RSDownloadListXmlWrite();
        }

        private void OpenDownloadPath(object obj)
        {
            string value = obj as string;
            RSShellData.DownLoadInfo info = RSShellData.g_DownloadItemList[value];

            // m_strSavePathExFile holds the folder and m_strSavePath the folder plus the file
            // name. The folder is opened only when both exist; otherwise a re-download is offered.
            if (m_model.DirectoryExists(info.m_strSavePathExFile))
            {
                if (m_model.IfHaveFile(info.m_strSavePath))
                {
                    System.Diagnostics.Process.Start(info.m_strSavePathExFile);
                }
                else
                {
                    ConsultReDownloadThisRes(info);
                    return;
                }
            }
            else
            {
                ConsultReDownloadThisRes(info);
                return;
            }
        }

        private void ConsultReDownloadThisRes(RSShellData.DownLoadInfo info)
        {
            RSDownloadMessagebox mb = new RSDownloadMessagebox();
            mb.labShow.Content = Application.Current.FindResource("DownLoadTipReDo").ToString();
            mb.ShowDialog();
            // DialogResult is a nullable bool, so only an explicit true counts as yes.
            if (true == mb.DialogResult)
            {
                // The item is already in the dictionary, so RunDownloadModel takes its restart
                // branch and gives it a fresh thread model.
                RSShellData.g_DownloadItemList[info.m_resId].m_ViewMode.m_iState = 2;
                RunDownloadModel(info);
                if (m_ListView != null)
                {
                    RSXMLClass.RSDownloadListXmlWrite();
                    m_ListView.ReFreshListView();
                    m_ListView.Activate();
                }
            }
        }

        /// <summary>
        /// Stamps the item with the current time and re-sorts the whole list. OrderByDescending is
        /// stable, so sorting by timestamp and then by state orders by state first, newest first
        /// within each state. Example: A(0, t=5), B(2, t=1), C(0, t=9) becomes C, A, B and then B,
        /// C, A.
        /// </summary>
        private void EndDownloadItem(RSShellData.DownLoadInfo info)
        {
            RSShellData.g_DownloadItemList[info.m_resId].m_ViewMode.m_lTimestamp = RSShellFun.GetTimespamoNow();

            List<RSShellData.DownLoadInfo> newinfolst = new List<RSShellData.DownLoadInfo>();
            newinfolst = RSShellData.g_DownloadItemList.Values.OrderByDescending(o => o.m_ViewMode.m_lTimestamp).ToList();
            newinfolst = newinfolst.OrderByDescending(o => o.m_ViewMode.m_iState).ToList();
            m_ListView.ReFreshListView(newinfolst);
            m_ListView.Activate();
        }

        private void DeleteDownloadItem(RSShellData.DownLoadInfo info)
        {
            RSDownloadMessagebox mb = new RSDownloadMessagebox();
            mb.ShowDialog();
            if (true == mb.DialogResult)
            {
                // Stopping the threads must come before Remove, because EndDownLoadThread looks
                // the item up by id in the same dictionary.
                m_ListView.RemoveDownloadItem(info.m_control);
                EndDownLoadThread(info.m_resId, info.m_ViewMode.m_iState);
                RSShellData.g_DownloadItemList.Remove(info.m_resId);
            }
        }



        private void ShowDownloadView(object obj)
        {
            RSShellData.DownLoadInfo info = obj as RSShellData.DownLoadInfo;
            RSonlineClassDownloadView view = new RSonlineClassDownloadView();
            view.BindViewModelValue(m_DownloadVM);
            m_DownloadVM.strSavePath = RSShellData.g_strDownLoadPath;
            m_DownloadVM.strFileSize = RSShellFun.HumanReadableFilesize(info.len);
            m_DownloadVM.strUrl = info.m_strUrl;
            m_DownloadVM.strFileName = info.m_strfilename;
            view.ShowDialog();
            if (true == view.DialogResult)
            {
                // An item with no usable resource id cannot be keyed, so confirming the dialog
                // then does nothing.
                if (null == info.m_resId || "" == info.m_resId.Trim())
                {
                    return;
                }

                if (false == RSShellData.g_DownloadItemList.ContainsKey(info.m_resId))
                {
                    info.m_strSavePathExFile = m_DownloadVM.strSavePath;
                    info.m_strSavePath = m_DownloadVM.strSavePath + "\\" + m_DownloadVM.strFileName;

                    info.m_ViewMode = new RSDownloadItemControlViewModel();
                    info.m_control = new RSDownloadItemControl();
                    info.m_control.BindViewModelValue(info.m_ViewMode);

                    info.m_ViewMode.LabFileName = m_DownloadVM.strFileName;
                    info.m_ViewMode.LabFileSize = m_DownloadVM.strFileSize;
                    info.m_ViewMode.SilderProgress = 0;
                    info.m_ViewMode.ImgResPath = RSShellFun.GetDocResImg(m_DownloadVM.strFileName);

                    info.m_ViewMode.m_iState = 2;

                    info.m_ViewMode.m_strResId = info.m_resId;

                    // The list window is shown before RunDownloadModel because that method adds
                    // the new control to it.
                    ShowDownloadListView();
                    RunDownloadModel(info);
                }
                else
                {
                    ShowDownloadListView();
                    // An item already in state 2 is left alone, so no second pair of threads is
                    // started for it.
                    if (2 != RSShellData.g_DownloadItemList[info.m_resId].m_ViewMode.m_iState)
                    {
                        RSShellData.g_DownloadItemList[info.m_resId].m_ViewMode.m_iState = 2;
                        RunDownloadModel(RSShellData.g_DownloadItemList[info.m_resId]);
                    }
                }
            }
        }

        /// <summary>
        /// A known id gets a fresh RSDownloadModel and two new threads on the stored entry. An
        /// unknown id is first added to the list window and the dictionary. Both threads get the
        /// same DownLoadInfo and so share its thread model, and IsBackground lets the process exit
        /// without waiting for them.
        /// </summary>
        private void RunDownloadModel(RSShellData.DownLoadInfo info)
        {
            if (RSShellData.g_DownloadItemList.ContainsKey(info.m_resId))
            {
                RSShellData.g_DownloadItemList[info.m_resId].threadModel = new RSDownloadModel();
                Thread thDownload = new Thread(ThreadDownloadMethod);
                thDownload.IsBackground = true;
                thDownload.Start(RSShellData.g_DownloadItemList[info.m_resId]);
                Thread thShowProgress = new Thread(ThreadDownloadShowMethod);
                thShowProgress.IsBackground = true;
                thShowProgress.Start(RSShellData.g_DownloadItemList[info.m_resId]);
            }
            else
            {
                m_ListView.AddDownloadItem(info.m_control);
                Thread thDownload = new Thread(ThreadDownloadMethod);
                info.threadModel = new RSDownloadModel();
                RSShellData.g_DownloadItemList.Add(info.m_resId, info);
                thDownload.IsBackground = true;
                thDownload.Start(info);
                Thread thShowProgress = new Thread(ThreadDownloadShowMethod);
                thShowProgress.IsBackground = true;
                thShowProgress.Start(RSShellData.g_DownloadItemList[info.m_resId]);
            }

            info.m_control.RunState();
        }

        private void ThreadDownloadMethod(object data)
        {
            RSShellData.DownLoadInfo item = data as RSShellData.DownLoadInfo;
            (item.threadModel as RSDownloadModel).DowLoadFile(item);
        }
        private void ThreadDownloadShowMethod(object data)
        {
            RSShellData.DownLoadInfo item = data as RSShellData.DownLoadInfo;
            (item.threadModel as RSDownloadModel).ShowDownloadInfo(item);
        }


        /// <summary>
        /// Only clears bRun on the item's model and does not wait for or abort the threads; an
        /// unknown id or an item with no model is ignored.
        /// </summary>
        private void EndDownLoadThread(string id,int state)
        {
            if (RSShellData.g_DownloadItemList.ContainsKey(id) 
                && null != RSShellData.g_DownloadItemList[id].threadModel)
            {
                (RSShellData.g_DownloadItemList[id].threadModel as RSDownloadModel).bRun = false;
            }
        }


    }
}
