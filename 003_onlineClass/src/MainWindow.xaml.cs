using System;
using System.Windows;
using System.Windows.Input;
using onlineClass.Controller;
using onlineClass.LoginPage;

namespace onlineClass
{
    /// <summary>
    /// 登录窗口: 登录页面在 FrameLogin 中切换, 托盘图标菜单可显示窗口或退出程序
    /// </summary>
    public partial class MainWindow : Window
    {
        public System.Windows.Forms.NotifyIcon RSNotifyIcon;

        public MainWindow()
        {
            InitializeComponent();
            InitNotifyIcon();
            RSFramecontroler.InitFrameObj(FrameLogin, new RSLoginPage(), ImgBack);
        }

        private void InitNotifyIcon()
        {
            RSNotifyIcon = new System.Windows.Forms.NotifyIcon();
            RSNotifyIcon.Icon = System.Drawing.SystemIcons.Application;
            RSNotifyIcon.Text = Application.Current.FindResource("AppName").ToString();
            RSNotifyIcon.ContextMenuStrip = new System.Windows.Forms.ContextMenuStrip();
            RSNotifyIcon.ContextMenuStrip.Items.Add(Application.Current.FindResource("NotifyIconMenuShow").ToString(), null, NotifyIconMenuShow_Click);
            RSNotifyIcon.ContextMenuStrip.Items.Add(Application.Current.FindResource("NotifyIconMenuClose").ToString(), null, NotifyIconMenuClose_Click);
            RSNotifyIcon.DoubleClick += NotifyIconMenuShow_Click;
            RSNotifyIcon.Visible = true;
        }

        private void NotifyIconMenuShow_Click(object sender, EventArgs e)
        {
            (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.NotifyIconMenuShowEvent);
        }

        private void NotifyIconMenuClose_Click(object sender, EventArgs e)
        {
            (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.NotifyIconMenuCloseEvent);
        }

        private void ImgBack_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RSFramecontroler.GoBack();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            RSNotifyIcon.Dispose();
        }
    }
}
