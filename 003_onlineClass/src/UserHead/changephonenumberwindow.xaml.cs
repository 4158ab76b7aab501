/*
 * Runs a dialog for binding a new mobile number. On load it takes the caller's
 * ChangeUserInfoViewModel from DataContext and keeps the current number, so closing the dialog can
 * restore it. One button requests a verification code for the entered number. Releasing the submit
 * button uploads the number and code, returning DialogResult true on success or showing the
 * model's message otherwise.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using onlineClass.UserHead.Model;

namespace onlineClass.UserHead
{
    /// <summary>
    ///     修改手机号窗体
    /// </summary>
    public partial class BindingMobileNumWindow : Window
    {
        public BindingMobileNumWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Replaced by the DataContext in Window_Loaded; the new instance is used only until then.
        /// </summary>
        private ChangeUserInfoViewModel m_vm = new ChangeUserInfoViewModel();
        private ChangeUserInfoModel m_Model = new ChangeUserInfoModel();

        private async void Button_Click(object sender, RoutedEventArgs e) //获取验证码
        {
            Keyboard.Focus(_focusNull);
            
            if (!await m_Model.UploadMobileGetCode(m_vm.strMobilePhone))
                tbLoginRet.Text = m_Model.strRetShow;
        }

        private void ImgCloseBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The view model is shared with the caller, so closing puts the original number back
            // and discards the edit.
            m_vm.strMobilePhone = m_strOldMobileNum;
            DialogResult = false;
            Close();
        }

        private string m_strOldMobileNum;

        /// <summary>
        /// Mouse-down only moves focus; the submission itself runs in MouseLeftButtonUp.
        /// </summary>
        private void BtnSubmit_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) //确定按键
        {
            Keyboard.Focus(_focusNull);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            m_vm = DataContext as ChangeUserInfoViewModel;
            // Snapshot of the number before any edit, used by the close button.
            m_strOldMobileNum = m_vm.strMobilePhone;
        }

        private async void BtnSubmit_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (await m_Model.UploadMobile(m_vm.strMobilePhone, _mobileNumCode.RSText))
            {
                // Setting DialogResult to true reports success to the caller of ShowDialog.
                DialogResult = true;
                Close();
            }
            else
            {
                tbLoginRet.Text = m_Model.strRetShow;
            }
        }
    }
}
