using System.IO;
using System.Windows;

namespace onlineClass.DownloadView
{
    //下载确认窗口: 显示文件名和大小, 选择保存目录
    public partial class RSonlineClassDownloadView : Window
    {
        RSDownloadViewModel m_vm;

        public RSonlineClassDownloadView()
        {
            InitializeComponent();
        }

        public void BindViewModelValue(RSDownloadViewModel vm)
        {
            m_vm = vm;
            DataContext = m_vm;
        }

        private void BtnBrowse_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();
            dlg.SelectedPath = m_vm.strSavePath;
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                m_vm.strSavePath = dlg.SelectedPath;
            }
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Directory.CreateDirectory(m_vm.strSavePath);
                this.DialogResult = true;
            }
            catch (System.Exception ex)
            {
                m_vm.strError = ex.Message;
            }
        }
    }
}
