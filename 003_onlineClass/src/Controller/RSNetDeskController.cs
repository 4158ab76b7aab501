/*
 * Runs a net-disk file picker for a browser view. The opening command saves the browser and lists
 * the root folder, and double-clicks move into folders. The folder list is fetched on a background
 * thread through RSNetDeskModel and then passed back to the UI dispatcher for NetDeskListView. The
 * chosen files are returned to the saved browser as JSON. The saved folder path lets the back
 * button climb one level at a time.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using System.Threading;
using onlineClass.NetDesk;
using Newtonsoft.Json.Linq;
using CefSharp;
using CefSharp.WinForms;
using System.Windows.Threading;

namespace onlineClass.Controller
{
    public class RSNetDeskController:IReceiveNotifyInterface
    {
        RSNetDeskModel m_Model = new RSNetDeskModel();
        NetDeskListView m_View;
        /// <summary>
        /// Browser that receives the selection; when it is null, the select command does nothing.
        /// </summary>
        ChromiumWebBrowser m_WebObj;
        //跳转到上传,webview 文件列表路径ID
        string[] m_strtreePathArr;
        //跳转到上传,webview 文件列表路径通过返回减ID
        int m_itreePathArrId;
        /// <summary>
        /// obj is a ChromiumWebBrowser for the opening command, an int index for a double-click,
        /// and a list of NetDeskInfo for the selection.
        /// </summary>
        public void HandleNotify(RSShellData.AppNotifyCmd cmd, object obj)
        {
            if (cmd == RSShellData.AppNotifyCmd.CmdPublishVideoViewNetDeskUpload)
            {
                if(obj != null)
                {
                    m_WebObj = obj as ChromiumWebBrowser;
                }else
                {
                    m_WebObj = null;
                }
                GetResNetDeskList(null);
                
            }else if(cmd == RSShellData.AppNotifyCmd.CmdNetDeskUploadBackBtnClicked)
            {
                BackResNetDeskList();
            }else if(cmd == RSShellData.AppNotifyCmd.CmdNetDeskUploadItemClick)
            {

            }else if(cmd == RSShellData.AppNotifyCmd.CmdNetDeskUploadItemDoubleClick)
            {
                GetResNetDeskList(obj);
            }else if (cmd == RSShellData.AppNotifyCmd.CmdPublishNetDeskUploadSelectItem)
            {
                if (m_WebObj == null)
                    return;
                WebObjCallBack((List<RSShellData.NetDeskInfo>)obj);
            }
               
        }       
        private void WebObjCallBack(List<RSShellData.NetDeskInfo> obj)
        {
            // Builds {"data":[...]} with one object per file and passes it to NetDeskInfoCallBack.
            // For example, two files give NetDeskInfoCallBack({"data":[{...},{...}]}), and an
            // empty list still sends an empty data array.
            JObject list = new JObject();
            JArray _DataArr = new JArray();

            for (int i = 0; i < obj.Count; i++)
            {
                JObject temp = new JObject();
                temp["fileExt"] = obj[i].m_strfileExt;
                temp["fileName"] = obj[i].m_strfileName;
                temp["fileSizeStr"] = obj[i].m_strfileSizeStr;
                temp["fileId"] = obj[i].m_strfileId;
                temp["filePath"] = obj[i].m_strfilePath;
                temp["fileSize"] = obj[i].m_ifileSize;
                temp["isDir"] = obj[i].m_isDir;
                temp["fileType"] = obj[i].m_ifileType;                
                _DataArr.Add(temp);
            }
            list["data"] = _DataArr;

            string strJson = string.Format("{0}({1})", "NetDeskInfoCallBack", list.ToString());
            m_WebObj.ExecuteScriptAsync(strJson);
        }
        private void BackResNetDeskList()
        {
            // Steps back along the path saved by the last opened folder and lists the root id "0"
            // once the index falls below zero. For a path of length 3, the index starts at 2, so
            // backs show entry 1, then entry 0, then the root.
            m_itreePathArrId--;
            string id;
            if (m_itreePathArrId >= 0)
            {
                id = m_strtreePathArr[m_itreePathArrId];
            }else
            {
                id = "0";
            }

            FreshViewItemList(id);
        }
        private void GetResNetDeskList(object obj = null)
        {
            string id = "0";
            bool brun = true;
            // A null obj, or any type other than Int32, lists the root. An int is an index into
            // m_NetDeskPage, and that entry supplies the folder id and path.
            if(obj == null)
            {
                id = "0";
            }else if(obj.GetType() == typeof(Int32))
            {
                int iId = (int)obj;
                m_strtreePathArr = m_Model.m_NetDeskPage[iId].m_strtreePathArr;
                m_itreePathArrId = m_Model.m_NetDeskPage[iId].m_strtreePathArr.Length - 1;
                id = m_Model.m_NetDeskPage[iId].m_strfileId;
                // Entries with m_isDir of zero or less are treated as files and stop here without
                // a refresh.
                brun = m_Model.m_NetDeskPage[iId].m_isDir > 0 ? true : false;
            }
           
            if (brun == false)
                return;
            FreshViewItemList(id);
        }
        private void FreshViewItemList(string id)
        {
            // The view is reused only while it is loaded; a closed or never-created view is
            // replaced.
            if(m_View == null || !m_View.IsLoaded)
            {
                m_View = new NetDeskListView();
            }
            m_View.Show();
            m_View.ShowLoading(true);
            // Fetching runs on a background STA thread, so the view can show its loading state
            // while the model call is in progress.
            Thread m_ThreadRunInRule = new Thread(ThreadGetListMethod);
            m_ThreadRunInRule.IsBackground = true;
            m_ThreadRunInRule.SetApartmentState(ApartmentState.STA);
            m_ThreadRunInRule.Start(id);
        }
        private void ThreadGetListMethod(Object data)
        {
            bool broot = true;
            string id = (string)data;
            // An id of one character, such as the root "0", counts as root; a longer id marks a
            // sub-folder.
            if(id.Length > 1)
            {
                broot = false;
            }
            bool bListOk = m_Model.Get3ClassesResNetDiskList(500, id);
            
            // The page list is set even when the fetch failed, and the connection error box is
            // shown after it.
            Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                m_View.SetPageList(m_Model.m_NetDeskPage, broot);               
                if (!bListOk)
                    MessageBox.Show(RSShellData.g_StrServerConnectFailed);
            }), new object[] { });
        }
    }
}
