/*
 * A small always-visible window that sits near the top-right corner of the primary screen, is
 * dragged by its grid and toggles the view model's MenuOpen flag on click. The left-button press
 * stores the start point and the menu state, a release inside the top band flips that stored
 * state, and a move of two pixels or more with the button held closes the menu and hands the
 * window to a native drag. The view model is bound as DataContext, so its MenuOpen is what the
 * menu follows.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MivaTro.ViewModel;
using System.Windows.Interop;

namespace MivaTro
{
    /// <summary>
    /// RSFrogfloatWin.xaml 的交互逻辑
    /// </summary>
    public partial class RSFrogfloatWin : Window
    {
        public MivaTro.ViewModel.FrogWinViewModel m_FrogWinViewModel = new FrogWinViewModel();
        /// <summary>
        /// Neither of these screen sizes is read by the handlers; Window_Loaded reads
        /// SystemParameters itself.
        /// </summary>
        private double m_x = SystemParameters.PrimaryScreenWidth;
        private double m_y = SystemParameters.PrimaryScreenHeight;

        public IntPtr m_hWnd = IntPtr.Zero;

        public RSFrogfloatWin()
        {
            InitializeComponent();

            this.DataContext = m_FrogWinViewModel;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The native handle exists only once the window has been shown, so it is taken here
            // rather than in the constructor.
            m_hWnd = new WindowInteropHelper(this).Handle;

            // Puts the window 20 px from the right edge: on a 1920-wide screen with Width 100 this
            // gives Left = 1800.
            this.Left = SystemParameters.PrimaryScreenWidth - this.Width - 20;
            this.Top = 20;
        }


        private void BoardTool_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            // Marking the preview handled keeps the move from being routed on to later MouseMove
            // handlers that skip handled events.
            e.Handled = true;
        }

        Point m_tmpPoint = new Point();

        Point m_Point = new Point();

        bool m_bMenuOpenAtDown = false;

        private void gridfrog_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The menu state is recorded at press time because the press itself may already have
            // closed the menu before the release runs.
            m_tmpPoint = e.GetPosition(null);
            m_bMenuOpenAtDown = m_FrogWinViewModel.MenuOpen;
        }
        private void gridfrog_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            double yy = e.GetPosition(this).Y;

            // Only releases in the top 110 px of the window count as clicks; lower ones leave
            // MenuOpen untouched.
            if (yy <= 110 && yy >= 0)
            {
                // a press on the open menu has closed it (the Menu leaves menu mode); the mouse-up that opens it
                // is handled, so it does not reach the Menu, which would close it again
                m_FrogWinViewModel.MenuOpen = !m_bMenuOpenAtDown;
                e.Handled = true;
            }
        }

        private void gridfrog_MouseMove(object sender, MouseEventArgs e)
        {
            m_Point = Mouse.GetPosition(null);
            // Moves under two pixels on both axes are jitter, not a drag: pressing at (50,50) and
            // moving to (51,50) only moves the reference point, while (53,50) falls through to the
            // drag branch.
            if (Math.Abs(m_Point.X - m_tmpPoint.X) < 2
                    && Math.Abs(m_Point.Y - m_tmpPoint.Y) < 2
                    )
            {
                m_tmpPoint = Mouse.GetPosition(this);
                return;
            }

            if (e.LeftButton == MouseButtonState.Pressed)
            {

                // The menu is closed before dragging so it does not stay open while the window
                // moves.
                m_FrogWinViewModel.MenuOpen = false;

                IntPtr pHandle = new WindowInteropHelper(this).Handle;
                // Capture is released first so the message sent next reaches a window that no
                // longer holds the mouse.
                Win32Api.ReleaseCapture();
                Win32Api.SendMessage(pHandle, 0x00A1, 2, 0);
            }
        }
    }
}
