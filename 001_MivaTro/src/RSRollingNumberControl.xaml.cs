/*
 * Shows a string as a right-aligned row of RSRollingNumberItemControl cells held in stackPanel,
 * one cell per character. NumStr can be set by binding and is passed on to Text. The Text setter
 * maps each character to a cell code and shows or hides cells. Nothing reaches the cells until
 * UserControl_Loaded has sized them from ItemHeight, and then it reapplies NumStr so that a value
 * set earlier still appears.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows;

namespace MivaTro
{
    /// <summary>
    /// RSRollingNumberControl.xaml 的交互逻辑
    /// </summary>
    public partial class RSRollingNumberControl : UserControl,INotifyPropertyChanged
    {
        private static DependencyProperty ItemHeightProperty = DependencyProperty.Register("ItemHeight", typeof(double), typeof(RSRollingNumberControl));
        public double ItemHeight { get { return (double)GetValue(ItemHeightProperty); } set { SetValue(ItemHeightProperty, value); } }


        /// <summary>
        /// Changes to NumStr are routed through NumStrChanged into Text, so setting either property
        /// ends in the same cell update.
        /// </summary>
        private static DependencyProperty NumStrProperty = DependencyProperty.Register("NumStr", typeof(string), typeof(RSRollingNumberControl), new PropertyMetadata(null, new PropertyChangedCallback(NumStrChanged)));
        public string NumStr { get { return (string)GetValue(NumStrProperty); } set { SetValue(NumStrProperty, value); } }
        private static void NumStrChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as RSRollingNumberControl).UpdateNumStr((sender as RSRollingNumberControl).NumStr);
        }

        void UpdateNumStr(string numStr)
        {
            Text = numStr;
        }

        bool _firstLoaded = true;
        public RSRollingNumberControl()
        {
            InitializeComponent();
        }
        string _Text;
        public string Text { get { return _Text; } set {
                _Text = value;
                OnPropertyChanged("Text");
                // Before the first Loaded the cells have no Height yet, so only the string is
                // stored here, and UserControl_Loaded applies it later.
                if (!_firstLoaded)
                {
                    // Cells are copied in reverse so that arr[0] is the rightmost; cells A, B, C,
                    // D give arr = D, C, B, A. Every child must be an RSRollingNumberItemControl,
                    // or the cast in the foreach throws.
                    RSRollingNumberItemControl[] arr = new RSRollingNumberItemControl[stackPanel.Children.Count];
                    var i = 1;
                    foreach (RSRollingNumberItemControl child in stackPanel.Children)
                        arr[arr.Length - i++] = child;
                    if (_Text != null)
                    {
                        int j = 0;
                        // Walking the string from its last character fills cells from the right,
                        // so "1.5" sets D=5, C=10 and B=1, and leaves A unused.
                        foreach (char c in _Text.Reverse())
                        {
                            // Codes 10 to 15 select the decimal point and the symbol rows; any
                            // other character is taken as a digit by subtracting '0'.
                            if (c == '.')
                                arr[j++].Num = 10;
                            else if (c == 'w' || c == 'W')
                                arr[j++].Num = 11;
                            else if (c == 'k' || c == 'K')
                                arr[j++].Num = 12;
                            else if (c == '%')
                                arr[j++].Num = 13;
                            else if (c == '份')
                                arr[j++].Num = 14;
                            else if (c == '名')
                                arr[j++].Num = 15;
                            else
                            {
                                double num = Convert.ToInt32(c - '0');
                                arr[j++].Num = num;
                            }
                        }
                        // With j = 3 in the example, D, C and B are shown and A is collapsed; a
                        // null Text leaves visibility as it was.
                        for (int m = 0; m < j; m++)
                            arr[m].Visibility = Visibility.Visible;
                        for (int m = j; m < arr.Length; m++)
                            arr[m].Visibility = Visibility.Collapsed;
                    }
                }
            } }
          
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if(_firstLoaded)
            {
                _firstLoaded = false;
            }
            // Width is 0.6 of the height, which suits digits; each item widens its own symbol
            // cells.
            foreach (RSRollingNumberItemControl item in stackPanel.Children)
            {
                item.Height = ItemHeight;
                item.Width = ItemHeight * 0.6;
                item.FontWeight = this.FontWeight;
            }
            Text = NumStr;
        }
    }
}
