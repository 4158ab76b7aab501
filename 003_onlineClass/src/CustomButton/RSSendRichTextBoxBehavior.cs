/*
 * Fills a RichTextBox from the attached RSSendContent string whenever that value changes, and
 * treats two kinds of input differently. Text containing a FlowDocument tag is first checked by
 * IsFlowDocumentXaml against a whitelist of document elements and attribute forms. It is then
 * loaded with XamlReader and copied paragraph by paragraph: text runs go through EmojiConverter,
 * and images are moved into new containers. Any other text is split into lines, where ResConverter
 * finds bracketed local file paths that become scaled images, and the remaining text becomes a
 * hyperlink or emoji-converted runs. Both paths size the box to the widest line plus 12.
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
using System.Windows.Markup;
using onlineClass.RSEmoji;
using System.Diagnostics;

namespace onlineClass.CustomButton
{
    /// <summary>
    /// 丰富的文本框发送消息
    /// </summary>
    class RSSendRichTextBoxBehavior : DependencyObject
    {
        /// <summary>
        /// The change callback runs only when the value actually changes, so assigning the same
        /// string again does not rebuild the document.
        /// </summary>
        public static readonly DependencyProperty RSSendContentProperty =
            DependencyProperty.RegisterAttached("RSSendContent", typeof(string), typeof(RSSendRichTextBoxBehavior), new FrameworkPropertyMetadata(new PropertyChangedCallback(OnContentChanged)));

        //附加属性：获取
        public static string GetRSSendContent(RichTextBox d)
        {
            return (string)d.GetValue(RSSendContentProperty);
        }
        //附加属性：设置
        public static void SetRSSendContent(RichTextBox obj, string value)
        {
            obj.SetValue(RSSendContentProperty, value);
        }
        /// <summary>
        /// 内容改变：解析富文本框的内容 content
        /// </summary>
        private static void OnContentChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            RichTextBox tb = (RichTextBox)obj;
            if (e.NewValue == null)
            {
                return;
            }
            string currentContents = e.NewValue as string;
            // An empty string also leaves the existing document as it is.
            if (currentContents.Length == 0 || currentContents == null)
            {
                return;
            }
            
            // Only XamlReader.Load in the FlowDocument branch consumes this reader. The finally
            // block closes it and the string reader on every exit, including the early return
            // after a rejected whitelist check.
            StringReader stringReader = new StringReader(currentContents);
            XmlReader xmlReader = XmlReader.Create(stringReader);
            try
            {
                // A plain substring test picks the branch, so any text containing this tag name
                // takes the XAML path and is then subject to the whitelist check.
                if (currentContents.Contains("<FlowDocument"))
                {
                    if (!IsFlowDocumentXaml(currentContents))//只加载富文本框文档的元素，其他对象不创建
                    {
                        return;
                    }
                    FlowDocument doc = (FlowDocument)XamlReader.Load(xmlReader);
                    int width = 0;
                    int iwidth = 0;
                    // Assigning a new FlowDocument replaces the box's document outright, whereas
                    // the plain-text path clears the existing document's blocks.
                    FlowDocument d = new FlowDocument();
                    tb.Document = d;
                    // Every top-level block yields exactly one new paragraph. A block that is not
                    // a Paragraph, such as a List or Table, becomes an empty paragraph and adds
                    // nothing to the width.
                    foreach (Block blo in doc.Blocks)
                    {
                        Paragraph ptmp = new Paragraph();
                        ptmp.LineHeight = 1; //调整富文本框上下行间距
                        if (blo is Paragraph) //消息里面含有段落
                        {
                            // iwidth is reset for each paragraph and width keeps the maximum;
                            // paragraphs measuring 80 and 140 give width 140 and a box 152 wide.
                            iwidth = 0;
                            foreach (Inline inl in (blo as Paragraph).Inlines.ToList())
                            {
                                // Only Run and InlineUIContainer inlines are copied; others such
                                // as Span, Bold, Hyperlink or LineBreak are not carried into the
                                // new paragraph.
                                if (inl is Run)//消息里含有文字、ERROR：空白的“段落”对象也会当作“Run”对象
                                {
                                    string msg = (inl as Run).Text;
                                    if (msg.Length != 0)
                                    {
                                        iwidth += EmojiConverter(msg, ptmp);
                                    }
                                }
                                else if (inl is InlineUIContainer)//消息里含有图片对象
                                {
                                    InlineUIContainer oldUI = inl as InlineUIContainer;
                                    System.Windows.Controls.Image img = (System.Windows.Controls.Image)oldUI.Child;
                                    // The image must be detached first because a WPF element can
                                    // have only one logical parent; putting it into the new
                                    // container while it still sits in the old one would throw.
                                    oldUI.Child = null;
                                    InlineUIContainer inlUI = new InlineUIContainer(img);
                                    // An explicit Width wins. When Width is NaN the source's width
                                    // is used, and with no source the image counts as 0; an
                                    // unsized image over a 64-wide bitmap adds 64.
                                    iwidth += (int)(double.IsNaN(img.Width) ? (img.Source != null ? img.Source.Width : 0) : img.Width);

                                    ptmp.Inlines.Add(inlUI);
                                }
                            }
                            //避免最长字段被覆盖为空白段落
                            if (width < iwidth)
                            {
                                width = iwidth;
                            }
                        }
                        d.Blocks.Add(ptmp);
                    }
                    tb.Width = width + 12;
                }
                else
                {
                    FlowDocument d = new FlowDocument();
                    tb.Document.Blocks.Clear();
                    string[] msgtxt = currentContents.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);//首先处理富文本框中含有的文本块，保留换行符
                    int iwidth = 0;
                    foreach (var msg in msgtxt)
                    {
                        // il is an offset into the current remainder newStr, ir receives the
                        // bracketed length from ResConverter, and subNum is the remainder's start
                        // within msg; each pass advances subNum by il.
                        int il = 0, ir = -1;
                        int subNum = 0;
                        do
                        {
                            subNum += il;
                            string newStr = msg.Substring(subNum, msg.Length - subNum);

                            // Reached when the previous image ended exactly at the end of the
                            // line.
                            if (newStr.Length == 0)
                                break;
                            // On success il is set just past '[' and ir to the length of the text
                            // inside the brackets; with no '[' at all, il keeps its previous value
                            // and null comes back.
                            string path = ResConverter(newStr, ref il, ref ir);
                            if (path != null) //表情
                            {
                                // The test reduces to il != 1, meaning the '[' is not the first
                                // character of the remainder; the text before it becomes its own
                                // paragraph through Substring(0, il - 1).
                                if (subNum != (subNum + il - 1)) //不是start下标
                                {
                                    Paragraph ptmp = new Paragraph();
                                    ptmp.LineHeight = 1; //调整富文本框上下行间距
                                    int w = EmojiConverter(newStr.Substring(0, il - 1), ptmp);
                                    tb.Document.Blocks.Add(ptmp);
                                    if (iwidth < w) //最大长度
                                    {
                                        iwidth = w;
                                    }
                                }
                                //图片
                                BitmapImage bitimg = new BitmapImage(new Uri(path));
                                var img = new System.Windows.Controls.Image();
                                img.Source = bitimg;
                                // Images larger than 360 in either dimension are divided by the
                                // larger ratio, so both sides fit within 360 and the aspect ratio
                                // is kept. For 720x480 the ratios are 2 and 1.33, so xc is 2 and
                                // the image becomes 360x240.
                                if (bitimg.Width > 360 || bitimg.Height > 360)
                                {
                                    double xc = bitimg.Width / 360 >= bitimg.Height / 360 ? bitimg.Width / 360 : bitimg.Height / 360;
                                    img.Width = bitimg.Width / xc;
                                    img.Height = bitimg.Height / xc;
                                }
                                else
                                {
                                    img.Width = bitimg.Width;
                                    img.Height = bitimg.Height;
                                }
                                int picwidth = (int)img.Width;
                                if (iwidth < picwidth)
                                {
                                    iwidth = picwidth;
                                }
                                // Each image gets a paragraph of its own, so text before and after
                                // it appears on separate lines.
                                Paragraph pr = new Paragraph();
                                pr.LineHeight = 1;  //调整富文本框上下行间距
                                InlineUIContainer _container = new InlineUIContainer(img);
                                pr.Inlines.Add(_container);
                                tb.Document.Blocks.Add(pr);
                                // Moves il past the closing bracket. For ab[C:\x.png]cd,
                                // ResConverter leaves il 3 and ir 8, so il becomes 12, the index
                                // of cd, which the next pass adds to subNum.
                                il = ir + il + 1;
                            }
                            else//字符处理
                            {
                                // If no existing file path was found at the first '[', the whole
                                // remainder, later brackets included, becomes one paragraph and
                                // the break ends this line.
                                Paragraph ptmp = new Paragraph();
                                ptmp.LineHeight = 1; //调整富文本框上下行间距

                                int iw = 0;
                                // The URL test covers the whole remainder, so a link is recognised
                                // only when nothing else shares that segment.
                                if (RSShellFun.IsRealUrl(newStr))
                                {
                                    Hyperlink hyperlink = new Hyperlink() { IsEnabled = true };
                                    hyperlink.SetResourceReference(FrameworkContentElement.StyleProperty, "hyberlinkEffect");
                                    hyperlink.Inlines.Add(newStr);
                                    // Opens the address through Process.Start and marks the
                                    // navigation handled.
                                    hyperlink.RequestNavigate += (sender, args) =>
                                    {
                                        Process.Start(args.Uri.ToString());
                                        args.Handled = true;
                                    };
                                    hyperlink.NavigateUri = new Uri(newStr);
                                    ptmp.Inlines.Add(hyperlink);
                                    iw = (int)(RSShellFun.MeasureTextWidth(newStr, 13, "Microsoft YaHei") + 0.9);
                                }
                                else
                                {
                                    iw = EmojiConverter(newStr, ptmp);
                                }
                                tb.Document.Blocks.Add(ptmp);
                                if (iwidth < iw)
                                {
                                    iwidth = iw;
                                }
                                break;
                            }
                        }
                        while (il < msg.Length);
                    }
                    tb.Width = iwidth + 12;//12,控件的左边距和右边距
                }
            }
            catch (Exception tt)
            {
                // Only this exact HResult leads to the rebuild below; any other exception is
                // caught and dropped.
                if (tt.HResult == -2146233033)//发送收到的xmldoc为string类型时触发
                {
                    FlowDocument d = new FlowDocument();
                    // Clearing first discards any blocks the failed attempt had already added. The
                    // line pass then repeats like the plain-text path, except that remaining text
                    // is never turned into a hyperlink.
                    tb.Document.Blocks.Clear();
                    string[] msgtxt = currentContents.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);//首先处理富文本框中含有的文本块，保留换行符
                    int iwidth = 0;
                    foreach (var msg in msgtxt)
                    {
                        int il = 0, ir = -1;
                        int subNum = 0;
                        do
                        {
                            subNum += il;
                            string newStr = msg.Substring(subNum, msg.Length - subNum);

                            if (newStr.Length == 0)
                                break;
                            string path = ResConverter(newStr, ref il, ref ir);
                            if (path != null) //表情
                            {
                                if (subNum != (subNum + il - 1)) //不是start下标
                                {
                                    Paragraph ptmp = new Paragraph();
                                    ptmp.LineHeight = 1; //调整富文本框上下行间距
                                    int w = EmojiConverter(newStr.Substring(0, il - 1), ptmp);
                                    tb.Document.Blocks.Add(ptmp);
                                    if (iwidth < w) //最大长度
                                    {
                                        iwidth = w;
                                    }
                                }
                                //图片
                                BitmapImage bitimg = new BitmapImage(new Uri(path));
                                var img = new System.Windows.Controls.Image();
                                img.Source = bitimg;
                                if (bitimg.Width > 360 || bitimg.Height > 360)
                                {
                                    double xc = bitimg.Width / 360 >= bitimg.Height / 360 ? bitimg.Width / 360 : bitimg.Height / 360;
                                    img.Width = bitimg.Width / xc;
                                    img.Height = bitimg.Height / xc;
                                }
                                else
                                {
                                    img.Width = bitimg.Width;
                                    img.Height = bitimg.Height;
                                }
                                int picwidth = (int)img.Width;
                                if (iwidth < picwidth)
                                {
                                    iwidth = picwidth;
                                }
                                Paragraph pr = new Paragraph();
                                pr.LineHeight = 1;  //调整富文本框上下行间距
                                InlineUIContainer _container = new InlineUIContainer(img);
                                pr.Inlines.Add(_container);
                                tb.Document.Blocks.Add(pr);
                                il = ir + il + 1;
                            }
                            else//字符处理
                            {
                                Paragraph ptmp = new Paragraph();
                                ptmp.LineHeight = 1; //调整富文本框上下行间距

                                int iw = 0;
                                iw = EmojiConverter(newStr, ptmp);

                                tb.Document.Blocks.Add(ptmp);
                                if (iwidth < iw)
                                {
                                    iwidth = iw;
                                }
                                break;
                            }
                        }
                        while (il < msg.Length);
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
        /// <summary>
        /// Namespace that every element must use, and one of the two values an xmlns declaration
        /// may take in IsFlowDocumentXaml.
        /// </summary>
        private const string m_strPresentationNs = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
        //XamlWriter.Save写出的富文本框文档用到的元素
        private static readonly string[] m_strDocElements = { "FlowDocument", "Section", "Paragraph", "List", "ListItem", "Table", "TableColumn", "TableRowGroup", "TableRow", "TableCell",
            "BlockUIContainer", "Figure", "Floater", "Run", "Span", "Bold", "Italic", "Underline", "Hyperlink", "LineBreak", "InlineUIContainer", "Image", "BitmapImage",
            "TextDecorationCollection", "TextDecoration", "Pen", "SolidColorBrush" };
        /// <summary>
        /// Scans the markup with its own reader, so the caller's XmlReader is still at the start
        /// for XamlReader.Load. It returns false at the first element outside the namespace or
        /// whitelist, or at the first attribute that breaks the rules, and true only after every
        /// node has been read. Malformed XML makes Read throw an XmlException, which reaches the
        /// caller's catch.
        /// </summary>
        private static bool IsFlowDocumentXaml(string xaml)
        {
            using (XmlReader reader = XmlReader.Create(new StringReader(xaml)))
            {
                while (reader.Read())
                {
                    // Only elements are checked; text, comments and end tags are skipped.
                    if (reader.NodeType != XmlNodeType.Element)
                        continue;
                    //元素及属性元素(如Image.Source)的类型须在上表中
                    if (reader.NamespaceURI != m_strPresentationNs || !m_strDocElements.Contains(reader.LocalName.Split('.')[0]))
                        return false;
                    //xmlns只能是WPF和XAML命名空间；其他属性只能是普通值、xml:lang/xml:space与{x:Null}，不接受x:属性和标记扩展
                    while (reader.MoveToNextAttribute())
                    {
                        // xmlns declarations are tested first because their own namespace URI is
                        // non-empty, and the next rule would otherwise reject every declaration.
                        // For example, Background="{Binding X}" or x:Name="a" fails the check,
                        // while Text="{}{literal}" passes.
                        if (reader.Prefix == "xmlns" || reader.Name == "xmlns")
                        {
                            if (reader.Value != m_strPresentationNs && reader.Value != "http://schemas.microsoft.com/winfx/2006/xaml")
                                return false;
                        }
                        else if ((reader.NamespaceURI.Length > 0 && reader.Prefix != "xml")
                            || (reader.Value.StartsWith("{") && !reader.Value.StartsWith("{}") && reader.Value != "{x:Null}"))
                            return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Starts a process for the absolute URI of the Hyperlink that raised the event.
        /// </summary>
        private static void link_Click(object sender, RoutedEventArgs e)
        {
            Process.Start(new ProcessStartInfo((sender as Hyperlink).NavigateUri.AbsoluteUri));
        }
        /// <summary>
        /// Finds the first '[' in str and the first ']' after it, and returns the text between them
        /// only when it parses as an absolute, non-UNC file URI naming an existing file; otherwise
        /// it returns null. For ab[C:\x.png]cd, '[' is at 2 and ']' is 9 characters later, so il
        /// becomes 3, ir 8 and the result is C:\x.png. With '[' but no ']', il is the '[' index and
        /// ir is -1.
        /// </summary>
        private static string ResConverter(string str, ref int il, ref int ir)
        {
            int startIndex = str.IndexOf('[');
            ir = -1;
            if (startIndex >= 0)
            {
                il = startIndex;
                ir = str.Substring(il).IndexOf(']');
                if (ir >= 0)
                {
                    string left = str.Substring(++il, --ir);
                    Uri leftUri;
                    if (Uri.TryCreate(left, UriKind.Absolute, out leftUri) && leftUri.IsFile && !leftUri.IsUnc && File.Exists(left))
                    {
                        return left;
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    ir = -1;
                }
            }
            return null;
        }
        /// <summary>
        /// Works the same way as the receiving behavior's converter. For "ab" with no matching key,
        /// 'a' waits in the builder and the two-character miss on "ab" writes one run with its
        /// measured width; a key hit becomes a 20-pixel image instead.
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
                            Run run = new Run(sb.ToString());
                            ptmp.Inlines.Add(run);
                            // Adding 0.9 before truncation rounds most fractional widths up, so a
                            // measured 45.3 becomes 46.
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
                    // Characters that isEmojiCharacter accepts are never looked up and never join
                    // the builder; each becomes a run of its own.
                    Run run1 = new Run(str);
                    ptmp.Inlines.Add(run1);
                    iwidth += (int)(RSShellFun.MeasureTextWidth(str, 13, "Microsoft YaHei") + 0.9);
                }
            }
            return iwidth;
        }


    }
}
