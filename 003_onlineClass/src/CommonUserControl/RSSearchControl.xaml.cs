/*
 * Search box control: key-ups in txtWatermark and clicks on the delete image are both reported
 * through SearchControlInput, so one subscriber handles both typing and clearing. strWater is a
 * dependency property holding the watermark text.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace onlineClass.CommonUserControl
{
    /// <summary>
    /// RSSearchControl.xaml 的交互逻辑
    /// </summary>
    public partial class RSSearchControl : UserControl
    {
        public delegate void SearchControlKeyDown(object sender, KeyEventArgs e);
        /// <summary>
        /// Subscribers must accept a null KeyEventArgs, because _imgDel_MouseLeftButtonDown raises
        /// this event without one.
        /// </summary>
        public event SearchControlKeyDown SearchControlInput;

        #region "自定义属性"
            
        public static readonly DependencyProperty strWaterProperty = DependencyProperty.Register("strWater", typeof(string), typeof(RSSearchControl),
            new PropertyMetadata(null, OnPropertyChanged));

        private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            d.SetValue(e.Property, e.NewValue);
        }

        public string strWater
        {
            get { return (string)GetValue(strWaterProperty); }
            set { SetValue(strWaterProperty, value); }
        }

        #endregion

        public RSSearchControl()
        {
            InitializeComponent();
        }

        private void txtWatermark_PreviewKeyDown(object sender, KeyEventArgs e)
        {
        }

        private void txtWatermark_KeyUp(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Clears the text before notifying, so the subscriber reads an empty txtWatermark as its
        /// sender.
        /// </summary>
        private void _imgDel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            txtWatermark.Text = "";
            if (SearchControlInput != null)            
                SearchControlInput.Invoke(txtWatermark,null);
        }

        private void txtWatermark_TextInput(object sender, TextCompositionEventArgs e)
        {
        }

        private void txtWatermark_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            
        }

        /// <summary>
        /// Every key-up is forwarded first and then marked handled, which stops the bubbling KeyUp
        /// from reaching txtWatermark_KeyUp or any other handler not registered for handled events.
        /// </summary>
        private void txtWatermark_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (SearchControlInput != null)            
                SearchControlInput.Invoke(sender, e);
            e.Handled = true;
        }
    }
}
