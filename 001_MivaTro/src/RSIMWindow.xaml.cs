/*
 * Code-behind for a docked chat window with a teacher-style toolbar: hand-raise vote, chat mute,
 * gift switch, countdown timer, notice board, a "bomb" action, and an emoji-capable chat input.
 * Each toolbar action flips a bool field, swaps an icon, and sends the text of a small JSON object
 * shaped {"code":…, "data":…} through App.MainController.SendIMTool. ReFrushTool and ShowNotify
 * take the other direction, applying incoming state to the same fields and icons without sending
 * anything. Emoji are InlineUIContainer images inside rickTextBox2; RSEmoji.emojiDic maps each
 * emoji key to the image path, and that path is matched against Image.Source strings both when
 * inserting and when sending. Window_Loaded fills the emoji panel and binds the chat list, so it
 * must run before either is used.
 */
using Newtonsoft.Json.Linq;
using MivaTro.UserControls;
using MivaTro.ViewModel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

using Image = System.Windows.Controls.Image;
using Point = System.Windows.Point;
using TextBox = System.Windows.Controls.TextBox;

namespace MivaTro
{
    /// <summary>
    /// RSIMWindow.xaml 的交互逻辑
    /// </summary>
    public partial class RSIMWindow : Window
    {
        /// <summary>
        /// True while a hand-raise vote is open; set by ImgHand_MouseLeftButtonDown and by the
        /// "vote" case of ReFrushTool.
        /// </summary>
        public bool bHand = false;            // 举手

        /// <summary>
        /// Hand count; reset to 0 each time a vote starts or ends.
        /// </summary>
        public int iHand = 0;                 // 举手人数

        /// <summary>
        /// Reset to 0 in Window_Loaded.
        /// </summary>
        public int m_iLikeCount { get; set; } // 点赞数

        /// <summary>
        /// Drives the visible countdown. StartTimer replaces it each time and stops the previous
        /// instance first.
        /// </summary>
        public DispatcherTimer m_dispatcherTimer;

        public IntPtr m_hWnd = IntPtr.Zero;

        /// <summary>
        /// Seconds left on the countdown. A preset or custom handler sets it before StartTimer, and
        /// InvalidTimer decrements it once per tick.
        /// </summary>
        private int m_iTimer = 10;

        /// <summary>
        /// Chat-allowed flag. The "chat" case of ReFrushTool treats bopen == true as allowed.
        /// </summary>
        public bool bCanChat = true;

        public bool bGift = true;

        public bool bLike = true;

        public bool bEmoji = true;

        public string m_ClickEmoji;

        public string m_EmojiPath;

        public IMViewModel m_ChatViewModel = new IMViewModel();

        /// <summary>
        /// Stays 0 until the first real mouse-down or the first synthetic click in
        /// Window_PreviewMouseUp; after that it is 2.
        /// </summary>
        public int I_Init = 0;

        ///< summary>
        /// 默认
        ///</summary>        
        public RSIMWindow()
        {
            InitializeComponent();
        }

        #region 工具
        private void ImgBomb_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Sent with 1 as the first SendIMTool argument, like chat messages; the other tools
            // pass 0.
            JObject json = new JObject();
            json["code"] = "bomb";
            (Application.Current as App).MainController.SendIMTool(1, json.ToString(), false);
        }

