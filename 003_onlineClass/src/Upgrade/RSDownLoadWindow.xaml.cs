using System.IO;
using System.Windows;
using System.Windows.Input;
using onlineClass.Http;

namespace onlineClass.Upgrade
{
    /// <summary>
    /// 下载确认窗口: 显示文件名和大小, 确认后在保存目录下载
    /// </summary>
    public partial class RSDownLoadWindow : Window
    {
        public bool bFullPath;
        public string strdefaultDownloadPath;
        public string strDownLoadPath;
        public string strDownLoadFileSize;
        public string strUrl;
        public string strDownLoadFileName;
        public int iDownLoadFileSize;
        public string strFileId;
        public string webFunName;
        public object webctl;

        public RSDownLoadWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            LabFileName.Content = Path.GetFileName(strDownLoadFileName);
            LabFileSize.Content = strDownLoadFileSize;
            TbPath.Text = string.IsNullOrEmpty(strDownLoadPath) ? strdefaultDownloadPath : strDownLoadPath;
        }

        private void BtnOk_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            string strSave = Path.Combine(TbPath.Text, Path.GetFileName(strDownLoadFileName));
            RSHttpinteract.HttpDownLoadThread(strUrl, iDownLoadFileSize, strFileId, webFunName, webctl, strSave, false);
            DialogResult = true;
        }

        private void BtnCancel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DialogResult = false;
        }
    }
}
