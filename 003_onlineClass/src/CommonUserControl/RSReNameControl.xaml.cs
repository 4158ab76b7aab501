/*
 * Code-behind for a rename input. It exposes watermark, maximum length, current name, font size
 * and foreground as dependency properties for its markup to bind. It selects all text when the
 * text box gains focus, and raises UseReNameBtnEvent when focus leaves the control so a subscriber
 * learns that editing has ended.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace onlineClass.CommonUserControl
{
    /// <summary>
    /// RSReNameControl.xaml 的交互逻辑
    /// </summary>
    public partial class RSReNameControl : UserControl
    {
        public delegate void ReNameBtnEvent(object sender, RoutedEventArgs e);
        /// <summary>
        /// Raised from UserControl_LostFocus with the original sender and args; it stays null until
        /// something subscribes.
        /// </summary>
        public event ReNameBtnEvent UseReNameBtnEvent = null;

        public RSReNameControl()
        {
            InitializeComponent();
        }

        #region 自定义属性
        public static readonly DependencyProperty RSStrWaterProperty = DependencyProperty.Register("RSStrWater", typeof(string), typeof(RSReNameControl),
            new PropertyMetadata(null, OnPropertyChanged));

        public string RSStrWater
        {
            get { return (string)GetValue(RSStrWaterProperty); }
            set { SetValue(RSStrWaterProperty, value); }
        }

        /// <summary>
        /// Defaults to 0.
        /// </summary>
        public static readonly DependencyProperty RSMaxLengthProperty = DependencyProperty.Register("RSMaxLength", typeof(int), typeof(RSReNameControl), 
            new PropertyMetadata(0, OnPropertyChanged));

        public int RSMaxLength
        {
            get { return (int)GetValue(RSMaxLengthProperty); }
            set { SetValue(RSMaxLengthProperty, value); }
        }

        public static readonly DependencyProperty RSNameNowProperty = DependencyProperty.Register("RSNameNow", typeof(string), typeof(RSReNameControl),
            new PropertyMetadata(null, OnPropertyChanged));

        public string RSNameNow
        {
            get { return (string)GetValue(RSNameNowProperty); }
            set { SetValue(RSNameNowProperty, value); }
        }

        // Using a DependencyProperty as the backing store for RSFontSize.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty RSFontSizeProperty = DependencyProperty.Register("RSShowFontSize", typeof(int), typeof(RSReNameControl), 
            new PropertyMetadata(13, OnPropertyChanged));

        /// <summary>
        /// The backing dependency property is registered under the name RSShowFontSize, matching
        /// this wrapper, with a default of 13.
        /// </summary>
        public int RSShowFontSize
        {
            get { return (int)GetValue(RSFontSizeProperty); }
            set { SetValue(RSFontSizeProperty, value); }
        }

        /// <summary>
        /// The default brush is parsed once from an ARGB hex string by BrushConverter and is shared
        /// as the default value by every instance.
        /// </summary>
        public static readonly DependencyProperty RSShowForegroundProperty = DependencyProperty.Register("RSShowForeground", typeof(Brush), typeof(RSReNameControl), 
            new PropertyMetadata((SolidColorBrush)(new BrushConverter().ConvertFrom("#FF9899A1")), OnPropertyChanged));

        public Brush RSShowForeground
        {
            get { return (Brush)GetValue(RSShowForegroundProperty); }
            set { SetValue(RSShowForegroundProperty, value); }
        }

        /// <summary>
        /// Shared change callback for all five properties; it writes the new value back onto the
        /// same property of the changed object.
        /// </summary>
        public static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.SetValue(e.Property, e.NewValue);
        }

        #endregion

        /// <summary>
        /// Focus and SelectAll are queued with BeginInvoke so they run after the current focus and
        /// mouse handling finishes, letting the whole text stay selected when the box is clicked.
        /// </summary>
        private void txtContent_GotFocus(object sender, RoutedEventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                (sender as TextBox).Focus();
                System.Windows.Input.Keyboard.Focus(sender as TextBox);
                (sender as TextBox).SelectAll();
            }));
        }

        /// <summary>
        /// Forwards the lost-focus event unchanged; with no subscriber nothing happens.
        /// </summary>
        private void UserControl_LostFocus(object sender, RoutedEventArgs e)
        {
            if (UseReNameBtnEvent != null)
                UseReNameBtnEvent(sender, e);
        }
    }
}
