/*
 * Shows a draggable share card and saves it as a PNG image. Init fills the avatar, user name,
 * course type, cover, course name and text, and a QR image built from urlQR, and it keeps the
 * default file name. Call Init before saving, or the card is empty and the dialog offers no name.
 * Clicking OK asks for a .png path, renders GridBill at its current laid-out size and writes that
 * bitmap to the file. Cancel closes the window, and Window_Closed then requests a full garbage
 * collection.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace onlineClass.ShareModular
{
    /// <summary>
    /// RSShareBillView.xaml 的交互逻辑
    /// </summary>
    public partial class RSShareBillView : System.Windows.Window
    {
        /// <summary>
        /// File name prefilled in the save dialog; it stays null unless Init is given saveName.
        /// </summary>
        private string m_saveDefaultName = null;

        public RSShareBillView()
        {
            InitializeComponent();
        }

        public void Init(string urlHead, string username, string coursetype, string urlcover, string coursename, string coursecontent, string urlQR, string saveName=null)
        {
            //头象
            ImgHead.Source = RSShellFun.GetOnlineImg(urlHead);
            labName.Content = username;
            labShare.Content = coursetype;
            ImgCorver.Source = RSShellFun.GetOnlineImg(urlcover);
            //课程信息
            tbCourseName.Text = coursename;
            tbCourseConent.Text = coursecontent;
            //二维码
            ImgQR.Source = RSShellFun.CreateQRCode(urlQR, 120, 120);
            m_saveDefaultName = saveName;
        }

        private void BtnOk_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void BtnOk_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        private void BtnOk_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            saveFileDialog.Filter = "Image Files (*.png)|*.png";
            saveFileDialog.FileName = m_saveDefaultName;
            if (saveFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Pixel size is ActualWidth and ActualHeight cut to whole numbers, so the grid
                // must already be laid out; e.g. 360.6 by 640.2 gives a 360 by 640 image, one
                // pixel per unit at 96 dpi.
                var rtb = new RenderTargetBitmap((int)GridBill.ActualWidth, (int)GridBill.ActualHeight, 96d, 96d, PixelFormats.Default);
                rtb.Render(GridBill);

                var crop = new PngBitmapEncoder();    // 当前文件支持 .png 类型的文件
                crop.Frames.Add(BitmapFrame.Create(rtb));
                // FileMode.Create replaces any existing file of that name, and the using block
                // closes the stream once the encoder has written it.
                using (var fs = System.IO.File.Open(saveFileDialog.FileName, FileMode.Create))
                {
                    crop.Save(fs);
                }
            }
        }

        private void BtnCancel_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void BtnCancel_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        private void BtnCancel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove only works while the left button is held, hence the check.
            if (e.LeftButton == MouseButtonState.Pressed) 
                  this.DragMove(); 
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            GC.Collect();
        }
    }
}
