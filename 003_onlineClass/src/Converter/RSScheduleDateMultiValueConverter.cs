/*
 * Picks WPF display values for the schedule calendar and its event lists from several bound
 * inputs. Convert reads the parameter string to decide how the value array is laid out and which
 * result to build. The results are brushes, title strings, bools, trimmed event lists, row
 * heights, button text and visibility, reminder-option lists and list indexes. Several branches
 * change a collection passed in through the bindings and return that same instance rather than
 * building a new one. ConvertBack returns null, so these bindings only run from source to target.
 */
using onlineClass.CommonViewModel;
using onlineClass.MainView.SchedulePage.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Media;

namespace onlineClass.Converter
{
    /// <summary>
    /// Multi-binding converter that the schedule views share; the converter parameter in each
    /// binding chooses one branch of Convert.
    /// </summary>
    public class RSScheduleDateMultiValueConverter : IMultiValueConverter
    {
        /// <summary>
        /// Each parameter block returns before the next one is checked, and an unknown parameter
        /// falls through to the null at the end. The meaning and type of each value slot belong to
        /// the parameter, so the binding order in XAML must match the casts in that block.
        /// </summary>
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Slot 0 is the DateTime of a calendar cell and slot 1 is the
            // RSDateSelectionControlViewModel that supplies DisplayDate.
            if (parameter as string == "ShowToDayForeground")
            {
                if (value != null)
                {
                    //筛选日历中日期的字体颜色
                    DateTime dateTime = (DateTime)value[0];
                    RSDateSelectionControlViewModel rSDateSelectionControlViewModel = (RSDateSelectionControlViewModel)value[1];
                    DateTime now = DateTime.Now;
                    // Today is tested first and only on year, month and day, so the time of day is
                    // ignored. A date that is today keeps its own brush even when it sits outside
                    // the displayed month.
                    if (dateTime.Day == now.Day && dateTime.Year == now.Year && dateTime.Month == now.Month)
                    {
                        return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFFFF"));
                    }
                    else if (dateTime.Month == rSDateSelectionControlViewModel.DisplayDate.Month)
                    {
                        // Only the month number is compared with DisplayDate. A cell from the same
                        // month of another year would also get this brush.
                        return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF36363A"));
                    }
                    else
                    {
                        return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFCCCCCC"));
                    }
                }
                else
                {
                    // With no value array, the in-month brush is used as a neutral default.
                    return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF36363A"));
                }
            }
            // Same month split as above but with its own in-month brush and no special case for
            // today.
            if (parameter as string == "ShowChineseToDayForeground")
            {
                if (value != null)
                {
                    //筛选日历中日期的字体颜色
                    DateTime dateTime = (DateTime)value[0];
                    RSDateSelectionControlViewModel rSDateSelectionControlViewModel = (RSDateSelectionControlViewModel)value[1];
                    if (dateTime.Month == rSDateSelectionControlViewModel.DisplayDate.Month)
                    {
                        return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF9899A1"));
                    }
                    else
                    {
                        return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFCCCCCC"));
                    }
                }
                else
                {
                    return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF9899A1"));
                }
            }

            // Slot 0 is an int view type. The title always formats the view model's SelectDate and
            // never the current time.
            if (parameter as string == "ShowToDayTitle")
            {
                if (value != null)
                {
                    //筛选日历中日期的文字模块
                    int type = (int)value[0];
                    RSDateSelectionControlViewModel rSDateSelectionControlViewModel = (RSDateSelectionControlViewModel)value[1];
                    DateTime dateTime = DateTime.Now;
                    // Type 0 fills the day format with year, month and day. Type 1 uses the week
                    // format and any other number uses the month format, and both pass only year
                    // and month.
                    if (type == 0)
                    {
                        return string.Format(App.Current.FindResource("ScheduleTitleFormatDay").ToString(), rSDateSelectionControlViewModel.SelectDate.Year, rSDateSelectionControlViewModel.SelectDate.Month, rSDateSelectionControlViewModel.SelectDate.Day);
                    }
                    else if (type == 1)
                    {
                        return string.Format(App.Current.FindResource("ScheduleTitleFormatWeek").ToString(), rSDateSelectionControlViewModel.SelectDate.Year, rSDateSelectionControlViewModel.SelectDate.Month);
                    }
                    else
                    {
                        return string.Format(App.Current.FindResource("ScheduleTitleFormatMonth").ToString(), rSDateSelectionControlViewModel.SelectDate.Year, rSDateSelectionControlViewModel.SelectDate.Month);
                    }
                }
                else
                {

                    return null;
                }
            }

