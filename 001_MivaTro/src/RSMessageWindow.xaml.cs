using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MivaTro
{
    /// <summary>
    /// RSMessageWindow.xaml 的交互逻辑
    /// </summary>
    public partial class RSMessageWindow : Window
    {
        public RSMessageWindow()
        {
            InitializeComponent();
        }

        private void Label_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DialogResult = false;
        }

        private void Label_MouseLeftButtonDown_1(object sender, MouseButtonEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
