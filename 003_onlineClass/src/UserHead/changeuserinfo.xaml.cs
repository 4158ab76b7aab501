/*
 * Lets the signed-in user change their head image, user name, mobile number and school in a dialog
 * window. Each field's change handler sets its own flag, and CkBtnOkEnable turns the OK button on
 * while any flag is set. The OK handler then sends each flagged change through ChangeUserInfoModel
 * in a fixed order and copies each success into the RSShellData globals. Changing the mobile
 * number needs an SMS code, and a one-second DispatcherTimer countdown keeps the request button
 * disabled between requests. The mobile box shows a masked number while unfocused and the real one
 * while focused, and opening and closing the window raise RunMainViewWindowMarkEvent with true and
 * false.
 */
using MivaTro;
using onlineClass.UserHead.Model;
using static onlineClass.RSShellData;
using static onlineClass.RSShellFun;
using System;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace onlineClass.UserHead
{
    /// <summary>
    /// ChangeUserInfo.xaml 的交互逻辑
    /// </summary>
    public partial class ChangeUserInfo : Window
    {
        /// <summary>
        /// View model set as the DataContext; it holds the head image, the masked phone, the user
        /// name, the school list and the selected school index.
        /// </summary>
        private ChangeUserInfoViewModel m_vm;

        /// <summary>
        /// Performs the uploads; after each call strRetShow holds the text shown in the result
        /// message.
        /// </summary>
        ChangeUserInfoModel m_model = new ChangeUserInfoModel();
        /// <summary>
        /// StartTimer creates a new one on each call, and Window_Closing stops it and removes its
        /// Tick handler.
        /// </summary>
        DispatcherTimer m_dispatcherTimer;
        int m_iTimer = 120;  //发送短信验证码倒计时时间 120秒
        /// <summary>
        /// Path of the image picked in UploadHead_MouseLeftButtonDown; null until a file is chosen.
        /// </summary>
        public string m_head = null;
        /// <summary>
        /// Edit flags: each field's handler sets its flag when the value differs from the stored
        /// one, and together they drive CkBtnOkEnable and the OK handler.
        /// </summary>
        private bool bChangeHead = false;
        private bool bChangeUserName = false;
        private bool bChangeMobile = false;
        private bool bChangeSchool = false;

        public ChangeUserInfo()
        {
            InitializeComponent();
            (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.RunMainViewWindowMarkEvent, true);

            m_vm = new ChangeUserInfoViewModel();
            m_vm.ImgHeadSource = RSShellFun.GetUserHeadImg();

            //隐藏中间4位手机号
            m_vm.strMobilePhone = Mask(RSShellData.g_UserMobilePhone);
            m_vm.strUserName = RSShellData.g_UserName;

            // Copies each stored school into the view model and points SelectId at the index whose
            // id matches the current school; with duplicate ids the last match wins, and with no
            // match SelectId is left untouched.
            for (int i = 0; i < RSShellData.g_ListSchool.Count; i++)
            {
                ChangeUserInfoViewModel.Schools schoolInfo = new ChangeUserInfoViewModel.Schools();
                schoolInfo.iUserid = RSShellData.g_ListSchool[i].m_iUserId;
                schoolInfo.strSchoolName = RSShellData.g_ListSchool[i].m_strSchoolName;
                schoolInfo.iSchoolID = RSShellData.g_ListSchool[i].m_iSchoolId;
                m_vm.ListSchools.Add(schoolInfo);

                if (RSShellData.g_ListSchool[i].m_iSchoolId == RSShellData.g_currentSchool.m_iSchoolId)
                {
                    m_vm.SelectId = i;
                }
            }

            this.DataContext = m_vm;

            // Placeholder handling is wired only for the SMS code box.
            tbMobileCode.GotFocus += new RoutedEventHandler(InputUIElement_GotFocus);
            tbMobileCode.LostFocus += new RoutedEventHandler(InputUIElement_LostFocus);
        }

        private void ImgClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.RunMainViewWindowMarkEvent, false);

            // The timer exists only after a code was requested; stopping it and removing the Tick
            // handler ends the countdown along with the window.
            if (m_dispatcherTimer != null)
            {
                m_dispatcherTimer.Stop();
                m_dispatcherTimer.Tick -= InvalidTimer;
            }

            (sender as Window).Owner.Activate();
        }

        private void GridMain_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //注意，这里要获取一下焦点，激活窗体 ，要不然标题闪一下，否则会出现拖拽后，窗口仍然失去激活Bug
            tbContent.Focus();

            // DragMove throws if the left button is not down, hence the check.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        // PlaceHolder
        private void InputUIElement_GotFocus(object sender, RoutedEventArgs e)
        {
            // Clears the placeholder text when focus arrives and switches to the dark input color;
            // text that is not the placeholder keeps the dark color.
            if (sender.GetType() == typeof(TextBox))
            {
                TextBox tbxInput = sender as TextBox;

                string strText = null;
                if (tbxInput.Name == "tbMobileCode")
                {
                    strText = App.Current.FindResource("ChangeMobileCode").ToString();
                }
                if (tbxInput.Text.Contains(strText))
                {
                    tbxInput.Text = string.Empty;
                    tbxInput.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF36363A"));
                }
                else
                {
                    if (tbxInput.Text != null)
                    {
                        tbxInput.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF36363A")); ;
                    }
                    else
                    {
                        tbxInput.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF9899A1"));
                    }
                }
            }
        }

        /// <summary>
        /// Puts the placeholder back in the lighter gray when the box is left empty, otherwise
        /// keeps the dark input color.
        /// </summary>
        private void InputUIElement_LostFocus(object sender, RoutedEventArgs e)
        {
            TextBox tbxInput = sender as TextBox;
            string strText = null;
            if (tbxInput.Text.Length == 0)
            {
                if (tbxInput.Name == "tbMobileCode")
                {
                    strText = App.Current.FindResource("ChangeMobileCode").ToString();
                }
                tbxInput.Text = strText;
                tbxInput.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF9899A1"));
            }
            else
            {
                tbxInput.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF36363A"));
            }
        }


        /// <summary>
        /// Asks the server to send an SMS code to the typed number; only a success starts the
        /// countdown, and a failure shows the model's message.
        /// </summary>
        private async void Button_Click(object sender, RoutedEventArgs e)
        {
            bool ret = await m_model.UploadMobileGetCode(tbMobile.Text);
            if (ret == true)
            {
                StartTimer();
            }
            else
            {
                RunMessageBox(ret, m_model.strRetShow);
            }
        }

        /// <summary>
        /// True re-enables the button with its original caption. False disables it, and if an
        /// earlier countdown has reached zero or below, stops that timer and restores the
        /// 120-second count, so a new request starts from the full time.
        /// </summary>
        public void ResetBtnnoStyle(bool bEnabled)
        {
            if (bEnabled)
            {
                this.BtnGetCode.Content = App.Current.FindResource("ForgetPwdGetVerificationCode").ToString(); ;
                this.BtnGetCode.IsEnabled = bEnabled;
            }
            else
            {
                this.BtnGetCode.IsEnabled = bEnabled;

                if (m_iTimer <= 0)
                {
                    m_dispatcherTimer.Stop();
                    m_iTimer = 120;
                }
            }
        }

        /// <summary>
        /// Disables the button, shows the first caption with the current count, then ticks once per
        /// second.
        /// </summary>
        public void StartTimer()
        {
            ResetBtnnoStyle(false);
            string strTimer = string.Format(App.Current.FindResource("ForgetPwdGetVerificationCodeNew").ToString(), m_iTimer);
            this.BtnGetCode.Content = strTimer;

            //注册全局类对象
            m_dispatcherTimer = new DispatcherTimer();

            m_dispatcherTimer.Tick += new EventHandler(InvalidTimer);
            //间隔时间
            m_dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 1, 0);
            //开始计时
            m_dispatcherTimer.Start();
        }

        //Tick事件执行内容
        private void InvalidTimer(object sender, EventArgs e)
        {
            // Counts down by one per tick and reformats the caption, so five ticks after a start
            // at 120 the button reads with 115; at zero the button is enabled again.
            m_iTimer--;
            string strTimer = string.Format(App.Current.FindResource("ForgetPwdGetVerificationCodeNew").ToString(), m_iTimer);
            //更新UI
            App.Current.Dispatcher.Invoke(() =>
            {
                this.BtnGetCode.Content = strTimer;
            });

            if (m_iTimer <= 0)
            {
                //刷新button按钮样式和属性
                ResetBtnnoStyle(true);
            }
        }

        private void BtnCancel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Sends the flagged changes in order: head, user name, mobile, school. The first failure
        /// shows its message and returns, and earlier successful changes stay in place. Each
        /// success updates the matching global or raises an app event.
        /// </summary>
        private async void BtnOk_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            bool ret = false;
            if (bChangeHead && m_head != null)
            {
                ret = await m_model.UploadHead(m_head);
                if (ret == false)
                {
                    RunMessageBox(ret, m_model.strRetShow);
                    return;
                }
                else
                {
                    (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.SetUserHeadEvent, null);
                }
            }
            if (bChangeUserName)
            {
                // The name upload is called synchronously, unlike the other three.
                ret = m_model.UploadUserName(tbName.Text);
                if (ret == false)
                {
                    RunMessageBox(ret, m_model.strRetShow);
                    return;
                }
                else
                {
                    RSShellData.g_UserName = tbName.Text;
                }
            }

            if (bChangeMobile)
            {
                ret = await m_model.UploadMobile(tbMobile.Text, tbMobileCode.Text);
                if (ret == false)
                {
                    RunMessageBox(ret, m_model.strRetShow);
                    return;
                }
                else
                {
                    RSShellData.g_UserMobilePhone = tbMobile.Text;
                }
            }

            if (bChangeSchool)
            {
                // The selected combo index picks the entry in ListSchools whose id is sent.
                int iIndex = CBSchool.SelectedIndex;

                ret = await m_model.SwitchSchool(m_vm.ListSchools[iIndex].iSchoolID);
                if (ret == false)
                {
                    RunMessageBox(ret, m_model.strRetShow);
                    return;
                }
                else
                {
                    // Only the id of the current school entry is updated; its other members keep
                    // their values.
                    RSShellData.g_currentSchool.m_iSchoolId = m_vm.ListSchools[iIndex].iSchoolID;

                    (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.SwitchSchoolEvent, null);
                }
            }

            // Shows the message of the last upload performed; the window closes only when that
            // upload succeeded.
            RunMessageBox(ret, m_model.strRetShow);

            if (ret)
            {
                this.Close();
            }

        }

        /// <summary>
        /// Shows a modal, topmost message centered horizontally over this window and 30 units below
        /// its top; for example, a 600-wide parent and a 400-wide message give Left = parent.Left +
        /// 100.
        /// </summary>
        private void RunMessageBox(bool ret, string show)
        {
            RSMessageWindow win = new RSMessageWindow();
            string showText = show;
            int style = 1; //按照classchoose-msgwindow样式
            win.Init(showText, ret, true, style);

            Window parentTop = this;
            win.Left = parentTop.Left + (parentTop.Width - win.Width) / 2;
            win.Top = parentTop.Top + 30;
            win.Topmost = true;
            win.ShowDialog();
        }

        /// <summary>
        /// A mobile change counts only when the text differs from the stored number while the box
        /// has keyboard focus, so the masking in tbMobile_LostFocus, which runs unfocused, is not
        /// taken as an edit. A counted change also shows the SMS code row.
        /// </summary>
        private void tbMobile_TextChanged(object sender, TextChangedEventArgs e)
        {
            if ((tbMobile.Text != RSShellData.g_UserMobilePhone) && tbMobile.IsKeyboardFocused)
            {
                SPMobileCode.Visibility = Visibility.Visible;
                bChangeMobile = true;
            }
            else
            {
                SPMobileCode.Visibility = Visibility.Collapsed;
                bChangeMobile = false;
            }

            CkBtnOkEnable();
        }

        /// <summary>
        /// The chosen file is previewed straight from its path; cancelling the dialog leaves the
        /// previous choice and flags as they were.
        /// </summary>
        private void UploadHead_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Filter = "Image files (*.jpg;*.bmp;*.jepg;*.png)|*.jpg;*.jpeg;*.png;*.bmp|AllFiles (*.*)|*.*";

            if (dlg.ShowDialog() == true)
            {
                m_head = dlg.FileName;
                ImgHead.Source = new BitmapImage(new Uri(dlg.FileName, UriKind.Absolute));
                bChangeHead = true;
                BtnOk.IsEnabled = true;
            }

            CkBtnOkEnable();
        }

        private void tbName_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (tbName.Text != RSShellData.g_UserName)
            {
                bChangeUserName = true;
            }
            else
            {
                bChangeUserName = false;
            }

            CkBtnOkEnable();
        }
        /// <summary>
        /// Flags a school change only when the selected school's id differs from the current one;
        /// reselecting the current school clears the flag.
        /// </summary>
        private void CBSchool_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int iIndex = CBSchool.SelectedIndex;
            if (m_vm.ListSchools[iIndex].iSchoolID != RSShellData.g_currentSchool.m_iSchoolId)
            {
                bChangeSchool = true;
            }
            else
            {
                bChangeSchool = false;
            }

            CkBtnOkEnable();
        }

        /// <summary>
        /// Enables OK when at least one edit flag is set and disables it when none is.
        /// </summary>
        private void CkBtnOkEnable()
        {
            int iCount = 0;
            if (bChangeHead)
            {
                iCount++;
            }
            if (bChangeMobile)
            {
                iCount++;
            }
            if (bChangeSchool)
            {
                iCount++;
            }

            if (bChangeUserName)
            {
                iCount++;
            }

            if (iCount > 0)
            {
                BtnOk.IsEnabled = true;
            }
            else
            {
                BtnOk.IsEnabled = false;
            }
        }

        /// <summary>
        /// Restores the masked form once the box holds the stored number again; a new number stays
        /// visible.
        /// </summary>
        private void tbMobile_LostFocus(object sender, RoutedEventArgs e)
        {
            if (tbMobile.Text == RSShellData.g_UserMobilePhone)
            {
                tbMobile.Text = Mask(tbMobile.Text);
            }
        }

        /// <summary>
        /// Keeps the first three and last four word characters and puts four mask characters
        /// between them; for example, 12345678901 becomes 123****8901. Input with fewer than seven
        /// word characters does not match and comes back trimmed but unmasked, and null or blank
        /// input comes back unchanged.
        /// </summary>
        private string Mask(string s, char mask = '*')
        {
            if (string.IsNullOrWhiteSpace(s?.Trim()))
                return s;

            s = s.Trim();
            var maskStr = mask.ToString().PadLeft(4, mask);
            var p = Regex.Replace(s, @"(\w{3})\w*(\w{4})", "$1" + maskStr + "$2");
            return p;
        }

        /// <summary>
        /// On focus, the masked number is swapped for the stored one, so the user edits the real
        /// digits.
        /// </summary>
        private void tbMobile_GotFocus(object sender, RoutedEventArgs e)
        {
            if (tbMobile.Text.Contains("*"))
            {
                tbMobile.Text = RSShellData.g_UserMobilePhone;
            }
        }

    }
}
