using System.Windows.Controls;

namespace onlineClass.LoginPage
{
    /// <summary>
    /// 正在登录页
    /// </summary>
    public partial class RSLoginingPage : Page
    {
        public RSLoginingPage()
        {
            InitializeComponent();
        }
    }
}
