/*
 * Password entry control that stacks a masked PasswordBox (PwdBox) and a plain TextBox (PwdText)
 * and shows one at a time according to m_bShowPwd. PwdText also shows the watermark: when the
 * control loses focus with no password, the strWater text is written into PwdText in the watermark
 * brush. On focus, the real editor comes back. Both change handlers copy the typed value into
 * m_strPwd, so it holds the password whichever editor is visible. The eye image switches mode and
 * carries the value across, and callers read it through getPwd or listen to PwdTextChanged.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace onlineClass.CommonUserControl
{
    /// <summary>
    /// RSPasswordBoxControl.xaml 的交互逻辑
    /// </summary>
    public partial class RSPasswordBoxControl : UserControl
    {
        /// <summary>
        /// True while PwdText is the editor and the password is shown as plain text; false while
        /// PwdBox masks input, which is the starting mode.
        /// </summary>
        private bool m_bShowPwd = false;
        /// <summary>
        /// Cached password shared by the handlers below; it stays null until a change handler, a
        /// focus loss or an outside caller writes to it.
        /// </summary>
        public string m_strPwd { get; set; }

        public string getPwd()
        {
            // Focus moves to tbNull before the read. If that takes focus off the password grid,
            // Grid_password_LostFocus runs first and copies the visible editor's value into
            // m_strPwd.
            tbNull.Focus();
            return m_strPwd;
        }

        public static readonly DependencyProperty RSBorderThicknessProperty = DependencyProperty.Register(
            "RSBorderThickness", typeof(Thickness), typeof(RSPasswordBoxControl), new PropertyMetadata(new Thickness(1)));//边框大小

        /// <summary>
        /// Shared change callback for the properties registered with it: writes the incoming value
        /// back as the current value through SetCurrentValue.
        /// </summary>
        private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.SetCurrentValue(e.Property, e.NewValue);
        }

        /// <summary>
        /// 边框大小
        /// </summary>
        public Thickness RSBorderThickness
        {
            get { return (Thickness)GetValue(RSBorderThicknessProperty); }
            set { SetValue(RSBorderThicknessProperty, value); }
        }

        public static readonly DependencyProperty RSPaddingProperty = DependencyProperty.Register(
        "RSPadding", typeof(Thickness), typeof(RSPasswordBoxControl), new PropertyMetadata(new Thickness(0)));//Padding

        public Thickness RSPadding
        {
            get { return (Thickness)GetValue(RSPaddingProperty); }
            set { SetValue(RSPaddingProperty, value); }
        }

        //RSCornerRadius
        public static readonly DependencyProperty RSCornerRadiusProperty = DependencyProperty.Register(
        "RSCornerRadius", typeof(CornerRadius), typeof(RSPasswordBoxControl), new PropertyMetadata(new CornerRadius(0)));//CornerRadius

        public CornerRadius RSCornerRadius
        {
            get { return (CornerRadius)GetValue(RSCornerRadiusProperty); }
            set { SetValue(RSCornerRadiusProperty, value); }
        }

        public static readonly DependencyProperty RSBackgroundProperty = DependencyProperty.Register(
        "RSBackground", typeof(SolidColorBrush), typeof(RSPasswordBoxControl), new PropertyMetadata(null, OnPropertyChanged));//Background

        public SolidColorBrush RSBackground
        {
            get { return (SolidColorBrush)GetValue(RSBackgroundProperty); }
            set { SetValue(RSBackgroundProperty, value); }
        }

        public static readonly DependencyProperty strWaterProperty = DependencyProperty.Register(
          "strWater", typeof(string), typeof(RSPasswordBoxControl), new PropertyMetadata(null, OnPropertyChanged));//水印内容

        /// <summary>
        /// 水印内容
        /// </summary>
        public string strWater
        {
            get { return (string)GetValue(strWaterProperty); }
            set { SetValue(strWaterProperty, value); }
        }

        //水印颜色(平时输入)
        public static readonly DependencyProperty RSRSForegroundWaterProperty = DependencyProperty.Register(
          "RSForegroundWater", typeof(SolidColorBrush), typeof(RSPasswordBoxControl), new PropertyMetadata((SolidColorBrush)(new BrushConverter().ConvertFrom("#FF9899A1")), OnPropertyChanged));

        public SolidColorBrush RSForegroundWater
        {
            get { return (SolidColorBrush)GetValue(RSRSForegroundWaterProperty); }
            set { SetValue(RSRSForegroundWaterProperty, value); }
        }
        //输入密码颜色

        public static readonly DependencyProperty RSRSForegroundProperty = DependencyProperty.Register(
          "RSForeground", typeof(SolidColorBrush), typeof(RSPasswordBoxControl), new PropertyMetadata((SolidColorBrush)(new BrushConverter().ConvertFrom("#FF36363A")), OnPropertyChanged));

        public SolidColorBrush RSForeground
        {
            get { return (SolidColorBrush)GetValue(RSRSForegroundProperty); }
            set { SetValue(RSRSForegroundProperty, value); }
        }

        public static readonly DependencyProperty RSStyleProperty = DependencyProperty.Register(
          "RSStyle", typeof(Style), typeof(RSPasswordBoxControl), new PropertyMetadata(null, OnPropertyChanged));//Style

        public Style RSStyle
        {
            get { return (Style)GetValue(RSStyleProperty); }
            set { SetValue(RSStyleProperty, value); }
        }

        //image
        public static readonly DependencyProperty RSeyeVisibilityProperty = DependencyProperty.Register(
         "RSeyeVisibility", typeof(Visibility), typeof(RSPasswordBoxControl), new PropertyMetadata(Visibility.Collapsed));//显示密码图标可见性

        public Visibility RSeyeVisibility
        {
            get { return (Visibility)GetValue(RSeyeVisibilityProperty); }
            set { SetValue(RSeyeVisibilityProperty, value); }
        }

        //PwdTextChanged
        public event CtrlTextChanged PwdTextChanged;

        public RSPasswordBoxControl()
        {
            InitializeComponent();
        }

        // 内容编写
        private void Grid_password_GotFocus(object sender, RoutedEventArgs e)
        {
            // In revealed mode the TextBox takes focus with the caret at the end, and any
            // placeholder is cleared so typing starts empty. In masked mode the PasswordBox is
            // shown instead.
            if (m_bShowPwd)
            {
                PwdText.Visibility = Visibility.Visible;
                PwdBox.Visibility = Visibility.Hidden;
                PwdText.Focus();
                PwdText.SelectionStart = PwdText.Text.Length;

                string watertext = strWater;
                PwdText.Foreground = RSForeground;
                // strWater must be non-null here, since string.Contains throws on a null argument.
                // Any text that contains the watermark as a substring, not only an exact match,
                // counts as the placeholder and is cleared.
                if (PwdText.Text.Contains(watertext))
                {
                    PwdText.Text = "";
                }
            }
            else
            {
                PwdText.Visibility = Visibility.Hidden;
                PwdBox.Visibility = Visibility.Visible;
                // After focusing, the non-public PasswordBox method Select(start, length) is
                // invoked through reflection with (Password.Length, 0), which puts the caret after
                // the last character.
                PwdBox.Focus();

                // 以下为密码框光标位置设定
                PwdBox.GetType().GetMethod("Select", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(PwdBox, new object[] { PwdBox.Password.Length, 0 });
            }
        }

        // 内容失去焦点
        private void Grid_password_LostFocus(object sender, RoutedEventArgs e)
        {
            string watertext = strWater;
            // Revealed mode: placeholder or empty text restores the watermark and empties PwdBox.
            // Real text is copied into m_strPwd and PwdBox, so switching to masked mode later
            // shows the same value.
            if (m_bShowPwd)
            {
                if (PwdText.Text.Contains(watertext) || string.IsNullOrEmpty(PwdText.Text))
                {
                    PwdText.Text = watertext;
                    PwdBox.Password = "";
                    PwdText.Foreground = RSForegroundWater;
                }
                else
                {
                    m_strPwd = PwdText.Text;
                    PwdBox.Password = m_strPwd;
                    PwdText.Foreground = RSForeground;
                }
                PwdText.Visibility = Visibility.Visible;
                PwdBox.Visibility = Visibility.Hidden;
            }
            else
            {
                PwdText.Visibility = Visibility.Hidden;
                PwdBox.Visibility = Visibility.Visible;
                // Masked mode: the PasswordBox is the source of truth here, and its value is
                // cached before deciding what PwdText shows.
                m_strPwd = PwdBox.Password;

                // An empty password swaps PwdText in over the hidden PwdBox to display the
                // watermark. Otherwise PwdText stays hidden but is loaded with the password, ready
                // for a switch to revealed mode.
                if (string.IsNullOrEmpty(m_strPwd))
                {
                    PwdText.Visibility = Visibility.Visible;
                    PwdBox.Visibility = Visibility.Hidden;
                    PwdText.Text = watertext;
                    PwdText.Foreground = RSForegroundWater;
                }
                else
                {
                    PwdText.Text = m_strPwd;
                    PwdText.Foreground = RSForeground;
                }
            }
        }

        /// <summary>
        /// Eye image click: flips m_bShowPwd first, then moves the value from the editor being
        /// hidden to the one being shown, so no typed text is lost in either direction.
        /// </summary>
        private void PwdShow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            string watertext = strWater;
            if (m_bShowPwd)
            {
                //此时显示的是PwdText控件，隐藏掉，显示PwdBox
                m_bShowPwd = false;
                // Pack URIs load images from the application's resources; ImgSee_N marks masked
                // mode and ImgSee marks revealed mode.
                PwdShow.Source = new BitmapImage(new Uri("pack://application:,,,/Image/Login/ImgSee_N.png"));
                // Placeholder text must not travel into PwdBox, or the watermark would become the
                // password. In that case PwdBox is emptied instead.
                if (PwdText.Text.Contains(watertext))
                {
                    PwdText.Text = watertext;
                    PwdBox.Password = "";
                }
                else
                {
                    m_strPwd = PwdText.Text;
                    PwdBox.Password = m_strPwd;
                }
                PwdText.Visibility = Visibility.Hidden;
                PwdBox.Visibility = Visibility.Visible;
                PwdBox.Focus();
            }
            else
            {
                //此时显示的是PwdBox控件，隐藏PwdBox控件，显示PwdText
                m_bShowPwd = true;
                PwdShow.Source = new BitmapImage(new Uri("pack://application:,,,/Image/Login/ImgSee.png"));

                // With nothing typed, the revealed TextBox shows the watermark rather than an
                // empty box.
                if (PwdBox.Password.Length == 0)
                {
                    PwdText.Text = watertext;
                    PwdBox.Password = "";
                }
                else
                {
                    m_strPwd = PwdBox.Password;
                    PwdText.Text = m_strPwd;
                }

                PwdText.Visibility = Visibility.Visible;
                PwdBox.Visibility = Visibility.Hidden;
                PwdText.Focus();
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// The password is always cached. The event is forwarded only in masked mode, so a write
        /// into PwdBox from revealed-mode code, as in the focus-loss sync, raises no second
        /// notification.
        /// </summary>
        private void PwdBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            m_strPwd = PwdBox.Password;
            if (PwdTextChanged != null && !m_bShowPwd)
            {
                PwdTextChanged(this, e);
            }
        }

        private void PwdText_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only text exactly equal to strWater is skipped, so showing the placeholder never
            // overwrites the cached password. Example: with strWater "x", setting Text to "x"
            // leaves m_strPwd unchanged.
            if (PwdText.Text != strWater)
            {
                m_strPwd = PwdText.Text;
            }
            // Mirrors the PasswordBox handler: the event is forwarded only while PwdText is the
            // active editor.
            if (PwdTextChanged != null && m_bShowPwd)
            {
                PwdTextChanged(this, e);
            }
        }

        /// <summary>
        /// Signature used by PwdTextChanged; e is the routed args of whichever inner editor
        /// changed.
        /// </summary>
        public delegate void CtrlTextChanged(object sender, RoutedEventArgs e);
    }
}
