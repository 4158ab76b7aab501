/*
 * Formats localized display text for WPF bindings. The ConverterParameter picks one branch, which
 * looks up a string resource through Application.Current.FindResource and fills it from the bound
 * value. Simple branches pass the value straight into string.Format, while the schedule branches
 * first count or list the entries of an attendee collection. A few branches choose between two
 * fixed resources. Branches are tested in order and the first matching parameter returns; an
 * unknown parameter, or a branch whose type check fails without returning, falls through to the
 * literal "err".
 */
using System;
using System.Linq;
using System.Windows.Data;

namespace onlineClass.Converter
{
    class RSIMStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Each check uses an as-string cast, so a missing or non-string parameter never
            // matches any branch and ends at "err".
            if ((parameter as string) == "IMMessageQueryUnRead")
            {
                // The (int) unboxing cast needs the bound value to be a boxed int: null throws
                // NullReferenceException and any other type, including other numeric types, throws
                // InvalidCastException.
                return string.Format(System.Windows.Application.Current.FindResource("IMSendMsgReadListunReaded").ToString(), (int)value);
            }
            if ((parameter as string) == "IMMessageQueryRead")
            {
                return string.Format(System.Windows.Application.Current.FindResource("IMSendMsgReadListReaded").ToString(),(int)value);
            }
            if ((parameter as string) == "TaskTodoNotRecord")
            {
                // Unlike the count branches, the value is passed without a cast, so any type is
                // formatted through its ToString and null formats as empty text.
                return string.Format(System.Windows.Application.Current.FindResource("NotTodoTaskRecord").ToString(), value);
            }
            if ((parameter as string) == "TodoTaskSenderName")
            {
                return string.Format(System.Windows.Application.Current.FindResource("TodoTaskItemSender").ToString(), value);
            }
            if ((parameter as string) == "TodoTaskEndTime")
            {
                return string.Format(System.Windows.Application.Current.FindResource("TodoTaskItemEndTime").ToString(), value);
            }
            if ((parameter as string) == "TaskUnReadCount")
            {
                return string.Format(System.Windows.Application.Current.FindResource("TodoTaskUnReadCount").ToString(), (int)value);
            }
            if ((parameter as string) == "TaskReadCount")
            {
                return string.Format(System.Windows.Application.Current.FindResource("TodoTaskReadCount").ToString(), (int)value);
            }
            if ((parameter as string) == "TaskUnDoneCount")
            {
                return string.Format(System.Windows.Application.Current.FindResource("TodoTaskUnDoneCount").ToString(), (int)value);
            }
            if ((parameter as string) == "TaskDoneCount")
            {
                return string.Format(System.Windows.Application.Current.FindResource("TodoTaskDoneCount").ToString(), (int)value);
            }
            if ((parameter as string) == "TaskTodoBtn")
            {
                // GetType is called on the value, so it must not be null; only the string states
                // HASDONE and CREATE get the view label, and every other value gets the enter
                // label below.
                if (value.GetType()==typeof(string))
                {
                    if (((string)value)== "HASDONE"|| ((string)value) == "CREATE")
                    {
                        return System.Windows.Application.Current.FindResource("NotTodoTaskBtnView").ToString();
                    }
                }

                return System.Windows.Application.Current.FindResource("NotTodoTaskBtnEnter").ToString();
            }
            if ((parameter as string) == "MemberWeight")
            {
                // Weight 3 maps to the owner label and 2 to the manager label, and any other int
                // returns null so the target shows nothing. A non-int value skips this branch and
                // ends at "err".
                if (value.GetType() == typeof(int))
                {
                    if(((int)value) == 3)
                    {
                        return System.Windows.Application.Current.FindResource("IMSettingsGroupOwner").ToString();
                    }
                    else if (((int)value) == 2)
                    {
                        return System.Windows.Application.Current.FindResource("IMSettingsGroupManager").ToString();
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            if ((parameter as string) == "GroupManagerConut")
            {
                // A non-int count skips this branch and ends at "err".
                if(value.GetType() == typeof(int))
                {
                    int count = 0;
                    count = (int)value;
                    return string.Format(System.Windows.Application.Current.FindResource("IMSetManageCount").ToString(), count);
                }
            }
            if ((parameter as string) == "NoticeNewPageTitle")
            {
                // true selects the new-notice title and false the edit title; a non-bool value
                // ends at "err".
                if (value.GetType() == typeof(bool))
                {
                    if ((bool)value)
                    {
                        return System.Windows.Application.Current.FindResource("IMGroupNewNoticeTitle").ToString(); 
                    }
                    else
                    {
                        return System.Windows.Application.Current.FindResource("IMGroupEditNoticeTitle").ToString();
                    }
                }
            }
            if ((parameter as string) == "ScheduleAccept")
            {
                // Each of the four schedule tallies starts at zero and returns null for a null
                // collection, so no text is produced rather than a zero count.
                int count = 0;
                if (value == null)
                {
                    return null;
                }
                // The exact-type test means a collection of any other type leaves the count at 0
                // instead of throwing.
                if (value.GetType() == typeof(System.Collections.ObjectModel.ObservableCollection<onlineClass.MainView.SchedulePage.ViewModel.RSScheduleDrawerPageUsersViewModel>))
                {
                    foreach (onlineClass.MainView.SchedulePage.ViewModel.RSScheduleDrawerPageUsersViewModel item in value as System.Collections.ObjectModel.ObservableCollection<onlineClass.MainView.SchedulePage.ViewModel.RSScheduleDrawerPageUsersViewModel>)
                    {
                        // This branch counts attendees whose scheduleStatus is 3; the Tentative,
                        // Refuse and Noresponse branches below repeat the same loop for statuses
                        // 2, 4 and 1.
                        if(item.scheduleStatus == 3)
                        {
                            count++;
                        }
                    }
                }

                // Example: statuses {3, 3, 1} give count 2, which is passed as the single format
                // argument of the ScheduleAccept resource.
                return string.Format(System.Windows.Application.Current.FindResource("ScheduleAccept").ToString(), count);
            }
            if ((parameter as string) == "ScheduleTentative")
            {
                int count = 0;
                if (value == null)
                {
                    return null;
                }
                if (value.GetType() == typeof(System.Collections.ObjectModel.ObservableCollection<onlineClass.MainView.SchedulePage.ViewModel.RSScheduleDrawerPageUsersViewModel>))
                {
                    foreach (onlineClass.MainView.SchedulePage.ViewModel.RSScheduleDrawerPageUsersViewModel item in value as System.Collections.ObjectModel.ObservableCollection<onlineClass.MainView.SchedulePage.ViewModel.RSScheduleDrawerPageUsersViewModel>)
                    {
                        if (item.scheduleStatus == 2)
                        {
                            count++;
                        }
                    }
                }

                return string.Format(System.Windows.Application.Current.FindResource("ScheduleTentative").ToString(), count);
            }
            if ((parameter as string) == "ScheduleRefuse")
            {
                int count = 0;
                if (value == null)
                {
                    return null;
                }
                if (value.GetType() == typeof(System.Collections.ObjectModel.ObservableCollection<onlineClass.MainView.SchedulePage.ViewModel.RSScheduleDrawerPageUsersViewModel>))
                {
                    foreach (onlineClass.MainView.SchedulePage.ViewModel.RSScheduleDrawerPageUsersViewModel item in value as System.Collections.ObjectModel.ObservableCollection<onlineClass.MainView.SchedulePage.ViewModel.RSScheduleDrawerPageUsersViewModel>)
                    {
                        if (item.scheduleStatus == 4)
                        {
                            count++;
                        }
                    }
                }

                return string.Format(System.Windows.Application.Current.FindResource("ScheduleRefuse").ToString(), count);
            }
            if ((parameter as string) == "ScheduleNoresponse")
            {
                int count = 0;
                if (value == null)
                {
                    return null;
                }
                if (value.GetType() == typeof(System.Collections.ObjectModel.ObservableCollection<onlineClass.MainView.SchedulePage.ViewModel.RSScheduleDrawerPageUsersViewModel>))
                {
                    foreach (onlineClass.MainView.SchedulePage.ViewModel.RSScheduleDrawerPageUsersViewModel item in value as System.Collections.ObjectModel.ObservableCollection<onlineClass.MainView.SchedulePage.ViewModel.RSScheduleDrawerPageUsersViewModel>)
                    {
                        if (item.scheduleStatus == 1)
                        {
                            count++;
                        }
                    }
                }

                return string.Format(System.Windows.Application.Current.FindResource("ScheduleNoresponse").ToString(), count);
            }
            if ((parameter as string) == "ScheduleUsers")
            {
                // name stays null for an empty collection, and string.Format renders a null
                // argument as empty text.
                string name = null;
                if (value==null)
                {
                    return null;
                }
                if (value.GetType() == typeof(System.Collections.ObjectModel.ObservableCollection<onlineClass.MainView.SchedulePage.ViewModel.RSScheduleDrawerPageUsersViewModel>))
                {
                    // At most the first four userName values are concatenated, each followed by
                    // the separator; a null userName adds nothing but still adds a separator.
                    for(int i = 0;i< (value as System.Collections.ObjectModel.ObservableCollection<onlineClass.MainView.SchedulePage.ViewModel.RSScheduleDrawerPageUsersViewModel>).Count && i < 4;i++)
                    {
                        name += (value as System.Collections.ObjectModel.ObservableCollection<onlineClass.MainView.SchedulePage.ViewModel.RSScheduleDrawerPageUsersViewModel>)[i].userName;
                        name += "、";
                    }

                    if(name != null)
                    {
                        // TrimEnd removes every trailing separator, so a last userName that itself
                        // ends with the separator loses it too.
                        name = name.TrimEnd('、');
                    }
                }
                // With more than four attendees the second resource also receives the total Count.
                // Example: six attendees A to F give name "A、B、C、D" and count 6, while three
                // attendees use the other resource with only the joined names.
                if ((value as System.Collections.ObjectModel.ObservableCollection<onlineClass.MainView.SchedulePage.ViewModel.RSScheduleDrawerPageUsersViewModel>).Count > 4)
                {
                    return string.Format(System.Windows.Application.Current.FindResource("ScheduleDetailShowUsersLess").ToString(), name, (value as System.Collections.ObjectModel.ObservableCollection<onlineClass.MainView.SchedulePage.ViewModel.RSScheduleDrawerPageUsersViewModel>).Count);
                }
                else
                {
                    return string.Format(System.Windows.Application.Current.FindResource("ScheduleDetailShowUsers").ToString(), name);
                }
            }

            // Reached for an unrecognized parameter, or when the MemberWeight, GroupManagerConut
            // or NoticeNewPageTitle type checks fail.
            return "err";
        }

        /// <summary>
        /// One-way conversion: nothing meaningful is written back to the source.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
