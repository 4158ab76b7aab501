using System.Windows.Controls;
using System.Windows.Input;

namespace onlineClass.MainView.IMPage.SettingsPage
{
    /// <summary>
    /// 设置管理员页，DataContext为RSChatSessionItemSettingsViewModel
    /// </summary>
    public partial class RSGroupSetManagerPage : Page
    {
        public event MouseButtonEventHandler BackClick;

        public RSGroupSetManagerPage()
        {
            InitializeComponent();
        }

        private void labBack_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (BackClick != null)
                BackClick(sender, e);
        }
    }
}
