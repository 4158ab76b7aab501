/*
 * Supplies display values for a schedule calendar and the schedule editor, selected by the
 * ConverterParameter. Date branches compare the bound DateTime with DateTime.Now to pick today's
 * label, brushes, and Gregorian or RSChinaCalendar day texts. Other branches adjust a width, strip
 * line breaks, choose edit or new titles, and map the current user's attendance status to a
 * ComboBox index. The four RemindType parameters link an int reminder code to booleans in both
 * directions: Convert reports whether the code matches, and ConvertBack writes the code back only
 * when a value becomes true.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace onlineClass.Converter
{
    class RSScheduleDateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Today's cell shows the DateSelectionDateToday resource instead of its day number;
            // the comparison uses year, month and day only, so the time of day is ignored.
            if((parameter as string) == "ShowMonthDays")
            {
                // GetType is called on value, so a null value throws here; the other DateTime
                // branches below have the same requirement.
                if(value.GetType() == typeof(DateTime))
                {
                    DateTime date = (DateTime)value;
                    DateTime now = DateTime.Now;
                    if( date.Day == now.Day && date.Year == now.Year && date.Month == now.Month)
                    {
                        return System.Windows.Application.Current.FindResource("DateSelectionDateToday").ToString();
                    }
                    else
                    {
                        return date.Day.ToString();
                    }
                }
                else
                {
                    return null;
                }
            }
            // Today gets its own background brush, and other dates and non-DateTime values share
            // the default brush.
            if ((parameter as string) == "ShowToDayBackground")
            {
                if (value.GetType() == typeof(DateTime))
                {
                    DateTime date = (DateTime)value;
                    DateTime now = DateTime.Now;
                    if (date.Day == now.Day && date.Year == now.Year && date.Month == now.Month)
                    {
                        return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF4BCDCF"));
                    }
                    else
                    {
                        return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#01FFFFFF"));
                    }
                }
                return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#01FFFFFF"));
            }
            // Today gets its own foreground brush, other days of the current month get a second
            // brush, and days of other months get a third.
            if ((parameter as string) == "ShowToDayForeground")
            {
                if (value.GetType() == typeof(DateTime))
                {
                    DateTime date = (DateTime)value;
                    DateTime now = DateTime.Now;
                    if (date.Day == now.Day && date.Year == now.Year && date.Month == now.Month)
                    {
                        return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFFFF"));
                    }
                    else
                    {
                        // Only the month number is compared, so the same month of another year
                        // counts as the current month.
                        if(date.Month == now.Month)
                        {
                            return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF36363A"));
                        }
                        else
                        {
                            return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFCCCCCC"));
                        }
                    }
                }
                return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF36363A"));
            }
            // Same as the foreground above, but without the other-month distinction.
            if ((parameter as string) == "ShowWeekDayForeground")
            {
                if (value.GetType() == typeof(DateTime))
                {
                    DateTime date = (DateTime)value;
                    DateTime now = DateTime.Now;
                    if (date.Day == now.Day && date.Year == now.Year && date.Month == now.Month)
                    {
                        return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFFFF"));
                    }
                    else
                    {
                        return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF36363A"));
                    }
                }
                return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF36363A"));
            }
            // There is no today case here; the brush depends only on whether the month number
            // equals the current month.
            if ((parameter as string) == "ShowToChineseDayForeground")
            {
                if (value.GetType() == typeof(DateTime))
                {
                    DateTime date = (DateTime)value;
                    DateTime now = DateTime.Now;
                        if (date.Month == now.Month)
                        {
                            return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF9899A1"));
                        }
                        else
                        {
                            return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFCCCCCC"));
                        }
                }
                return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF9899A1"));
            }
            if ((parameter as string) == "ShowMonthChineseDays")
            {
                if (value.GetType() == typeof(DateTime))
                {
                    RSChinaCalendar chca = new RSChinaCalendar((DateTime)value);
                    // On day 1 of a Chinese month the month name is shown instead of the day text.
                    if(chca.ChineseDay != 1)
                    {
                        return chca.ChineseDayString;
                    }
                    else
                    {
                        return chca.ChineseMonthString;
                    }
                }
                else
                {
                    return null;
                }
            }
            if ((parameter as string) == "ShowChineseDay")
            {
                if (value.GetType() == typeof(DateTime))
                {
                    RSChinaCalendar chca = new RSChinaCalendar((DateTime)value);
                    // The full text is the month string followed by the day string.
                    return chca.ChineseMonthString + chca.ChineseDayString;
                }
                else
                {
                    return null;
                }
            }
            if ((parameter as string) == "ShowScheduleWarp")
            {
                if (value.GetType() == typeof(double))
                {
                    // Returns the bound double minus 25, so 300.0 becomes 275.0; a non-double
                    // value returns null.
                    return ((double)value) - 25.0;
                }
                else
                {
                    return null;
                }
            }
            if ((parameter as string) == "ShowScheduleContentNoWarp")
            {
                if(value==null)
                {
                    return null;
                }
                if (value.GetType() == typeof(string))
                {
                    // Every carriage return and line feed is removed with nothing put in their
                    // place, so text on either side of a break is joined directly.
                    return ((string)value).Replace("\r", "").Replace("\n","");
                }
                else
                {
                    return null;
                }
            }
            // Each RemindType parameter returns true when the int code matches its own value (No
            // is 1, Minute 2, Hour 3, Day 4); a non-int value gives false.
            if ((parameter as string) == "RemindTypeMinute")
            {
                if (value.GetType() == typeof(int))
                {
                    if (((int)value) == 2)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            if ((parameter as string) == "RemindTypeHour")
            {
                if (value.GetType() == typeof(int))
                {
                    if (((int)value) == 3)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            if ((parameter as string) == "RemindTypeDay")
            {
                if (value.GetType() == typeof(int))
                {
                    if (((int)value) == 4)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            if ((parameter as string) == "RemindTypeNo")
            {
                if (value.GetType() == typeof(int))
                {
                    if (((int)value) == 1)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            if ((parameter as string) == "EditTitle")
            {
                // Unboxes to bool, so value must be a boxed bool; true selects the edit title and
                // false the new title.
                if ((bool)value)
                {
                    return System.Windows.Application.Current.FindResource("EditScheduleTitle").ToString();
                }
                else
                {
                    return System.Windows.Application.Current.FindResource("NewScheduleTitle").ToString();
                }
            }
            if ((parameter as string) == "EditButton")
            {
                // Same rule as above: true selects the edit button text and false the publish
                // text.
                if ((bool)value)
                {
                    return System.Windows.Application.Current.FindResource("ScheduleEditButton").ToString();
                }
                else
                {
                    return System.Windows.Application.Current.FindResource("SchedulePublishButton").ToString();
                }
            }
            // Finds the entry whose userId equals RSShellData.g_UserID and maps its scheduleStatus
            // 2, 3 and 4 to index 0, 1 and 2; for example status 3 returns 1.
            if ((parameter as string) == "ComboxSelectIndex")
            {
                if (value==null)
                {
                    return 0;
                }
                if (value.GetType() == typeof(System.Collections.ObjectModel.ObservableCollection<onlineClass.MainView.SchedulePage.ViewModel.RSScheduleDrawerPageUsersViewModel>))
                {
                    foreach (onlineClass.MainView.SchedulePage.ViewModel.RSScheduleDrawerPageUsersViewModel item in value as System.Collections.ObjectModel.ObservableCollection<onlineClass.MainView.SchedulePage.ViewModel.RSScheduleDrawerPageUsersViewModel>)
                    {
                        if(item.userId == RSShellData.g_UserID)
                        {
                            // A matching entry with any other status does not return, so the loop
                            // goes on through later entries.
                            if(item.scheduleStatus == 2)
                            {
                                return 0;
                            }
                            else if(item.scheduleStatus == 3)
                            {
                                return 1;
                            }
                            else if (item.scheduleStatus == 4)
                            {
                                return 2;
                            }

                        }
                    }
                }

                // Null input, another collection type, or no entry with a mapped status all select
                // index 0.
                return 0;
            }

            // Unknown parameters return null.
            return null;
        }

        /// <summary>
        /// Reverses the RemindType branches: true yields that option's code, while false returns
        /// Binding.DoNothing, so clearing one option does not overwrite the code set by another.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if ((parameter as string) == "RemindTypeMinute")
            {
                if (value.GetType() == typeof(bool))
                {
                    return (bool)value ? (object)2 : Binding.DoNothing;
                }
            }
            if ((parameter as string) == "RemindTypeHour")
            {
                if (value.GetType() == typeof(bool))
                {
                    return (bool)value ? (object)3 : Binding.DoNothing;
                }
            }
            if ((parameter as string) == "RemindTypeDay")
            {
                if (value.GetType() == typeof(bool))
                {
                    return (bool)value ? (object)4 : Binding.DoNothing;
                }
            }
            if ((parameter as string) == "RemindTypeNo")
            {
                if (value.GetType() == typeof(bool))
                {
                    return (bool)value ? (object)1 : Binding.DoNothing;
                }
            }

            // Other parameters, and non-bool values for the RemindType parameters, return null.
            return null;
        }

    }
}
