/*
 * Lets the user pick a picture from disk, shows it as a preview with a delete button, and reports
 * adding or deleting it to the owner through BtnAddClick and BtnDelClick. m_CustomImage holds the
 * chosen picture's full path.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace onlineClass.CommonUserControl
{
    /// <summary>
    /// SelectUploadImageControl.xaml 的交互逻辑
    /// </summary>
    public partial class SelectUploadImageControl : UserControl
    {
        public delegate void BtnClickHandle(object sender, MouseButtonEventArgs e);

        /// <summary>
        /// 图片路径(包括文件名)
        /// </summary>
        public string m_CustomImage { get; set; }

        public event BtnClickHandle BtnDelClick;
        public event BtnClickHandle BtnAddClick;
        public SelectUploadImageControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Cancelling the dialog changes nothing and raises no event. On OK the path, preview and
        /// delete button are all set before BtnAddClick fires, so handlers can already read
        /// m_CustomImage.
        /// </summary>
        private void BtnImg0_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog ofd = new Microsoft.Win32.OpenFileDialog();
            ofd.Filter = "Image files (*.jpg;*.bmp;*.jepg;*.png)|*.jpg;*.jpeg;*.png;*.bmp|AllFiles (*.*)|*.*";
            if (ofd.ShowDialog() == true)
            {
                m_CustomImage = ofd.FileName;
                // FileName is a full path, so the URI is built as absolute.
                Img.Source = new BitmapImage(new Uri(ofd.FileName, UriKind.Absolute));
                ImgDel.Visibility = Visibility.Visible;

                if (BtnAddClick != null)
                {
                    BtnAddClick(this,e);
                }
            }
        }

        /// <summary>
        /// Only raises BtnDelClick; the preview, path and delete button stay as they are, so
        /// clearing them is left to the handler.
        /// </summary>
        private void ImgDel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (BtnDelClick != null)
            {
                BtnDelClick(this, e);
            }
        }
    }
}
