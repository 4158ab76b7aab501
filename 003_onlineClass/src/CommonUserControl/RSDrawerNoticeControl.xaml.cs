/*
 * Code-behind for a notice drawer control; it only loads its markup through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace onlineClass.CommonUserControl
{
    /// <summary>
    /// RSDrawerNoticeControl.xaml 的交互逻辑
    /// </summary>
    public partial class RSDrawerNoticeControl : UserControl
    {
        public RSDrawerNoticeControl()
        {
            InitializeComponent();
        }
    }
}
