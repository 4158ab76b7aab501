/*
 * Multiline watermark text box control exposing watermark text, maximum length and border
 * thickness as dependency properties for its markup to use; all three share one change callback,
 * and the control has no other behavior.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace onlineClass.CommonUserControl
{
    /// <summary>
    /// RSWatermarkMultilineTextBoxControl.xaml 的交互逻辑
    /// </summary>
    public partial class RSWatermarkMultilineTextBoxControl : UserControl
    {
        #region "自定义属性"

        public static readonly DependencyProperty strWaterProperty = DependencyProperty.Register("strWater", typeof(string), typeof(RSWatermarkMultilineTextBoxControl),
            new PropertyMetadata(null, OnPropertyChanged));

        /// <summary>
        /// Writes the new value back onto the same property of the changed object.
        /// </summary>
        private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.SetValue(e.Property, e.NewValue);
        }

        public string strWater
        {
            get { return (string)GetValue(strWaterProperty); }
            set { SetValue(strWaterProperty, value); }
        }

        /// <summary>
        /// Registered as TBMaxLen with no default value, so WPF supplies int's default of 0; the
        /// getter converts the stored value with Convert.ToInt32.
        /// </summary>
        public static readonly DependencyProperty strMaxLenProperty = DependencyProperty.Register("TBMaxLen", typeof(int), typeof(RSWatermarkMultilineTextBoxControl),
            new PropertyMetadata(OnPropertyChanged));

        public int TBMaxLen
        {
            get { return Convert.ToInt32(GetValue(strMaxLenProperty)); }
            set { SetValue(strMaxLenProperty, value); }
        }

        /// <summary>
        /// Defaults to a uniform thickness of 1 on every side.
        /// </summary>
        public static readonly DependencyProperty RSBorderThicknessProperty = DependencyProperty.Register("RSBorderThickness", typeof(Thickness), typeof(RSWatermarkMultilineTextBoxControl),
            new PropertyMetadata(new Thickness(1), OnPropertyChanged));

        public Thickness RSBorderThickness
        {
            get { return (Thickness)GetValue(RSBorderThicknessProperty); }
            set { SetValue(RSBorderThicknessProperty, value); }
        }       

        #endregion

        public RSWatermarkMultilineTextBoxControl()
        {
            InitializeComponent();
        }       
    }
}
