using System;
using onlineClass.RSEmoji;
using Xunit;

namespace onlineClass.Tests
{
    // The converters under Converter/ implement IValueConverter/IMultiValueConverter (PresentationFramework),
    // so none of them loads without WPF: their date and schedule rules are checked by reading only.
    public class CommonControlsTests
    {
        [Theory]
        [InlineData(2024, 2, 10, 1, "正月", "初一")]
        [InlineData(2024, 2, 19, 10, "正月", "初十")]
        [InlineData(2023, 3, 22, 1, "闰二月", "初一")]
        [InlineData(2023, 4, 20, 1, "三月", "初一")]
        public void ChinaCalendarNamesTheLunarMonthAndDayAcrossLeapMonths(int y, int m, int d, int iDay, string strMonth, string strDay)
        {
            var chca = new RSChinaCalendar(new DateTime(y, m, d));
            Assert.Equal(iDay, chca.ChineseDay);
            Assert.Equal(strMonth, chca.ChineseMonthString);
            Assert.Equal(strDay, chca.ChineseDayString);
        }

        [Fact]
        public void EmojiListsStayParallelWhenInitialisedTwice()
        {
            RSEmojiClass.InitEmojiPathList();
            RSEmojiClass.InitEmojiPathList();
            Assert.Equal(RSEmojiClass.emojiPathList.Count, RSEmojiClass.emojiStrList.Count);
            Assert.Equal(RSEmojiClass.emojiPathList.Count, RSEmojiClass.emojiStr2List.Count);
            for (int i = 0; i < RSEmojiClass.emojiStr2List.Count; i++)
            {
                Assert.Equal(i, RSEmojiClass.emojiStrList.IndexOf(RSEmojiClass.emojiStrList[i]));
                Assert.Equal(RSEmojiClass.emojiPathList[i], RSEmojiClass.emojiPathDic[RSEmojiClass.emojiStr2List[i]]);
            }
        }
    }
}
