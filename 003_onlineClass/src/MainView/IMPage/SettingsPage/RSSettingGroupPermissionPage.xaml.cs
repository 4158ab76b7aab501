using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using onlineClass.MainView.IMPage.ViewModel;

namespace onlineClass.MainView.IMPage.SettingsPage
{
    /// <summary>
    /// 群管理页（全体禁言、设置管理员、转让群），DataContext为RSChatSessionItemSettingsViewModel
    /// </summary>
    public partial class RSSettingGroupPermissionPage : Page
    {
        public event RoutedEventHandler SettingsItemSelectd;
        public event MouseButtonEventHandler BackClick;

        public RSSettingGroupPermissionPage()
        {
            InitializeComponent();
        }

        private void Item_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var btnvm = (sender as FrameworkElement).DataContext as RSChatSessionItemSettingsFunctionButtonViewModel;
            if (btnvm.BtnType == RSShellData.EnumChatSessionSettingsButtonType.CheckBoxBtn)
                btnvm.BChecked = !btnvm.BChecked;//勾选框随点击切换，再按新状态处理
            if (SettingsItemSelectd != null)
                SettingsItemSelectd(this, new RSSettingsPageReportItemClickedRoutedEventArgs() { ItemDataContent = (sender as FrameworkElement).DataContext });
        }

        private void labBack_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (BackClick != null)
                BackClick(sender, e);
        }
    }
}
