using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Documents;

namespace MivaTro
{
    /// <summary>
    /// 表情列表：emojiStrList(方括号编码)、emojiStr2List(Unicode表情)、emojiPathList(图片)下标一一对应
    /// </summary>
    public static class RSEmoji
    {
        public static List<string> emojiStrList = new List<string>();
        public static List<string> emojiStr2List = new List<string>();
        public static List<string> emojiPathList = new List<string>();
        // 发送的文字 -> 图片路径
        public static Dictionary<string, string> emojiDic = new Dictionary<string, string>();

        public static void InitEmojiPathList()
        {
            if (emojiPathList.Count > 0)
                return;
            for (int code = 0x1f600; code <= 0x1f61f; code++)
            {
                string strHex = code.ToString("x");
                string strEmoji = char.ConvertFromUtf32(code);
                string strPath = "pack://application:,,,/Image/" + strHex + ".png";
                emojiStrList.Add("[" + strHex + "]");
                emojiStr2List.Add(strEmoji);
                emojiPathList.Add(strPath);
                emojiDic[strEmoji] = strPath;
            }
        }

        public static string GetEmojiImage(string txt)
        {
            int index = emojiStr2List.IndexOf(txt);
            return index >= 0 ? emojiPathList[index] : "";
        }

        public static bool isNotEmojiCharacter(char codePoint)
        {
            return (codePoint == 0x0) ||
                (codePoint == 0x9) ||
                (codePoint == 0xA) ||
                (codePoint == 0xD) ||
                ((codePoint >= 0x20) && (codePoint <= 0xD7FF)) ||
                ((codePoint >= 0xE000) && (codePoint <= 0xFFFD));
        }

        /// <summary>
        /// 富文本中所有放图片的InlineUIContainer
        /// </summary>
        public static Collection<InlineUIContainer> FindImages(RichTextBox rtb)
        {
            Collection<InlineUIContainer> images = new Collection<InlineUIContainer>();
            foreach (Block block in rtb.Document.Blocks)
            {
                Paragraph para = block as Paragraph;
                if (para == null)
                    continue;
                foreach (Inline inline in para.Inlines)
                {
                    InlineUIContainer container = inline as InlineUIContainer;
                    if (container != null && container.Child is Image)
                        images.Add(container);
                }
            }
            return images;
        }
    }
}