            // Returns a bool that is true when both DateTime slots fall on the same calendar day.
            if (parameter as string == "ShowWeekSelect")
            {
                // 筛选周视图中展示选中模块
                if (value != null)
                {
                    DateTime dateTime = (DateTime)value[0];
                    DateTime dateTime2 = (DateTime)value[1];
                    // The time parts are ignored, so 09:00 and 18:00 on the same date give true.
                    if (dateTime.Year == dateTime2.Year && dateTime.Month == dateTime2.Month && dateTime.Day == dateTime2.Day)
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
            //筛选日历中日期的背景样式
            if (parameter as string == "ShowSelectBackground")
            {
                // Slot 0 is the cell date and slot 1 is the selected date. Only a matching day
                // gets the highlight brush.
                if (value != null)
                {
                    DateTime dateTime = (DateTime)value[0];
                    // This is an exact runtime type check, so any slot-1 value that is not a boxed
                    // DateTime gets the default brush.
                    if (value[1].GetType() == typeof(DateTime))
                    {
                        DateTime dateTime2 = (DateTime)value[1];
                        if (dateTime.Year == dateTime2.Year && dateTime.Month == dateTime2.Month && dateTime.Day == dateTime2.Day)
                        {
                            return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFDFF8F8"));
                        }
                        else
                        {
                            return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFFFF"));
                        }
                    }
                    else
                    {
                        return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFFFF"));
                    }
                }
                else
                {
                    return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFFFF"));
                }
            }

            //筛选月视图日程列表
            if (parameter as string == "ShowMonthScheduleList")
            {
                // Slot 0 is the full event list, slot 1 is the collection that is shown, slot 2 is
                // the available height as a double, and slot 3 is an int.
                if (value != null)
                {
                    ObservableCollection<RSScheduleContentItemViewModel> AllData = (ObservableCollection<RSScheduleContentItemViewModel>)value[0];
                    //未初始化前
                    if (AllData.Count == 0 && (int)value[3] != 0)
                    {
                        // Before the source list is filled, the display collection is passed back
                        // unchanged so it is not emptied.
                        return value[1];
                    }
                    else
                    {
                        ObservableCollection<RSScheduleContentItemViewModel> AllData1 = (ObservableCollection<RSScheduleContentItemViewModel>)value[0];
                        ObservableCollection<RSScheduleContentItemViewModel> dsl = (ObservableCollection<RSScheduleContentItemViewModel>)value[1];
                        dsl.Clear();//清空，防止重复叠加
                        // The int cast applies to the height minus 25 before the integer division
                        // by 20. A height of 105 gives 80 / 20 = 4 rows, a height of 104.9 gives
                        // 79 / 20 = 3, and a height under 25 gives zero or less, so nothing is
                        // copied.
                        int i = (int)((double)value[2] - 25) / 20;
                        // When exactly one event would be left out, the limit is raised by one so
                        // that event is shown instead. For example, 5 events with a limit of 4
                        // show all 5.
                        if ((i + 1) == AllData.Count)
                        {
                            i++;
                        }

                        // Copies the first i events in source order into the cleared display
                        // collection.
                        for (int s = 0; s < AllData.Count; s++)
                        {
                            if (s >= i)
                                break;
                            dsl.Add(AllData1[s]);
                        }
                        // Returns the same collection object that came in slot 1, now refilled.
                        return dsl;
                    }



                }
                else
                {
                    return value[0];
                }
            }

            //筛选周视图日程列表
            if (parameter as string == "ShowWeekScheduleList")
            {
                if (value != null)
                {
                    // Same slot layout and rules as the month list; only the height arithmetic
                    // differs.
                    ObservableCollection<RSScheduleContentItemViewModel> AllData = (ObservableCollection<RSScheduleContentItemViewModel>)value[0];
                    //未初始化前
                    if (AllData.Count == 0 && (int)value[3] != 0)
                    {
                        return value[1];
                    }
                    else
                    {
                        ObservableCollection<RSScheduleContentItemViewModel> AllData1 = (ObservableCollection<RSScheduleContentItemViewModel>)value[0];
                        ObservableCollection<RSScheduleContentItemViewModel> dsl = (ObservableCollection<RSScheduleContentItemViewModel>)value[1];
                        dsl.Clear();//清空，防止重复叠加
                        // Week rows use (height − 15) / 15. For example, a height of 75 gives 60 /
                        // 15 = 4 events, and with exactly 5 events the rule below raises this to
                        // 5.
                        int i = (int)((double)value[2] - 15) / 15;
                        if ((i + 1) == AllData.Count)
                        {
                            i++;
                        }

                        for (int s = 0; s < AllData.Count; s++)
                        {
                            if (s >= i)
                                break;
                            dsl.Add(AllData1[s]);
                        }
                        return dsl;
                    }



                }
                else
                {
                    return value[0];
                }
            }

            //筛选日视图日程列表
            if (parameter as string == "ShowDayScheduleList")
            {
                // Slot 0 is the day's event collection and slot 1 is a total height as a double.
                // The result is a per-item height.
                if (value != null)
                {
                    // A null, a value of another type, or an empty collection all return slot 1
                    // unchanged, which also avoids dividing by zero.
                    if (value[0] == null)
                    {
                        return value[1];
                    }
                    else if (value[0].GetType() != typeof(ObservableCollection<RSScheduleContentItemViewModel>))
                    {
                        return value[1];
                    }
                    else if (((ObservableCollection<RSScheduleContentItemViewModel>)value[0]).Count == 0)
                    {
                        return value[1];
                    }
                    else
                    {
                        ObservableCollection<RSScheduleContentItemViewModel> ddd = (ObservableCollection<RSScheduleContentItemViewModel>)value[0];
                        // Splits the height evenly and subtracts 20. For example, 300 across 4
                        // events gives 75 − 20 = 55.
                        return ((double)value[1] / (ddd.Count() )) - 20;
                    }

                }
                else
                {
                    // With no value array the result is the int 0.
                    return 0;
                }
            }

            //日程列表显示个数限制
            if (parameter as string == "ShowScheduleListBtnContent")
            {
                // Slot 0 is a total count and slot 1 is the count shown. Text appears only when
                // the total is larger, for example 7 and 4 put 3 into the resource format.
                if (value != null && (int)value[0] > (int)value[1])
                {
                    return string.Format(App.Current.FindResource("ScheduleMoreBtn").ToString(), (int)value[0] - (int)value[1]);
                }
                else
                {
                    return null;
                }
            }

            if (parameter as string == "ShowScheduleListBtnVisibility")
            {
                if (value != null)
                {
                    // A total of 0 hides the button. Hidden, unlike Collapsed, keeps its layout
                    // space in WPF.
                    if ((int)value[0] == 0)
                    {
                        return System.Windows.Visibility.Hidden;
                    }
                    else if ((int)value[0] > (int)value[1])
                    {
                        return System.Windows.Visibility.Visible;
                    }
                    else
                    {
                        return System.Windows.Visibility.Hidden;
                    }
                }
                else
                {
                    return null;
                }
            }

            // This block serves two bindings. With a Datedict collection in slot 0 it rebuilds the
            // reminder options. With an int in slot 0 it turns a reminder ID into a list index.
            // Slot 1 is a bool that picks the all-day set.
            if (parameter as string == "ScheduleAllDay")
            {
                // Exact type check, so a subclass of ObservableCollection<Datedict> falls to the
                // int test.
                if (value[0].GetType() == typeof(ObservableCollection<Datedict>))
                {
                    // The all-day set holds IDs 1, 4, 5 and 6 in that order.
                    if ((bool)value[1])
                    {
                        ObservableCollection<Datedict> ob = value[0] as ObservableCollection<Datedict>;
                        // Clears and refills the bound collection in place with all options
                        // unchecked, then returns the same instance.
                        ob.Clear();
                        ob.Add(new Datedict()
                        {
                            ID = 1,
                            ValueName = App.Current.FindResource("ScheduleRemindSetBtnNone").ToString(),
                            BChecked = false
                        });
                        ob.Add(new Datedict()
                        {
                            ID = 4,
                            ValueName = App.Current.FindResource("ScheduleRemindSetBtnDay").ToString(),
                            BChecked = false
                        });
                        ob.Add(new Datedict()
                        {
                            ID = 5,
                            ValueName = App.Current.FindResource("ScheduleRemindSetBtn2Day").ToString(),
                            BChecked = false
                        });
                        ob.Add(new Datedict()
                        {
                            ID = 6,
                            ValueName = App.Current.FindResource("ScheduleRemindSetBtnWeek").ToString(),
                            BChecked = false
                        });
                        return ob;
                    }
                    else
                    {
                        // The timed set holds IDs 1, 2, 3 and 4 in that order.
                        ObservableCollection<Datedict> ob = value[0] as ObservableCollection<Datedict>;
                        ob.Clear();
                        ob.Add(new Datedict()
                        {
                            ID = 1,
                            ValueName = App.Current.FindResource("ScheduleRemindSetBtnNone").ToString(),
                            BChecked = false
                        });
                        ob.Add(new Datedict()
                        {
                            ID = 2,
                            ValueName = App.Current.FindResource("ScheduleRemindSetBtnMinute").ToString(),
                            BChecked = false
                        });
                        ob.Add(new Datedict()
                        {
                            ID = 3,
                            ValueName = App.Current.FindResource("ScheduleRemindSetBtnHour").ToString(),
                            BChecked = false
                        });
                        ob.Add(new Datedict()
                        {
                            ID = 4,
                            ValueName = App.Current.FindResource("ScheduleRemindSetBtnDay").ToString(),
                            BChecked = false
                        });
                        return ob;
                    }
                }
                else if (value[0].GetType() == typeof(int))
                {
                    // Each ID maps to its position in the list built above for the same bool. For
                    // example, all-day ID 5 maps to index 2, so these tables must change together
                    // with the lists.
                    if ((bool)value[1])
                    {
                        switch ((int)value[0])
                        {
                            case 1: return 0;
                            case 4: return 1;
                            case 5: return 2;
                            case 6: return 3;
                            // An ID not in the current set maps to index 1.
                            default: return 1;
                        }
                    }
                    else
                    {
                        switch ((int)value[0])
                        {
                            case 1: return 0;
                            case 2: return 1;
                            case 3: return 2;
                            case 4: return 3;
                            default: return 1;
                        }
                    }
                }
                else
                {
                    // Slot 0 of any other type yields null.
                    return null;
                }
            }


            if (parameter as string == "ShowScheduleInDrawerPage")
            {
                if (value != null)
                {
                    // Puts slots 0 and 1 into the detail-time resource format as they are, with no
                    // date formatting here.
                    return string.Format(App.Current.FindResource("ScheduleDetailShowTime").ToString(), value[0], value[1]);
                }
                else
                {
                    return null;
                }
            }

            if (parameter as string == "ShowRemindInDrawerPage")
            {
                if (value != null)
                {
                    int value1 = (int)value[0];

                    // Slot 0 is an int ID and slot 1 is the option list. The first Datedict whose
                    // ID matches gives its ValueName.
                    foreach (Datedict strType in (ObservableCollection<Datedict>)value[1])
                    {
                        if (strType.ID == value1)
                        {

                            return strType.ValueName;
                        }
                    }
                    // An ID with no matching option gives null.
                    return null;
                }
                else
                {
                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// One-way converter: conversion back to the sources returns null.
        /// </summary>
        public object[] ConvertBack(object value, System.Type[] targetTypes,

                      object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
