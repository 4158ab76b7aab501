using System.Collections.Generic;

namespace onlineClass
{
    //下载列表(下载项控件及其视图模型), 随下载项控件一起编译
    public partial class RSShellData
    {
        public class DownLoadInfo
        {
            public long len;
            public onlineClass.DownloadView.RSDownloadItemControlViewModel m_ViewMode;
            public onlineClass.CommonUserControl.RSDownloadItemControl m_control;
            public string m_resId;
            public string m_strSavePath;
            public string m_strSavePathExFile;
            public string m_strUrl;
            public string m_strfilename;
            public object threadModel;
        }
        public static Dictionary<string, DownLoadInfo> g_DownloadItemList = new Dictionary<string, DownLoadInfo>();
    }
}
