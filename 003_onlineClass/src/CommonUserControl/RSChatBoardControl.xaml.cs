using System.Windows.Controls;

namespace onlineClass.CommonUserControl
{
    //直播互动页的一条聊天: 头像, 名字, 内容
    public partial class RSChatBoardControl : UserControl
    {
        public RSChatBoardControl()
        {
            InitializeComponent();
        }
    }
}
