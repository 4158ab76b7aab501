/*
 * Turns a chat message string into either a FlowDocument of text runs and images or an estimated
 * bubble width, depending on the binding's target type. Convert builds a fresh document and
 * paragraph in instance fields, then routes the text one of three ways. A base64 data URI is
 * decoded to a file and shown as a picture. Text with surrogate or control characters goes through
 * DealEmojistr. Everything else goes through DealEmojiPic, which swaps bracketed codes for icons.
 * The helpers append inlines to the shared paragraph and write the width to the static boxWidth,
 * so a width binding reads whatever the latest conversion on any instance left there.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace onlineClass.Converter
{
    public class RichBoxConverter2 : IValueConverter
    {

        /// <summary>
        /// Icon path from the latest successful CheckIsEmoji call; DealEmojiPic reads it right
        /// after that call, and a miss leaves the previous value in place.
        /// </summary>
        public string m_EmojiPath;
        /// <summary>
        /// Pixel size of the last decoded base64 picture, set by Base64StringToImage and read by
        /// AddImage2.
        /// </summary>
        public int imageWidth = 0;
        public int imageHeight = 0;
        /// <summary>
        /// Replaced on every Convert call; the helpers only add to para, the single block of
        /// mcFlowDoc.
        /// </summary>
        FlowDocument mcFlowDoc;
        Paragraph para;
        /// <summary>
        /// Static, so every instance shares it; it holds the width in pixels from the most recent
        /// conversion, at most 480.
        /// </summary>
        public static int boxWidth = 0;
        public string m_extension = "";
        public object Convert(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            try
            {
                if (value != null)
                {
                    string txt = value.ToString();
                    mcFlowDoc = new FlowDocument();
                    para = new Paragraph();
                    para.FontSize = 16;
                    para.Padding = new Thickness(0, 8, 0, 8);
                    para.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF6A6A6F"));
                    para.TextAlignment = TextAlignment.Left;
                    mcFlowDoc.Blocks.Add(para);

                    // A length over 10 keeps both Substring calls in range; the first form is the
                    // same data URI with a two-character prefix.
                    if (txt.Length > 10 && ((txt.Substring(0, 7) == "我:data:") || (txt.Substring(0, 5) == "data:")))
                    {
                        // Takes the three characters after the first '/', e.g.
                        // 'image/png;base64,...' gives 'png'; the payload is everything after the
                        // first comma.
                        m_extension  = txt.Substring(txt.IndexOf("/") + 1, 3);
                        string m_str64 = txt.Substring(txt.IndexOf(",") + 1);
                        // The argument is evaluated first, so imageWidth is set before AddImage2
                        // reads it; a failed decode yields null, the Uri constructor then throws,
                        // and the catch returns null.
                        AddImage2(Base64StringToImage(m_str64, m_extension), para);
                    }
                    else
                    {
                        bool _isEmoji = false;
                        // One character rejected by isNotEmojiCharacter, such as either half of a
                        // surrogate pair, sends the whole text to DealEmojistr; otherwise only
                        // bracket codes are looked for.
                        for (int i = 0; i < txt.Length; ++i)
                        {

                            if (!isNotEmojiCharacter(txt.Substring(i, 1).ToCharArray()[0]))
                            {
                                _isEmoji = true;
                                break;
                            }
                        }

                        if (_isEmoji)
                        {
                            DealEmojistr(txt);
                        }
                        else
                        {
                            DealEmojiPic(txt);
                        }
                    }

                    // A FlowDocument target gets the document; any other target gets the width
                    // just computed.
                    if (targetType.Name == "FlowDocument")
                    {
                        return mcFlowDoc;
                    }
                    else
                    {
                        return boxWidth;
                    }


                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo cultureInfo)
        {
            return null;
        }

        /// <summary>
        /// Splits the text into runs of ordinary characters and emoji sequences. A sequence opens
        /// at one character rejected by isNotEmojiCharacter and closes at the next one, so a
        /// surrogate pair forms one sequence. A sequence found by GetEmojiImage becomes a 24-pixel
        /// icon; otherwise it stays as text. Width starts at 22, adds 26 per icon and 8 per byte of
        /// text in the system default encoding, and is capped at 480. E.g. 'ab' plus one known
        /// emoji gives 22 + 16 + 26 = 64.
        /// </summary>
        public void DealEmojistr(String txt)
        {
            int count = 22;
            string txt1 = "";
            string txt2 = "";
            // starTextNum marks an open text run and starTextNum2 an open emoji sequence; -1 means
            // none, and at most one is set at a time.
            Int32 starTextNum = -1;
            Int32 starTextNum2 = -1;
            for (int i = 0; i < txt.Length; ++i)
            {

                //emoji
                string _text = txt.Substring(i, 1);
                if (!isNotEmojiCharacter(_text.ToCharArray()[0]) && starTextNum2 == -1)
                {
                    //是emoji
                    if (starTextNum != -1)
                    {
                        // Pending text is flushed before the emoji so inline order follows the
                        // input.
                        AddLable(txt1, para);
                        count += Encoding.Default.GetBytes(txt1).Length * 8;
                    }
                    starTextNum = -1;
                    starTextNum2 = i;
                    txt2 = "";
                    txt2 += _text;

                }
                //是emoji
                else if (starTextNum2 != -1)
                {
                    txt2 += _text;
                    if (!isNotEmojiCharacter(_text.ToCharArray()[0]))
                    {
                        starTextNum2 = -1;
                        if (GetEmojiImage(txt2) != "")
                        {
                            AddImage(GetEmojiImage(txt2), para);
                            count += 26;
                        }
                        else
                        {
                            AddLable(txt2, para);
                            count += Encoding.Default.GetBytes(txt2).Length * 8;
                        }
                    }

                }

                // The last character of the input flushes the current text run, because no later
                // emoji will.
                if (starTextNum2 == -1 && starTextNum != -1)
                {

                    txt1 += _text;

                    if (i == (txt.Length - 1))
                    {

                        AddLable(txt1, para);

                        count += Encoding.Default.GetBytes(txt1).Length * 8;
                    }
                }
                // The double negation is true for an ordinary character; with nothing open, it
                // starts a new text run.
                if ((!isNotEmojiCharacter(_text.ToCharArray()[0]) == false) && starTextNum2 == -1 && starTextNum == -1)
                {
                    starTextNum2 = -1;
                    starTextNum = i;
                    txt1 = "";
                    txt1 += _text;
                    if (i == (txt.Length - 1))
                    {
                        AddLable(txt1, para);
                        count += Encoding.Default.GetBytes(txt1).Length * 8;
                    }
                }
            }
            // A sequence still open at the end of input is kept as text.
            if (starTextNum2 != -1)
            {
                AddLable(txt2, para);
                count += Encoding.Default.GetBytes(txt2).Length * 8;
            }
            if (count >= 480)
            {
                count = 480;
            }
            boxWidth = count;


        }
        /// <summary>
        /// Uses the same run splitting and width rules as DealEmojistr, but a token runs from '['
        /// to the next ']'. CheckIsEmoji looks up the text between the brackets; a hit adds that
        /// icon, and a miss keeps the whole bracketed token as text. E.g. 'hi[x]' with 'x' in the
        /// table gives the run 'hi', one icon, and width 22 + 16 + 26 = 64.
        /// </summary>
        public void DealEmojiPic(String txt)
        {
            int count = 22;
            string txt1 = "";
            string txt2 = "";
            Int32 starTextNum = -1;
            Int32 starTextNum2 = -1;
            for (int i = 0; i < txt.Length; ++i)
            {

                //emoji
                string _text = txt.Substring(i, 1);
                if (_text == "[" && starTextNum2 == -1)
                {
                    //是emoji
                    if (starTextNum != -1)
                    {

                        AddLable(txt1, para);
                        count += Encoding.Default.GetBytes(txt1).Length * 8;
                    }
                    starTextNum = -1;
                    starTextNum2 = i;
                    txt2 = "";
                    txt2 += _text;
                    if (i == (txt.Length - 1))
                    {
                        AddLable(txt2, para);
                        count += Encoding.Default.GetBytes(txt2).Length * 8;
                    }
                }
                if (starTextNum2 == -1 && starTextNum != -1)
                {

                    txt1 += _text;

                    if (i == (txt.Length - 1))
                    {

                        AddLable(txt1, para);
                        count += Encoding.Default.GetBytes(txt1).Length * 8;
                    }
                }
                if (_text != "[" && starTextNum2 == -1 && starTextNum == -1)
                {
                    starTextNum2 = -1;
                    starTextNum = i;
                    txt1 = "";
                    txt1 += _text;
                    if (i == (txt.Length - 1))
                    {
                        AddLable(txt1, para);
                        count += Encoding.Default.GetBytes(txt1).Length * 8;
                    }

                }




                //是emoji
                if (i != starTextNum2 && starTextNum2 != -1)
                {
                    txt2 += _text;
                    if (_text == "]")
                    {
                        starTextNum2 = -1;
                        // CheckIsEmoji stores the matched icon in m_EmojiPath, which the next line
                        // reads, so the two calls must stay in this order.
                        if (CheckIsEmoji(txt2.Substring(1, txt2.Length - 2)))
                        {

                            AddImage(m_EmojiPath, para);
                            count += 26;
                        }
                        else
                        {
                            AddLable(txt2, para);
                            count += Encoding.Default.GetBytes(txt2).Length * 8;
                        }
                    }
                    else if (i == (txt.Length - 1))
                    {

                        AddLable(txt2, para);
                        count += Encoding.Default.GetBytes(txt2).Length * 8;
                    }

                }
            }
            if (count >= 480)
            {
                count = 480;
            }
            boxWidth = count;


        }
        public void AddLable(String txt, Paragraph para)
        {
            Run run = new Run(txt);
            //设置基线对齐类型
            run.BaselineAlignment = BaselineAlignment.Center;
            para.Inlines.Add(run);
           
        }
        /// <summary>
        /// Shows the file at a fixed 24×24 inside an InlineUIContainer; the path must form an
        /// absolute URI or the Uri constructor throws, which Convert turns into null.
        /// </summary>
        public void AddImage(String txt, Paragraph para)
        {
            string txt1 = Path.GetExtension(txt);
            System.Uri myUri = new System.Uri(txt);
            BitmapImage bitmapImge = new BitmapImage(myUri);

            System.Windows.Controls.Image image = new System.Windows.Controls.Image();
            image.Source = bitmapImge;
            image.Width = 24;
            image.Height = 24;
            InlineUIContainer container1 = new InlineUIContainer(image);
            para.Inlines.Add(container1);
        }
        /// <summary>
        /// Adds the decoded picture at its natural size and sets boxWidth from imageWidth, capped
        /// at 480, rather than from text length.
        /// </summary>
        public void AddImage2(String txt, Paragraph para)
        {
            string txt1 = Path.GetExtension(txt);
            System.Uri myUri = new System.Uri(txt);
            BitmapImage bitmapImge = new BitmapImage(myUri);

            System.Windows.Controls.Image image = new System.Windows.Controls.Image();
            image.Source = bitmapImge;
            InlineUIContainer container1 = new InlineUIContainer(image);
            para.Inlines.Add(container1);
            if (imageWidth >= 480)
            {
                boxWidth = 480;
            }
            else
            {
                boxWidth = imageWidth;
            }
        }
        /// <summary>
        /// Linear search of emojiStrList; the path at the same index of emojiPathList goes into
        /// m_EmojiPath, so the two lists are read as parallel.
        /// </summary>
        public bool CheckIsEmoji(string txt)
        {
            foreach (String _str in RSEmoji.RSEmojiClass.emojiStrList)
            {
                if (txt == _str)
                {
                    int index = RSEmoji.RSEmojiClass.emojiStrList.IndexOf(_str);
                    m_EmojiPath = RSEmoji.RSEmojiClass.emojiPathList[index];
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Maps a sequence to its icon through the parallel emojiStr2List and emojiPathList; an
        /// empty string means no match.
        /// </summary>
        public string GetEmojiImage(string txt)
        {
            foreach (String _str in RSEmoji.RSEmojiClass.emojiStr2List)
            {
                if (txt == _str)
                {
                    int index = RSEmoji.RSEmojiClass.emojiStr2List.IndexOf(_str);
                   
                    return RSEmoji.RSEmojiClass.emojiPathList[index];
                }
            }
            return "";
        }
        /// <summary>
        /// Maps an entry of emojiStrList to the entry at the same index of emojiStr2List, or to an
        /// empty string if absent.
        /// </summary>
        public string GetEmojiStr(string txt)
        {
            foreach (String _str in RSEmoji.RSEmojiClass.emojiStrList)
            {
                if (txt == _str)
                {
                    int index = RSEmoji.RSEmojiClass.emojiStrList.IndexOf(_str);

                    return RSEmoji.RSEmojiClass.emojiStr2List[index];
                }
            }
            return "";
        }
        /// <summary>
        /// True for the null character, tab, LF, CR, 0x20–0xD7FF and 0xE000–0xFFFD. False for other
        /// control characters, 0xFFFE, 0xFFFF and the surrogate range 0xD800–0xDFFF, so each half
        /// of a surrogate pair counts as emoji.
        /// </summary>
        private static bool isNotEmojiCharacter(char codePoint)
        {
            return ((codePoint == 0x0) ||
                    (codePoint == 0x9) ||
                    (codePoint == 0xA) ||
                    (codePoint == 0xD) ||
                    ((codePoint >= 0x20) && (codePoint <= 0xD7FF)) ||
                    ((codePoint >= 0xE000) && (codePoint <= 0xFFFD)));
        }
        /// <summary>
        /// Decodes the payload with System.Drawing, stores its pixel size, saves it under a new
        /// GUID file name in a subfolder of the roaming application-data folder, and returns that
        /// path. Every call writes a new file, and any failure returns null.
        /// </summary>
        public string Base64StringToImage(string strbase64, string extention)
        {
           

            string pImgName = System.Guid.NewGuid().ToString() + "."+ extention;
            string pSelectfilename = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData).Replace("\\", "/") + "//elmerio//" + pImgName;

            try
            {
                using (MemoryStream ms = new MemoryStream(System.Convert.FromBase64String(strbase64)))
                using (System.Drawing.Image image = System.Drawing.Image.FromStream(ms))
                {
                    imageWidth = image.Width;
                    imageHeight = image.Height;
                    image.Save(pSelectfilename);
                    return pSelectfilename;
                }
            }
            catch { }
            return null;
        }

    }
}
