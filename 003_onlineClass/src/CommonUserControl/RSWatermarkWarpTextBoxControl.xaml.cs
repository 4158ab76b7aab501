/*
 * Watermark text box control with the same four dependency properties as
 * RSWatermarkTextBoxControl: watermark text, maximum length, border thickness and content. It has
 * no focus handlers of its own, so any visual behaviour comes from its XAML bindings to these
 * properties.
 */
using System.Windows;
using System.Windows.Controls;

namespace onlineClass.CommonUserControl
{
    /// <summary>
    /// RSWatermarkWarpTextBoxControl.xaml 的交互逻辑
    /// </summary>
    public partial class RSWatermarkWarpTextBoxControl : UserControl
    {
        public static readonly DependencyProperty strWaterProperty = DependencyProperty.Register(
         "strWater", typeof(string), typeof(RSWatermarkWarpTextBoxControl), new PropertyMetadata(null, OnPropertyChanged));//水印

        /// <summary>
        /// 水印
        /// </summary>
        public string strWater
        {
            get { return (string)GetValue(strWaterProperty); }
            set { SetValue(strWaterProperty, value); }
        }

        /// <summary>
        /// Registered under the name "TBMaxLen". Because the metadata takes only a change callback,
        /// the unset value is 0.
        /// </summary>
        public static readonly DependencyProperty strMaxLenProperty = DependencyProperty.Register(
        "TBMaxLen", typeof(int), typeof(RSWatermarkWarpTextBoxControl), new PropertyMetadata(OnPropertyChanged));//内容最大长度

        /// <summary>
        /// 内容最大长度
        /// </summary>
        public int TBMaxLen
        {
            get { return (int)GetValue(strMaxLenProperty); }
            set { SetValue(strMaxLenProperty, value); }
        }

        /// <summary>
        /// The default border is a uniform thickness of 1 on all four sides.
        /// </summary>
        public static readonly DependencyProperty RSBorderThicknessProperty = DependencyProperty.Register(
         "RSBorderThickness", typeof(Thickness), typeof(RSWatermarkWarpTextBoxControl), new PropertyMetadata(new Thickness(1), OnPropertyChanged));//边框大小

        /// <summary>
        /// 边框大小
        /// </summary>
        public Thickness RSBorderThickness
        {
            get { return (Thickness)GetValue(RSBorderThicknessProperty); }
            set { SetValue(RSBorderThicknessProperty, value); }
        }

        /// <summary>
        /// Content text, null until set. The shared callback below is attached to it like the
        /// others.
        /// </summary>
        public static readonly DependencyProperty RSTextProperty = DependencyProperty.Register(
         "RSText", typeof(string), typeof(RSWatermarkWarpTextBoxControl), new PropertyMetadata(null, OnPropertyChanged));//内容

        /// <summary>
        /// 内容
        /// </summary>
        public string RSText
        {
            get { return (string)GetValue(RSTextProperty); }
            set { SetValue(RSTextProperty, value); }
        }

        public RSWatermarkWarpTextBoxControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shared change callback: re-applies each new value to the property it came from through
        /// SetCurrentValue, which sets the effective value without clearing a binding.
        /// </summary>
        private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.SetCurrentValue(e.Property, e.NewValue);
        }
    }
}
