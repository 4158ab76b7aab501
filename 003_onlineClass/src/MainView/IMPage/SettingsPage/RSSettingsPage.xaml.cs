using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using onlineClass.MainView.IMPage.ViewModel;

namespace onlineClass.MainView.IMPage.SettingsPage
{
    /// <summary>
    /// 会话设置页（抽屉第一层），DataContext为会话RSChatSessionItemViewModel
    /// </summary>
    public partial class RSSettingsPage : Page
    {
        public event RoutedEventHandler SettingsItemSelectd;
        public event RoutedEventHandler ReNameClicked;

        public delegate void SettingsPageClickedHandle(object obj);
        public event SettingsPageClickedHandle RemoveUserClicked;
        public event SettingsPageClickedHandle ChangeGroupHeadClicked;

        public RSSettingsPage()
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

        private void ReName_UseReNameBtnEvent(object sender, RoutedEventArgs e)
        {
            if (ReNameClicked != null)
                ReNameClicked(sender, e);
        }

        private void RemoveUser_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (RemoveUserClicked != null)
                RemoveUserClicked((sender as FrameworkElement).DataContext);
        }

        private void GroupHead_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (ChangeGroupHeadClicked != null)
                ChangeGroupHeadClicked(DataContext);
        }
    }
}
