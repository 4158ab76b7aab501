/*
 * Produces the time label text shown above an IM chat message, and also sets that Label's
 * Visibility. Convert finds the bound message in the chat list by StrIMID. GetTimeShow then
 * compares its send timestamp with that of the message just before it. A gap of 180 seconds or
 * less yields empty text and a collapsed label, and a larger gap yields a relative time string
 * chosen by how long ago the message was sent.
 */
using onlineClass.MainView.IMPage.ViewModel;
using System;
using System.Windows.Controls;
using System.Windows.Data;

namespace onlineClass.Converter
{
    class RSIMTimeMultiValueConverter : IMultiValueConverter
    {
        /// <summary>
        /// Expects three bindings in this order: the message item, the content view model holding
        /// ObsIMChatContent, and the Label to show or hide. Types are compared exactly, and a null
        /// entry throws on GetType.
        /// </summary>
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                if (value[0].GetType() == typeof(RSIMContentItemViewModel) && value[1].GetType() == typeof(RSIMContentViewModel) && value[2].GetType() == typeof(Label))
                {
                    RSIMContentItemViewModel currentImContentItem = value[0] as RSIMContentItemViewModel;
                    RSIMContentViewModel imContentVM = value[1] as RSIMContentViewModel;

                    // Linear search by StrIMID; if the item is not in the list, the loop ends and
                    // empty text is returned without changing the label's visibility.
                    for (int i = 0; i < imContentVM.ObsIMChatContent.Count; i++)
                    {
                        if (currentImContentItem.StrIMID == imContentVM.ObsIMChatContent[i].StrIMID)
                        {
                            // The first message is compared against timestamp "0", so its time is
                            // shown unless its own timestamp is within 180 seconds of the epoch.
                            if (i == 0)
                            {
                                string strTimeShow = GetTimeShow(currentImContentItem.StrIMSendTimeStamp, "0");

                                if (strTimeShow == "")
                                {
                                    ((Label)value[2]).Visibility = System.Windows.Visibility.Collapsed;

                                    return "";
                                }
                                else
                                {
                                    ((Label)value[2]).Visibility = System.Windows.Visibility.Visible;

                                    return strTimeShow;
                                }
                            }

                            // Later messages are compared with the entry just before them in the
                            // list, so the list order decides which gaps are measured.
                            string strTimeShowTwo = GetTimeShow(currentImContentItem.StrIMSendTimeStamp, imContentVM.ObsIMChatContent[i - 1].StrIMSendTimeStamp);

                            if (strTimeShowTwo == "")
                            {
                                ((Label)value[2]).Visibility = System.Windows.Visibility.Collapsed;

                                return "";
                            }
                            else
                            {
                                ((Label)value[2]).Visibility = System.Windows.Visibility.Visible;

                                return strTimeShowTwo;
                            }
                        }
                    }
                }
                return "";
            }
            return "";
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }

        /// <summary>
        /// Both arguments are epoch timestamps in milliseconds held as decimal strings; long.Parse
        /// throws on null or non-numeric text, and integer division by 1000 drops the milliseconds.
        /// </summary>
        private string GetTimeShow(string item, string preitem)
        {
            long itemTicks = long.Parse(item) / 1000;
            long preitemTicks = long.Parse(preitem) / 1000;

            // Only gaps over 180 seconds show a time. Example: item "500000" and preitem "300000"
            // give 500 and 300 seconds, a 200-second gap, so a time string is built.
            if (Math.Abs(itemTicks - preitemTicks) > 180)
            {
                DateTime thisNow = System.TimeZone.CurrentTimeZone.ToLocalTime(System.DateTime.Now);
                // The epoch is converted to local time before the seconds are added, so the hours
                // and minutes printed below are local clock values.
                DateTime diaplayTime1 = System.TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)).AddSeconds(itemTicks);
                TimeSpan displayTimespan = System.DateTime.Now - diaplayTime1;
                // A message from an earlier calendar year shows the YearsMore resource, except
                // when it falls on the calendar day just before today, which drops through to the
                // checks below.
                if ((thisNow.Year - diaplayTime1.Year) > 0 && (thisNow.Date - diaplayTime1.Date).Days != 1)
                {
                    return System.Windows.Application.Current.FindResource("YearsMore").ToString();
                }
                else if (displayTimespan.TotalDays > 1 && displayTimespan.TotalDays < 366)
                {
                    return string.Format("{0:D2}-{1:D2} {2:D2}:{3:D2}", diaplayTime1.Month, diaplayTime1.Day, diaplayTime1.Hour, diaplayTime1.Minute);
                }
                else if ((int)displayTimespan.TotalDays > 0 && (int)displayTimespan.TotalDays < 1 || (thisNow.Date - diaplayTime1.Date).Days == 1)
                {
                    return string.Format("{0} {1:D2}:{2:D2}", System.Windows.Application.Current.FindResource("Yesterday").ToString(), diaplayTime1.Hour, diaplayTime1.Minute);
                }
                else if ((int)displayTimespan.TotalDays <= 0)
                {
                    return string.Format("{0:D2}:{1:D2}", diaplayTime1.Hour, diaplayTime1.Minute);
                }
                else
                {
                    return "";
                }
            }
            else
            {
                return "";
            }
        }
    }
}
