#region USING_DIRECTIVES

using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows;
using System.Windows.Input;

using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
#endregion

namespace onlineClass.CommonUserControl
{
    /// <summary>
    /// RSDrawerControl.xaml 的交互逻辑
    /// </summary>
    public partial class RSDrawerControl : UserControl
    {
        public RSDrawerControl()
        {
            InitializeComponent();
        }

        private void ImgClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Visibility = Visibility.Hidden;
        }

        private void _labmore_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            (((sender as Label).DataContext) as MainView.IMPage.ViewModel.RSChatSessionItemSettingsViewModel).BExpand = (true);
        }

        private void _item_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void _items_SelectionChanged(object sender, RoutedEventArgs e)
        {

        }

        private void Grid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }
    }
}
