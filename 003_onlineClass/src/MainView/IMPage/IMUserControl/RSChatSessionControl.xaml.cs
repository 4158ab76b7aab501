/*
 * Code-behind for a WPF user control whose constructor only loads the XAML-defined layout through
 * InitializeComponent and adds no behavior.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace onlineClass.MainView.IMPage.IMUserControl
{
    /// <summary>
    /// RSChatSessionControl.xaml 的交互逻辑
    /// </summary>
    public partial class RSChatSessionControl : UserControl
    {
        public RSChatSessionControl()
        {
            InitializeComponent();
        }
    }
}
