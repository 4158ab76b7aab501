using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;

using onlineClass.Controller;
using onlineClass.CommonUserControl;
using onlineClass.LoginModel;

namespace onlineClass.LoginPage
{
    using RSFramecontroler = onlineClass.Controller.RSFramecontroler;
    /// <summary>
    /// RSQRLoginPage.xaml 的交互逻辑
    /// </summary>
    public partial class RSQRLoginPage : Page
    {
        private DispatcherTimer m_dispatcherTimer;
        private int m_iTimer = 5;

        private RSQRLoginViewModel m_ViewModel = new RSQRLoginViewModel();

        #region 私有函数
        public RSQRLoginPage()
        {
            InitializeComponent();

            Binding bimageBinding = new Binding();
            bimageBinding.Mode = BindingMode.TwoWay;
            bimageBinding.Source = m_ViewModel;
            bimageBinding.Path = new PropertyPath("QRImage");
            BindingOperations.SetBinding(imgQRShow, Image.SourceProperty, bimageBinding);

            Binding binding1 = new Binding();
            binding1.Mode = BindingMode.TwoWay;
            binding1.Source = m_ViewModel;
            binding1.Path = new PropertyPath("iExpiredTime");
            BindingOperations.SetBinding(tbTimer, TextBox.TextProperty, binding1);
        }

        public RSQRLoginPage(int bAuto)
        {
            InitializeComponent();

            Binding bimageBinding = new Binding();
            bimageBinding.Mode = BindingMode.TwoWay;
            bimageBinding.Source = m_ViewModel;
            bimageBinding.Path = new PropertyPath("QRImage");
            BindingOperations.SetBinding(imgQRShow, Image.SourceProperty, bimageBinding);

            Binding binding1 = new Binding();
            binding1.Mode = BindingMode.TwoWay;
            binding1.Source = m_ViewModel;
            binding1.Path = new PropertyPath("iExpiredTime");
            BindingOperations.SetBinding(tbTimer, TextBox.TextProperty, binding1);

            Binding binding2 = new Binding();
            binding2.Mode = BindingMode.TwoWay;
            binding2.Source = m_ViewModel;
            binding2.Path = new PropertyPath("bAutoLogin");
            BindingOperations.SetBinding(Check_Auto, CheckBox.IsCheckedProperty, binding2);

            if( bAuto == 1 )
            {
                Check_Auto.IsChecked = true;
            }
            else
            {
                Check_Auto.IsChecked = false;
            }
        }

        public bool AutoLogin(string user, string pwd)
        {
            return m_ViewModel.AutoQRLogin(user, pwd);
        }

        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            m_ViewModel.QRexpired();
            RSFramecontroler.JumpPage(RSShellData.NavigationPage.PageLogin);
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            //配置要求扫码自动登录
            if (RSShellData.g_iMainPage == 1 && RSXMLClass.ibQRAutoLogin == 1
                && AutoLogin(RSShellData.g_UserNameID, RSShellData.g_QRAutoLoginPwdMD5))
            {
                return;
            }
            m_ViewModel.GetQRImage();
            RSFramecontroler.SetPrePageUIVisibility(Visibility.Hidden);
            StartTimer();
        }

        public void StartTimer()
        {
            int.TryParse(tbTimer.Text, out m_iTimer);
            string strTimer = string.Format("{0}{1}", m_iTimer, Application.Current.FindResource("QRLoginQRTime").ToString());
            tbTimer.Text = strTimer;

            m_dispatcherTimer = new DispatcherTimer();
            m_dispatcherTimer.Tick += new EventHandler(QRInvalidTimer);
            m_dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 1, 0);
            m_dispatcherTimer.Start();
        }

        private void QRInvalidTimer(object sender, EventArgs e)
        {
            m_iTimer--;
            string strTimer = string.Format("{0}{1}", m_iTimer, Application.Current.FindResource("QRLoginQRTime").ToString());
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                tbTimer.Text = strTimer;
            }));
            if (m_iTimer <= 0)
            {
                ShowInvalidQRMode();
            }
        }

        public void ShowInvalidQRMode() {
            gridInvalidQR.Visibility = Visibility.Visible;
            gridQR.Visibility = Visibility.Hidden;
            spshowTimer.Visibility = Visibility.Hidden;
            labScanQRTip.Content = Application.Current.FindResource("QRLoginRefresh").ToString();

            m_dispatcherTimer.Stop();
            m_ViewModel.QRexpired();
        }

        public void ShowQRMode()
        {
            m_ViewModel.GetQRImage();

            gridInvalidQR.Visibility = Visibility.Hidden;
            gridQR.Visibility = Visibility.Visible;
            spshowTimer.Visibility = Visibility.Visible;
            labScanQRTip.Content = Application.Current.FindResource("QRLoginTip").ToString();
            
            StartTimer();
        }

        //再次获取二维码
        private void imgrefresh_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ShowQRMode();
        }
        #endregion

        #region mouse
        //鼠标进入事件
        private void Image_MouseEnter(object sender, MouseEventArgs e)
        {
            Imgsw.Source = new BitmapImage(new Uri("pack://application:,,,/Image/login/Imgswitchlogin.png", UriKind.RelativeOrAbsolute));
        }
        //鼠标离开事件
        private void Image_MouseLeave(object sender, MouseEventArgs e)
        {
            Imgsw.Source = new BitmapImage(new Uri("pack://application:,,,/Image/login/Imgswitchlogin_N.png", UriKind.RelativeOrAbsolute));
        }
        #endregion
    }
}
