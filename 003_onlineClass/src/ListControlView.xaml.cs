/*
 * Shows a popup that lists every school in RSShellData.g_ListSchool as a row and sizes itself to
 * fit the widest name and the row count. The constructor builds the rows through Init and then
 * derives m_iWidth and m_iHeight from the measured size, so Init must run first. Once the window
 * is loaded it installs a global low-level mouse hook. A left click outside the window, or a click
 * on a row, removes the hook and closes the window; a row click also asks the app controller to
 * switch to that school.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Diagnostics;
using System.ComponentModel;

using System.Windows.Interop;

namespace onlineClass
{
    /// <summary>
    /// ListControlView.xaml 的交互逻辑
    /// </summary>
    public partial class ListControlView : Window, INotifyPropertyChanged
    {
        public double m_iWidth { get; set; }
        public double m_iHeight { get; set; }
        /// <summary>
        /// Measured content size filled in by Init: the width is the widest school name plus 40,
        /// and the height is 20 plus 30 per row.
        /// </summary>
        public double m_iEffectW { get; set; }
        public double m_iEffectH { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public ListControlView()
        {
            InitializeComponent();
            Init();
            // Adds 20 to each measured dimension. For example, with three schools m_iEffectH is 20
            // + 3 × 30 = 110, so m_iHeight becomes 130.
            m_iWidth = m_iEffectW + 20;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("m_iWidth"));
            m_iHeight = m_iEffectH + 20;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("m_iHeight"));
        }

        // 鼠标在窗体外单击时，自动退出窗口
        private Win32Api.HookProc MouseHookDelegate;
        /// <summary>
        /// Hook handle returned by SetWindowsHookEx and passed to UnhookWindowsHookEx before the
        /// window closes.
        /// </summary>
        private int hHook;
        private IntPtr m_hWnd;
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // 注册鼠标钩子
            m_hWnd = new WindowInteropHelper(this).Handle;
            // The delegate is kept in a field so the garbage collector does not reclaim it while
            // native code still calls it through the hook.
            MouseHookDelegate = new Win32Api.HookProc(MouseHookProc);
            IntPtr intptrModule = Win32Api.GetModuleHandle(Process.GetCurrentProcess().MainModule.ModuleName);
            // WH_MOUSE_LL with thread id 0 sees mouse input for the whole desktop, so clicks
            // outside this window still reach MouseHookProc.
            hHook = Win32Api.SetWindowsHookEx(Win32Api.WH_MOUSE_LL, MouseHookDelegate, intptrModule, 0);
        }
        private int MouseHookProc(int nCode, int wParam, IntPtr lParam)
        {
            // Only an nCode of 0 (HC_ACTION) carries a mouse message to act on.
            if (nCode == Win32Api.HC_ACTION)
            {
                if (wParam == Win32Api.WM_LBUTTONDOWN)
                {
                    // 鼠标左键单击
                    System.Windows.Point p = Mouse.GetPosition(this);
                    // GetPosition is relative to the window's top-left corner, so a point outside
                    // 0..ActualWidth or 0..ActualHeight means the click landed outside the window.
                    // Only those clicks close it.
                    if (p.X < 0 || p.Y < 0 || p.X > this.ActualWidth || p.Y > this.ActualHeight)
                    {
                        // 单击的坐标是窗体外坐标
                        Win32Api.UnhookWindowsHookEx(hHook);

                        this.Close();
                    }
                }
            }
            return Win32Api.CallNextHookEx(hHook, nCode, wParam, lParam);
        }

        /// <summary>  
        /// 初始化 根据具体情况设置  
        /// </summary>  
        public void Init()
        {
            m_iEffectH = 20;
            // Each school becomes a 30-pixel-high, auto-width grid holding a single label, which
            // the hover and click handlers reach as Children[0].
            foreach (RSShellData.SchoolInfo info in RSShellData.g_ListSchool)
            {
                Grid grid = new Grid();
                grid.Height = 30;
                grid.Width = Double.NaN;
                grid.Margin = new Thickness(10, 0, 10, 0);
                grid.MouseEnter += GridButton_DragEnter;
                grid.MouseLeave += GridButton_DragLeave;
                grid.MouseLeftButtonDown += GridButton_MouseLeftButtonDown;

                Label label = new Label();
                label.Content = info.m_strSchoolName;
                label.Foreground = new SolidColorBrush(
                    (Color)ColorConverter.ConvertFromString("#FF6A6A6F")
                    );
                label.FontFamily = new FontFamily("Microsoft YaHei");
                label.FontWeight = FontWeights.Regular;
                label.FontSize = 12;
                label.VerticalContentAlignment = VerticalAlignment.Center;
                label.HorizontalContentAlignment = HorizontalAlignment.Center;
                label.Padding = new Thickness(0);
                label.Margin = new Thickness(10, 0, 10, 0);
                grid.Children.Add(label);

                this.SPList.Children.Add(grid);

                double iLabel = RSShellFun.MeasureTextWidth(info.m_strSchoolName, 12, "Microsoft YaHei") + 40;
                // Keeps the maximum. m_iEffectW starts at 0, so names measuring 80 and 120 give
                // 120 + 40 = 160.
                m_iEffectW = m_iEffectW < iLabel ? iLabel : m_iEffectW;
                m_iEffectH += grid.Height;
            }

            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("m_iEffectW"));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("m_iEffectH"));
        }


        /// <summary>
        /// 点击时鼠标样式改变事件
        /// </summary>

        private void GridButton_DragEnter(object sender, MouseEventArgs e)
        {
            // 鼠标光标移上去的时候背景色
            (sender as Grid).Background = new SolidColorBrush(
                    (Color)ColorConverter.ConvertFromString("#0F6A6A6F")
                    );
            ((sender as Grid).Children[0] as Label).Foreground = new SolidColorBrush(
                    (Color)ColorConverter.ConvertFromString("#FF00C15D")
                    );
        }

        private void GridButton_DragLeave(object sender, MouseEventArgs e)
        {
            (sender as Grid).Background = new SolidColorBrush(
                    (Color)ColorConverter.ConvertFromString("#FFFFFFFF")
                    );
            ((sender as Grid).Children[0] as Label).Foreground = new SolidColorBrush(
                    (Color)ColorConverter.ConvertFromString("#FF6A6A6F")
                    );
        }

        private void GridButton_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The label's content is the school name, which is passed to OperateEvent as the event
            // data.
            Label LabelSchool = (Label)((sender as Grid).Children[0] as Label);
            (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.SwitchSchoolEvent, LabelSchool.Content);
            // The hook is removed before closing so its callback no longer runs for a window that
            // is gone.
            Win32Api.UnhookWindowsHookEx(hHook);
            this.Close();
        }

        private void ListView_Deactivated(object sender, EventArgs e)
        {
        }

    }
}
