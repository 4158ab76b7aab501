/*
 * Secondary preview window that the user drags by holding the left button anywhere on it. Its
 * height is kept at width divided by m_offset, so it stays 16:9. A double-click asks the app's
 * MainController to switch the live channel to 1. Once the window has loaded, its native handle is
 * kept in m_hWnd.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Interop;
namespace MivaTro
{
    /// <summary>
    /// RSSecLiveStreamWindow.xaml 的交互逻辑
    /// </summary>
    public partial class RSSecLiveStreamWindow : Window
    {
        private Boolean m_bSize = false;
        public IntPtr m_hWnd = IntPtr.Zero;
        public System.Windows.Threading.DispatcherTimer m_dispatcherTimer = null;
        private int m_iTimer = 1;
        /// <summary>
        /// Width-to-height ratio used by Window_SizeChanged; it is public, so other code can change
        /// the shape.
        /// </summary>
        public double m_offset = 16.0 / 9;
        public RSSecLiveStreamWindow()
        {
            this.InitializeComponent();
        }
        #region
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The Win32 handle is available once the window has loaded; before that, m_hWnd stays
            // IntPtr.Zero.
            m_hWnd = new WindowInteropHelper(this).Handle;
        }
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
        private void Window_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            (Application.Current as App).MainController.ChangeLiveChannel(1);
        }
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Example: a width of 480 gives 480 / (16/9) = 270. Setting Height raises SizeChanged
            // again, but the recomputed value is the same, so it settles.
            this.Height = this.Width / m_offset;
        }
        public Point GetWindowsLeftUpPoint()
        {
            System.Windows.Point pp = new System.Windows.Point(0, 0);
            // PointToScreen maps the client origin to screen device pixels and throws if the
            // window is not currently shown.
            pp = this.PointToScreen(pp);
            return pp;
        }
        private void Window_LocationChanged(object sender, EventArgs e)
        {
            m_bSize = true;
        }
        private void Window_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }
        private void Window_MouseMove(object sender, MouseEventArgs e)
        {
        }
        #endregion
    }
}
