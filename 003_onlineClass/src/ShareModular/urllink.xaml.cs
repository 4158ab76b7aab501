/*
 * Shows a share link with its speaker and content in a small window. Init puts the three strings
 * into the text blocks, sizes the window from the comment panel's height and copies all three to
 * the clipboard. The close image swaps between two pictures on hover and closes the window on
 * click.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace onlineClass.ShareModular
{
    /// <summary>
    /// RSUrlLinkView.xaml 的交互逻辑
    /// </summary>
    public partial class RSUrlLinkView : System.Windows.Window
    {
        public RSUrlLinkView()
        {
            InitializeComponent();
        }

        private void ImgClose_MouseEnter(object sender, MouseEventArgs e)
        {
            ImgClose.Source = new BitmapImage(new Uri("pack://application:,,,/Image/Res/ImgClose.png"));
        }

        private void ImgClose_MouseLeave(object sender, MouseEventArgs e)
        {
            ImgClose.Source = new BitmapImage(new Uri("pack://application:,,,/Image/Res/ImgClose_N.png"));
        }

        private void ImgClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Close raises Closed, so Window_Closed also calls GC.Collect before this line's own
            // call runs.
            this.Close();
            GC.Collect();
        }

        public void Init(string url, string speaker, string content)
        {
            tbUrl.Text = url;
            tbspeaker.Text = speaker;
            tbconent.Text = content;
            // Heights derive from SPComment.Height; e.g. 100 gives a body of 185 and a window of
            // 205.
            this.borBody.Height = this.SPComment.Height + 85;
            this.Height = this.borBody.Height + 20;
            // Clipboard text is url, speaker and content, one per line, separated by CRLF.
            Clipboard.SetText(string.Format("{0}\r\n{1}\r\n{2}", url, speaker, content));
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            GC.Collect();
        }
    }
}
