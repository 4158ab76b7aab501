/*
 * Shows a live class's chat panel: a like counter and button, a message box with placeholder text,
 * and a scrollable list of chat bubbles. ShowChat(records) inserts fetched rows at the top of
 * sp_chat, while ShowChat(text) appends a local line at the bottom. Send and like actions are
 * packed into RSIMSendMessage objects and passed to AppController.OperateEvent. Wheeling up or
 * dragging at the top of scrView saves the current ScrollableHeight and requests more records.
 * scrView_ScrollChanged then uses that saved height to set the scroll position.
 */
using onlineClass.CommonUserControl;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace onlineClass.VLCView
{
    /// <summary>
    /// InteractionPage.xaml 的交互逻辑
    /// </summary>
    public partial class InteractionPage : UserControl
    {
        /// <summary>
        /// Holds the count last passed to ShowLike. Clicking the like image does not change it, so
        /// the shown number changes only when ShowLike is called again.
        /// </summary>
        private int m_iLikeCount = 0;
        /// <summary>
        /// Holds scrView.ScrollableHeight captured just before GetChatRecordsNextEvent is raised.
        /// scrView_ScrollChanged subtracts it from the new extent to find the scroll offset.
        /// </summary>
        private double m_iScrollViewsH;
        /// <summary>
        /// Set by PreviewMouseLeftButtonDown and cleared by PreviewMouseLeftButtonUp on scrView. It
        /// lets scrView_MouseMove react only while a press that began on the viewer is held.
        /// </summary>
        private bool m_bPress = false;
        public InteractionPage()
        {
            InitializeComponent();
        }

        private void labUserChat_KeyDown(object sender, KeyEventArgs e)
        {
        }

        private void labUserChat_LostFocus(object sender, RoutedEventArgs e)
        {
            // An emptied box gets the resource placeholder text and grey colour back. Button_Click
            // compares against that same text so it is never sent.
            if (labUserChat.Text.Length == 0)
            {
                labUserChat.Text = Application.Current.FindResource("VideoWinInteractionText").ToString();
                Color color = (Color)ColorConverter.ConvertFromString("#FF6A6A6F");
                labUserChat.Foreground = new SolidColorBrush(color);
            }
        }

        private void labUserChat_GotFocus(object sender, RoutedEventArgs e)
        {
            // Any text containing the placeholder is cleared on focus, so the user starts typing
            // into an empty box.
            if (labUserChat.Text.Contains(Application.Current.FindResource("VideoWinInteractionText").ToString()))
            {
                labUserChat.Text = "";
            }
        }

        public void ShowLike(int i,bool bEnable)
        {
            m_iLikeCount = i; 
            LabLike.Content = string.Format("{0}", this.m_iLikeCount);
            ImgLike.IsEnabled = bEnable;
        }
        /// <summary>
        /// With no rows, a single admin greeting bubble is inserted. Each row is inserted at index
        /// 0, so the list's last row ends up topmost of the batch. Only group 0 scrolls to the
        /// bottom afterwards.
        /// </summary>
        public void ShowChat(RSShellData.LiveClassChatRecords chat,int group,int rows)
        {
            if (chat.m_ListRows.Count <= 0 )
            {
                RSChatBoardControl chatboard = new RSChatBoardControl();
                
                chatboard.ImgHead.Source = new BitmapImage(new Uri("pack://application:,,,/Image/VideoView/ImgHead.png"));
                chatboard.LabName.Content = Application.Current.FindResource("VideoWinInteractionAdmin").ToString();
                string str = Application.Current.FindResource("VideoWinInteractionAdminSay").ToString();
                double width = RSShellFun.MeasureTextWidth(str, chatboard.RichBoxContent.FontSize, chatboard.RichBoxContent.FontFamily.Source);//计算文字长度
                // Bubble width is the text width plus padding, capped at 250 (310 when the head
                // image is collapsed). For example, with a visible head, a measured 200 becomes
                // 255, while 280 is capped at 250.
                if (width > (chatboard.ImgHead.Visibility == Visibility.Collapsed ? 310 : 250))
                {
                    chatboard.RichBoxContent.Width = (chatboard.ImgHead.Visibility == Visibility.Collapsed ? 310 : 250);
                }
                else
                {
                    chatboard.RichBoxContent.Width = width + (chatboard.ImgHead.Visibility == Visibility.Collapsed ? 15 : 55);
                }

                Run txtrun = new Run(str);
                FlowDocument txtdoc = new FlowDocument();
                Paragraph txtParagraph = new Paragraph();
                txtParagraph.Inlines.Add(txtrun);
                txtdoc.Blocks.Add(txtParagraph);
                chatboard.RichBoxContent.Document = txtdoc;

                sp_chat.Children.Insert(0, chatboard);
            }
            for (int i = 0; i < chat.m_ListRows.Count; i++)
            {
                RSChatBoardControl chatboard = new RSChatBoardControl();
                // A null or empty head URL collapses the avatar, which switches the width rules
                // below to the 310 cap and 15 padding.
                if (chat.m_ListRows[i].m_strUserHead == null || chat.m_ListRows[i].m_strUserHead == "")
                {
                    chatboard.ImgHead.Visibility = Visibility.Collapsed;
                }
                else
                {
                    chatboard.ImgHead.Source = RSShellFun.GetOnlineImg(chat.m_ListRows[i].m_strUserHead);
                }
                
                chatboard.LabName.Content = chat.m_ListRows[i].m_strUserName;
                string str = chat.m_ListRows[i].m_strContent;
                double width = RSShellFun.MeasureTextWidth(str, chatboard.RichBoxContent.FontSize, chatboard.RichBoxContent.FontFamily.Source);//计算文字长度
                if (width > (chatboard.ImgHead.Visibility == Visibility.Collapsed ? 310 : 250))
                {
                    chatboard.RichBoxContent.Width = (chatboard.ImgHead.Visibility == Visibility.Collapsed ? 310 : 250);
                }
                else
                {
                    chatboard.RichBoxContent.Width = width + (chatboard.ImgHead.Visibility == Visibility.Collapsed ? 15 : 55);
                }

                Run txtrun = new Run(str);
                FlowDocument txtdoc = new FlowDocument();
                Paragraph txtParagraph = new Paragraph();
                txtParagraph.Inlines.Add(txtrun);
                txtdoc.Blocks.Add(txtParagraph);
                chatboard.RichBoxContent.Document = txtdoc;

                // Inserting at the top keeps newly fetched records above the ones already shown.
                sp_chat.Children.Insert(0, chatboard);
            }

            if (group == 0)
            {
                scrView.ScrollToBottom();
            }
        }

        /// <summary>
        /// The head and name are collapsed first, so the width check always takes the 310/15
        /// branch. For example, a measured 100 gives 115.
        /// </summary>
        public void ShowChat(string txt,string Fontcolor = "#FF6A6A6F")
        {
            RSChatBoardControl chatboard = new RSChatBoardControl();
           
            chatboard.ImgHead.Visibility = Visibility.Collapsed;
            chatboard.LabName.Visibility = Visibility.Collapsed;
            
            double width = RSShellFun.MeasureTextWidth(txt, chatboard.RichBoxContent.FontSize, chatboard.RichBoxContent.FontFamily.Source);//计算文字长度
            if (width > (chatboard.ImgHead.Visibility == Visibility.Collapsed ? 310 : 250))
            {
                chatboard.RichBoxContent.Width = (chatboard.ImgHead.Visibility == Visibility.Collapsed ? 310 : 250);
            }
            else
            {
                chatboard.RichBoxContent.Width = width + (chatboard.ImgHead.Visibility == Visibility.Collapsed ? 15 : 55);
            }

            Run txtrun = new Run(txt);
            FlowDocument txtdoc = new FlowDocument();
            Paragraph txtParagraph = new Paragraph();
            txtParagraph.Inlines.Add(txtrun);
            txtdoc.Blocks.Add(txtParagraph);
            chatboard.RichBoxContent.Document = txtdoc;
            // Unlike fetched records, local lines are appended at the bottom and the view follows
            // them.
            sp_chat.Children.Add(chatboard);
            scrView.ScrollToBottom();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Returns before sending when the box is empty or still shows the placeholder.
            if (labUserChat.Text == "" || labUserChat.Text == null || labUserChat.Text == Application.Current.FindResource("VideoWinInteractionText").ToString())
            {
                return;
            }
            ///////聊天
            RSShellData.RSIMSendMessage simSendMsg = new RSShellData.RSIMSendMessage();
            simSendMsg.typeU = RSShellData.ProtocolTypeU.MessageSendTypeU;
            simSendMsg.info.message = labUserChat.Text;
            simSendMsg.info.mssageType = "chat";
            simSendMsg.info.messageScope = "room";
            simSendMsg.info.user = RSShellData.g_UserRealName;
            simSendMsg.info.messageTo = RSShellData.g_strLivingRoomID;
            (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.ChatRoomMessageSendEvent, simSendMsg);
           
            // The sent text is echoed locally with a "我:" prefix, then the box is cleared.
            string strText = "我:" + labUserChat.Text;
            ShowChat(strText, "#FF6A6A6F");
            labUserChat.Text = "";
        }

        private void ImgLike_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ///////点赞
            RSShellData.RSIMSendMessage simLikeMsg = new RSShellData.RSIMSendMessage();
            simLikeMsg.typeU = RSShellData.ProtocolTypeU.LikeTypeU;
            // Sends one like per click. The displayed count is left to a later ShowLike call.
            simLikeMsg.info.like = 1;
            simLikeMsg.info.message = "";
            simLikeMsg.info.mssageType = "";
            simLikeMsg.info.messageScope = "room";
            simLikeMsg.info.user = RSShellData.g_UserRealName;
            simLikeMsg.info.messageTo = RSShellData.g_strLivingRoomID;
            (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.ChatRoomMessageSendEvent, simLikeMsg);

            // Marks the click handled so it does not bubble further up the visual tree.
            e.Handled = true;
        }

        private void scrView_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            m_bPress = false;
        }

        private void scrView_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
           
            // A positive Delta is an upward wheel turn. At offset 0 it records the scrollable
            // height and asks the controller for more records.
            if (e.Delta > 0 && (sender as ScrollViewer).VerticalOffset <= 0)
            {
                m_iScrollViewsH = (sender as ScrollViewer).ScrollableHeight;
                (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.GetChatRecordsNextEvent,null);
               
            }
        }

        private void scrView_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // Runs only when the viewport height grows. The offset becomes the new extent minus
            // the saved scrollable height, plus the growth. For example, with a saved 400, extent
            // 900 and growth 20, the offset is 520. When h is not positive, only the growth is
            // used.
            if (e.ViewportHeightChange > 0)
            {
                double h = scrView.ExtentHeight - m_iScrollViewsH;
                if (h > 0)
                {
                    scrView.ScrollToVerticalOffset(h + e.ViewportHeightChange);
                }
                else
                {
                    scrView.ScrollToVerticalOffset(e.ViewportHeightChange);
                }
            }
        }

        private void scrView_MouseMove(object sender, MouseEventArgs e)
        {
            // Dragging with the left button while at the top triggers the same record request as
            // the wheel. Each move event at the top raises it again.
            if (e.LeftButton == MouseButtonState.Pressed && m_bPress)
            {
                if (scrView.VerticalOffset <= 0)
                {
                    m_iScrollViewsH = (sender as ScrollViewer).ScrollableHeight;
                    (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.GetChatRecordsNextEvent, null);
                }
            }
        }

        private void scrView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            m_bPress = true;
        }

        /// <summary>
        /// strshow replaces the box text in both states, and the icon switches between the speak
        /// and no-speak images.
        /// </summary>
        public void EnableChatControl(bool enable,string strshow)
        {
            labUserChat.IsEnabled = enable;
            labUserChat.Text = strshow;
            if (enable)
            {
                ImgChat.Source = new BitmapImage(new Uri("pack://application:,,,/Image/Res/ImgSpeak.png"));
            }
            else
            {
                ImgChat.Source = new BitmapImage(new Uri("pack://application:,,,/Image/Res/ImgNoSpeak.png"));//禁用
            }
        }
    }
}
