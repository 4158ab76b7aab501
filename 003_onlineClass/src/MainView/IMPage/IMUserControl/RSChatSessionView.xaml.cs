/*
 * Turns mouse clicks inside a chat session view into two public events. SessionClicked is for
 * picking a session and ReMoveSessionClicked is for closing one. Both pass on the original sender
 * and mouse arguments unchanged, and do nothing when no one has subscribed. Right-button presses
 * are swallowed at the preview stage.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace onlineClass.MainView.IMPage.IMUserControl
{
    /// <summary>
    /// RSChatSessionView.xaml 的交互逻辑
    /// </summary>
    public partial class RSChatSessionView : UserControl
    {
        public RSChatSessionView()
        {
            InitializeComponent();
        }
        #region - 回话单击事件 -
        public delegate void ChatSessionClicked(object sender, MouseButtonEventArgs e);
        public event ChatSessionClicked SessionClicked;
        private void _bd_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Without subscribers the event is null, and calling it would throw a
            // NullReferenceException.
            if (SessionClicked != null)
            {
                SessionClicked(sender, e);
            }
        }
        #endregion

        #region - 聊天列表多点单击 - 
        private void chatlist_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the tunnelling preview event handled keeps later mouse-down handlers from
            // reacting to right-clicks.
            if(e.RightButton == MouseButtonState.Pressed)
            {
                e.Handled = true;
            }
        }
        #endregion

        #region - 关闭会话 - 
        public delegate void ChatSessionReMoveClicked(object sender, MouseButtonEventArgs e);
        public event ChatSessionReMoveClicked ReMoveSessionClicked;
        private void ReMoveSessionBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Set before raising, so the press stops bubbling to enclosing elements' mouse-down
            // handlers.
            e.Handled = true;
            if (ReMoveSessionClicked != null)
            {
                ReMoveSessionClicked(sender, e);
            }
        }
        #endregion

        #region - 列表滚轴值发生变化时 - 
        private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {

        }
        #endregion
    }
}
