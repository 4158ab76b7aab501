using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Text.RegularExpressions;

namespace onlineClass.LoginPage.Safety
{
    /// <summary>
    /// RSSecurityWindow.xaml 的交互逻辑
    /// </summary>
    public partial class RSSecurityWindow : Window
    {
        #region 成员变量
        private static RSSecurityWindow staticInstance = null;
        private RSSecurityWindowModelBase m_model = null;
        private RSSecurityWindowViewModel m_vm = new RSSecurityWindowViewModel();
        private string m_strInput = null;
        private DispatcherTimer m_dispatcherTimer;
        private int m_iTimer = 120;
        #endregion
        #region 公有
        public RSSecurityWindow()
        {
            InitializeComponent();
            Init();
        }
        public static RSSecurityWindow GetInstance() {
            if (staticInstance == null) {
                staticInstance = new RSSecurityWindow();
            }
            return staticInstance;
        }
        public void SetModel(RSSecurityWindowModelBase model) {
            m_model = model;
        }
        public RSSecurityWindowViewModel getVM()
        {
            return m_vm;
        }
        #endregion

        private void ImgCloseBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.SafetyLoginEndEvent, "");
        }

        private void BtnSubmit_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (GetInput() == false) return;
            m_model.SubmitRequest(m_strInput); 
        }

        private void btnSkip_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            m_model.SubmitRequest("iq_securityAssess_to_skip"); 
        }

        private bool GetInput() {
            if (SPImageCode.Visibility == System.Windows.Visibility.Visible){
                m_strInput = tbCode.Text;
            }
            else if (SPNewPwd.Visibility == System.Windows.Visibility.Visible){
                if (CheckPwd(tbNewPwd.getPwd(),tbCkNewPwd.getPwd())){
                    m_strInput = tbNewPwd.m_strPwd;
                }else{
                    return false;
                }
            }
            else if (SPAuthorizedMobileCode.Visibility == System.Windows.Visibility.Visible) {
                m_strInput = tbMobileCode.Text;
            }
            return true;
        }

        private bool CheckPwd(string newpwd,string ckpwd) {
            int iTypeCount = 0; 
            iTypeCount += Regex.IsMatch(newpwd, "[A-Z]") ? 1 : 0;
            iTypeCount += Regex.IsMatch(newpwd, "[0-9]") ? 1 : 0;
            iTypeCount += Regex.IsMatch(newpwd, "[a-z]") ? 1 : 0;
            iTypeCount += Regex.IsMatch(newpwd, "((?=[!-~]+)[^A-Za-z0-9])") ? 1 : 0;
            if (newpwd.Length < 8 || newpwd.Length > 16 || iTypeCount < 3) {
                m_vm.strLabRet = Application.Current.FindResource("ForgetPwdTip9").ToString();
                return false;
            }

            if (newpwd != ckpwd) {
                m_vm.strLabRet = Application.Current.FindResource("ForgetPwdTip7").ToString();
                return false;
            }
             
            return true;
        }
        
        private void InputUIElement_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender.GetType() == typeof(TextBox))
            {
                TextBox textbox = sender as TextBox;
                string strCmpText = null;
                if (textbox.Name == "tbCode"){
                    strCmpText = Application.Current.FindResource("ForgetPwdTip4").ToString();
                }else if (textbox.Name == "tbNewPwd"){
                    strCmpText = Application.Current.FindResource("ForgetPwdTip5").ToString();
                }else if (textbox.Name == "tbCkNewPwd"){
                    strCmpText = Application.Current.FindResource("ForgetPwdTip6").ToString();
                }else if (textbox.Name == "tbMobileNum"){
                    strCmpText = Application.Current.FindResource("LoginAuthorizedMobileNum").ToString();
                }
                else if (textbox.Name == "tbMobileCode"){
                    strCmpText = Application.Current.FindResource("LoginMobileverifyCode").ToString();
                }

                if (textbox.Text.Contains(strCmpText)){
                    textbox.Text = "";
                    textbox.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF36363A"));
                } else{
                    if (textbox.Text != null){
                        textbox.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF36363A"));
                    }else{
                        textbox.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF9899A1"));
                    }
                } 
            }
        }

        private void InputUIElement_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox textbox = sender as TextBox;
            string strCmpText = null;

            if (textbox.Text.Length == 0)
            {
                if (textbox.Name == "tbCode"){
                    strCmpText = Application.Current.FindResource("ForgetPwdTip4").ToString();
                }else if (textbox.Name == "tbNewPwd"){
                    strCmpText = Application.Current.FindResource("ForgetPwdTip5").ToString();
                }else if (textbox.Name == "tbCkNewPwd"){
                    strCmpText = Application.Current.FindResource("ForgetPwdTip6").ToString();
                }else if (textbox.Name == "tbMobileNum"){
                    strCmpText = Application.Current.FindResource("LoginAuthorizedMobileNum").ToString();
                }else if (textbox.Name == "tbMobileCode"){
                    strCmpText = Application.Current.FindResource("LoginMobileverifyCode").ToString();
                }
                textbox.Text = strCmpText;
                textbox.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF9899A1"));
            }else{
                textbox.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF36363A"));
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e){
            
        }

        #region 私有函数

        public void Init()
        {
            tbCode.GotFocus +=new System.Windows.RoutedEventHandler(InputUIElement_GotFocus);
            tbCode.LostFocus += new RoutedEventHandler(InputUIElement_LostFocus);

            tbMobileNum.GotFocus += new System.Windows.RoutedEventHandler(InputUIElement_GotFocus);
            tbMobileNum.LostFocus += new RoutedEventHandler(InputUIElement_LostFocus);

            tbMobileCode.GotFocus += new System.Windows.RoutedEventHandler(InputUIElement_GotFocus);
            tbMobileCode.LostFocus += new RoutedEventHandler(InputUIElement_LostFocus);

            RSBindProperty(System.Windows.Data.BindingMode.TwoWay,m_vm, "SPImageCodeVisibily", SPImageCode, UIElement.VisibilityProperty);
            RSBindProperty(System.Windows.Data.BindingMode.TwoWay,m_vm, "SPNewPwdVisibily", SPNewPwd, UIElement.VisibilityProperty);
            RSBindProperty(System.Windows.Data.BindingMode.TwoWay,m_vm, "SPAuthorizedMobileCodeVisibily", SPAuthorizedMobileCode, UIElement.VisibilityProperty);
            RSBindProperty(System.Windows.Data.BindingMode.TwoWay,m_vm, "tbMobileNumVisibily", tbMobileNum, UIElement.VisibilityProperty);

            RSBindProperty(System.Windows.Data.BindingMode.TwoWay, m_vm, "ImgCodeSource", ImgCode, Image.SourceProperty);
            RSBindProperty(System.Windows.Data.BindingMode.TwoWay, m_vm, "strtbContent", tbContent, TextBox.TextProperty);
            RSBindProperty(System.Windows.Data.BindingMode.TwoWay, m_vm, "strLabRet", tbLoginRet, TextBox.TextProperty);

            RSBindProperty(System.Windows.Data.BindingMode.TwoWay, m_vm, "strtbSubContent", tbSubContent, TextBox.TextProperty);
            RSBindProperty(System.Windows.Data.BindingMode.TwoWay, m_vm, "tbSubContentVisibily", tbSubContent, UIElement.VisibilityProperty);
            RSBindProperty(System.Windows.Data.BindingMode.TwoWay, m_vm, "btnSkipVisibily", btnSkip, UIElement.VisibilityProperty);
        }

        private void RSBindProperty(BindingMode mode, Object obj, string strPath, DependencyObject objDepend, DependencyProperty dp ) {
            Binding binding = new Binding();
            binding.Mode = mode;
            binding.Source = obj;
            binding.Path = new PropertyPath(strPath);
            BindingOperations.SetBinding(objDepend, dp, binding);
        }

        #endregion

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            staticInstance = null;
        }

        private void LabRefresh_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            m_model.GetCode(null);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (tbMobileNum.Visibility == Visibility.Visible){
                m_model.GetCode(tbMobileNum.Text);
            }
            else {
                m_model.GetCode(null);
            }
            StartTimer();
        }

        public void ResetBtnnoStyle(bool bEnabled)
        {
            if (bEnabled)
            {
                BtnGetCode.Content = Application.Current.FindResource("ForgetPwdGetVerificationCode").ToString();
                BtnGetCode.IsEnabled = bEnabled; ;
            }
            else
            {
                BtnGetCode.IsEnabled = bEnabled;
                if (m_iTimer <= 0)
                {
                    m_dispatcherTimer.Stop();
                    m_iTimer = 120;
                }
            }
        }

        public void StartTimer()
        {
            ResetBtnnoStyle(false);
            string strTimer = string.Format(Application.Current.FindResource("ForgetPwdGetVerificationCodeNew").ToString(), m_iTimer);
            BtnGetCode.Content = strTimer;

            m_dispatcherTimer = new DispatcherTimer();
            m_dispatcherTimer.Tick += new EventHandler(InvalidTimer);
            m_dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 1, 0);
            m_dispatcherTimer.Start();
        }

        private void InvalidTimer(object sender, EventArgs e)
        {
            m_iTimer--;
            string strTimer = string.Format(Application.Current.FindResource("ForgetPwdGetVerificationCodeNew").ToString(), m_iTimer);
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                BtnGetCode.Content = strTimer;
            }));
            if (m_iTimer <= 0)
            {
                ResetBtnnoStyle(false);
                ResetBtnnoStyle(true);
            }
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.tbContent.Focus();
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }
    }
}
