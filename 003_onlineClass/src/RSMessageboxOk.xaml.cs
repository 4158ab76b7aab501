/*
 * A modal single-button message dialog: the caller constructs it, fills the title and message
 * through Init, then opens it with ShowDialog. The hover handlers only restyle the OK border and
 * the close icon. Clicking OK returns true and clicking the close icon returns false, because
 * assigning DialogResult closes a window opened with ShowDialog and becomes that call's result.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace onlineClass
{
    /// <summary>
    /// RSMessageboxOk.xaml 的交互逻辑
    /// </summary>
    public partial class RSMessageboxOk : Window
    {
        public RSMessageboxOk()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Init only sets label content, so it has to run after the constructor's
        /// InitializeComponent has created the labels. Calling it before ShowDialog means the text
        /// is in place when the dialog opens.
        /// </summary>
        public void Init(string title, string message)
        {
            this.LabTitle.Content = title;
            this.labShow.Content = message;
        }

        private void BtnOk_MouseEnter(object sender, MouseEventArgs e)
        {
            this.BtnOk.BorderBrush = (System.Windows.Media.Brush)new System.Windows.Media.BrushConverter().ConvertFrom("#FF6A6A6A");
        }

        private void BtnOk_MouseLeave(object sender, MouseEventArgs e)
        {
            this.BtnOk.BorderBrush = (System.Windows.Media.Brush)new System.Windows.Media.BrushConverter().ConvertFrom("#FFBBBBBB");
        }

        private void BtnOk_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Setting DialogResult throws InvalidOperationException unless the window was opened
            // with ShowDialog, so this dialog must be shown modally.
            this.DialogResult = true;
        }

        private void ImgClose_MouseEnter(object sender, MouseEventArgs e)
        {
            Uri uriSource2 = new Uri("pack://application:,,,/Image/Res/ImgClose.png");
            ImgClose.Source = new BitmapImage(uriSource2);
        }

        private void ImgClose_MouseLeave(object sender, MouseEventArgs e)
        {
            Uri uriSource2 = new Uri("pack://application:,,,/Image/Res/ImgClose_N.png");
            ImgClose.Source = new BitmapImage(uriSource2);
        }

        private void ImgClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
