/*
 * Registers an attached boolean property, HeaderButtonEnabled, with the standard static get and
 * set accessors; an element on which it was never set reads true from the metadata default.
 */
using System.Windows;

namespace onlineClass.CustomButton
{
    /// <summary>
    /// 自定义日历
    /// </summary>
    public class RSCalendarBehavior
    {

        public static readonly DependencyProperty HeaderButtonEnabledProperty =
            DependencyProperty.RegisterAttached("HeaderButtonEnabled", typeof(bool), typeof(RSCalendarBehavior), new PropertyMetadata(true));
        public static bool GetHeaderButtonEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(HeaderButtonEnabledProperty);
        }
        public static void SetHeaderButtonEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(HeaderButtonEnabledProperty, value);
        }
    }
}
