/*
 * Runs a modal window that changes the user's password. The constructor raises the application's
 * main-view mark event with true, and Window_Closing raises it with false and reactivates the
 * owner, so each open is paired with a clear. The three text boxes show a hint from the
 * application resources while empty: GotFocus removes the hint and LostFocus restores it.
 * Submitting first checks the new password against its confirmation with RSShellFun.CheckPwd, then
 * passes all three passwords to ChangePasswordModel. The outcome is shown in a centred message
 * window, and the form closes only on success.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using MivaTro;
using onlineClass.UserHead.Model;

namespace onlineClass.UserHead
{
    /// <summary>
    ///     修改密码窗体
    /// </summary>
    public partial class ChangePassword : Window
    {
        public ChangePassword()
        {
            InitializeComponent();

            // Raises the mark event with true. Window_Closing raises it with false, so every close
            // of this window clears the mark.
            Init();
        }

        private void Init()
        {
            (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.RunMainViewWindowMarkEvent,
                true);
        }

        /// <summary>
        ///     密码文本框控件事件
        /// </summary>
        private void InputUIElement_GotFocus(object sender, RoutedEventArgs e)
        {
            // Only TextBox senders are handled; any other element wired to this handler is
            // ignored.
            if (sender.GetType() == typeof(TextBox))
            {
                var tb = sender as TextBox;
                string strShow = null;
                if (tb.Name == "tbOld")
                    strShow = Application.Current.FindResource("TipInputOldPwd").ToString();
                else if (tb.Name == "tbNew")
                    strShow = Application.Current.FindResource("TipInputNewPwd").ToString();
                else if (tb.Name == "tbCheckNew")
                    strShow = Application.Current.FindResource("TipInputCheckPwd").ToString();

                // If the box still holds its hint, it is emptied and switched to the typed-text
                // colour, so the user starts typing into an empty box.
                if (tb.Text.Contains(strShow))
                {
                    tb.Text = "";
                    tb.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF36363A"));
                }
                else if (tb.Text != null)
                {
                    tb.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF36363A"));
                }
                else
                {
                    tb.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF9899A1"));
                }
            }
        }

        private void InputUIElement_LostFocus(object sender, RoutedEventArgs e)
        {
            var tb = sender as TextBox;
            string strShow = null;
            // A box left empty gets its hint and the hint colour back, which is the text GotFocus
            // later looks for and clears.
            if (tb.Text.Length == 0)
            {
                if (tb.Name == "tbOld")
                    strShow = Application.Current.FindResource("TipInputOldPwd").ToString();
                else if (tb.Name == "tbNew")
                    strShow = Application.Current.FindResource("TipInputNewPwd").ToString();
                else if (tb.Name == "tbCheckNew")
                    strShow = Application.Current.FindResource("TipInputCheckPwd").ToString();

                tb.Text = strShow;
                tb.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF9899A1"));
            }
            else
            {
                tb.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF36363A"));
            }
        }

        /// <summary>
        ///     关闭UI
        /// </summary>
        private void ImgClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        /// <summary>
        ///     提交修改按钮
        /// </summary>
        private void BtnOk_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // CheckPwd returns an empty string when the new password and its confirmation pass;
            // any other value is the message shown to the user.
            var strCheck = RSShellFun.CheckPwd(tbNew.getPwd(), tbCheckNew.getPwd());
            if (strCheck != "")
            {
                // Validation errors are shown with a time argument of 2 instead of the default 1.
                RunMessageBox(false, strCheck, 2);
                return;
            }

            var model = new ChangePasswordModel();
            var bRet = model.SubmitChange(tbOld.getPwd(), tbNew.getPwd(), tbCheckNew.getPwd());
            // model.strRetShow carries the message for both success and failure.
            RunMessageBox(bRet, model.strRetShow);

            // On failure the window stays open so the user can correct the input and retry.
            if (bRet)
                Close();
        }

        /// <summary>
        ///     取消修改按钮
        /// </summary>
        private void BtnCancel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        /// <summary>
        ///     窗口拖动事件
        /// </summary>
        private void GridMain_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Moving focus to tbContent makes a focused input box lose focus, so its LostFocus
            // handler restores the hint if the box is empty.
            tbContent.Focus();
            if (e.LeftButton == MouseButtonState.Pressed)
                DragMove();
        }

        private void RunMessageBox(bool ret, string show, int time = 1)
        {
            var win = new RSMessageWindow();
            var strShow = show;
            win.Init(strShow, ret, true, time);
            var win2 = this;
            // Centres the message horizontally over this window, 30 units below its top. For
            // example, Left 100, Width 400 and a message width of 200 give a Left of 200.
            win.Left = win2.Left + (win2.Width - win.Width) / 2;
            win.Top = win2.Top + 30;
            win.Topmost = true;
            // ShowDialog blocks, so the caller's Close runs only after the user dismisses the
            // message.
            win.ShowDialog();
        }

        /// <summary>
        /// Counterpart of Init. It clears the mark and returns activation to the owning window.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.RunMainViewWindowMarkEvent,
                false);
            (sender as Window).Owner.Activate();
        }
    }
}
