/*
 * A popup window, shared through one lazily created instance, that closes itself when the user
 * left-clicks anywhere outside it. On load it installs a system-wide low-level mouse hook. For
 * each left-button press the hook compares the cursor position with the window bounds; if the
 * press is outside, it removes the hook, closes the window and clears the shared instance.
 * OnClosed also removes the hook when one is still set. The window can be dragged by pressing on
 * it.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Input;
using System;


namespace onlineClass.MainView.IMPage
{
    /// <summary>
    /// RSIMMessageReceiverListWindow.xaml 的交互逻辑
    /// </summary>
    public partial class RSIMMessageReceiverListWindow : Window
    {
        IntPtr m_hWnd;

        /// <summary>
        /// Kept in a field so the garbage collector does not reclaim the delegate while native code
        /// still calls it.
        /// </summary>
        private Win32Api.HookProc MouseHookDelegate;
        /// <summary>
        /// Hook handle, where 0 means no hook is installed.
        /// </summary>
        private int hHook;


        /// <summary>
        /// 静态句柄
        /// </summary>
        private static RSIMMessageReceiverListWindow staticInstance;
        /// <summary>
        /// After the window closes the instance is cleared, so the next call creates a new window.
        /// </summary>
        public static RSIMMessageReceiverListWindow GetInstance()
        {
            if (staticInstance == null)
            {
                staticInstance = new RSIMMessageReceiverListWindow();
            }
            return staticInstance;
        }


        public RSIMMessageReceiverListWindow()
        {
            InitializeComponent();
        }
        protected override void OnClosed(EventArgs e)
        {
            if (hHook != 0)
            {
                Win32Api.UnhookWindowsHookEx(hHook);
                hHook = 0;
            }
            // The instance is cleared only when it is this window, so closing another window
            // leaves the live one registered.
            if (staticInstance == this)
            {
                staticInstance = null;
            }
            base.OnClosed(e);
        }
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            m_hWnd = new WindowInteropHelper(this).Handle;
            MouseHookDelegate = new Win32Api.HookProc(MouseHookProc);

            IntPtr hInstance = Win32Api.GetModuleHandle(Process.GetCurrentProcess().MainModule.ModuleName);
            hHook = Win32Api.SetWindowsHookEx((int)Win32Api.CBTHookType.WH_MOUSE_LL, this.MouseHookDelegate, hInstance, 0);
        }
        int MouseHookProc(int nCode, Int32 wParam, IntPtr lParam)
        {
            if (nCode == 0)
            {
                if (wParam == (int)Win32Api.WindowsMessages.WM_LBUTTONDOWN)
                {
                    var currentPosition = Mouse.GetPosition(this);
                    // The position is relative to this window, so a press at X = -5 or beyond
                    // Width counts as outside.
                    if (currentPosition.X < 0 || currentPosition.X > Width || currentPosition.Y < 0 || currentPosition.Y > Height)
                    {
                        Win32Api.UnhookWindowsHookEx(hHook);
                        hHook = 0;
                        this.Close();
                        staticInstance = null;
                        System.GC.Collect();
                    }
                }
            }
            // Passes the event on so other hooks and the click itself still run.
            return Win32Api.CallNextHookEx(hHook, nCode, wParam, lParam);
        }
    }
}
