using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace MivaTro.UserControls
{
    /// <summary>
    /// 表情选择控件：点击表情后m_ClickEmoji为其图片路径，Click事件继续冒泡给窗口
    /// </summary>
    public partial class EmojiWinControl : UserControl
    {
        public string m_ClickEmoji;

        private ObservableCollection<string> listEmoji = new ObservableCollection<string>();

        public EmojiWinControl()
        {
            InitializeComponent();
            EmojiControl.ItemsSource = listEmoji;
        }

        /// <summary>
        /// type 1 放在最前，其余追加到末尾
        /// </summary>
        public void AddEmmoji(string Path, int type)
        {
            if (Path == null)
                return;
            if (type == 1)
                listEmoji.Insert(0, Path);
            else
                listEmoji.Add(Path);
        }

        private void Emoji_Click(object sender, RoutedEventArgs e)
        {
            var image = (sender as Button).Content as Image;
            m_ClickEmoji = image.Source.ToString();
        }
    }
}
