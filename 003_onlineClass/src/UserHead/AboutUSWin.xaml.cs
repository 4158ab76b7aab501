/*
 * Shows an about dialog: on load it displays the running assembly's version, it can be dragged by
 * its body, and labels open the product introduction or user agreement through the app controller.
 * The check button asks the controller for an update check, and the result comes back through
 * UpdataRet. When that result is false, the button is greyed out and disabled and a localized
 * message is shown. On close the owner window is re-activated and a full garbage collection is
 * forced.
 */
namespace onlineClass.UserHead
{
    using System;
    using System.Windows;
    using System.Windows.Input;
    using static onlineClass.RSShellData;
    using System.Reflection;
    using System.Windows.Media;

    /// <summary>
    /// AboutUSWin.xaml 的交互逻辑
    /// </summary>
    public partial class AboutUSWin : Window
    {
        public AboutUSWin()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 检查更新回调
        /// </summary>
        public void UpdataRet(bool ret)
        {
            // Only a false result changes the UI; on true the button and label stay as they are.
            if (!ret)
            {
                // BeginInvoke queues the changes on the window's UI thread, so the callback can be
                // raised from any thread.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    //更新按钮样式
                    this.BtnCheckUpdata.BorderBrush = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFCCCCCC"));
                    this.BtnCheckUpdata.Background = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFFFFFFF"));
                    // FindResource throws if the key is missing from the application resources.
                    labCheck.Content = Application.Current.FindResource("AboutCheckUpdataNewed").ToString();
                    labCheck.Foreground = new System.Windows.Media.SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF9899A1"));
                    // Disabling the button stops further checks from this window instance.
                    BtnCheckUpdata.IsEnabled = false;
                }));
            }
        }
        /// <summary>
        /// 关于窗口关闭按钮
        /// </summary>
        private void ImgClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 检查更新
        /// </summary>
        private void BtnCheckUpdata_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            (Application.Current as App).AppController.OperateEvent(AppOperateEvent.AppCheckUpdataEvent, null);
        }

        private void labProduct_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            (Application.Current as App).AppController.OperateEvent(AppOperateEvent.OpenFileByExecuteEvent, RSShellData.g_strProductIntroductionPath);
        }

        private void labUser_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            (Application.Current as App).AppController.OperateEvent(AppOperateEvent.OpenFileByExecuteEvent, RSShellData.g_strUserAgreementPath);
        }

        /// <summary>
        /// 框内拖动关于小窗口
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, so the check guards it.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The AboutVer resource is used as a format string whose {0} takes the four-part
            // assembly version, such as 1.2.3.4.
            labVer.Content = string.Format(Application.Current.FindResource("AboutVer").ToString(), Assembly.GetExecutingAssembly().GetName().Version.ToString());
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            (sender as Window).Owner.Activate();

            // Collects and then waits for finalizers, so objects held by the closed window are
            // released.
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }
    }
}
