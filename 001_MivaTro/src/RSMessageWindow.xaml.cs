/*
 * Code-behind for a WPF message window. Init puts the text in place, turns it red when the result
 * is a failure, and can start a timer that closes the window after iTime seconds. Two labels close
 * it with a false or a true dialog result.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MivaTro
{
    /// <summary>
    /// RSMessageWindow.xaml 的交互逻辑
    /// </summary>
    public partial class RSMessageWindow : Window
    {
        public RSMessageWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 提示内容；bAutoClose 时 iTime 秒后自动关闭
        /// </summary>
        public void Init(string strShow, bool bRet, bool bAutoClose, int iTime)
        {
            tbShow.Text = strShow;
            // A true bRet keeps the text colour set in the XAML.
            if (!bRet)
            {
                tbShow.Foreground = System.Windows.Media.Brushes.Red;
            }
            if (bAutoClose)
            {
                // DispatcherTimer ticks on the UI thread, so the handler can call Close directly.
                System.Windows.Threading.DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer();
                timer.Interval = System.TimeSpan.FromSeconds(iTime);
                timer.Tick += (s, e) =>
                {
                    // Stopping first makes the timer close the window only once.
                    timer.Stop();
                    Close();
                };
                timer.Start();
            }
        }

        private void Label_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // This label reports false and the one below reports true, to the caller of
            // ShowDialog.
            this.DialogResult = false;
        }

        private void Label_MouseLeftButtonDown_1(object sender, MouseButtonEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
