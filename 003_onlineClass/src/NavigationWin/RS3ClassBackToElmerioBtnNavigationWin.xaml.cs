/*
 * A small window whose button, pressed with the left mouse button, closes this window's Owner;
 * Owner must be set before that click.
 */
using System.Windows.Input;

namespace onlineClass.NavigationWin
{
    /// <summary>
    /// 返回发布端窗口
    /// </summary>
    public partial class RS3ClassBackToElmerioBtnNavigationWin : System.Windows.Window
    {
        public RS3ClassBackToElmerioBtnNavigationWin()
        {
            InitializeComponent();
        }

        private void BtnSubmit_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Owner.Close();
        }
    }
}
