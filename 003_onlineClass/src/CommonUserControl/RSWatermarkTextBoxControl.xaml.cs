/*
 * Single-line text box control with a watermark. It exposes watermark text, maximum length, border
 * thickness and content as dependency properties for its XAML to bind, and it recolours the border
 * _bor when the inner box gains or loses focus.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace onlineClass.CommonUserControl
{
    /// <summary>
    /// RSWatermarkTextBoxControl.xaml 的交互逻辑
    /// </summary>
    public partial class RSWatermarkTextBoxControl : UserControl
    {
        public static readonly DependencyProperty strWaterProperty = DependencyProperty.Register(
         "strWater", typeof(string), typeof(RSWatermarkTextBoxControl), new PropertyMetadata(null, OnPropertyChanged));//水印

        /// <summary>
        /// 水印
        /// </summary>
        public string strWater
        {
            get { return (string)GetValue(strWaterProperty); }
            set { SetValue(strWaterProperty, value); }
        }

        /// <summary>
        /// Registered under the name "TBMaxLen". The metadata passes only a callback, so the
        /// default value is the int default of 0.
        /// </summary>
        public static readonly DependencyProperty strMaxLenProperty = DependencyProperty.Register(
        "TBMaxLen", typeof(int), typeof(RSWatermarkTextBoxControl), new PropertyMetadata(OnPropertyChanged));//内容最大长度

        /// <summary>
        /// 内容最大长度
        /// </summary>
        public int TBMaxLen
        {
            get { return (int)GetValue(strMaxLenProperty); }
            set { SetValue(strMaxLenProperty, value); }
        }

        /// <summary>
        /// Defaults to a uniform 1-unit border, which the focus handlers recolour but do not
        /// resize.
        /// </summary>
        public static readonly DependencyProperty RSBorderThicknessProperty = DependencyProperty.Register(
         "RSBorderThickness", typeof(Thickness), typeof(RSWatermarkTextBoxControl), new PropertyMetadata(new Thickness(1), OnPropertyChanged));//边框大小

        /// <summary>
        /// 边框大小
        /// </summary>
        public Thickness RSBorderThickness
        {
            get { return (Thickness)GetValue(RSBorderThicknessProperty); }
            set { SetValue(RSBorderThicknessProperty, value); }
        }

        public static readonly DependencyProperty RSTextProperty = DependencyProperty.Register(
         "RSText", typeof(string), typeof(RSWatermarkTextBoxControl), new PropertyMetadata(null, OnPropertyChanged));//内容

        /// <summary>
        /// 内容
        /// </summary>
        public string RSText
        {
            get { return (string)GetValue(RSTextProperty); }
            set { SetValue(RSTextProperty, value); }
        }

        public RSWatermarkTextBoxControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shared callback for every property here: writes the incoming value back onto the same
        /// property with SetCurrentValue.
        /// </summary>
        private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.SetCurrentValue(e.Property, e.NewValue);
        }

        private void txtWatermark_LostFocus(object sender, RoutedEventArgs e)
        {
            // Losing focus restores the unfocused border colour, parsed from a hex ARGB string
            // into a new brush on each call.
            _bor.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFCCCCCC"));
        }

        private void txtWatermark_GotFocus(object sender, RoutedEventArgs e)
        {
            // Gaining focus sets the highlight border colour. Together with the handler above, the
            // border always reflects the current focus state.
            _bor.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF4BCDCF"));
        }
    }
}
