/*
 * Two WPF converters turn bound data into visibility values for many unrelated controls, and a
 * third returns a school's name. The control's converter parameter picks the rule in each
 * converter. The single-value converter tries named string parameters first, in order, and the
 * first that matches returns. Values that match no named rule fall to type-based defaults for int,
 * chat session type and bool. The multi-value converter reads its inputs by position in the
 * MultiBinding, so the order of the bindings matters. It has its own named rules and a default for
 * parameters that none of them match. None of the converters supports converting back.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows;
using System.Collections.ObjectModel;
using System.Windows.Controls.Primitives;
using onlineClass.MainView.IMPage.ViewModel;

/// <summary>
/// Visibility转换器
/// </summary>
namespace onlineClass.Converter
{
    /// <summary>
    /// Single-value visibility converter. The parameter is read with "as string", so a non-string
    /// parameter, such as a boxed int, skips every named rule and only the int-value default can
    /// use it.
    /// </summary>
    class RSVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// Most named rules test the value's exact runtime type with GetType(). A boxed long or
        /// short never equals typeof(int), so such values skip those rules. The later rules unbox
        /// directly and expect the exact type named in their cast.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value is Collapsed for every parameter, even for rules that would show a
            // non-bool value, such as ScheduleAllDay.
            if (value != null)
            {   //考试倒计时控件      
                // The four schedule rules each show a control for one status code only: Accept 3,
                // Tentative 2, Refuse 4, Noresponse 1. For example, a value of 2 shows only the
                // ScheduleTentative control. A non-int value skips these rules and reaches the
                // type-based defaults at the end.
                if (parameter as string == "ScheduleAccept" && value.GetType() == typeof(int))
                {
                    if (System.Convert.ToInt32(value) == 3)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
                if (parameter as string == "ScheduleTentative" && value.GetType() == typeof(int))
                {
                    if (System.Convert.ToInt32(value) == 2)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
                if (parameter as string == "ScheduleRefuse" && value.GetType() == typeof(int))
                {
                    if (System.Convert.ToInt32(value) == 4)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
                if (parameter as string == "ScheduleNoresponse" && value.GetType() == typeof(int))
                {
                    if (System.Convert.ToInt32(value) == 1)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
                //右侧是否展示课程
                if (parameter as string == "UserInfo" && value.GetType() == typeof(int))
                {
                    if (System.Convert.ToInt32(value) != 2)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
                if (parameter as string == "UserInfoStu" && value.GetType() == typeof(int))
                {
                    if (System.Convert.ToInt32(value) == 2)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
                //日程控件
                if (parameter as string == "ScheduleAllDay")
                {
                    // Any non-bool value still shows the control. Only an actual true hides it.
                    if (value.GetType() == typeof(bool))
                    {
                        if (System.Convert.ToBoolean(value))
                        {
                            return Visibility.Collapsed;
                        }
                        else
                        {
                            return Visibility.Visible;
                        }
                    }
                    else
                    {
                        return Visibility.Visible;
                    }
                }
                if (parameter as string == "TaskTodoListPageCount")
                {
                    if (value.GetType() == typeof(int))
                    {
                        // Integer division by 10 makes this test true for values of 20 or more.
                        // The next test adds 11 through 19. So 10 gives Collapsed, 15 gives 1 and
                        // remainder 5 and is Visible, and 25 gives 2 and is Visible. Zero,
                        // negatives and non-int values are Collapsed.
                        if (System.Convert.ToInt32(value) / 10 > 1)
                        {
                            return Visibility.Visible;
                        }
                        else if (System.Convert.ToInt32(value) / 10 == 1 && System.Convert.ToInt32(value) % 10 > 0)
                        {
                            return Visibility.Visible;
                        }
                    }
                    return Visibility.Collapsed;
                }
                if (parameter as string == "TaskTodoListCount")
                {
                    // A positive int count hides the control. Zero, a negative count or a non-int
                    // value shows it.
                    if (value.GetType() == typeof(int) && System.Convert.ToInt32(value) > 0)
                    {
                        return Visibility.Collapsed;
                    }
                    else
                    {
                        return Visibility.Visible;
                    }
                }
                if (parameter as string == "TaskTodoHasFile")
                {
                    if (value.GetType() == typeof(bool) && System.Convert.ToBoolean(value))
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
                if (parameter as string == "IsFocused")
                {
                    // Hidden is returned here instead of Collapsed, so the element keeps its
                    // layout space while invisible.
                    if (value.GetType() == typeof(bool) && System.Convert.ToBoolean(value))
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Hidden;
                    }
                }
                if (parameter as string == "TaskTodoTabItemHearder")
                {
                    // Contains is an ordinal, case-sensitive match, so "create" in lower case does
                    // not count.
                    if (value.GetType() == typeof(string) && value.ToString().Contains("CREATE"))
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
                // Both parameters share one rule. Any group permission other than Member shows the
                // control, and a value of another type hides it.
                if (parameter as string == "GroupNotice" || parameter as string == "GroupNoticeEdit")
                {
                    if (value.GetType() == typeof(RSShellData.EnumIMGroupPermission))
                    {
                        if ((RSShellData.EnumIMGroupPermission)value != RSShellData.EnumIMGroupPermission.Member)
                        {
                            return Visibility.Visible;
                        }
                        else
                        {
                            return Visibility.Collapsed;
                        }
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
                if (parameter as string == "SelecterTemplate" && value.GetType() == typeof(string))
                {
                    // A template string containing "listboxSingleCheck" hides the control. Every
                    // other string shows it.
                    if ((value as string).Contains("listboxSingleCheck"))
                    {
                        return Visibility.Collapsed;
                    }
                    return Visibility.Visible;
                }
                //IM搜索
                if (parameter as string == "IMReadLabelVisibilityBySelf" && value.GetType() == typeof(Label))
                {
                    // The value is the Label itself, not data. The rule takes the UserControl that
                    // RSShellFun.GetAncestor returns for the label, reads its DataContext as an
                    // RSChatSessionItemViewModel, and hides the label when that item's IUserID
                    // equals the global RSShellData.g_UserID.
                    if ((RSShellFun.GetAncestor<UserControl>((Label)value).DataContext as RSChatSessionItemViewModel).IUserID == RSShellData.g_UserID)
                    {
                        return Visibility.Collapsed;
                    }
                    return Visibility.Visible;

                }
                //待办
                if (parameter as string == "NoticeTabItem")
                {
                    // NoticeTabItem and NoticeDel are complementary on the Root user type. Root
                    // hides the tab item and shows the delete control, and any other user type
                    // does the opposite.
                    if ((RSShellData.RSUserType)value == RSShellData.RSUserType.Root)
                    {//系管
                        return Visibility.Collapsed;
                    }

                    return Visibility.Visible;
                }
                if (parameter as string == "NoticeDel")
                {
                    if ((RSShellData.RSUserType)value == RSShellData.RSUserType.Root)
                    {//系管
                        return Visibility.Visible;
                    }

                    return Visibility.Collapsed;
                }
                if (parameter as string == "NoticeAtt")
                {
                    // An attachment count of zero or less hides the control.
                    if ((int)value <= 0)
                    {
                        return Visibility.Collapsed;
                    }

                    return Visibility.Visible;
                }
                if (parameter as string == "WaterMultiline")
                {//多行水印
                    if ((Boolean)value)
                    {
                        return Visibility.Collapsed;
                    }

                    return Visibility.Visible;
                }
                if (parameter as string == "NoticeSelectButton")
                {//待办列表展示选择情况
                    if ((Boolean)value)
                    {
                        return Visibility.Visible;
                    }

                    return Visibility.Collapsed;
                }
                if (parameter as string == "IMTitle")
                {//IM工作台标题
                    // This rule returns a Thickness rather than a Visibility, so it must be bound
                    // to a Thickness property such as a margin. An empty title gives a zero top
                    // offset, and a non-empty title gives 5.
                    if (string.IsNullOrEmpty((string)value))
                    {
                        return new Thickness(0, 0, 0, 0);
                    }

                    return new Thickness(0, 5, 0, 0);
                }
                if (parameter as string == "IMSubTitle")
                {//IM工作台子标题
                    // A null value was already handled at the top, so this test in practice hides
                    // the subtitle only for an empty string.
                    if (string.IsNullOrEmpty((string)value))
                    {
                        return Visibility.Collapsed;
                    }

                    return Visibility.Visible;
                }

                //未读消息数
                if (parameter as string == "AddrlistTabInfo")
                {
                    // A positive count hides the control, and zero or less shows it.
                    if ((int)value > 0)
                    {
                        return Visibility.Collapsed;
                    }
                    return Visibility.Visible;
                }
                if (parameter as string == "WorkBench")
                {
                    // WorkBench and WorkBenchNoRecord are complementary. A positive count shows
                    // the first and hides the second.
                    if ((int)value <= 0)
                    {
                        return Visibility.Collapsed;
                    }
                    return Visibility.Visible;
                }
                if (parameter as string == "WorkBenchNoRecord")
                {
                    if ((int)value <= 0)
                    {
                        return Visibility.Visible;
                    }
                    return Visibility.Collapsed;
                }
                if (parameter as string == "IMOnline")
                {
                    if ((bool)value == true)
                    {
                        return Visibility.Visible;
                    }
                    return Visibility.Collapsed;
                }
                if (parameter as string == "user")
                {
                    // For any non-null value this parameter is always Visible.
                    return Visibility.Visible;
                }
                if (parameter as string == "SessionType")
                {
                    // SessionType is caught here, before the enum default at the end, so "Reverse"
                    // has no effect with this parameter.
                    if ((RSShellData.EnumChatSessionType)value == RSShellData.EnumChatSessionType.Group)
                        return Visibility.Visible;
                    else
                        return Visibility.Collapsed;
                }

                //成员级别
                if (parameter as string == "MemberWeight")
                {
                    // Weights above 1 show the control, so 0 and 1 are Collapsed.
                    if ((int)value > 1)
                        return Visibility.Visible;
                    else
                        return Visibility.Collapsed;
                }
                //群主
                if (parameter as string == "GroupManager")
                {
                    // Only the exact value 2 shows the control.
                    if ((int)value == 2)
                        return Visibility.Visible;
                    else
                        return Visibility.Collapsed;
                }
                if (parameter as string == "SessionTop")
                {
                    // This rule unboxes a long, so the bound source must be a long, not an int.
                    if ((long)value > 0)
                        return Visibility.Visible;
                    else
                        return Visibility.Collapsed;
                }
                //设置菜单
                if (parameter as string == "Settings")
                {
                    // Values below 2 hide the menu, and 2 or more show it.
                    if ((int)value < 2)
                        return Visibility.Collapsed;
                    else
                        return Visibility.Visible;
                }
                //搜索的时候
                if (parameter as string == "SearchControl")
                {
                    // SearchControl and SearchControlDel are complementary. A positive count shows
                    // the delete control and hides the other.
                    if ((int)value > 0)
                    {
                        return Visibility.Collapsed;
                    }
                    return Visibility.Visible;
                }
                if (parameter as string == "SearchControlDel")
                {
                    if ((int)value > 0)
                    {
                        return Visibility.Visible;
                    }
                    return Visibility.Collapsed;
                }
                if (parameter as string == "NoticeCount")
                {
                    // A count of zero or less shows the control.
                    if ((int)value <= 0)
                    {
                        return Visibility.Visible;
                    }
                    return Visibility.Collapsed;
                }
                // Type-based defaults for values whose parameter matched no named rule above. The
                // choice is by the value's runtime type: int, chat session type, bool, or anything
                // else.
                if (value.GetType() == typeof(int))
                {
                    int count = (int)value;
                    // With an int value and no parameter, the control is Collapsed.
                    if (parameter != null)
                    {
                        //群成员未读数
                        if (parameter as string == "IM")
                        {
                            // With the "IM" parameter, only a positive count shows the control.
                            if (count <= 0)
                            {
                                return Visibility.Collapsed;
                            }
                            else
                            {
                                return Visibility.Visible;
                            }
                        }
                        //群成员改名
                        if (parameter as string == "rename")
                        {
                            // The "rename" rule is the inverse of "IM". A count of zero or less
                            // shows the control.
                            if (count <= 0)
                            {
                                return Visibility.Visible;
                            }
                            else
                            {
                                return Visibility.Collapsed;
                            }
                        }
                        // When the parameter is a boxed int, the bound count is ignored and only
                        // the parameter is compared with 12. For example, 13 gives Visible and 12
                        // gives Collapsed.
                        if (parameter.GetType() == typeof(int))
                        {
                            if ((int)parameter > 12)
                                return Visibility.Visible;
                            else
                                return Visibility.Collapsed;
                        }

                        //右侧搜索栏收缩或展开
                        if (count <= 0)
                        {
                            return Visibility.Visible;
                        }
                        else
                        {
                            return Visibility.Collapsed;
                        }
                    }
                    return Visibility.Collapsed;

                }
                else if (value.GetType() == typeof(RSShellData.EnumChatSessionType))
                {
                    // By default a group session shows the control and any other session type
                    // hides it. The "Reverse" parameter swaps both results.
                    if ((RSShellData.EnumChatSessionType)value == RSShellData.EnumChatSessionType.Group)
                    {
                        if (parameter as string == "Reverse")
                            return Visibility.Collapsed;
                        else
                            return Visibility.Visible;

                    }
                    else
                    {
                        if (parameter as string == "Reverse")
                            return Visibility.Visible;
                        else
                            return Visibility.Collapsed;
                    }
                }
                else if (value.GetType() == typeof(Boolean))
                {
                    // By default true hides the control and false shows it. "Reverse" inverts the
                    // flag first, so false with "Reverse" becomes true and gives Collapsed.
                    Boolean isGroupID = (Boolean)value;
                    if (parameter as string == "Reverse")
                        isGroupID = !isGroupID;
                    if (isGroupID)
                    {
                        return Visibility.Collapsed;
                    }
                    else
                    {
                        return Visibility.Visible;
                    }
                }
                else
                {
                    // A value of any other type is Collapsed.
                    return Visibility.Collapsed;
                }
            }
            else
            {
                return Visibility.Collapsed;
            }
        }
        /// <summary>
        /// No reverse conversion is done, and null is returned. Bindings that use this converter
        /// should be one-way.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
    /// <summary>
    /// Visibility转换器
    /// </summary>
    public class RSVisibilityMultiValueConverter : IMultiValueConverter
    {
        /// <summary>
        /// Inputs are read by index, so each rule depends on the order of the bindings in its
        /// MultiBinding. Only a null array is caught here, not null elements.
        /// </summary>
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {   //搜索页搜索图标
                if (parameter as string == "ReNameControl" || parameter as string == "ImgGroupNotice")
                {
                    // value[0] must be a chat session type and value[1] a group permission. The
                    // control shows only for a group session where the user's permission is above
                    // Member. Wrong types give Collapsed.
                    if (value[0].GetType() == typeof(RSShellData.EnumChatSessionType) && value[1].GetType() == typeof(RSShellData.EnumIMGroupPermission))
                    {
                        if ((RSShellData.EnumChatSessionType)value[0] == RSShellData.EnumChatSessionType.Group && (RSShellData.EnumIMGroupPermission)value[1] != RSShellData.EnumIMGroupPermission.Member)
                        {
                            return Visibility.Visible;
                        }
                        else
                        {
                            return Visibility.Collapsed;
                        }
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
                // This is the mirror of ReNameControl. Here the type checks are part of the rule's
                // condition, not a nested branch.
                if (parameter as string == "ReNameControlReverse" && value[0].GetType() == typeof(RSShellData.EnumChatSessionType) && value[1].GetType() == typeof(RSShellData.EnumIMGroupPermission))
                {
                    if ((RSShellData.EnumChatSessionType)value[0] == RSShellData.EnumChatSessionType.Group && (RSShellData.EnumIMGroupPermission)value[1] != RSShellData.EnumIMGroupPermission.Member)
                    {
                        return Visibility.Collapsed;
                    }
                    else
                    {
                        return Visibility.Visible;
                    }
                }
                if (parameter as string == "GroupRemoveUserImg")
                {
                    // value[0] is a group permission and value[1] an int. A Member permission or a
                    // value[1] of 3 hides the control, and anything else shows it.
                    if ((RSShellData.EnumIMGroupPermission)value[0] == RSShellData.EnumIMGroupPermission.Member)
                    {
                        return Visibility.Collapsed;
                    }
                    if ((int)value[1] == 3)
                    {
                        return Visibility.Collapsed;
                    }
                    return Visibility.Visible;
                }
                if (parameter as string == "SendImgSilder")
                {
                    // Both elements are unboxed as long, so the sources must be long values.
                    // value[0] is the total and value[1] the sent count.
                    long total = (long)value[0];
                    long sended = (long)value[1];
                    // The control shows only while sending is partway through. With total 10, sent
                    // 4 is Visible, while sent 0 or sent 10 is Collapsed.
                    if (sended >= total || sended == 0)
                    {
                        return Visibility.Collapsed;
                    }
                    else if (sended > 0 && sended < total)
                    {
                        return Visibility.Visible;
                    }
                }
                if (parameter as string == "SendMsgReaded")
                {
                    long total = (long)value[0];
                    long sended = (long)value[1];
                    // This is the inverse of SendImgSilder. With total 10, sent 0 or sent 10 is
                    // Visible, and sent 4 is Collapsed.
                    if (sended >= total || sended == 0)
                    {
                        return Visibility.Visible;
                    }
                    else if (sended > 0 && sended < total)
                    {
                        return Visibility.Collapsed;
                    }
                }

                if (parameter as string == "ChatSendMsgReaded")
                {
                    // value[2] is a Label. It is resolved to its session item in the same way as
                    // the single-value IMReadLabelVisibilityBySelf rule. When that item's IUserID
                    // is the current user, the control is hidden before the counts are checked. A
                    // non-Label third element skips this test.
                    if (value[2].GetType() == typeof(Label) && (RSShellFun.GetAncestor<UserControl>((Label)value[2]).DataContext as RSChatSessionItemViewModel).IUserID == RSShellData.g_UserID)
                    {
                        return Visibility.Collapsed;
                    }
                    long total = (long)value[0];
                    long sended = (long)value[1];
                    if (sended >= total || sended == 0)
                    {
                        return Visibility.Visible;
                    }
                    else if (sended > 0 && sended < total)
                    {
                        return Visibility.Collapsed;
                    }
                }
                if (parameter as string == "IM")//IM消息
                {
                    // value[0] is the search flag (bool) and value[1] the count (int). The control
                    // shows only when not searching and the count is positive.
                    Boolean isSearch = (Boolean)value[0];
                    int count = (int)value[1];
                    if (!isSearch && count > 0)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
                if (parameter as string == "IMSessionList")//IM消息
                {
                    Boolean isSearch = (Boolean)value[0];
                    Boolean isCreate = (Boolean)value[1];
                    // Searching always hides the list. When not searching, it shows only if
                    // value[1], the create flag, is true.
                    if (isSearch)
                    {
                        return Visibility.Collapsed;
                    }
                    else
                    {
                        if (isCreate)
                        {
                            return Visibility.Visible;
                        }
                        else
                        {
                            return Visibility.Collapsed;
                        }
                    }
                }

                if (parameter as string == "ScheduleBtnEnd")
                {//控制日程按钮，只有测验时显示
                    // value[0] is a long timestamp. RSShellFun.TimeStampToDateTime converts it,
                    // and the control shows once that time is earlier than the current local time.
                    DateTime time24 = RSShellFun.TimeStampToDateTime((long)value[0], false);
                    if (time24.Ticks < DateTime.Now.Ticks)
                    {
                        return Visibility.Visible;
                    }
                    return Visibility.Collapsed;
                }
                if (parameter as string == "ScheduleBtnSp")
                {//控制日程按钮，只用应答活动是未被应答时显示
                    // value[0] is the long timestamp and value[1] the collection of schedule
                    // users. A null collection or a timestamp already in the past hides the
                    // control.
                    long repeatRuleTerm = (long)value[0];
                    ObservableCollection<onlineClass.MainView.SchedulePage.ViewModel.RSScheduleDrawerPageUsersViewModel> users = (ObservableCollection<onlineClass.MainView.SchedulePage.ViewModel.RSScheduleDrawerPageUsersViewModel>)value[1];
                    if (users == null)
                    {
                        return Visibility.Collapsed;
                    }

                    long time24 = RSShellFun.TimeStampToDateTime(repeatRuleTerm, false).Ticks;
                    if (time24 < DateTime.Now.Ticks)
                    {
                        return Visibility.Collapsed;
                    }
                    // Only the first entry whose userId equals RSShellData.g_UserID is checked. A
                    // scheduleStatus of 1 shows the control and any other status hides it. If the
                    // user is not in the list, the control shows.
                    foreach (onlineClass.MainView.SchedulePage.ViewModel.RSScheduleDrawerPageUsersViewModel item in users)
                    {
                        if (item.userId == RSShellData.g_UserID)
                        {
                            if (item.scheduleStatus == 1)
                            {
                                return Visibility.Visible;
                            }
                            return Visibility.Collapsed;
                        }
                    }
                    return Visibility.Visible;
                }
                if (parameter as string == "ScheduleBtnCombox")
                {//控制下拉按钮，如果为结束不可用
                    // Same inputs and checks as ScheduleBtnSp, with the user results reversed. A
                    // status of 1 hides the control, any other status shows it, and a user missing
                    // from the list hides it.
                    long repeatRuleTerm = (long)value[0];
                    ObservableCollection<onlineClass.MainView.SchedulePage.ViewModel.RSScheduleDrawerPageUsersViewModel> users = (ObservableCollection<onlineClass.MainView.SchedulePage.ViewModel.RSScheduleDrawerPageUsersViewModel>)value[1];
                    if (users == null)
                    {
                        return Visibility.Collapsed;
                    }

                    long time24 = RSShellFun.TimeStampToDateTime(repeatRuleTerm, false).Ticks;
                    if (time24 < DateTime.Now.Ticks)
                    {
                        return Visibility.Collapsed;
                    }
                    foreach (onlineClass.MainView.SchedulePage.ViewModel.RSScheduleDrawerPageUsersViewModel item in users)
                    {
                        if (item.userId == RSShellData.g_UserID)
                        {
                            if (item.scheduleStatus == 1)
                            {
                                return Visibility.Collapsed;
                            }
                            return Visibility.Visible;
                        }
                    }
                    return Visibility.Collapsed;
                }
                else
                {//其他像沿用原来代码
                    Boolean isGroupID = (Boolean)value[0];
                    int count = (int)value[1];
                    if (!isGroupID && count > 12)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
            }
            else
            {
                return Visibility.Collapsed;
            }
        }
        /// <summary>
        /// No reverse conversion is done, and null is returned for the whole array.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
    /// <summary>
    /// 学校
    /// </summary>
    class RSSchoolConverter : IValueConverter
    {
        /// <summary>
        /// Unboxes the value as a SchoolInfo and returns its m_strSchoolName. Null is returned when
        /// the name is null or empty, so the binding's target receives no text.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var node = (RSShellData.SchoolInfo)value;
            string str = string.Empty;
            str = node.m_strSchoolName;
            if (!string.IsNullOrEmpty(str))
            {
                return str;
            }
            return null;
        }
        /// <summary>
        /// No reverse conversion is done, and null is returned.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
