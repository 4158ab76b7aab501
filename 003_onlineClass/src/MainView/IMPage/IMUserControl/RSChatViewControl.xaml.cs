/*
 * Code-behind for the chat input panel. It collects text, pasted images and emoji in the RTB_Input
 * rich text box, manages a shared emoji picker window and the Drawer and DrawerNotice panels, and
 * turns button clicks and the Enter key into public events. Sending, adding members, notices,
 * history, settings and file upload are all done by subscribers; this control only raises the
 * events and marks the mouse events handled. The emoji picker's state lives in EmojiUC, which
 * several handlers hide so that at most the current session's input shows it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using onlineClass.Controller;
using System.Windows.Media.Animation;
using System.Data;
using System.Windows.Threading;
using onlineClass.MainView.IMPage.ViewModel;
using onlineClass.RSEmoji;
using onlineClass.MainView.IMModel;
using onlineClass.CommonUserControl;

namespace onlineClass.MainView.IMPage.IMUserControl
{
    /// <summary>
    /// RSChatViewControl.xaml 的交互逻辑
    /// </summary>
    public partial class RSChatViewControl : UserControl
    {
        #region 事件
        public delegate void SettingsButtonClickedHandle(object sender, MouseButtonEventArgs e);
        public event SettingsButtonClickedHandle SettingBtnClick;

        public delegate void AddToGroupButtonClickedHandle(object sender, MouseButtonEventArgs e);
        public event AddToGroupButtonClickedHandle AddGroupBtnClick;

        /// <summary>
        /// Carries the full path picked in an open-file dialog; both the file button and the image
        /// button raise it, so a subscriber can tell them apart only by the sender.
        /// </summary>
        public delegate void AddFileButtonClickedStringHandle(object sender, string e);
        public event AddFileButtonClickedStringHandle AddFileBtnClickStr;

        public delegate void AddGroupNoticeButtonClickedHandle(object sender, MouseButtonEventArgs e);
        public event AddGroupNoticeButtonClickedHandle GroupNoticeBtnClick;

        /// <summary>
        /// The args carry no message content, so a subscriber has to read the input box itself.
        /// </summary>
        public delegate void SendButtonClickedHandle(object sender, MouseButtonEventArgs e);
        public event SendButtonClickedHandle SendBtnClick;

        public delegate void HistoryButtonClickHandel(object sender, MouseButtonEventArgs e);
        public event HistoryButtonClickHandel HistoryBtnClick;
        #endregion

        /// <summary>
        /// Picker obtained from RSEmojiView.GetInstance(); this control uses it as a window,
        /// setting Owner, Show, Left and Top, and hides it from several handlers below.
        /// </summary>
        private RSEmojiView EmojiUC = RSEmojiView.GetInstance();
        public RSChatViewControl()
        {
            InitializeComponent();
            InitEmoji();
        }

        /// <summary>
        /// 初始化表情列表
        /// </summary>
        void InitEmoji()
        {
            //表情
            RSEmojiClass.InitEmojiPathList();
            // Cleared before refilling so that running this again against the same picker instance
            // does not add every emoji twice.
            EmojiUC.listEmojiData.Clear();
            foreach (string path in RSEmojiClass.emojiPathList)
            {
                EmojiUC.AddEmmoji(path, 2);
            }
            // Clicking an emoji in the picker calls Emoji_MouseLeftButtonDown_Deal, which inserts
            // that emoji at the caret of this control's input box.
            EmojiUC.EmojiMouseDown += new RoutedEventHandler(Emoji_MouseLeftButtonDown_Deal);
        }
        /// <summary>
        /// 发送基本操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnOk_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Sender must be a Border: the XAML click and the Enter-key path both pass BtnOk, and
            // any other sender type makes the DataContext access throw.
            RSChatSessionItemViewModel vm = (RSChatSessionItemViewModel)(sender as Border).DataContext;

            FlowDocument doc = RTB_Input.Document;
            string strText = string.Empty;
            //RichTextBox新增了一行
            int iLine = 0;
            foreach (Block block in doc.Blocks)
            {
                if (block is Paragraph)
                {
                    
                    foreach (var item in ((Paragraph)block).Inlines)
                    {
                        if (item is System.Windows.Documents.Run)     //如果是文本消息
                        {
                            strText += (item as Run).Text;
                        }
                        else if (item is InlineUIContainer)
                        {
                            BitmapImage bitmapImage = ((item as InlineUIContainer).Child as Image)?.Source as System.Windows.Media.Imaging.BitmapImage;
                            if (bitmapImage == null || bitmapImage.UriSource == null)
                                continue;
                            string imagepath = bitmapImage.UriSource.LocalPath;
                            strText += "[";
                            strText += imagepath;
                            iLine++;
                            strText += "]";
                        }
                    }
                }
            }

            //把这些信息传出去
            if (SendBtnClick != null)
            {
                // Forwards the original sender and args unchanged, so from the Enter key the
                // subscriber gets BtnOk and a synthesized mouse event.
                SendBtnClick(sender, e);
            }
            // Args built in code by RTB_Input_PreviewKeyDown have no RoutedEvent, and WPF refuses
            // to set Handled on such args, so only real routed clicks are marked handled.
            if (e.RoutedEvent != null)
                e.Handled = true;
        }

        /// <summary>
        /// 快捷区域部分
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnSetting_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Both drawers are hidden on session switch whenever they share this control's
            // visibility, such as both Visible, so a panel opened for one session does not stay
            // open for the next.
            if (Drawer.Visibility == this.Visibility)
            {
                Drawer.Visibility = System.Windows.Visibility.Hidden;
            }
            if (DrawerNotice.Visibility == this.Visibility)
            {
                DrawerNotice.Visibility = System.Windows.Visibility.Hidden;
            }
            // The picker is a separate window, so it is not hidden with the control and must be
            // closed here explicitly.
            if (EmojiUC.Visibility == System.Windows.Visibility.Visible)
            {
                EmojiUC.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// 发送文件操作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RichTextBox_PreviewDragOver(object sender, DragEventArgs e)
        {
            // Without a Copy effect the rich text box would refuse the drag and no drop would
            // follow.
            e.Effects = DragDropEffects.Copy;
            e.Handled = true;
        }

        private void RichTextBox_PreviewDrop(object sender, DragEventArgs e)
        {
            // Drags that carry no file list, such as plain text, yield null here and end the
            // handler early.
            Array files = e.Data.GetData(DataFormats.FileDrop) as Array;
            if (files == null || files.Length == 0)
                return;
            string strFileName = files.GetValue(0).ToString();
        }
        private void ImgAdd_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// 用这个方法，就能将剪切板里的文本粘贴到richtextbox中
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandBinding_CanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            // Always enabled, so the paste gesture always reaches CommandBinding_Executed, which
            // inserts the content itself.
            e.CanExecute = true;
        }

        private void CommandBinding_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (System.Windows.Clipboard.ContainsText())
            {
                TextPointer caretPosition = RTB_Input.CaretPosition;
                Paragraph paragraph = new Paragraph();
                // This Run constructor inserts the clipboard text at the caret; moving the caret
                // to its end lets the next paste follow on.
                Run run = new Run(System.Windows.Clipboard.GetText(), caretPosition);
                RTB_Input.CaretPosition = run.ElementEnd;
            }

            // Not an else: when the clipboard holds both text and an image, the text goes in first
            // and the image is placed after it.
            if (System.Windows.Clipboard.ContainsImage())
            {
                var img = new System.Windows.Controls.Image();
                img.Stretch = System.Windows.Media.Stretch.Fill;
                BitmapSource bitmapSource = System.Windows.Clipboard.GetImage();
                img.Source = bitmapSource;
                img.Stretch = System.Windows.Media.Stretch.UniformToFill;

                if (bitmapSource.Width > 120 || bitmapSource.Height > 68)
                {
                    // Scales by the larger of the two ratios so the image fits inside 120 x 67.5
                    // and keeps its aspect. Example: a 1920x1080 image gives 16 and 16, so
                    // 120x67.5; a 600x200 image gives 5 and about 2.96, so 5, so 120x40.
                    double mindivisor = (bitmapSource.PixelWidth / 120.0) >= (bitmapSource.PixelHeight / 67.5) ? (bitmapSource.PixelWidth / 120.0) : (bitmapSource.PixelHeight / 67.5);
                    img.Width = bitmapSource.PixelWidth / mindivisor;
                    img.Height = bitmapSource.PixelHeight / mindivisor;
                }
                else
                {
                    // Small images keep their device-independent size unchanged.
                    img.Width = bitmapSource.Width;
                    img.Height = bitmapSource.Height;
                }
                //如果是图片
                TextPointer caretPosition_temp_image = RTB_Input.CaretPosition;
                // Wraps the image so it can sit inline in the flow document at the caret; the
                // caret then moves past it.
                InlineUIContainer imgContainer = new InlineUIContainer(img, caretPosition_temp_image);
                RTB_Input.CaretPosition = imgContainer.ElementEnd;
            }

        }
        /// <summary>
        /// 表情区域
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ImgEmoji_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            // A click toggles the picker: a second click on the icon hides it instead of moving
            // it.
            if (EmojiUC.Visibility == System.Windows.Visibility.Visible)
            {
                EmojiUC.Visibility = System.Windows.Visibility.Hidden;
            }
            else
            {
                Point p = e.GetPosition(this);
                // The picker is a top-level window, so the click point is changed from control
                // coordinates to screen coordinates before positioning.
                p = PointToScreen(p);

                // 设置显示表情窗口的owner
                EmojiUC.Owner = RSShellFun.GetAncestor<Window>(this);
                EmojiUC.Show();
                // Places the picker so its right edge lines up with the click and its bottom sits
                // 55 units above it. Show comes first, and Width and Height are read as the
                // picker's own values.
                EmojiUC.Left = p.X - EmojiUC.Width;
                EmojiUC.Top = p.Y - EmojiUC.Height - 55;
            }
        }
        // 当点击某表情时
        void Emoji_MouseLeftButtonDown_Deal(object sender, RoutedEventArgs e)
        {
            // Path of the emoji just clicked in the picker; only a path found in emojiPathList
            // inserts anything.
            string fullPath = EmojiUC.m_ClickEmoji;

            foreach (string path in RSEmojiClass.emojiPathList)
            {
                if (fullPath == path)
                {
                    //点击表情之后插入表情记住是插入表情
                    int number = RSEmojiClass.emojiPathList.IndexOf(path);
                    // emojiPathList and emojiStr2List are parallel lists: the emoji's index in the
                    // path list picks its string, so both lists must stay the same length and
                    // order.
                    string emojiString = RSEmojiClass.emojiStr2List[number];

                    string emojiType = System.IO.Path.GetExtension(fullPath);  //表情类型
                    BitmapImage emojiImg = new BitmapImage(new Uri(fullPath));

                    Image img = new Image();
                    img.Source = emojiImg;
                    img.Width = 20;
                    img.Height = 20;

                        TextPointer caretPosition_temp_emoji = RTB_Input.CaretPosition;
                        // The emoji goes in as a text Run, not an image, and the Segoe UI Emoji
                        // font lets it render as a glyph in the input box.
                        Run run = new Run(emojiString, caretPosition_temp_emoji);
                        run.FontFamily = new System.Windows.Media.FontFamily("Segoe UI Emoji");
                        RTB_Input.CaretPosition = run.ElementEnd;
                    // Stops at the first match, so duplicate paths never insert twice.
                    return;
                }
            }
        }

        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        { }

        /// <summary>
        /// 鼠标点击到输入框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RTB_Input_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Preview events fire before the input box handles the click, so any click in it
            // closes the drawers and the picker first.
            Drawer.Visibility = Visibility.Hidden;
            DrawerNotice.Visibility = Visibility.Hidden;
            EmojiUC.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// 鼠标点击到主页面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChatContentView_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Same closing as in the input box, for clicks anywhere in the chat area.
            Drawer.Visibility = Visibility.Hidden;
            DrawerNotice.Visibility = Visibility.Hidden;
            EmojiUC.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// 添加组成员
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ImgAddToGroup_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (AddGroupBtnClick != null)
            {
                AddGroupBtnClick(sender, e);
            }
            // Marked handled so the click does not bubble up to UserControl_MouseLeftButtonDown.
            e.Handled = true;
        }

        /// <summary>
        /// 上传文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ImgAddFile_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// 发送消息方式设置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RTB_Input_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            //Ctrl+Enter回车，换行
            if (e.Key == Key.Return && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                RTB_Input.Focus();
                // Ctrl+Enter inserts a new paragraph at the caret and keeps the caret after the
                // break instead of sending.
                RTB_Input.CaretPosition = RTB_Input.CaretPosition.InsertParagraphBreak();

            }
            //按下回车键提交信息
            else if (e.Key == Key.Return)
            {
                // Builds mouse args with timestamp 0 so the Enter key can reuse the send-button
                // handler; these args have no RoutedEvent.
                MouseButtonEventArgs mb = new MouseButtonEventArgs(Mouse.PrimaryDevice, 0, MouseButton.Left);

                // Passes BtnOk as sender so the handler reads the same DataContext as a real
                // click; Handled then stops the box from adding a line.
                BtnOk_MouseLeftButtonDown(BtnOk, mb);
                e.Handled = true;
            }
        }

        /// <summary>
        /// 群公告
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ImgGroupNotice_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void ImgRecord_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (HistoryBtnClick != null)
            {
                // Only raises HistoryBtnClick; showing the history is up to the subscriber.
                HistoryBtnClick(sender, e);
            }
            e.Handled = true;
        }
        /// <summary>
        /// 背景点击隐藏表情区域
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A click on the control's background closes the picker; buttons that mark their
            // clicks handled do not reach here.
            if (EmojiUC.Visibility == System.Windows.Visibility.Visible)
            {
                EmojiUC.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        private void ImgAddFile_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The choice is made on mouse-up; a cancelled dialog raises nothing, but the event is
            // still marked handled.
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
            dialog.Filter = "All files (*.*)|*.*";
            if (dialog.ShowDialog() == true)
            {
                if (AddFileBtnClickStr != null)
                {
                    AddFileBtnClickStr(sender, dialog.FileName);
                }

            }

            e.Handled = true;
        }
        private void ImgAdd_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Microsoft.Win32.OpenFileDialog dialog = new Microsoft.Win32.OpenFileDialog();
            // Same event as the file button, with an image filter first and an all-files choice
            // second.
            dialog.Filter = "Image files (*.jpg;*.bmp;*.jepg;*.png)|*.jpg;*.bmp;*.jpeg;*.png;|AllFiles (*.*)|*.*";
            if (dialog.ShowDialog() == true)
            {
                if (AddFileBtnClickStr != null)
                {
                    AddFileBtnClickStr(sender,dialog.FileName);
                }
            }

            e.Handled = true;
        }
        private void ImgGroupNotice_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (GroupNoticeBtnClick != null)
            {
                // Raised on the preview mouse-up, so it fires even if a child of the icon handles
                // the click.
                GroupNoticeBtnClick(sender, e);
            }
            e.Handled = true;
        }

        private void BtnSetting_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (SettingBtnClick != null)
            {
                // Settings are raised on mouse-up; the mouse-down handler for this button does
                // nothing.
                SettingBtnClick(sender, e);
            }
            e.Handled = true;
        }
    }
}
