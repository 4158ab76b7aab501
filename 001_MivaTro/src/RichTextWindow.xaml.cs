using MivaTro.UserControls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace MivaTro
{
    /// <summary>
    /// RichTextWindow.xaml 的交互逻辑
    /// </summary>
    public partial class RichTextWindow : Window
    {
        public RichTextWindow()
        {
            InitializeComponent();
            BitmapImage bitmap0 = new BitmapImage(new Uri("pack://application:,,,/MivaTro;component/Image/1f617.png"));
            
            System.Windows.Controls.Image image = new System.Windows.Controls.Image();
            image.Source = bitmap0;
            image.Width = 24;
            image.Height = 24;
            InlineUIContainer cd = new InlineUIContainer(image);           
            Paragraph p = (Paragraph)richbox.Document.Blocks.FirstBlock;
            p.Inlines.Add(cd);
            Run text = new Run("测试文本动态添加");
            Paragraph p1 = new Paragraph();
            p.Inlines.Add(text);
            #region 添加表情
            RSEmoji.InitEmojiPathList();
            foreach (var strEmoji in RSEmoji.emojiPathList)
            {
                this.EmojiWinControl1.AddEmmoji(strEmoji, 2);
            }
            #endregion
        }

        private void Button_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (this.EmojiWinControl1.Visibility == System.Windows.Visibility.Visible)
            {
                this.EmojiWinControl1.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                this.EmojiWinControl1.Visibility = System.Windows.Visibility.Visible;
            }

        }

        private void EmojiWinControl1_Click(object sender, RoutedEventArgs e)
        {

        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private TextPointer textPointer1;
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            BitmapImage bitmap0 = new BitmapImage(new Uri("pack://application:,,,/MivaTro;component/Image/1f617.png"));
                        
            System.Windows.Controls.Image image =new System.Windows.Controls.Image();
            image.Source = bitmap0;
            image.Width = 24;
            image.Height = 24;
            TextPointer currentPosition = richbox.CaretPosition;
            textPointer1 = currentPosition;
            InlineUIContainer cd = new InlineUIContainer(image, currentPosition);

            if (richbox.CaretPosition == currentPosition)
            {
                TextPointer w1 = cd.ElementStart;
                TextPointer w2 = richbox.CaretPosition;
            }

            richbox.CaretPosition = cd.ElementEnd;
            richbox.Focus();
        }

        public System.Windows.Threading.DispatcherTimer m_dispatcherTimer1;
    }
}
