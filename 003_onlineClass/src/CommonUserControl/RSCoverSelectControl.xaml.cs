/*
 * Shows up to six preset cover thumbnails and a large preview, and records the chosen cover in
 * m_CustomCover as the string RSShellFun.ImgToBase64String returns. At construction, images found
 * in a fixed resource folder under the user's roaming application data fill the thumbnails and the
 * preview. Clicking a thumbnail, or picking a file through the open-file dialog, updates three
 * things together: the thumbnail borders, the preview image and m_CustomCover. Each preset cover
 * uses three files: coverN_x1.png for the thumbnail, coverN_x2.png for the preview and plain
 * coverN.png for the stored string.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace onlineClass.CommonUserControl
{
    /// <summary>
    /// RSCoverSelectControl.xaml 的交互逻辑
    /// </summary>
    public partial class RSCoverSelectControl : UserControl
    {
        /// <summary>
        /// Public and starts as String.Empty. It stays empty until a thumbnail is clicked or a file
        /// is chosen, even when the preview already shows cover1_x2.png from startup.
        /// </summary>
        public string m_CustomCover = String.Empty;
        /// <summary>
        /// Ends with a backslash, so file names are appended to it directly, e.g. path +
        /// "cover3_x2.png".
        /// </summary>
        private string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\elmerio\\Res\\";
        public RSCoverSelectControl()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because the named ImgCover elements exist only
            // after the XAML has loaded.
            InitPublishInfo();
        }

        /// <summary>
        /// Does nothing if the folder is missing. Inside it, each image is assigned only when its
        /// own file exists, so any missing file leaves that element with whatever the XAML gave it.
        /// </summary>
        private void InitPublishInfo()
        {
            if(System.IO.Directory.Exists(path))
            {
                if (System.IO.File.Exists(path + "cover1_x1.png"))
                    this.ImgCover1.ImageSource = new BitmapImage(new Uri(path + "cover1_x1.png", UriKind.Absolute));
                if(System.IO.File.Exists(path + "cover2_x1.png"))
                    this.ImgCover2.ImageSource = new BitmapImage(new Uri(path + "cover2_x1.png", UriKind.Absolute));
                if (System.IO.File.Exists(path + "cover3_x1.png"))
                    this.ImgCover3.ImageSource = new BitmapImage(new Uri(path + "cover3_x1.png", UriKind.Absolute));
                if (System.IO.File.Exists(path + "cover4_x1.png"))
                    this.ImgCover4.ImageSource = new BitmapImage(new Uri(path + "cover4_x1.png", UriKind.Absolute));
                if (System.IO.File.Exists(path + "cover5_x1.png"))
                    this.ImgCover5.ImageSource = new BitmapImage(new Uri(path + "cover5_x1.png", UriKind.Absolute));
                if (System.IO.File.Exists(path + "cover6_x1.png"))
                    this.ImgCover6.ImageSource = new BitmapImage(new Uri(path + "cover6_x1.png", UriKind.Absolute));
                if (System.IO.File.Exists(path + "cover1_x2.png"))
                    this.ImgCover.Source = new BitmapImage(new Uri(path + "cover1_x2.png", UriKind.Absolute));
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void BtnUser_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void BtnUser_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// Lets the user pick any image as the cover. If the dialog is cancelled, ShowDialog
        /// returns false or null and nothing changes.
        /// </summary>
        private void BtnUser_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog ofd = new Microsoft.Win32.OpenFileDialog();
            // Two filter entries: image extensions first, then all files.
            ofd.Filter = "Image files (*.jpg;*.bmp;*.jpeg;*.png)|*.jpg;*.jpeg;*.png;*.bmp|AllFiles (*.*)|*.*";
            if (ofd.ShowDialog() == true)
            {
                // Clears all six thumbnail borders so that no preset still looks selected once a
                // custom file is in use.
                this.BtnImg1.BorderThickness = new Thickness(0);
                this.BtnImg2.BorderThickness = new Thickness(0);
                this.BtnImg3.BorderThickness = new Thickness(0);
                this.BtnImg4.BorderThickness = new Thickness(0);
                this.BtnImg5.BorderThickness = new Thickness(0);
                this.BtnImg6.BorderThickness = new Thickness(0);
                // The stored string comes from the chosen file, and the preview loads that same
                // file straight from its absolute path.
                m_CustomCover = RSShellFun.ImgToBase64String(ofd.FileName);
                this.ImgCover.Source = new BitmapImage(new Uri(ofd.FileName, UriKind.Absolute));
            }
        }
        /// <summary>
        /// The six BtnImg handlers share one pattern. The clicked thumbnail gets a 2-wide border
        /// and the other five get 0. The preview switches to that cover's _x2 image, and
        /// m_CustomCover is set from the plain coverN.png. For example, clicking BtnImg3 shows
        /// cover3_x2.png and stores the string for cover3.png.
        /// </summary>
        private void BtnImg1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.BtnImg1.BorderThickness = new Thickness(2);
            this.BtnImg2.BorderThickness = new Thickness(0);
            this.BtnImg3.BorderThickness = new Thickness(0);
            this.BtnImg4.BorderThickness = new Thickness(0);
            this.BtnImg5.BorderThickness = new Thickness(0);
            this.BtnImg6.BorderThickness = new Thickness(0);
            // Unlike InitPublishInfo, these handlers do not check whether the files exist before
            // using them.
            this.ImgCover.Source = new BitmapImage(new Uri(path+ "cover1_x2.png", UriKind.Absolute));
            m_CustomCover = RSShellFun.ImgToBase64String(path + "cover1.png");
        }

        private void BtnImg2_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.BtnImg1.BorderThickness = new Thickness(0);
            this.BtnImg2.BorderThickness = new Thickness(2);
            this.BtnImg3.BorderThickness = new Thickness(0);
            this.BtnImg4.BorderThickness = new Thickness(0);
            this.BtnImg5.BorderThickness = new Thickness(0);
            this.BtnImg6.BorderThickness = new Thickness(0);
            this.ImgCover.Source = new BitmapImage(new Uri(path + "cover2_x2.png", UriKind.Absolute));
            m_CustomCover = RSShellFun.ImgToBase64String(path + "cover2.png");
        }

        private void BtnImg3_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.BtnImg1.BorderThickness = new Thickness(0);
            this.BtnImg2.BorderThickness = new Thickness(0);
            this.BtnImg3.BorderThickness = new Thickness(2);
            this.BtnImg4.BorderThickness = new Thickness(0);
            this.BtnImg5.BorderThickness = new Thickness(0);
            this.BtnImg6.BorderThickness = new Thickness(0);
            this.ImgCover.Source = new BitmapImage(new Uri(path + "cover3_x2.png", UriKind.Absolute));
            m_CustomCover = RSShellFun.ImgToBase64String(path + "cover3.png");
        }

        private void BtnImg4_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.BtnImg1.BorderThickness = new Thickness(0);
            this.BtnImg2.BorderThickness = new Thickness(0);
            this.BtnImg3.BorderThickness = new Thickness(0);
            this.BtnImg4.BorderThickness = new Thickness(2);
            this.BtnImg5.BorderThickness = new Thickness(0);
            this.BtnImg6.BorderThickness = new Thickness(0);
            this.ImgCover.Source = new BitmapImage(new Uri(path + "cover4_x2.png", UriKind.Absolute));
            m_CustomCover = RSShellFun.ImgToBase64String(path + "cover4.png");
        }

        private void BtnImg5_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.BtnImg1.BorderThickness = new Thickness(0);
            this.BtnImg2.BorderThickness = new Thickness(0);
            this.BtnImg3.BorderThickness = new Thickness(0);
            this.BtnImg4.BorderThickness = new Thickness(0);
            this.BtnImg5.BorderThickness = new Thickness(2);
            this.BtnImg6.BorderThickness = new Thickness(0);
            this.ImgCover.Source = new BitmapImage(new Uri(path + "cover5_x2.png", UriKind.Absolute));
            m_CustomCover = RSShellFun.ImgToBase64String(path + "cover5.png");
        }

        private void BtnImg6_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.BtnImg1.BorderThickness = new Thickness(0);
            this.BtnImg2.BorderThickness = new Thickness(0);
            this.BtnImg3.BorderThickness = new Thickness(0);
            this.BtnImg4.BorderThickness = new Thickness(0);
            this.BtnImg5.BorderThickness = new Thickness(0);
            this.BtnImg6.BorderThickness = new Thickness(2);
            this.ImgCover.Source = new BitmapImage(new Uri(path + "cover6_x2.png", UriKind.Absolute));
            m_CustomCover = RSShellFun.ImgToBase64String(path + "cover6.png");
        }
    }
}
