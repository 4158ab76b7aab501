/*
 * Shows a modal confirm or cancel prompt. The caller puts the message text into labShow and then
 * calls ShowDialog. The confirm border sets DialogResult to true, while the cancel border and the
 * close image set it to false. Assigning DialogResult closes a window shown with ShowDialog and
 * hands that value back to the caller. The hover handlers only swap border colours and close
 * images.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace onlineClass.DownloadView
{
    /// <summary>
    /// RSDownloadMessagebox.xaml 的交互逻辑
    /// </summary>
    public partial class RSDownloadMessagebox : Window
    {
        public RSDownloadMessagebox()
        {
            InitializeComponent();
        }

        private void BtnDownload_MouseEnter(object sender, MouseEventArgs e)
        {
            BtnDownload.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF6A6A6A"));
        }

        private void BtnDownload_MouseLeave(object sender, MouseEventArgs e)
        {
            BtnDownload.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFBBBBBB"));
        }

        /// <summary>
        /// Assigning DialogResult closes the dialog. It throws if the window was not opened with
        /// ShowDialog.
        /// </summary>
        private void BtnDownload_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            this.DialogResult = true;
        }

        private void BtnCancel_MouseEnter(object sender, MouseEventArgs e)
        {
            BtnCancel.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF6A6A6A"));        
        }

        private void BtnCancel_MouseLeave(object sender, MouseEventArgs e)
        {
            BtnCancel.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFBBBBBB")); 
        }

        private void BtnCancel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            // The cancel border returns false, so the caller skips its action.
            this.DialogResult = false;
        }

        private void ImgClose_MouseEnter(object sender, MouseEventArgs e)
        {
            ImgClose.Source = new BitmapImage(new Uri(@"pack://application:,,,/Image/DownloadView/ImgBtnClose.png", UriKind.RelativeOrAbsolute));
        }

        private void ImgClose_MouseLeave(object sender, MouseEventArgs e)
        {
            ImgClose.Source = new BitmapImage(new Uri(@"pack://application:,,,/Image/DownloadView/ImgBtnClose_N.png", UriKind.RelativeOrAbsolute));
        }

        /// <summary>
        /// Closing through the image counts as cancel, so the caller gets false rather than null.
        /// </summary>
        private void ImgClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
