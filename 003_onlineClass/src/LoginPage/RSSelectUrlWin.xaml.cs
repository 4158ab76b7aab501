using System.Windows;

namespace onlineClass.LoginPage
{
    /// <summary>
    /// 选择服务器地址 (0:Pro 1:Dev 2:Test)
    /// </summary>
    public partial class RSSelectUrlWin : Window
    {
        public RSSelectUrlWin()
        {
            InitializeComponent();
            cbSelectUrl.SelectedIndex = RSShellData.g_iSelectUrl;
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            RSShellData.g_iSelectUrl = cbSelectUrl.SelectedIndex;
            RSXMLClass.RSXmlWrite();
            RSXMLClass.RSXmlReadAddress();
            Close();
        }
    }
}
