using System.Collections.Generic;

namespace onlineClass.RSEmoji
{
    /// <summary>
    /// 表情:三张表按下标对应(表情图片路径、[]中的表情名、Unicode表情),emojiPathDic由Unicode表情找图片
    /// </summary>
    public static class RSEmojiClass
    {
        public static List<string> emojiPathList = new List<string>();
        public static List<string> emojiStrList = new List<string>();
        public static List<string> emojiStr2List = new List<string>();
        public static Dictionary<string, string> emojiPathDic = new Dictionary<string, string>();

        private static string[] m_strNames = { "微笑", "大笑", "流泪", "发怒", "惊讶", "害羞", "酷", "爱心", "赞", "玫瑰" };
        private static string[] m_strEmojis = { "\U0001F60A", "\U0001F604", "\U0001F622", "\U0001F620", "\U0001F62E", "\U0001F633", "\U0001F60E", "\U0001F496", "\U0001F44D", "\U0001F339" };

        /// <summary>
        /// 初始化表情列表(可重复调用)
        /// </summary>
        public static void InitEmojiPathList()
        {
            emojiPathList.Clear();
            emojiStrList.Clear();
            emojiStr2List.Clear();
            emojiPathDic.Clear();
            for (int i = 0; i < m_strNames.Length; i++)
            {
                string strPath = string.Format("pack://application:,,,/Image/Emoji/emoji_{0}.png", i + 1);
                emojiPathList.Add(strPath);
                emojiStrList.Add(m_strNames[i]);
                emojiStr2List.Add(m_strEmojis[i]);
                emojiPathDic[m_strEmojis[i]] = strPath;
            }
        }
    }
}
