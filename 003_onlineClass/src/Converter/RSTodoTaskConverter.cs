/*
 * Turns to-do task values into WPF display values, choosing the branch first by the exact runtime
 * type of the value and then by the parameter string. Long timestamps become visibility decided by
 * a window of plus or minus seven calendar days. Task collections are counted inside and outside
 * that same window, and ints are used as ready-made counts. Bools become read-state text, brushes,
 * title and button text or visibility, and the string "CREATE" controls a visibility.
 */
using onlineClass.MainView.TodoPage.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace onlineClass.Converter
{
    public class RSTodoTaskConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Checked before the null test so that a null or empty deadline shows the placeholder
            // resource rather than null. The cast means this parameter expects a string value.
            if (parameter as string == "EndTimeContent")
            {
                if (string.IsNullOrEmpty((string)value))
                {
                    return App.Current.FindResource("SetDeadline").ToString();
                }
                return ((string)value);
            }

            if (value == null)
            {
                return null;
            }

            // The type tests use GetType() equality, so a boxed int or any other type does not
            // enter this long branch.
            if (value.GetType() == typeof(long))
            {
                // The timestamp is turned into a DateTime through RSShellFun.TimeStampToDateTime,
                // and only its date part is used below.
                DateTime dateTime = RSShellFun.TimeStampToDateTime((long)value, false);
                if (parameter as string == "LessSevenDays")
                {
                    // Whole-day difference from today's date, inclusive at both ends. If today is
                    // the 10th, the 17th and the 3rd are both inside the window, and the 18th is
                    // outside.
                    var AddDay = dateTime.Date - DateTime.Now.Date;
                    if (AddDay.Days <= 7 && AddDay.Days >= -7)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
                if (parameter as string == "MoreSevenDays")
                {
                    var AddDay = dateTime.Date - DateTime.Now.Date;
                    if (AddDay.Days <= 7 && AddDay.Days >= -7)
                    {
                        return Visibility.Collapsed;
                    }
                    else
                    {
                        return Visibility.Visible;
                    }
                }
                // A long value with any other parameter is always visible.
                return Visibility.Visible;
            }

            if (value.GetType() == typeof(ObservableCollection<RSCloudDesktopTodoItemViewModel>))
            {
                ObservableCollection<RSCloudDesktopTodoItemViewModel> rSCloudDesktopTodoItemViewModels = value as ObservableCollection<RSCloudDesktopTodoItemViewModel>;
                if (parameter as string == "LessSevenDaysCount")
                {
                    int LessSevenDays = 0;
                    foreach (RSCloudDesktopTodoItemViewModel item in rSCloudDesktopTodoItemViewModels)
                    {
                        DateTime dateTime = RSShellFun.TimeStampToDateTime(item.TodoTaskStartTimeUnixTime, false);
                        var AddDay = dateTime.Date - DateTime.Now.Date;
                        if (AddDay.Days <= 7 && AddDay.Days >= -7)
                        {
                            LessSevenDays++;
                        }
                    }

                    return string.Format(App.Current.FindResource("TodoTaskLessSevenDays").ToString(), LessSevenDays);
                }
                if (parameter as string == "MoreSevenDaysCount")
                {
                    int MoreSevenDaysCount = 0;
                    foreach (RSCloudDesktopTodoItemViewModel item in rSCloudDesktopTodoItemViewModels)
                    {
                        DateTime dateTime = RSShellFun.TimeStampToDateTime(item.TodoTaskStartTimeUnixTime, false);
                        var AddDay = dateTime.Date - DateTime.Now.Date;
                        // This is the exact complement of the window test, so the two counts add
                        // up to the size of the collection.
                        if (AddDay.Days > 7 || AddDay.Days < -7)
                        {
                            MoreSevenDaysCount++;
                        }
                    }

                    return string.Format(App.Current.FindResource("TodoTaskMoreSevenDays").ToString(), MoreSevenDaysCount);
                }

                return null;
            }

            // An int value is treated as a count that is already computed and is placed into the
            // same resource formats.
            if (value.GetType() == typeof(int))
            {
                if (parameter as string == "LessSevenDaysCount")
                {

                    return string.Format(App.Current.FindResource("TodoTaskLessSevenDays").ToString(), (int)value);
                }
                if (parameter as string == "MoreSevenDaysCount")
                {
                    return string.Format(App.Current.FindResource("TodoTaskMoreSevenDays").ToString(), (int)value);
                }

                return null;
            }

            // Each bool parameter has its own pair of outputs. True selects the read text, its
            // brush, the edit title and the edit button.
            if (value.GetType() == typeof(bool))
            {
                if (parameter as string == "IsTodoReaded")
                {
                    if ((bool)value)
                    {
                        return App.Current.FindResource("TodoTaskRead").ToString();
                    }
                    else
                    {
                        return App.Current.FindResource("TodoTaskUnRead").ToString();
                    }
                }
                if (parameter as string == "IsTodoReadedColor")
                {
                    if ((bool)value)
                    {
                        return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF9899A1"));
                    }
                    else
                    {
                        return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF4BCDCF"));
                    }
                }

                if (parameter as string == "EditTitle")
                {
                    if ((bool)value)
                    {
                        return App.Current.FindResource("EditTodoTaskTitle").ToString();
                    }
                    else
                    {
                        return App.Current.FindResource("NewTodoTaskTitle").ToString();
                    }
                }
                if (parameter as string == "EditButton")
                {
                    if ((bool)value)
                    {
                        return App.Current.FindResource("TaskEditButton").ToString();
                    }
                    else
                    {
                        return App.Current.FindResource("TaskPublishButton").ToString();
                    }
                }

                // A bool with any other parameter becomes plain visibility, where false collapses
                // the element.
                if ((bool)value)
                {
                    return System.Windows.Visibility.Visible;
                }
                else
                {
                    return System.Windows.Visibility.Collapsed;
                }
            }

            // Only the exact string "CREATE" is visible; every other string collapses the element.
            if (value.GetType() == typeof(string))
            {
                if ((string)value == "CREATE")
                {
                    return System.Windows.Visibility.Visible;
                }
                else
                {
                    return System.Windows.Visibility.Collapsed;
                }
            }
            return null;
        }

        /// <summary>
        /// One-way converter: ConvertBack returns null.
        /// </summary>
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
