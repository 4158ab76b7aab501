/*
 * Turns a message timestamp in Unix milliseconds, given as a string or a long, into display text
 * relative to now. The 'IM' parameter gives month-day and time for anything in the current
 * calendar year. Other parameters give a coarser scale: another year, a month-day date, yesterday
 * or the time of day. With 'notice', recent times become a localized word.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace onlineClass.Converter
{
    class RSDateTimeConverter:IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            //聊天时间
            if (parameter as string == "IM")
            {


                if (value == null) return "";
                long lTime = 0;
                if (value.GetType() == typeof(string))
                {
                    // Int64.Parse throws on non-numeric text; dividing by 1000 turns milliseconds
                    // into whole seconds.
                    lTime = (Int64)(Int64.Parse(value as String) / 1000);
                }
                else
                {
                    // Unboxing needs a boxed long; an int or any other type throws
                    // InvalidCastException.
                    lTime = (Int64)value / 1000;
                }

                if (lTime < 0) return "error";

                //现在时间
                DateTime _dtNow = TimeZone.CurrentTimeZone.ToLocalTime(DateTime.Now);
                //时间来自时间戳
                DateTime _dt = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)).AddSeconds(lTime);
                //两个时间差
                TimeSpan _timeSpan = DateTime.Now - _dt;

                //跨年份
                if (_dtNow.Year - _dt.Year > 0)
                {
                    return Application.Current.FindResource("YearsMore").ToString();
                }
                //未跨年份，显示月-日 时:分
                else if (_timeSpan.TotalDays < 366)
                {
                    // D2 pads to two digits, e.g. March 7 at 9:05 gives '03-07 09:05'.
                    return string.Format("{0:D2}-{1:D2} {2:D2}:{3:D2}", _dt.Month, _dt.Day, _dt.Hour, _dt.Minute);
                }
            }
            else
            {
                if (value == null) return "";
                Int64 lTime = 0;
                if (value.GetType() == typeof(string))
                {
                    lTime = (Int64)(Int64.Parse(value as String) / 1000);
                }
                else
                {
                    lTime = (Int64)value / 1000;
                }

                if (lTime < 0) return "error";

                //现在时间
                DateTime _dtNow = TimeZone.CurrentTimeZone.ToLocalTime(DateTime.Now);
                //时间来自时间戳
                DateTime _dt = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1)).AddSeconds(lTime);
                //两个时间差
                TimeSpan _timeSpan = DateTime.Now - _dt;

                //跨年份
                if (_dtNow.Year - _dt.Year > 0 && _dt.Date != _dtNow.Date.AddDays(-1))
                {
                    return Application.Current.FindResource("YearsMore").ToString();
                }
                //未跨年份且大于1天，显示月-日
                else if (_timeSpan.TotalDays > 1 && _timeSpan.TotalDays < 366 && _dt.Date != _dtNow.Date.AddDays(-1))
                {
                    return string.Format("{0:D2}-{1:D2}", _dt.Month, _dt.Day);
                }
                else if (_dt.Date == _dtNow.Date.AddDays(-1))
                {
                    return Application.Current.FindResource("Yesterday").ToString();
                }
                else if ((int)_timeSpan.TotalDays <= 0)
                {

                    if ((int)_timeSpan.TotalMinutes <= 30 && parameter as string == "notice")
                    {
                        return Application.Current.FindResource("Moment").ToString();
                    }
                    else
                    {
                        return string.Format("{0:D2}:{1:D2}", _dt.Hour, _dt.Minute);
                    }
                   
                }
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
