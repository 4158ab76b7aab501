/*
 * Page with a close image whose mouse-up hides the whole page by collapsing it, with no event
 * raised to the host.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace onlineClass.MainView.IMPage.SettingsPage
{
    /// <summary>
    /// RSGoToDownloadMobileAppPage.xaml 的交互逻辑
    /// </summary>
    public partial class RSGoToDownloadMobileAppPage : Page
    {
        public RSGoToDownloadMobileAppPage()
        {
            InitializeComponent();
        }

        private void ImgClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// Hiding only happens on button release; the empty mouse-down handler above does nothing,
        /// so a press alone leaves the page visible.
        /// </summary>
        private void ImgClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Visibility = System.Windows.Visibility.Collapsed;
        }
    }
}
