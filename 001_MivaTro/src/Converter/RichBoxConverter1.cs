/*
 * Value converter that turns a chat message string into FlowDocument XAML text and records a
 * display width in the static boxWidth. Messages starting with "data:" or "我:data:" are decoded
 * from base64, saved as a file and shown as one image. Messages containing any surrogate or
 * control character go through DealEmojistr; all others go through DealEmojiPic, which turns
 * bracketed codes into emoji images. Every path appends to the instance field RichboxXaml, so
 * Convert resets it first, and whichever path ran appends the closing tail. Because this state
 * lives in fields, one instance must not convert two values at once.
 */
using System;
using System.Text;
using System.Windows.Data;
using System.Windows.Controls;
using System.IO;

namespace MivaTro.Converter
{
    public class RichBoxConverter1 : IValueConverter
    {
        /// <summary>
        /// Accumulates the XAML for the current conversion and is reset at the start of every
        /// Convert.
        /// </summary>
        public string RichboxXaml = "";
        /// <summary>
        /// The head declares the gifLib prefix that AddImage2 uses for gif images and opens the
        /// single Paragraph that all content goes into.
        /// </summary>
        public string RichboxXamlHead = "<FlowDocument xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\"  xmlns:gifLib=\"clr-namespace:GifImageLib;assembly=GifImageLib\"><Paragraph FontSize=\"16\" Padding=\"0,8,0,8\" Foreground=\"#FF6A6A6F\" TextAlignment=\"Left\">";
        public string RichboxXamltail = "</Paragraph></FlowDocument>";
        /// <summary>
        /// Set by CheckIsEmoji as a side effect and read straight after by AddImage.
        /// </summary>
        public string m_EmojiPath;
        /// <summary>
        /// Pixel size of the last decoded base64 image, written by Base64StringToImage and read by
        /// AddImage2.
        /// </summary>
        public int imageWidth;
        public int imageHeight;
        public string m_extension="";
        /// <summary>
        /// Static, so shared by all instances; each conversion overwrites it with a width capped at
        /// 480.
        /// </summary>
        public static int boxWidth;
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
        {
            this.RichboxXaml = "";
            this.RichboxXaml += this.RichboxXamlHead;
            try
            {
                if (value != null)
                {
                    string tempTxt = value.ToString();
                    // Only strings longer than 10 characters are tested as data URIs, which also
                    // keeps the Substring(0, 7) call in range.
                    if (tempTxt.Length > 10)
                    {
                        if (tempTxt.Substring(0, 7) == "我:data:" || tempTxt.Substring(0, 5) == "data:")
                        {
                            // Takes the three characters after the first '/', so
                            // "data:image/png;base64,..." gives "png". The payload is everything
                            // after the first comma.
                            this.m_extension = tempTxt.Substring(tempTxt.IndexOf("/") + 1, 3);
                            string substring = tempTxt.Substring(tempTxt.IndexOf(",") + 1);
                            // Base64StringToImage is evaluated before AddImage2 runs and sets
                            // imageWidth, which AddImage2 uses for boxWidth.
                            string imagePath = Base64StringToImage(substring, this.m_extension);
                            if (imagePath == null)
                            {
                                return null;
                            }
                            AddImage2(imagePath);
                            this.RichboxXaml += this.RichboxXamltail;
                            return this.RichboxXaml;
                        }
                    }
                    // A single character outside the plain ranges of isNotEmojiCharacter sends the
                    // whole message to DealEmojistr, so bracket codes in such a message stay text.
                    // Otherwise DealEmojiPic handles the bracket codes.
                    bool sentenceiscontain = false;
                    for (int i = 0; i < tempTxt.Length; i++)
                    {
                        string tempstr = tempTxt.Substring(i, 1);
                        if (!isNotEmojiCharacter(tempstr.ToCharArray()[0]))
                        {
                            sentenceiscontain = true;
                            break;
                        }
                    }
                    if (sentenceiscontain)
                    {
                        DealEmojistr(tempTxt);
                    }
                    else
                    {
                        DealEmojiPic(tempTxt);
                    }
                    // Both paths append the closing tail themselves, so the XAML is complete here.
                    return this.RichboxXaml;
                }
                return null;
            }
            catch (Exception e)
            {
                // Any exception while building yields null, as does a null value.
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo cultureInfo)
        {
            return null;
        }

        /// <summary>
        /// Uses the same segmenting as the input box's DealEmojistr but emits XAML and estimates a
        /// width. The width starts at 22; each text segment adds 8 per byte in Encoding.Default and
        /// each emoji image adds 26, capped at 480. For example, "ab" followed by one known emoji
        /// gives 22 + 2*8 + 26 = 64.
        /// </summary>
        public void DealEmojistr(string txt)
        {
            int tempwidth = 22;
            string tempTxt = "";
            string emojiStr = "";
            int lableIndex = -1;
            int emojiIndex = -1;
            for (int i = 0; i < txt.Length; i++)
            {
                string tempstr = txt.Substring(i, 1);
                if (!isNotEmojiCharacter(tempstr.ToCharArray()[0]) && emojiIndex == -1)
                {
                    if (lableIndex != -1)
                    {
                        AddLable(tempTxt);
                        tempwidth += Encoding.Default.GetBytes(tempTxt).Length * 8;
                    }
                    lableIndex = -1;
                    emojiIndex = i;
                    emojiStr = "";
                    emojiStr += tempstr;
                }
                else if (emojiIndex != -1)
                {
                    emojiStr += tempstr;
                    if (!isNotEmojiCharacter(tempstr.ToCharArray()[0]))
                    {
                        emojiIndex = -1;
                        if (GetEmojiImage(emojiStr) != "")
                        {
                            AddImage(GetEmojiImage(emojiStr));
                            tempwidth += 26;
                        }
                        else
                        {
                            AddLable(emojiStr);
                            tempwidth += Encoding.Default.GetBytes(emojiStr).Length * 8;
                        }
                    }
                }

                // Collecting text before the segment-start check below keeps the first character
                // of a segment from being appended twice.
                if (emojiIndex == -1 && lableIndex != -1)
                {
                    tempTxt += tempstr;
                    if (i == txt.Length - 1)
                    {
                        AddLable(tempTxt);
                        tempwidth += Encoding.Default.GetBytes(tempTxt).Length * 8;
                    }
                }

                if (isNotEmojiCharacter(tempstr.ToCharArray()[0]) && emojiIndex == -1 && lableIndex == -1)
                {
                    emojiIndex = -1;
                    lableIndex = i;
                    tempTxt = "";
                    tempTxt += tempstr;
                    if (i == txt.Length - 1)
                    {
                        AddLable(tempTxt);
                        tempwidth += Encoding.Default.GetBytes(tempTxt).Length * 8;
                    }
                }
            }
            if (emojiIndex != -1)
            {
                AddLable(emojiStr);
                tempwidth += Encoding.Default.GetBytes(emojiStr).Length * 8;
            }
            if (tempwidth >= 480)
            {
                tempwidth = 480;
            }
            this.RichboxXaml += this.RichboxXamltail;
            boxWidth = tempwidth;
        }


        /// <summary>
        /// Handles bracketed codes: '[' flushes pending text and opens a code, and ']' closes it.
        /// The text between the brackets is looked up with CheckIsEmoji; a match becomes a 24×24
        /// image, otherwise the code stays as text with its brackets. Width is counted as in
        /// DealEmojistr. For example, "hi[xy]" emits the text "hi" and then an image if "xy" is in
        /// emojiStrList.
        /// </summary>
        public void DealEmojiPic(string txt)
        {
            int tempwidth = 22;
            string tempTxt = "";
            string emojiStr = "";
            int lableIndex = -1;
            int emojiIndex = -1;
            for (int i = 0; i < txt.Length; i++)
            {
                string tempstr = txt.Substring(i, 1);
                if (tempstr == "[" && emojiIndex == -1)
                {
                    if (lableIndex != -1)
                    {
                        AddLable(tempTxt);
                        tempwidth += Encoding.Default.GetBytes(tempTxt).Length * 8;
                    }
                    lableIndex = -1;
                    emojiIndex = i;
                    emojiStr = "";
                    emojiStr += tempstr;
                }
                if (emojiIndex == -1 && lableIndex != -1)
                {
                    tempTxt += tempstr;
                    if (i == txt.Length - 1)
                    {
                        AddLable(tempTxt);
                        tempwidth += Encoding.Default.GetBytes(tempTxt).Length * 8;
                    }
                }

                if (tempstr != "[" && emojiIndex == -1 && lableIndex == -1)
                {
                    emojiIndex = -1;
                    lableIndex = i;
                    tempTxt = "";
                    tempTxt += tempstr;
                    if (i == txt.Length - 1)
                    {
                        AddLable(tempTxt);
                        tempwidth += Encoding.Default.GetBytes(tempTxt).Length * 8;
                    }
                }
                if (emojiIndex != -1)
                {
                    if (i != emojiIndex)
                    {
                        emojiStr += tempstr;
                    }
                    if (tempstr == "]")
                    {
                        emojiIndex = -1;
                        // Substring(1, Length - 2) strips the brackets, so "[xy]" gives "xy".
                        if (CheckIsEmoji(emojiStr.Substring(1, emojiStr.Length - 2)))
                        {
                            AddImage(m_EmojiPath);
                            tempwidth += 26;
                        }
                        else
                        {
                            AddLable(emojiStr);
                            tempwidth += Encoding.Default.GetBytes(emojiStr).Length * 8;
                        }
                    }
                    else
                    {
                        // A code still open at the end of the message is emitted as text; "a[ab"
                        // gives the text "a" and then "[ab".
                        if (i == txt.Length - 1)
                        {
                            AddLable(emojiStr);
                            tempwidth += Encoding.Default.GetBytes(emojiStr).Length * 8;
                        }
                    }
                }
            }
            if (tempwidth >= 480)
            {
                tempwidth = 480;
            }
            this.RichboxXaml += this.RichboxXamltail;
            boxWidth = tempwidth;
        }


        /// <summary>
        /// SecurityElement.Escape replaces &amp;, &lt;, &gt;, quotes and apostrophes with entities,
        /// so the message text stays a valid Text attribute value.
        /// </summary>
        public void AddLable(string txt)
        {
            string head = "<Run BaselineAlignment=\"Center\" Text=\"";
            string info = System.Security.SecurityElement.Escape(txt);
            string tail = "\"/>";
            string temp = head + info + tail;
            this.RichboxXaml += temp;
        }
        /// <summary>
        /// The path is escaped the same way before it goes into the Source attribute, and the image
        /// is fixed at 24×24.
        /// </summary>
        public void AddImage(string txt)
        {
            string extension = Path.GetExtension(txt);
            string head = "<InlineUIContainer><Image Height = \"24\" Width = \"24\" Source = \"";
            string info = System.Security.SecurityElement.Escape(txt);
            string tail = "\"/></InlineUIContainer>";
            string temp = head + info + tail;
            this.RichboxXaml += temp;
        }
        /// <summary>
        /// Unlike AddImage, it sets no size, so the image shows at its natural size. Gif files use
        /// gifLib:GifImage instead of Image.
        /// </summary>
        public void AddImage2(string txt)
        {
            string extension = Path.GetExtension(txt);
            //如果是gif图标，需要特别处理
            string head = "<InlineUIContainer><Image  Source = \"";
            string info = System.Security.SecurityElement.Escape(txt);
            string tail = "\"/></InlineUIContainer>";
            if (extension == ".gif")
            {
                head = "<InlineUIContainer><gifLib:GifImage  Source = \"";
                info = System.Security.SecurityElement.Escape(txt);
            }
            string temp = head + info + tail;
            this.RichboxXaml += temp;
            // boxWidth takes the decoded image width, capped at 480.
            if (this.imageWidth >= 480)
            {
                boxWidth = 480;
            }
            else
            {

                boxWidth = this.imageWidth;
            }
        }
        /// <summary>
        /// emojiStrList and emojiPathList are parallel lists: the index of the matching code
        /// selects the image path, which is stored in m_EmojiPath for the caller.
        /// </summary>
        public bool CheckIsEmoji(string txt)
        {
            foreach (string item in RSEmoji.emojiStrList)
            {
                if (txt == item)
                {
                    int index = RSEmoji.emojiStrList.IndexOf(item);
                    this.m_EmojiPath = RSEmoji.emojiPathList[index];
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Maps a two-character emoji string through emojiStr2List to the path at the same index in
        /// emojiPathList. An empty string means no match, and callers test for it.
        /// </summary>
        public string GetEmojiImage(string txt)
        {
            foreach (string item in RSEmoji.emojiStr2List)
            {
                if (txt == item)
                {
                    int index = RSEmoji.emojiStr2List.IndexOf(item);
                    return RSEmoji.emojiPathList[index];
                }
            }
            return "";
        }
        /// <summary>
        /// Maps a code from emojiStrList to the emoji string at the same index in emojiStr2List, or
        /// "" when it is not found.
        /// </summary>
        public string GetEmojiStr(string txt)
        {
            foreach (string item in RSEmoji.emojiStrList)
            {
                if (txt == item)
                {
                    int index = RSEmoji.emojiStrList.IndexOf(item);
                    return RSEmoji.emojiStr2List[index];
                }
            }
            return "";
        }

        /// <summary>
        /// Returns true for NUL, tab, line feed, carriage return, U+0020–U+D7FF and U+E000–U+FFFD.
        /// It returns false for surrogate halves, other control characters and U+FFFE/U+FFFF. It
        /// tests one UTF-16 unit at a time, so every character outside the Basic Multilingual Plane
        /// fails it.
        /// </summary>
        private static bool isNotEmojiCharacter(char codePoint)
        {
            if ((codePoint == 0x0) ||
                (codePoint == 0x9) ||
                (codePoint == 0xA) ||
                (codePoint == 0xD) ||
                ((codePoint >= 0x20) && (codePoint <= 0xD7FF)) ||
                ((codePoint >= 0xE000) && (codePoint <= 0xFFFD)))
                return true;
            return false;
        }

        /// <summary>
        /// Decodes the base64 payload with System.Drawing and records its pixel size. It saves the
        /// image under a new GUID name in the elmerio folder of the roaming application data folder
        /// and returns the saved path, or null on any failure.
        /// </summary>
        public string Base64StringToImage(string strbase64, string extention)
        {
            // Rejecting invalid file-name characters keeps the extension from adding path
            // separators to the file name.
            if (extention == null || extention.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                return null;
            }
            string imageName = Guid.NewGuid().ToString() + "." + extention;
            string filepath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData).Replace("\\", "/") + "//elmerio//" + imageName;
            try
            {
                byte[] arr = System.Convert.FromBase64String(strbase64);
                using (MemoryStream ms = new MemoryStream(arr))
                using (System.Drawing.Image image = System.Drawing.Image.FromStream(ms))
                {
                    // Width and height are stored before Save, so they describe this image even if
                    // saving then fails.
                    imageWidth = image.Width;
                    imageHeight = image.Height;
                    image.Save(filepath);
                    return filepath;
                }
            }
            catch (Exception e)
            {
            }
            return null;
        }
    }
}