        /// <summary>
        /// Shows the countdown panel with the starting value already set, so the label is correct
        /// before the first tick. With m_iTimer = 30, for example, it shows "30S" at once.
        /// </summary>
        private void StartTimer()
        {
            SPTimer.Visibility = Visibility.Visible;
            this.labTimer.Content = string.Format("{0}S", m_iTimer);
            // Stopping the old timer first keeps two timers from both decrementing m_iTimer when a
            // new countdown starts mid-way.
            if (m_dispatcherTimer != null)
                m_dispatcherTimer.Stop();
            m_dispatcherTimer = new DispatcherTimer();
            m_dispatcherTimer.Tick += InvalidTimer;
            m_dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 1);
            m_dispatcherTimer.Start();
        }

        /// <summary>
        /// Runs once per second. When m_iTimer reaches 0 or below, it stops the timer and hides the
        /// panel. Starting from 10, the label reads 9S … 0S and the panel hides on the tenth tick.
        /// </summary>
        private void InvalidTimer(object sender, EventArgs e)
        {
            m_iTimer = m_iTimer - 1;
            string strTimer = string.Format("{0}S", m_iTimer);
            Application.Current.Dispatcher.Invoke(new Action(() => { labTimer.Content = strTimer; }));
            if (m_iTimer <= 0)
            {
                m_dispatcherTimer.Stop();
                SPTimer.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Stops the local countdown and broadcasts a timer value of -1. Starting a countdown
        /// broadcasts a positive seconds value instead.
        /// </summary>
        private void EndTimer()
        {
            m_dispatcherTimer.Stop();
            this.SPTimer.Visibility = Visibility.Hidden;

            JObject json = new JObject();
            json["code"] = "timer";
            json["data"] = -1;
            (Application.Current as App).MainController.SendIMTool(0, json.ToString(), false);
        }

        /// <summary>
        /// Toggles the vote. Opening it sends data "start", shows the open icon and resets the
        /// visible count to "0". Closing it sends "end" and resets only iHand.
        /// </summary>
        private void ImgHand_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            JObject json = new JObject();
            if (bHand == false)
            {
                bHand = true;
                json["code"] = "vote";
                json["data"] = "start";
                ImgHand.Source = new BitmapImage(new Uri("pack://application:,,,/Image/举手.png"));
                labHandCount.Content = "0";
                iHand = 0;
            }
            else
            {
                bHand = false;
                json["code"] = "vote";
                json["data"] = "end";
                ImgHand.Source = new BitmapImage(new Uri("pack://application:,,,/Image/举手（关闭）.png"));
                iHand = 0;
            }
            (Application.Current as App).MainController.SendIMTool(0, json.ToString(), false);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            // The native handle exists only once the window has loaded, so it is read here rather
            // than in the constructor.
            m_hWnd = new WindowInteropHelper(this).Handle;

            m_iLikeCount = 0;

            // Places the window at the bottom-left of the working area. For a working-area height
            // of 1040 and a window height of 400, Top becomes 640.
            Size s = new Size(System.Windows.Forms.SystemInformation.WorkingArea.Width, System.Windows.Forms.SystemInformation.WorkingArea.Height);
            Left = 0;
            Top = s.Height - Height;

            InitEmmoji();

            // The chat list and the bindings use the same IMViewModel instance that
            // rickTextBox2_KeyDown appends to.
            ChatControl.ItemsSource = this.m_ChatViewModel.listChatData;
            this.DataContext = this.m_ChatViewModel;
        }


        /// <summary>
        /// Only opens the duration picker; the countdown starts when a preset or OK is clicked.
        /// </summary>
        private void ImgTimer_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.borderTimerSelect.Visibility = Visibility.Visible;
        }

        private void ImgTimerClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            EndTimer();
        }
        #endregion

        #region 禁言
        /// <summary>
        /// Toggles chat permission. Closing sends
        /// {"code":"hush","data":{"type":"chat","status":"close"}}, and reopening sends the same
        /// with status "open".
        /// </summary>
        private void ImgChat_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (bCanChat)
            {
                bCanChat = false;
                ImgChat.Source = new BitmapImage(new Uri("pack://application:,,,/Image/输入（关闭）.png"));
                JObject json = new JObject();
                json["code"] = "hush";
                JObject jsontemp = new JObject();
                jsontemp["type"] = "chat";
                jsontemp["status"] = "close";
                json["data"] = jsontemp;
                (Application.Current as App).MainController.SendIMTool(0, json.ToString(), false);
            }
            else
            {
                bCanChat = true;
                ImgChat.Source = new BitmapImage(new Uri("pack://application:,,,/Image/输入.png"));
                JObject json = new JObject();
                json["code"] = "hush";
                JObject jsontemp = new JObject();
                jsontemp["type"] = "chat";
                jsontemp["status"] = "open";
                json["data"] = jsontemp;
                (Application.Current as App).MainController.SendIMTool(0, json.ToString(), false);
            }
        }
        #endregion

        #region 计时器
        /// <summary>
        /// Each preset follows the same order: set the seconds, hide the picker, start the local
        /// countdown, then broadcast the same number as timer data.
        /// </summary>
        private void borderTimer1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            m_iTimer = 10;
            this.borderTimerSelect.Visibility = Visibility.Hidden;
            StartTimer();
            JObject json = new JObject();
            json["code"] = "timer";
            json["data"] = 10;
            (Application.Current as App).MainController.SendIMTool(0, json.ToString(), false);
        }

        private void borderTimer2_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            m_iTimer = 30;
            this.borderTimerSelect.Visibility = Visibility.Hidden;
            StartTimer();
            JObject json = new JObject();
            json["code"] = "timer";
            json["data"] = 30;
            (Application.Current as App).MainController.SendIMTool(0, json.ToString(), false);
        }

        private void borderTimer3_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            m_iTimer = 60;
            this.borderTimerSelect.Visibility = Visibility.Hidden;
            StartTimer();
            JObject json = new JObject();
            json["code"] = "timer";
            json["data"] = 60;
            (Application.Current as App).MainController.SendIMTool(0, json.ToString(), false);
        }

        private void borderTimerOk_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // An empty box or text that is not an integer does nothing. The preview filter still
            // lets through text such as "1.5" or "--", and TryParse rejects it here. A value such
            // as "-5" does parse; the first tick then makes it -6 and stops the timer at once.
            if (this.textTime.Text == "")
                return;
            int iTime;
            if (!int.TryParse(textTime.Text, out iTime))
                return;
            m_iTimer = iTime;
            this.borderTimerSelect.Visibility = Visibility.Hidden;
            StartTimer();
            JObject json = new JObject();
            json["code"] = "timer";
            json["data"] = m_iTimer;
            (Application.Current as App).MainController.SendIMTool(0, json.ToString(), false);
        }
        #endregion

        #region 公告功能
        private void ImgNotice_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.borderNotice.Visibility = Visibility.Visible;
        }

        private void noticelabCancel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.borderNotice.Visibility = Visibility.Hidden;
        }

        private void ImgNoticeClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.borderNoticeShow.Visibility = Visibility.Collapsed;
            this.borderNoticeHide.Visibility = Visibility.Visible;
        }

        private void ImgNoticeOpen_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.borderNoticeShow.Visibility = Visibility.Visible;
            this.borderNoticeHide.Visibility = Visibility.Collapsed;
        }

        private void noticelabOk_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Ignores the placeholder text and an empty box. Otherwise the notice is copied to the
            // display box, then sent over IM and through RSHttpIO.SendNotice.
            if (tbMultiLine.Text == "请输入公告内容…" || tbMultiLine.Text == "")
                return;
            tbShowMultiLine.Text = tbMultiLine.Text;
            JObject json = new JObject();
            json["code"] = "notice";
            json["data"] = tbMultiLine.Text;
            (Application.Current as App).MainController.SendIMTool(0, json.ToString(), false);

            RSHttpIO.SendNotice(tbMultiLine.Text);
        }

        ///<summary>
        /// 显示IM公告
        ///</summary>        
        public void ShowNotify(string message)
        {
            if (message == "")
                this.borderNotice.Visibility = Visibility.Hidden;
            else
            {
                this.borderNoticeShow.Visibility = Visibility.Visible;
                this.borderNoticeHide.Visibility = Visibility.Collapsed;
                tbShowMultiLine.Text = message;
            }
        }
        #endregion

        #region 点赞
        private void ImgLike_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }
        #endregion

        #region 打赏
        /// <summary>
        /// Each branch flips bGift, swaps the icon, and sends a hush message of type "gift" with
        /// that branch's status string.
        /// </summary>
        private void ImgGift_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (bGift)
            {
                bGift = false;
                ImgGift.Source = new BitmapImage(new Uri("pack://application:,,,/Image/礼物（关闭）.png"));
                JObject json = new JObject();
                json["code"] = "hush";
                JObject jsontemp = new JObject();
                jsontemp["type"] = "gift";
                jsontemp["status"] = "open";
                json["data"] = jsontemp;
                (Application.Current as App).MainController.SendIMTool(0, json.ToString(), false);
            }
            else
            {
                bGift = true;
                ImgGift.Source = new BitmapImage(new Uri("pack://application:,,,/Image/礼物.png"));
                JObject json = new JObject();
                json["code"] = "hush";
                JObject jsontemp = new JObject();
                jsontemp["type"] = "gift";
                jsontemp["status"] = "close";
                json["data"] = jsontemp;
                (Application.Current as App).MainController.SendIMTool(0, json.ToString(), false);
            }
        }
        #endregion

        ///<summary>
        /// 刷新工具栏
        ///</summary>
        ///<param name="id">工具名字</param>
        ///<param name="bopen">工具状态</param>
        public void ReFrushTool(string id, bool bopen)
        {
            // Only updates local flags and icons; nothing is sent back. For "vote" and "chat",
            // bopen true means enabled. For "like" and "gift", bopen true sets the flag to false
            // and shows the closed icon. "emoji", "all" and unknown ids do nothing.
            switch (id)
            {
                case "vote":
                    if (bopen)
                    {
                        bHand = true;
                        ImgHand.Source = new BitmapImage(new Uri("pack://application:,,,/Image/举手.png"));
                        labHandCount.Content = "0";
                        iHand = 0;
                    }
                    else
                    {
                        bHand = false;
                        ImgHand.Source = new BitmapImage(new Uri("pack://application:,,,/Image/举手（关闭）.png"));
                        iHand = 0;
                    }
                    break;
                case "like":
                    if (bopen)
                    {
                        bLike = false;
                        ImgLike.Source = new BitmapImage(new Uri("pack://application:,,,/Image/点赞（关闭）.png"));
                    }
                    else
                    {
                        bLike = true;
                        ImgLike.Source = new BitmapImage(new Uri("pack://application:,,,/Image/点赞.png"));
                    }
                    break;
                case "gift":
                    if (bopen)
                    {
                        bGift = false;
                        ImgGift.Source = new BitmapImage(new Uri("pack://application:,,,/Image/礼物（关闭）.png"));
                    }
                    else
                    {
                        bGift = true;
                        ImgGift.Source = new BitmapImage(new Uri("pack://application:,,,/Image/礼物.png"));
                    }
                    break;
                case "emoji":
                    break;
                case "chat":
                    if (bopen == false)
                    {
                        bCanChat = false;
                        ImgChat.Source = new BitmapImage(new Uri("pack://application:,,,/Image/输入（关闭）.png"));
                    }
                    else
                    {
                        bCanChat = true;
                        ImgChat.Source = new BitmapImage(new Uri("pack://application:,,,/Image/输入.png"));
                    }
                    break;
                case "all":
                    break;
                default:
                    break;
            }
        }

        private void ImgNoticeSend_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Copies the edited display text back into the editor box so both hold the notice that
            // was sent.
            tbMultiLine.Text = tbShowMultiLine.Text; //发送公告栏中改过的内容
            JObject json = new JObject();
            json["code"] = "notice";
            json["data"] = tbMultiLine.Text;
            (Application.Current as App).MainController.SendIMTool(0, json.ToString(), false);

            RSHttpIO.SendNotice(tbMultiLine.Text);

            // Hides the send button and moves focus away, so later programmatic text changes don't
            // bring the button back through tbShowMultiLine_TextChanged.
            ImgNoticeSend.Visibility = Visibility.Hidden;
            tbShowMultiLine2.Focus();
        }

        private void tbShowMultiLine_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Only edits made while the box has focus show the send button. Text set in code by
            // ShowNotify or noticelabOk while unfocused does not.
            if (this.tbShowMultiLine.IsFocused)
            {
                ImgNoticeSend.Visibility = Visibility.Visible;
            }
        }
        #region 初始化表情
        public void InitEmmoji()
        {
            // The path list must be loaded before the dictionary is read. Each value is an image
            // path, and it is also the string compared against Image.Source elsewhere.
            RSEmoji.InitEmojiPathList();
            foreach (KeyValuePair<string, string> Emoji in RSEmoji.emojiDic)
            {
                //添加到控件中
                EmojiWinControl1.AddEmmoji(Emoji.Value, 2);
            }
        }
        #endregion

        private void ImgEmoji_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
           
        }

        /// <summary>
        /// 把选择的表情插入到富文本框中
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Emoji_MouseLeftButtonDown_Deal(object sender, RoutedEventArgs e)
        {
            //首先遍历富文本中是否 有选中的内容：
            TextPointer textPointer = rickTextBox2.Selection.Start; //光标的起始位置
            // The selection length in symbol positions, not characters. Element boundaries and
            // each embedded image count too, so sub is used as a budget that every kind of
            // position draws down.
            int count = rickTextBox2.Selection.Start.GetOffsetToPosition(rickTextBox2.Selection.End); //光标的终止位置
            int sub = count;
            // Walks forward one context position at a time while budget remains. Selected text is
            // deleted run by run, and selected emoji images are removed, before the new emoji goes
            // in.
            for (int i = 0; i < count && sub > 0 && textPointer != null; i++, textPointer = textPointer.GetNextContextPosition(LogicalDirection.Forward))
            {
                if (textPointer.GetPointerContext(LogicalDirection.Forward) == TextPointerContext.Text)
                {
                    string textSelect = textPointer.GetTextInRun(LogicalDirection.Forward);
                    // GetTextInRun returns the text from the pointer to the end of the run. If the
                    // selection covers exactly that text, the rest is deleted and the walk ends.
                    if (sub == textSelect.Length)
                    {
                        sub = 0;
                        textPointer.DeleteTextInRun(textSelect.Length);
                        break;
                    }
                    else if (sub > textSelect.Length)
                    {
                        // The selection extends past this run, so the whole run is deleted. One
                        // more symbol is taken off the budget for the boundary that follows.
                        sub -= textSelect.Length;
                        textPointer.DeleteTextInRun(textSelect.Length);
                        //由于选中的还有别的文本或者是表情哟呵，那么sub--，这样循环的时候才不会让临界点出错!
                        sub--;
                        continue;
                    }
                    else
                    {
                        // The selection ends inside this run, so only its first sub characters are
                        // deleted. For example, selecting "abc" in the run "abcdef" gives sub 3
                        // against length 6, and "abc" is removed.
                        string result = textSelect.Substring(0, sub);
                        sub = 0;
                        textPointer.DeleteTextInRun(result.Length);
                        break;
                    }
                }
                else if (textPointer.GetPointerContext(LogicalDirection.Forward) == TextPointerContext.EmbeddedElement)
                {
                    sub--;
                    // The cast assumes every embedded element in the box is an Image.
                    Image image = (Image)textPointer.GetAdjacentElement(LogicalDirection.Forward);
                    bool isEmoji = false;

                    //遍历是否是小表情image
                    foreach (KeyValuePair<string, string> Emoji in RSEmoji.emojiDic)
                    {
                        // An image counts as an emoji only if its Source string equals one of the
                        // dictionary paths.
                        if ((image.Source.ToString() == Emoji.Value))
                        {
                            isEmoji = true;
                            break;
                        }
                    }
                    if (isEmoji)
                    {
                        //到达这里，image就是被选中的image 了，那么久删掉。
                        foreach (InlineUIContainer inlineUIContainer in RSEmoji.FindImages(rickTextBox2))
                        {
                            // Finds the container that holds this exact Image instance and removes
                            // it from its parent's inline list.
                            if (inlineUIContainer.SiblingInlines != null && inlineUIContainer.Child == image)
                            {
                                inlineUIContainer.SiblingInlines.Remove(inlineUIContainer);
                                //考虑到空格所以多删一个！
                                sub -= 2;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // Element start and end tags each use one symbol of the budget.
                    sub--;
                }
            }
            //获取表情路径
            m_ClickEmoji = EmojiWinControl1.m_ClickEmoji;
            bEmoji = true;
            // m_ClickEmoji must be an absolute URI string, since new Uri(string) without a UriKind
            // rejects relative paths.
            BitmapImage bitMap = new BitmapImage(new Uri(m_ClickEmoji));
            //把图片装换为image
            Image img = new Image();
            img.Source = bitMap;
            img.Width = 24;
            img.Height = 24;
            TextPointer cursorPosition = rickTextBox2.CaretPosition;
            // The constructor inserts the 24×24 image at the caret. Moving the caret to ElementEnd
            // makes the next typed text or emoji follow it.
            InlineUIContainer inlineUIContainer1 = new InlineUIContainer(img, cursorPosition);
            rickTextBox2.CaretPosition = inlineUIContainer1.ElementEnd;
            rickTextBox2.Focus();
        }

        private void textTime_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Rejects any typed text containing a character other than a digit, '.' or '-'. So "5"
            // is accepted and "a" is blocked; the integer check happens later in
            // borderTimerOk_MouseLeftButtonDown.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[^0-9.-]+");
            e.Handled = regex.IsMatch(e.Text);
        }

        private void Window_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {

            // Fires at most once, on the first mouse-up while visible and before any mouse-down
            // has reached Window_MouseDown. It replays a left click at the current screen cursor
            // position through SimWinInput. Setting I_Init first keeps that synthetic click from
            // triggering this again.
            if (this.Visibility == Visibility.Visible && I_Init == 0)
            {
                I_Init = 2;
                Win32Api.POINT mouse;
                Win32Api.GetCursorPos(out mouse);
                Point p = new Point();
                p.X = mouse.X;
                p.Y = mouse.Y;
                SimWinInput.SimMouse.Act(SimWinInput.SimMouse.Action.LeftButtonDown, (int)p.X, (int)p.Y);
                SimWinInput.SimMouse.Act(SimWinInput.SimMouse.Action.LeftButtonUp, (int)p.X, (int)p.Y);
            }
        }
        private void Window_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Any real mouse-down disables the one-time synthetic click in Window_PreviewMouseUp.
            I_Init = 2;
        }

        private void rickTextBox2_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Tag becomes "1" when the box has content and "0" when it is empty. Text that is all
            // whitespace still counts as content if the document spans more than 4 symbol
            // positions, as it does when it holds only emoji images, since those add no text.
            var textRange = new TextRange(rickTextBox2.Document.ContentStart, rickTextBox2.Document.ContentEnd).Text;
            if (textRange.Trim().Length == 0)
            {
                if (rickTextBox2.Document.ContentStart.GetOffsetToPosition(rickTextBox2.Document.ContentEnd) > 4)
                {
                    rickTextBox2.Tag = "1";
                }
                else
                {
                    rickTextBox2.Tag = "0";
                }
            }
            else
            {
                rickTextBox2.Tag = "1";
            }
        }


        /// <summary>
        /// Decodes the image at the given URI, re-encodes it as PNG and returns the Base64 text.
        /// Any failure, such as a bad path or an undecodable file, returns null instead of
        /// throwing.
        /// </summary>
        public string ImgToBase64String(string Imagefilename)
        {
            try
            {
                BitmapImage bmp = new BitmapImage(new Uri(Imagefilename));

                BitmapEncoder encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(bmp));

                byte[] bytes = null;
                using (MemoryStream ms = new MemoryStream())
                {
                    encoder.Save(ms);
                    bytes = ms.ToArray();
                }
                return Convert.ToBase64String(bytes);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public string ConrolImgToBase64String(Image ImageControl)
        {
            try
            {
                // A Source that is not a BitmapImage becomes null here. The resulting encoding
                // failure is caught below and returns null.
                var source = ImageControl.Source as BitmapImage;
                return Convert.ToBase64String(getPngFromImageControl(source));
            }
            catch (Exception)
            {
                return null;
            }
        }

        public byte[] StreamToBytes(Stream stream)
        {
            // Sizes the buffer from Length and rewinds afterwards, so the stream must support
            // Length and Seek. Reading begins at the current position, not necessarily at the
            // start.
            byte[] bytes = new byte[stream.Length];
            stream.Read(bytes, 0, bytes.Length);

            // 设置当前流的位置为流的开始 
            stream.Seek(0, SeekOrigin.Begin);
            return bytes;
        }

        /// <param name="imageC">要转换的图片</param>
        public byte[] getPngFromImageControl(BitmapImage imageC)
        {
            // ToArray returns everything written, whatever the stream's position after Save.
            MemoryStream memStream = new MemoryStream();
            BitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(imageC as BitmapSource));
            encoder.Save(memStream);
            return memStream.ToArray();
        }

        #region 富文本中表情的图片转换为字符串
        /// <summary>
        /// 富文本中表情的图片转换为字符串
        /// </summary>
        public void ConvertImageToEmojiStr()
        {
            //定义要转化的字符串
            m_ChatViewModel.SendMessage = "我:";
            //遍历富文本框拿到文本和图片的对象
            for (TextPointer iter = rickTextBox2.Document.ContentStart; iter != null; iter = iter.GetNextContextPosition(LogicalDirection.Forward))
            {
                // Text runs are appended as they are. Both checks look at the same position, so at
                // most one of them applies per step.
                if (iter.GetPointerContext(LogicalDirection.Forward) == TextPointerContext.Text)
                {
                    string textRun = iter.GetTextInRun(LogicalDirection.Forward);
                    this.m_ChatViewModel.SendMessage += textRun;
                }
                if (iter.GetPointerContext(LogicalDirection.Forward) == TextPointerContext.EmbeddedElement)
                {

                    // Each embedded image is matched by Source against the dictionary paths, and
                    // its key is appended in document order. Images that match no path add nothing
                    // to the message.
                    Image image = (Image)iter.GetAdjacentElement(LogicalDirection.Forward);

                    //遍历是否是小表情image
                    foreach (KeyValuePair<string, string> Emoji in RSEmoji.emojiDic)
                    {
                        if ((image.Source.ToString() == Emoji.Value))
                        {
                            m_ChatViewModel.SendMessage += Emoji.Key;
                            break;
                        }
                    }
                }

            }
        }
        #endregion

        /// <summary>
        /// 发送文字
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rickTextBox2_KeyDown(object sender, KeyEventArgs e)
        {
            // Return sends instead of adding a line. The message is built from the box, added to
            // the local chat list, and sent as "chat" with 1 as the first SendIMTool argument.
            if (e.Key == Key.Return)
            {
                ConvertImageToEmojiStr();
                this.m_ChatViewModel.AddData(m_ChatViewModel.SendMessage);


                JObject json = new JObject();
                json["code"] = "chat";
                json["data"] = m_ChatViewModel.SendMessage;
                (Application.Current as App).MainController.SendIMTool(1, json.ToString(), false);

                //清除富文本框的内容并换行

                ((Paragraph)rickTextBox2.Document.Blocks.FirstBlock).Inlines.Clear();
                // The inlines of the first paragraph were cleared just above, which empties the
                // input but keeps that paragraph for the next message.
                rickTextBox2.Focus();

                // Marking the key handled keeps the Return from going on to the rich text box.
                e.Handled = true;
            }
        }
    }
}
