/*
 * Drives a WPF account login page. On load it either jumps to the QR login page or fills the user
 * list from RSXMLClass and restores the last user's name, saved password and auto-login flags. For
 * the password it keeps a masked PasswordBox (PwdBox) and a plain TextBox (PwdText) in sync, with
 * m_strPwd holding the current plain text and m_bShowPwd deciding which control is visible and
 * authoritative. Login either hands the credentials to the safety-login event flow or validates
 * through the view model, then persists the choices and raises the main-view event. bSwitch, when
 * set, stops stored flags from overwriting the checkboxes and blocks automatic login.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Reflection;
using System.Windows.Media.Imaging;
using onlineClass.Controller;
using onlineClass.LoginModel;
using onlineClass;
using System.Windows.Threading;
using System.Diagnostics;
using System.Runtime.Remoting.Contexts;

namespace onlineClass.LoginPage
{
    public partial class RSLoginPage : Page
    {
        /// <summary>
        /// Plain-text password mirrored between PwdText and PwdBox; the focus and toggle handlers
        /// refresh it before login reads it.
        /// </summary>
        private string m_strPwd = string.Empty;    

        /// <summary>
        /// Remember-password flag from the stored user record: 1 means the encrypted password was
        /// saved.
        /// </summary>
        private int m_bSavePwd;
        /// <summary>
        /// Auto-login flag (1 or 0), taken from the user record, the safety-login setting or the QR
        /// setting, depending on the path.
        /// </summary>
        public int m_bAutoLogin;
        /// <summary>
        /// Countdown for the hidden click window: a click starts the timer only while this is 2,
        /// and each tick lowers it until it is reset.
        /// </summary>
        private int m_iTimeCount = 2;
        /// <summary>
        /// Clicks on the hidden image counted during one timer window; five or more open the URL
        /// selection window.
        /// </summary>
        private int m_iClickCount;
        /// <summary>
        /// When true, SetLoginDialog and SetSafetyLoginDialog leave the checkboxes alone and skip
        /// automatic login, and Page_Loaded does not redirect to QR login.
        /// </summary>
        public bool bSwitch;
        private DispatcherTimer m_dispatcherTimer;
        /// <summary>
        /// True while the password is shown in plain text in PwdText; false while the masked PwdBox
        /// is used.
        /// </summary>
        private bool m_bShowPwd = false;
        RSLoginViewModel m_ViewModel = new RSLoginViewModel();

        public RSLoginPage()
        {
            this.InitializeComponent();

            /* 绑定属性 */
            Binding LoginRetBinding = new Binding();
            // TwoWay lets the clears of Lab_LoginRet.Text elsewhere on this page write the empty
            // string back to LoginRet, so an old error does not come back.
            LoginRetBinding.Mode = BindingMode.TwoWay;
            LoginRetBinding.Source = m_ViewModel;
            LoginRetBinding.Path = new PropertyPath("LoginRet");
            BindingOperations.SetBinding(Lab_LoginRet,
                                         TextBox.TextProperty,
                                         LoginRetBinding);
            // Suspends the input method on the password box so typed keys reach it directly
            // instead of going through IME composition.
            System.Windows.Input.InputMethod.SetIsInputMethodSuspended(PwdBox, true);
        }

        /// <summary>
        /// Load对话框
        /// </summary>
        private void Page_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            //上次扫码登录，启动到扫码页
            if (RSShellData.g_iMainPage == 1 && !bSwitch)
            {
                // The QR page takes the QR auto-login flag; the return skips all account-login
                // setup below.
                m_bAutoLogin = RSXMLClass.ibQRAutoLogin;
                RSFramecontroler.JumpPage(RSShellData.NavigationPage.PageQRLogin);
                return;
            }
            // Clears the password before SetUserInfo, which reloads it from the stored record when
            // that record has it saved.
            m_strPwd = "";
            SetUserInfo();  
            SetForgetHyperLink();
           
            
          
            // The page's KeyUp handlers re-check the password length after each key so the login
            // button's enabled state follows the typing.
            RSFramecontroler.SetPrePageUIVisibility(Visibility.Hidden);
            UserName.KeyUp += TextChanged;
            PwdText.KeyUp += TextChanged;
            PwdBox.KeyUp += TextChanged;

            Lab_LoginRet.Text = ""; // 清空消息错误框
        }

        /// <summary>
        /// 忘记密码超链接
        /// </summary>
        public void SetForgetHyperLink()
        {
            // The link text comes from the application resources, so it follows the loaded
            // language dictionary.
            string strForget = System.Windows.Application.Current.FindResource("LoginForgetPasswordTip").ToString();

            Color t_col = (Color)ColorConverter.ConvertFromString("#FF9899A1");
            Run t_run = new Run(strForget);
            Hyperlink forgetLink = new Hyperlink(t_run);  
            forgetLink.Foreground = new SolidColorBrush(t_col);       
            forgetLink.Click += ForgetPwdClick;
            forgetLink.MouseEnter += ForgetPwdMouseEnter;
            forgetLink.MouseLeave += ForgetPwdMouseLeave;

            // If the hyperlink navigates, its URI is opened by the shell and marked handled so the
            // hosting frame does not navigate too.
            forgetLink.RequestNavigate += (obj, args) =>
            {
                Process.Start(new ProcessStartInfo(args.Uri.AbsoluteUri));
                args.Handled = true;
            };

            // Hover handlers swap the link colour, and leaving restores the same value set above.
            this.linkLabel.Content = forgetLink;
        }

         void ForgetPwdMouseEnter(object sender, MouseEventArgs e)
        {
             (sender as Hyperlink).Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF4BCDCF")); ;
        }

         void ForgetPwdMouseLeave(object sender, MouseEventArgs e)
         {
             (sender as Hyperlink).Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF9899A1")); ;
         }

        /// <summary>
        /// 忘记密码跳转1
        /// </summary>
        private void ForgetPwdClick(object sender, RoutedEventArgs e)
        {
            RSFramecontroler.JumpPage(RSShellData.NavigationPage.PageForgetPwd1);
        }

        /// <summary>
        /// 输入姓名文本框选择时
        /// </summary>
        private void UserName_GotFocus(object sender, RoutedEventArgs e)
        {
            string strTips = System.Windows.Application.Current.FindResource("LoginUserTip").ToString();
            // The tip text is cleared only while no list item is selected, so a selected user's
            // name is kept when the box gets focus.
            if(UserName.SelectedIndex == -1 && UserName.Text.Contains(strTips))
            {
                UserName.Text = "";
                UserName.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF36363A"));
            }
            else
            {
                UserName.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF36363A"));
            }
            Lab_LoginRet.Text = "";
        }

        /// <summary>
        /// 输入姓名文本框失去焦点时
        /// </summary>
        private void UserName_LostFocus(object sender, RoutedEventArgs e)
        {
            // An empty box shows the tip text in the placeholder colour again; GotFocus removes it
            // on the next focus.
            if (UserName.Text.Length == 0)
            {
                string strTips = System.Windows.Application.Current.FindResource("LoginUserTip").ToString();
                UserName.Text     = strTips;
                UserName.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF9899A1"));
            }
            else
            {
                UserName.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF36363A"));
            }
        }

        /// <summary>
        /// 修改下拉框之后密码为空
        /// </summary>
        private void UserName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // A negative index (for example after Items.Clear in SetUserInfo) is ignored so that
            // -1 is never written to RSXMLClass.iUser.
            if (UserName.SelectedIndex < 0)
            {
                return;
            }
            // Stores the picked index, which SetLoginDialog reads back to select the user and load
            // that user's saved settings.
            RSXMLClass.iUser = UserName.SelectedIndex;

            if (RSShellData.g_bSafetyLogin)
                SetSafetyLoginDialog(true);
            else
                SetLoginDialog();
        }

        /// <summary>
        /// 密码框获得焦点时
        /// </summary>
        private void Grid_password_GotFocus(object sender, RoutedEventArgs e)
        {
            // In shown mode the text box takes focus with the caret at the end, and a leftover tip
            // text is cleared so the user types into an empty field.
            if(m_bShowPwd == true)
            {
                PwdText.Visibility = Visibility.Visible;
                PwdBox.Visibility = Visibility.Hidden;
                PwdText.Focus();
                PwdText.SelectionStart = PwdText.Text.Length;
                
                String strTip = System.Windows.Application.Current.FindResource("LoginPasswordTip").ToString();
                PwdText.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF36363A"));
                if (PwdText.Text.Contains(strTip))
                {
                    PwdText.Text = "";
                }
            }
            else
            {
                PwdText.Visibility = Visibility.Hidden;
                PwdBox.Visibility = Visibility.Visible;
                PwdBox.Focus();
                // PasswordBox has no public way to place the caret, so its non-public
                // Select(start, length) is called through reflection to put the caret after the
                // last character.
                PwdBox.GetType().GetMethod("Select", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(PwdBox, new object[] { PwdBox.Password.Length, 0 });
            }
            Lab_LoginRet.Text = "";
        }

        /// <summary>
        /// 密码框失去焦点时
        /// </summary>
        private void Grid_password_LostFocus(object sender, RoutedEventArgs e)
        {                                                    
            String strTip = System.Windows.Application.Current.FindResource("LoginPasswordTip").ToString();
            if (m_bShowPwd == true)
            {
                // In shown mode the tip text counts as empty: the tip is put back and PwdBox is
                // cleared; otherwise the typed text becomes the password in both controls.
                if (PwdText.Text.Contains(strTip) || string.IsNullOrEmpty(PwdText.Text))
                {
                    PwdText.Text = strTip;       
                    PwdBox.Password = "";
                    PwdText.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF9899A1"));
                }
                else
                {
                    m_strPwd = PwdText.Text;
                    PwdBox.Password = m_strPwd;
                    PwdText.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF36363A"));
                }

                PwdText.Visibility = Visibility.Visible;
                PwdBox.Visibility = Visibility.Hidden;
            }
            else
            {
                PwdText.Visibility = Visibility.Hidden;
                PwdBox.Visibility = Visibility.Visible;

                // In masked mode PwdBox is authoritative; an empty password makes PwdText visible
                // with the tip so the field shows a placeholder.
                m_strPwd = PwdBox.Password;

                if (string.IsNullOrEmpty(m_strPwd))
                {
                    PwdText.Visibility = Visibility.Visible;
                    PwdBox.Visibility = Visibility.Hidden;
                    PwdText.Text = strTip;
                    PwdText.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF9899A1"));
                }
                else
                {
                    PwdText.Text = m_strPwd;
                    PwdText.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF36363A"));
                }
            }

           
        }

        /// <summary>
        /// 显示密码
        /// </summary>
        private void PwdShow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {               
            // Toggles plain or masked display, copying the password from the control being hidden
            // into the one being shown so both keep the same value.
            String strTip = System.Windows.Application.Current.FindResource("LoginPasswordTip").ToString();
            if (m_bShowPwd == true)
            {
                m_bShowPwd = false;
                BitmapImage bmpImg = new BitmapImage(new Uri("pack://application:,,,/Image/Login/ImgSee_N.png"));
                PwdShow.Source = bmpImg;
                // Leaving shown mode: a tip still in PwdText means no password, so PwdBox is
                // emptied instead of receiving the tip text.
                if (PwdText.Text.Contains(strTip))
                {
                    PwdText.Text = strTip;       
                    PwdBox.Password = "";
                }
                else
                {
                    m_strPwd = PwdText.Text;
                    PwdBox.Password = m_strPwd;
                }

                PwdText.Visibility = Visibility.Hidden;
                PwdBox.Visibility = Visibility.Visible;
                PwdBox.Focus();
            }
            else
            {
                m_bShowPwd = true;
                BitmapImage bmpImg = new BitmapImage(new Uri("pack://application:,,,/Image/Login/ImgSee.png"));
                PwdShow.Source = bmpImg;

                // Entering shown mode with an empty PwdBox puts the tip in PwdText rather than an
                // empty string.
                if (PwdBox.Password.Length == 0)
                {
                    PwdText.Text = strTip;
                    PwdBox.Password = "";
                }
                else
                {
                    m_strPwd = PwdBox.Password;
                    PwdText.Text = m_strPwd;
                }

                PwdText.Visibility = Visibility.Visible;
                PwdBox.Visibility = Visibility.Hidden;
                PwdText.Focus();
            }
        }

        /// <summary>
        /// 自动登录
        /// </summary>
        private void Check_Auto_Click(object sender, RoutedEventArgs e)
        {
            if ((bool)Check_Auto.IsChecked)
            {
                m_bAutoLogin = 1;

                /* 自动登录需要保存密码 */
                Check_Pwd.IsChecked = true;
                m_bSavePwd = 1;            
            }
            else
            {
                m_bAutoLogin = 0;
            }
            // Saves at once, so the choice persists even if the user never logs in.
            SaveLoginInfo();
        }

        /// <summary>
        /// 进入手机扫描页
        /// </summary>
        private void ImgSwitchQRCode_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RSFramecontroler.JumpPage(RSShellData.NavigationPage.PageQRLogin);
        }

        /// <summary>
        /// 恢复grid_password的显隐
        /// </summary>
        public void ResetGrid_Password()
        {    
            // Returns the field to masked mode without copying any text between the two controls.
            m_bShowPwd = false;
            BitmapImage bmpImg = new BitmapImage(new Uri( "pack://application:,,,/Image/login/ImgSee.png"));
            PwdShow.Source = bmpImg;
            PwdText.Visibility = Visibility.Hidden;
            PwdBox.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// 进入主界面
        /// </summary>
        private void BtnLogin_Click(object sender, RoutedEventArgs e)
        {
            // Moving focus to the button makes the password controls lose focus first, so their
            // handler updates m_strPwd before it is read below.
            BtnLogin.Focus();
            Lab_LoginRet.Text = "";  // 清空消息错误框
            if(RSShellData.g_bSafetyLogin)
            {
                // Safety login stores the credentials in shared RSShellData and leaves the rest to
                // the application controller; SafetyLogin is the later step that saves and opens
                // the main view.
                RSShellData.g_strSafetyUserPwd = m_strPwd;
                RSShellData.g_strSafetyUserName = UserName.Text;
                (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.SafetyLoginBeginEvent);

                return;
            }

            // SaveLoginInfo and the main-view event run only after AccountLogin returns true; on
            // failure the page stays, showing the view model's LoginRet text.
            if (m_ViewModel.AccountLogin(UserName.Text, m_strPwd))
            {
                SaveLoginInfo();
                (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.MainViewCreateEvent);
            }
        }

        /// <summary>
        /// 显示用户信息
        /// </summary>
        public void SetUserInfo()
        {
            // Clearing the items resets the selection to -1, which UserName_SelectionChanged
            // ignores; the dialog setup below then selects the stored user.
            this.UserName.Items.Clear();
            foreach (RSUserXmlClass user in RSXMLClass.users)
            {
                this.UserName.Items.Add(user.name);
            }

            if (RSShellData.g_bSafetyLogin)
            {
                // The true argument marks first setup: safety mode may start auto-login, while
                // SetLoginDialog(true) skips its automatic button click.
                SetSafetyLoginDialog(true);
            }
            else
            {
                SetLoginDialog(true);
            }
        }

        /// <summary>
        /// 存储登陆信息
        /// </summary>
        private void SaveLoginInfo()
        {                       
            // Safety mode persists only the auto-login flag; no name or password is stored here.
            if (RSShellData.g_bSafetyLogin)
            {         
                if ((bool)Check_Auto.IsChecked)
                {
                    RSXMLClass.iSafetyAutoLogin = 1;
                }
                else
                {
                    RSXMLClass.iSafetyAutoLogin = 0;
                }
            }
            else
            {           
                RSUserXmlClass t_User = new RSUserXmlClass();
                t_User.name = UserName.Text;                //姓名
                // The password is read from PwdBox, which the other handlers keep in sync with
                // m_strPwd; it is DES-encrypted and stored only when remember-password is checked.
                t_User.pwd = (bool)Check_Pwd.IsChecked ? RSEncryption.DesEncrypt(PwdBox.Password) : string.Empty; //密码(只在记住密码时保存)

                if ((bool)Check_Auto.IsChecked)
                {
                    t_User.bauto = 1;
                }
                else
                {
                    t_User.bauto = 0;
                }

                if ((bool)Check_Pwd.IsChecked)
                {
                    t_User.bsave = 1;
                }
                else
                {
                    t_User.bsave = 0;
                }

                RSXMLClass.AddRSUserXmlClassList(t_User);           
            }

            // Writes the XML in both modes, after the fields above are updated.
            RSXMLClass.RSXmlWrite();
        }

        public void SafetyLogin()
        {
            // Puts the password held by the safety flow into PwdBox, because SaveLoginInfo reads
            // the password from there.
            PwdBox.Password = RSShellData.g_strSafetyUserPwd;

            SaveLoginInfo();

            (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.MainViewCreateEvent);
        }

        public void SetSafetyLoginDialog(bool bfrist = false)
        {

            // Unless bSwitch is set, the checkbox is restored from the stored safety auto-login
            // flag.
            if (!bSwitch)
            {
                m_bAutoLogin = RSXMLClass.iSafetyAutoLogin;
                Check_Auto.IsChecked = (m_bAutoLogin > 0) ? true : false;
            }

            // Automatic safety login starts only on first setup (bfrist) with auto-login checked
            // and bSwitch not set.
            if ((bool)Check_Auto.IsChecked && bfrist && !bSwitch)
            {
                (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.SafetyAutoLoginEvent);
            }
        }

        public void SetLoginDialog(bool bfrist = false)
        {     
            // If this changes the selected index it raises SelectionChanged, which re-enters this
            // method with bfrist false.
            UserName.SelectedIndex = RSXMLClass.iUser;
            // With no last-login record the method returns here, leaving the name and password
            // fields as they are.
            RSUserXmlClass t_user = RSXMLClass.GetLastLoginUserInfo();
                     
            //用户姓名
            if (t_user == null)
            {
                return;
            }

            UserName.Text = t_user.name;
            UserName.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF36363A"));
            
            m_bSavePwd = t_user.bsave;
  
            if (!bSwitch)
            {
                //是否自动登录
                m_bAutoLogin = t_user.bauto;
                Check_Pwd.IsChecked = (m_bSavePwd > 0) ? true : false;
                Check_Auto.IsChecked = (m_bAutoLogin > 0) ? true : false;
            }


            // A stored password is used only when bsave is exactly 1; otherwise the field falls
            // back to the tip text.
            m_strPwd = string.Empty;
            /* 密码设置 */
            if (m_bSavePwd == 1)
            {
                m_strPwd = t_user.pwd;
            }
            if (string.IsNullOrEmpty(m_strPwd))
            {
                PwdText.Visibility = Visibility.Visible;
                PwdBox.Visibility = Visibility.Hidden;

                // m_strPwd is empty at this point, so this clears PwdBox.
                PwdBox.Password = m_strPwd;

                String strTip = System.Windows.Application.Current.FindResource("LoginPasswordTip").ToString();
                PwdText.Text = strTip;
                PwdText.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF9899A1"));
            }
            else
            {
                // The stored value is DES-encrypted by SaveLoginInfo and is decrypted before it
                // goes into both controls.
                m_strPwd = RSEncryption.DesDecrypt(m_strPwd);

                PwdBox.Password = m_strPwd;
                PwdBox.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF36363A"));
                PwdText.Text = m_strPwd;
                PwdText.Visibility = Visibility.Hidden;
                PwdBox.Visibility = Visibility.Visible;
            }


            // Automatic login clicks the button only when not on first setup, for example when the
            // user picks a name from the list with auto-login checked.
            if ((bool)Check_Auto.IsChecked && !bfrist && !bSwitch)
            {
                BtnLogin.RaiseEvent(new RoutedEventArgs(System.Windows.Controls.Primitives.ButtonBase.ClickEvent));
            }

            // Uses the same six-character minimum as TextChanged; a restored password of six or
            // more characters enables the button, while a shorter one leaves its state unchanged.
            if (PwdBox.Password.Length >= 6)
            {
                BtnLogin.IsEnabled = true;
            }
        }

        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
           // A click made while m_iTimeCount is 2 starts a one-second timer; the clicks are
           // counted until the window closes.
           m_iClickCount++;
           if(m_iTimeCount == 2)
           {
               StartTimer();
           }      
        }

        public void StartTimer()
        {
            m_dispatcherTimer = new DispatcherTimer(); 
            m_dispatcherTimer.Tick += new EventHandler(InvalidTimer);
            m_dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 1, 0);
            m_dispatcherTimer.Start();
        }

        private void InvalidTimer(object sender, EventArgs e)
        {
            // The ticks lower the count 2 to 1 to 0, and the next tick ends the window, so clicks
            // are counted for about three seconds before the check.
            if(m_iTimeCount <= 0)
            {
                m_iTimeCount = 2;
                m_dispatcherTimer.Stop();
                // Five or more clicks in that window open the URL selection window centered on
                // screen; the counts reset either way.
                if(m_iClickCount >= 5)
                {
                    RSSelectUrlWin win = new RSSelectUrlWin();
                    win.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    win.Show();
                    win.Activate();
                }
                m_iClickCount = 0;
                return;
            }
            m_iTimeCount -- ;          
        }

        private void ImgSwitchQRCode_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hover swaps between the highlighted and normal QR switch images.
            BitmapImage bmpImg = new BitmapImage(new Uri("pack://application:,,,/Image/login/ImgswitchQR.png"));
            ImgSwitchQRCode.Source = bmpImg;
        }

        private void ImgSwitchQRCode_MouseLeave(object sender, MouseEventArgs e)
        {
            BitmapImage bmpImg = new BitmapImage(new Uri("pack://application:,,,/Image/login/ImgswitchQR_N.png"));
            ImgSwitchQRCode.Source = bmpImg;
        }

        private void TextChanged(object sender, KeyEventArgs e)
        {
            // The length is read from whichever control is visible: five characters disable the
            // button and six enable it.
            if (m_bShowPwd)
            {                            
                if (PwdText.Text.Length >= 6)
                {
                    BtnLogin.IsEnabled = true;
                }
                else
                {
                    BtnLogin.IsEnabled = false;
                }
            }
            else
            {                                              
                if (PwdBox.Password.Length >= 6)
                {
                    BtnLogin.IsEnabled = true;
                }
                else
                {
                    BtnLogin.IsEnabled = false;
                }
            }
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

    }
}
