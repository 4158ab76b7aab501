using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using onlineClass.Controller;
using onlineClass.LoginModel;

namespace onlineClass.LoginPage
{
    /// <summary>
    /// 忘记密码第一步：检查帐号
    /// </summary>
    public partial class RSForgetPwdPage1 : Page
    {
        private RSForgetPwdPage1ViewModel m_ViewModel = new RSForgetPwdPage1ViewModel();

        public RSForgetPwdPage1()
        {
            InitializeComponent();

            Binding RetBinding = new Binding();
            RetBinding.Mode = BindingMode.OneWay;
            RetBinding.Source = m_ViewModel;
            RetBinding.Path = new PropertyPath("CheckAccountRet");
            BindingOperations.SetBinding(tbRet, TextBox.TextProperty, RetBinding);
        }

        private void BtnNext_Click(object sender, RoutedEventArgs e)
        {
            if (m_ViewModel.CheckAccount(tbAccount.Text))
            {
                RSFramecontroler.JumpPage(RSShellData.NavigationPage.PageForgetPwd2);
            }
        }
    }
}
