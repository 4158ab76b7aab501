/*
 * Code-behind for a WPF window that only closes itself, with a true dialog result, when its close
 * border is clicked; clicking the image does nothing.
 */
using System.Media;
using System.Runtime.ExceptionServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MivaTro
{
    /// <summary>
    /// RSLiveEndingWindow.xaml 的交互逻辑
    /// </summary>
    public partial class RSLiveEndingWindow : Window
    {

        public RSLiveEndingWindow()
        {
            InitializeComponent();
        }

        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void borderClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Setting DialogResult on a window opened with ShowDialog closes it and makes
            // ShowDialog return true.
            this.DialogResult = true;
        }
    }
}
