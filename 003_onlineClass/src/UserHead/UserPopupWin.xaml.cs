using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace onlineClass.UserHead
{
    /// <summary>
    /// 头像菜单：个人信息、修改密码、意见反馈、关于我们、日志、切换账号、退出
    /// </summary>
    public partial class UserPopupWin : Window
    {
        private UserPopupViewModel m_vm = new UserPopupViewModel();
        private bool m_bClosing = false;

        public UserPopupWin()
        {
            InitializeComponent();
            this.DataContext = m_vm;
        }

        public object GetUserPopupViewModel()
        {
            return m_vm;
        }

        private void MenuItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            int index = int.Parse((sender as Border).Tag.ToString());
            CloseMenu();
            (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.UserHeadFunEvent, index);
        }

        private void Log_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            CloseMenu();
            (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.RunLogEvent, null);
        }

        private void Window_Deactivated(object sender, EventArgs e)
        {
            CloseMenu();
        }

        private void CloseMenu()
        {
            if (!m_bClosing)
            {
                m_bClosing = true;
                Close();
            }
        }
    }
}
