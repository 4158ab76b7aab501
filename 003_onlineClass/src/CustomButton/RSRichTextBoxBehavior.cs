/*
 * Renders a received message string into a RichTextBox through the attached RSContent property.
 * Whenever the value changes, the box's blocks are replaced by one paragraph per non-empty line. A
 * line that is a URL becomes a clickable hyperlink, and any other line goes through
 * EmojiConverter, which turns emoji dictionary keys into 20-pixel images and the rest into text
 * runs. Each line's width is measured along the way, and the box is then sized to the widest line
 * plus 12.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using System.IO;
using System.Xml;
using onlineClass.RSEmoji;
using System.Diagnostics;

namespace onlineClass.CustomButton
{
    /// <summary>
    /// 富文本框接收消息
    /// </summary>
    public class RSRichTextBoxBehavior : DependencyObject
    {
        public static readonly DependencyProperty RSContentProperty =
            DependencyProperty.RegisterAttached("RSContent", typeof(string), typeof(RSRichTextBoxBehavior), new FrameworkPropertyMetadata(new PropertyChangedCallback(OnContentChanged)));

        public static string GetRSContent(RichTextBox d)
        {
            return (string)d.GetValue(RSContentProperty);
        }
        public static void SetRSContent(RichTextBox obj, string value)
        {
            obj.SetValue(RSContentProperty, value);
        }

        /// <summary>
        /// Builds the inlines for one line into ptmp and returns their approximate pixel width.
        /// Characters for which isEmojiCharacter is false collect in a builder, which is looked up
        /// in emojiPathDic after each append. A hit becomes a 20x20 image. A miss is written out as
        /// a text run once the builder holds two characters, so only one- or two-character keys can
        /// ever match. Characters for which the test is true are emitted on their own as runs.
        /// </summary>
        private static int EmojiConverter(string s, Paragraph ptmp)
        {
            int iwidth = 0;
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                string str = s.Substring(i,1);//单个取出
                if (RSShellFun.isEmojiCharacter(str.ToCharArray()[0]) == false)//小于指定的Unicode编码
                {
                    sb.Append(str);
                    string emstr = sb.ToString();
                    if (!RSEmojiClass.emojiPathDic.TryGetValue(emstr.ToString(), out emstr))
                    {
                        if (sb.Length >= 2)
                        {
                            Run run = new Run();
                            run.Text = sb.ToString();
                            ptmp.Inlines.Add(run);
                            // Adding 0.9 before truncating rounds most fractional widths up: a
                            // measured 45.3 gives 46, while 45.05 gives 45.
                            iwidth += (int)(RSShellFun.MeasureTextWidth(sb.ToString(), 13, "Microsoft YaHei") + 0.9);
                            sb.Clear();
                        }
                        continue;
                    }
                    else
                    {
                        sb.Clear();
                        //声明并实例化一个BitmapImage对象
                        BitmapImage bImg = new BitmapImage(new Uri(emstr));
                        //声明一个Image对象
                        Image img = new Image { Source = bImg, Width = 20, Height = 20 };
                        InlineUIContainer _container = new InlineUIContainer(img);
                        ptmp.Inlines.Add(_container);
                        iwidth += 20;
                    }
                }
                else//大于等于指定的Unicode编码
                {
                    Run run1 = new Run(str) { };
                    ptmp.Inlines.Add(run1);
                    iwidth += (int)(RSShellFun.MeasureTextWidth(str, 13, "Microsoft YaHei") + 0.9);
                }
            }
            return iwidth;
        }

        /// <summary>
        /// 内容改变
        /// 解析富文本框的内容 content
        /// </summary>
        private static void OnContentChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            RichTextBox tb = (RichTextBox)obj;
            string str = e.NewValue as string;
            // A null or non-string value leaves the existing blocks untouched.
            if (str == null)
            {
                return;
            }
            StringReader stringReader = new StringReader(str);
            XmlReader xmlReader = XmlReader.Create(stringReader);
            try
            {
                FlowDocument d = new FlowDocument();
                tb.Document.Blocks.Clear();
                //换行符处理
                string[] msgtxt = str.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                int iwidth = 0;
                foreach (var msg in msgtxt)
                {
                    Paragraph ptmp = new Paragraph();
                    ptmp.LineHeight = 1; //调整富文本框上下行间距
                    int iw = 0;
                    if (RSShellFun.IsRealUrl(msg))
                    {
                        Hyperlink hyperlink = new Hyperlink() { IsEnabled = true };
                        hyperlink.SetResourceReference(FrameworkContentElement.StyleProperty, "hyberlinkEffect");
                        hyperlink.Inlines.Add(msg);
                        // Opens the link's address through Process.Start and marks the navigation
                        // handled.
                        hyperlink.RequestNavigate += (sender, args) =>
                        {
                            Process.Start(args.Uri.ToString());
                            args.Handled = true;
                        };
                        hyperlink.NavigateUri = new Uri(msg);
                        ptmp.Inlines.Add(hyperlink);
                        iw = (int)(RSShellFun.MeasureTextWidth(msg, 13, "Microsoft YaHei") + 0.9);
                    }
                    else
                    {
                        iw = EmojiConverter(msg, ptmp);
                    }

                    tb.Document.Blocks.Add(ptmp);
                    // The box width follows the widest line rather than the sum, because each line
                    // is a separate paragraph stacked vertically.
                    if (iwidth < iw)
                    {
                        iwidth = iw;
                    }
                }
                tb.Width = iwidth + 12;//12,控件的左边距和右边距
            }
            catch (Exception tt)
            {
                // Only an exception with this exact HResult leads to the rebuild below, which
                // repeats the line pass without URL detection. Any other exception is caught and
                // dropped, leaving whatever blocks were added before it.
                if (tt.HResult == -2146233033)//发送收到的xmldoc为string类型时触发
                {
                    FlowDocument d = new FlowDocument();
                    tb.Document.Blocks.Clear();
                    //换行符处理
                    string[] msgtxt = str.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    int iwidth = 0;
                    foreach (var msg in msgtxt)
                    {
                        Paragraph ptmp = new Paragraph();
                        ptmp.LineHeight = 1; //调整富文本框上下行间距

                        int iw = 0;
                        iw = EmojiConverter(msg, ptmp);

                        tb.Document.Blocks.Add(ptmp);
                        if (iwidth < iw)
                        {
                            iwidth = iw;
                        }
                    }
                    tb.Width = iwidth + 12;//12,控件的左边距和右边距
                }
            }
            finally//关闭流
            {
                xmlReader.Close();
                stringReader.Close();
            }
        }
    }
}
