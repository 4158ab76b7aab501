using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace onlineClass.CutImage
{
    /// <summary>
    /// 选择图片, 拖动方框选定正方形区域(拖右下角改大小), 裁成头像保存到 SavePath
    /// </summary>
    public partial class RSCutImageWindow : Window
    {
        public string SavePath { get; set; }

        private BitmapSource m_Source;
        private RectangleAreaModel m_Area = new RectangleAreaModel();   //裁剪区域(图片像素)
        private double m_dScale;                                        //显示尺寸/图片像素
        private Point m_ptDown;                                         //按下时的鼠标位置
        private double m_dDownX, m_dDownY, m_dDownSide;                 //按下时的区域
        private bool m_bSize;                                           //true: 改大小, false: 移动

        public RSCutImageWindow()
        {
            InitializeComponent();
        }

        private void BtnOpen_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Filter = "Image|*.jpg;*.jpeg;*.png;*.bmp";
            if (dlg.ShowDialog() != true)
            {
                return;
            }

            m_Source = new BitmapImage(new Uri(dlg.FileName));
            m_dScale = Math.Min(CanvasCut.Width / m_Source.PixelWidth, CanvasCut.Height / m_Source.PixelHeight);
            imgShow.Width = m_Source.PixelWidth * m_dScale;
            imgShow.Height = m_Source.PixelHeight * m_dScale;
            imgShow.Source = m_Source;
            //先居中取最大正方形
            double side = Math.Min(m_Source.PixelWidth, m_Source.PixelHeight);
            m_Area.X = (m_Source.PixelWidth - side) / 2;
            m_Area.Y = (m_Source.PixelHeight - side) / 2;
            m_Area.Width = side;
            m_Area.Height = side;
            ShowArea();
            BorderArea.Visibility = Visibility.Visible;
            BtnOk.IsEnabled = true;
        }

        private void ShowArea()
        {
            Canvas.SetLeft(BorderArea, m_Area.X * m_dScale);
            Canvas.SetTop(BorderArea, m_Area.Y * m_dScale);
            BorderArea.Width = m_Area.Width * m_dScale;
            BorderArea.Height = m_Area.Height * m_dScale;
        }

        private void BorderArea_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            m_bSize = e.OriginalSource == BorderSize;
            m_ptDown = e.GetPosition(CanvasCut);
            m_dDownX = m_Area.X;
            m_dDownY = m_Area.Y;
            m_dDownSide = m_Area.Width;
            BorderArea.CaptureMouse();
            e.Handled = true;
        }

        private void BorderArea_MouseMove(object sender, MouseEventArgs e)
        {
            if (!BorderArea.IsMouseCaptured)
                return;
            Vector v = (e.GetPosition(CanvasCut) - m_ptDown) / m_dScale;
            if (m_bSize)
            {
                //正方形, 不超出图片, 至少 1 像素
                double side = Math.Max(1, m_dDownSide + Math.Max(v.X, v.Y));
                m_Area.Width = m_Area.Height = Math.Min(side, Math.Min(m_Source.PixelWidth - m_Area.X, m_Source.PixelHeight - m_Area.Y));
            }
            else
            {
                m_Area.X = Math.Max(0, Math.Min(m_dDownX + v.X, m_Source.PixelWidth - m_Area.Width));
                m_Area.Y = Math.Max(0, Math.Min(m_dDownY + v.Y, m_Source.PixelHeight - m_Area.Height));
            }
            ShowArea();
        }

        private void BorderArea_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            BorderArea.ReleaseMouseCapture();
        }

        private void BtnOk_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SavePath = Path.Combine(Path.GetTempPath(), "RSUserHead.png");
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(new CroppedBitmap(m_Source, new Int32Rect((int)m_Area.X, (int)m_Area.Y, Math.Max(1, (int)m_Area.Width), Math.Max(1, (int)m_Area.Height)))));
            using (FileStream fs = new FileStream(SavePath, FileMode.Create))
            {
                encoder.Save(fs);
            }
            DialogResult = true;
        }

        private void BtnCancel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DialogResult = false;
        }
    }
}
