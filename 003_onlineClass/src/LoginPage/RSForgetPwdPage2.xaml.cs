using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using onlineClass.Controller;
using onlineClass.LoginModel;

namespace onlineClass.LoginPage
{
    /// <summary>
    /// 忘记密码第二步：手机验证码和新密码
    /// </summary>
    public partial class RSForgetPwdPage2 : Page
    {
        private RSForgetPwdPage2ViewModel m_ViewModel = new RSForgetPwdPage2ViewModel();

        public RSForgetPwdPage2()
        {
            InitializeComponent();

            tbMobile.Text = RSShellData.g_AccessMobilePhone;
            RSBindText(tbSendRet, "SendMobileCodeRet");
            RSBindText(tbRet, "ReSetPwdRet");
        }

        private void RSBindText(TextBox tb, string strPath)
        {
            Binding bind = new Binding();
            bind.Mode = BindingMode.OneWay;
            bind.Source = m_ViewModel;
            bind.Path = new PropertyPath(strPath);
            BindingOperations.SetBinding(tb, TextBox.TextProperty, bind);
        }

        private void BtnGetCode_Click(object sender, RoutedEventArgs e)
        {
            m_ViewModel.SendMobileCode();
        }

        private void BtnSubmit_Click(object sender, RoutedEventArgs e)
        {
            if (m_ViewModel.ReSetNewPwd(tbCode.Text, PwdNew.Password, PwdCheck.Password))
            {
                RSFramecontroler.JumpPage(RSShellData.NavigationPage.PageLogin);
            }
        }
    }
}
