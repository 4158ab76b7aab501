/*
 * Time-selection control whose markup is loaded by InitializeComponent; its Loaded and
 * DataContextChanged handlers are present but do nothing.
 */
using System.Windows;
using System.Windows.Controls;

namespace onlineClass.CommonUserControl
{
    /// <summary>
    /// RSTimeSelectionControl.xaml 的交互逻辑
    /// </summary>
    public partial class RSTimeSelectionControl : UserControl
    {
        public RSTimeSelectionControl()
        {
            InitializeComponent();
        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
