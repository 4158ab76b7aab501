using System;
using System.Globalization;

namespace onlineClass
{
    /// <summary>
    /// 农历:公历日期对应的农历月、日
    /// </summary>
    public class RSChinaCalendar
    {
        private static ChineseLunisolarCalendar m_calendar = new ChineseLunisolarCalendar();
        private static string[] m_strMonths = { "正月", "二月", "三月", "四月", "五月", "六月", "七月", "八月", "九月", "十月", "冬月", "腊月" };
        private static string[] m_strDayTens = { "初", "十", "廿", "三" };
        private static string[] m_strDayUnits = { "十", "一", "二", "三", "四", "五", "六", "七", "八", "九" };

        private int m_iMonth;       //农历月(1-12)
        private bool m_bLeapMonth;  //是否闰月
        public int ChineseDay { get; private set; }     //农历日(1-30)

        public RSChinaCalendar(DateTime date)
        {
            int iYear = m_calendar.GetYear(date);
            int iMonth = m_calendar.GetMonth(date);
            int iLeap = m_calendar.GetLeapMonth(iYear);
            //有闰月的年份有13个月,闰月及其后的月份序号比月名大1
            m_bLeapMonth = iLeap > 0 && iMonth == iLeap;
            m_iMonth = (iLeap > 0 && iMonth >= iLeap) ? iMonth - 1 : iMonth;
            ChineseDay = m_calendar.GetDayOfMonth(date);
        }

        public string ChineseMonthString
        {
            get { return (m_bLeapMonth ? "闰" : "") + m_strMonths[m_iMonth - 1]; }
        }

        public string ChineseDayString
        {
            get
            {
                switch (ChineseDay)
                {
                    case 10: return "初十";
                    case 20: return "二十";
                    case 30: return "三十";
                    default: return m_strDayTens[ChineseDay / 10] + m_strDayUnits[ChineseDay % 10];
                }
            }
        }
    }
}
