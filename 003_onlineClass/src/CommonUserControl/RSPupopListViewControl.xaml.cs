/*
 * Builds a pick list at run time from a list of entries, sizes itself to fit them, and closes
 * either when a row is clicked or when a left click lands outside the window. Init adds one row
 * per entry and publishes the computed size through PropertyChanged. Window_Loaded then installs a
 * low-level mouse hook that sees clicks anywhere on the desktop. Each row's name carries its
 * index, which the hover and click handlers parse back to reach the matching entry in m_list. Both
 * closing paths remove the hook before closing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Diagnostics;
using System.ComponentModel;

//功能：做列表选择框页面层


namespace onlineClass.CommonUserControl
{
    /// <summary>
    /// RSPupopListViewControl.xaml 的交互逻辑
    /// </summary>
    public partial class RSPupopListViewControl : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Kept in a field so the delegate stays alive as long as the native hook may call it; a
        /// delegate held only by a local could be garbage-collected while the hook is still
        /// installed.
        /// </summary>
        private Win32Api.HookProc MouseHookDelegate;//钩子的处理函数
        /// <summary>
        /// Handle returned by SetWindowsHookEx; both closing paths pass it to UnhookWindowsHookEx.
        /// </summary>
        private int hHook;//钩子指针
        IntPtr m_hWnd;
        
        List<RSShellData.RSPupopViewResInfo> m_list;
        /// <summary>
        /// True when rows show an icon; icon rows then swap images on hover instead of changing
        /// their background.
        /// </summary>
        bool m_bIcon = false;
        public double m_iWidth { get; set; }
        public double m_iHeight { get; set; }

        /// <summary>
        /// Space the rows need: the widest label plus the icon allowance, and 20 plus 30 per row;
        /// the window size is this plus 20 each way.
        /// </summary>
        public double m_iEffectW { get; set; }
        public double m_iEffectH { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public RSPupopListViewControl()
        {
            InitializeComponent();
            // Before Init runs the effect size is still 0, so this starts the window at 20 by 20.
            m_iWidth = m_iEffectW + 20;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("m_iWidth"));

            m_iHeight = m_iEffectH + 20;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("m_iHeight"));
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.m_hWnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;
            //安装鼠标钩子。
            MouseHookDelegate = new Win32Api.HookProc(MouseHookProc);
            IntPtr hInstance = Win32Api.GetModuleHandle(Process.GetCurrentProcess().MainModule.ModuleName);//加载进程实例
            // WH_MOUSE_LL with thread id 0 watches mouse input for the whole desktop, not just
            // this window, so clicks elsewhere also reach MouseHookProc.
            hHook = Win32Api.SetWindowsHookEx(Win32Api.WH_MOUSE_LL, MouseHookDelegate, hInstance, 0);//建立鼠标钩子
           

        }

        //鼠标钩子消息过滤
        private int MouseHookProc(int nCode, int wParam, IntPtr lParam)
        {
            
            if (nCode == Win32Api.HC_ACTION)
            {
                switch (wParam)
                {
                    case Win32Api.WM_LBUTTONDOWN:
                        // Position is relative to this window's top-left corner, so a point outside
                        // 0..ActualWidth or 0..ActualHeight means the click landed outside it; for
                        // example a click 5 pixels left of the window gives X = -5 and closes the list.
                        Point current_pos = System.Windows.Input.Mouse.GetPosition(this);
                        if (current_pos.X < 0 || current_pos.Y < 0 || current_pos.X > this.ActualWidth || current_pos.Y > this.ActualHeight)
                        {
                            // Unhooked before Close so the hook stops calling into a closed
                            // window.
                            Win32Api.UnhookWindowsHookEx(hHook);
                            this.Close();
                        }
                        break;
                }
            }
            return Win32Api.CallNextHookEx(hHook, nCode, wParam, lParam);
            
        }


        public void Init( List<RSShellData.RSPupopViewResInfo> list, bool bIcon =false)
        {
            m_bIcon = bIcon;
            m_list = list;
            // Starts at 20 so the row heights add onto a fixed 20 of padding.
            m_iEffectH = 20;
            // Extra width beyond the measured label: 40 for text-only rows, 72 when a 16-pixel
            // icon and the wider right margin are added.
            int m_iIconWidth = 40;
            if(bIcon == true)
            {
                m_iIconWidth = 72;
            }
            for (int i = 0; i < list.Count(); i++)
            {
                //实例化一个grid进行装载，带背景色和文字
                StackPanel childStack = new StackPanel();
                childStack.Orientation = System.Windows.Controls.Orientation.Horizontal;
                childStack.Height = 30;
                childStack.Width = double.NaN;
                // The index is stored in the name; the handlers strip the three-letter "btn"
                // prefix to get it back, so "btn2" gives 2.
                childStack.Name = string.Format("btn{0}", i);

                if (bIcon == true )
                {
                    childStack.Margin = new Thickness(10, 0, 26, 0);
                    //是否有图标，有图标像素为16X16，图标背景为白色
                    Image imgIcon = new Image();
                    // strImgPath_N is the normal image; GridButton_DragEnter swaps in strImgPath
                    // while the mouse is over the row.
                    imgIcon.Source = new BitmapImage(new Uri(list[i].strImgPath_N));
                    imgIcon.Width = 16;
                    imgIcon.Height = 16;
                    imgIcon.VerticalAlignment = VerticalAlignment.Center;
                    imgIcon.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                    childStack.Children.Add(imgIcon);
                }
                else
                {
                    childStack.Margin = new Thickness(10, 0, 10, 0);
                }
                childStack.MouseEnter += GridButton_DragEnter;
                childStack.MouseLeave += GridButton_DragLeave;
                childStack.MouseLeftButtonDown += GridButton_MouseLeftButtonDown;

                Label lb = new Label();
                lb.Content = list[i].strShow;
                lb.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF6A6A6F"));
                lb.FontFamily = new System.Windows.Media.FontFamily("Microsoft YaHei");
                lb.FontWeight = FontWeights.Regular;
                lb.FontSize = 13;
                lb.VerticalContentAlignment = System.Windows.VerticalAlignment.Center;
                lb.HorizontalContentAlignment = System.Windows.HorizontalAlignment.Center;
                lb.Padding = new Thickness(0);
                lb.Margin = new Thickness(10, 0, 10, 0);
                childStack.Children.Add(lb);
                SPList.Children.Add(childStack);

                double width = RSShellFun.MeasureTextWidth(list[i].strShow, 13, "Microsoft YaHei") + m_iIconWidth;
                // Keeps the largest width seen; m_iEffectW is not reset here, so a larger width
                // from an earlier call also stays. Example: a label measuring 60 with icons gives
                // 132, and the window becomes 152 wide.
                m_iEffectW = m_iEffectW < width ? width : m_iEffectW;
                // Each row adds 30: three rows give 20 + 90 = 110, so the window becomes 130 high.
                m_iEffectH += childStack.Height;
            }
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("m_iEffectW"));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("m_iEffectH"));

            m_iWidth = m_iEffectW + 20;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("m_iWidth"));
            m_iHeight = m_iEffectH + 20;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("m_iHeight"));
        }

        private void GridButton_DragEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // Row index parsed from the name set in Init; it picks the entry in m_list whose hover
            // image is shown.
            int id = int.Parse(((StackPanel)sender).Name.Remove(0, 3));

            // Text-only rows mark hover with a grey background; icon rows keep theirs and swap to
            // the hover image below.
            if (m_bIcon == false)
            {
                (sender as StackPanel).Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFEEEEEE"));
            }

            foreach (var item in (sender as StackPanel).Children)
            {
                if(item.GetType() == typeof(Label))
                {
                    (item as Label).Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF00C15D"));
                }
                    
                if(m_bIcon == true)
                {
                    if(item.GetType() == typeof(Image))
                    {
                        (item as Image).Source = new BitmapImage(new Uri(m_list[id].strImgPath));
                    }
                }  
            }
        }

        /// <summary>
        /// Undoes GridButton_DragEnter: white background for text rows, grey text, and the normal
        /// image for icon rows.
        /// </summary>
        private void GridButton_DragLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            int id = int.Parse(((StackPanel)sender).Name.Remove(0, 3));

            if (m_bIcon == false)
            {
                (sender as StackPanel).Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFFFF"));
            }

            foreach (var item in (sender as StackPanel).Children)
            {
                if (item.GetType() == typeof(Label))
                {
                    (item as Label).Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF6A6A6F"));
                }
                    
                if (m_bIcon == true)
                {
                    if (item.GetType() == typeof(Image))
                    {
                        (item as Image).Source = new BitmapImage(new Uri(m_list[id].strImgPath_N));
                    }
                }
            }
        }

        private void GridButton_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            string idstr=((StackPanel)sender).Name.Remove(0, 3);
             int id = int.Parse(idstr);
            // Invoke runs the action synchronously on the UI thread, so the controller handles the
            // choice before the hook is removed and the window closes.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Entries marked NoneEvent close the list without dispatching anything; others
                // pass their event and row index to the app controller.
                if (m_list[id].Appevent != RSShellData.AppOperateEvent.NoneEvent)
                    ((App)App.Current).AppController.OperateEvent(m_list[id].Appevent, id);
            });

            Win32Api.UnhookWindowsHookEx(hHook);
            this.Close();
        }
    }
}
