/*
 * Tertiary preview window that the user drags with the left button, with its height kept at width
 * divided by m_offset so it stays 16:9. A double-click asks the main controller to switch the live
 * channel to 2. Once the window has loaded, its native handle is kept in m_hWnd.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
namespace MivaTro
{ 
    /// <summary>
    /// RSThirdLiveStreamWindow.xaml 的交互逻辑
    /// </summary>
    public partial class RSThirdLiveStreamWindow : Window
    {
        /// <summary>
        /// Set when the window moves or resizes, and cleared when the left button is released.
        /// </summary>
        private Boolean m_bSize = false;
        public IntPtr m_hWnd = IntPtr.Zero;
        public double m_offset = 16.0 / 9;
        public RSThirdLiveStreamWindow()
        {
            this.InitializeComponent();
        }
        #region
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            m_hWnd = new WindowInteropHelper(this).Handle;

        }
        private void Window_LocationChanged(object sender, EventArgs e)
        {
            m_bSize = true;
        }
        private void Window_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            (Application.Current as App).MainController.ChangeLiveChannel(2);
        }
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
        private void Window_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (m_bSize)
            {
                m_bSize = false;
            }
        }
        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Example: a width of 640 gives 640 / (16/9) = 360. The repeated SizeChanged event
            // that follows computes the same height.
            this.Height = this.Width / m_offset;
            m_bSize = true;
        }
        #endregion
    }
}
