using System;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;

namespace onlineClass.CutImage
{
    /// <summary>
    /// 选择图片并裁成正方形头像，保存到 SavePath
    /// </summary>
    public partial class RSCutImageWindow : Window
    {
        public string SavePath { get; set; }

        private BitmapSource m_Source;
        private RectangleAreaModel m_Area = new RectangleAreaModel();

        public RSCutImageWindow()
        {
            InitializeComponent();
        }

        private void BtnOpen_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Filter = "Image|*.jpg;*.jpeg;*.png;*.bmp";
            if (dlg.ShowDialog() != true)
            {
                return;
            }

            m_Source = new BitmapImage(new Uri(dlg.FileName));
            //居中取最大正方形
            double side = Math.Min(m_Source.PixelWidth, m_Source.PixelHeight);
            m_Area.X = (m_Source.PixelWidth - side) / 2;
            m_Area.Y = (m_Source.PixelHeight - side) / 2;
            m_Area.Width = side;
            m_Area.Height = side;

            imgShow.Source = new CroppedBitmap(m_Source, new Int32Rect((int)m_Area.X, (int)m_Area.Y, (int)m_Area.Width, (int)m_Area.Height));
            BtnOk.IsEnabled = true;
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            SavePath = Path.Combine(Path.GetTempPath(), "RSUserHead.png");
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(imgShow.Source as BitmapSource));
            using (FileStream fs = new FileStream(SavePath, FileMode.Create))
            {
                encoder.Save(fs);
            }
            DialogResult = true;
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
