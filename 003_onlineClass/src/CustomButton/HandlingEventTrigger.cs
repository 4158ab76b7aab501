/*
 * Event trigger that marks a routed event as handled before its actions run, so handlers later on
 * the route that ignore handled events no longer see it; other event args pass through unchanged.
 */
using System;
using System.Windows;
using System.Windows.Interactivity;

namespace onlineClass.CustomButton
{
    /// <summary>
    /// 事件触发器
    /// </summary>
    public class HandlingEventTrigger : System.Windows.Interactivity.EventTrigger
    {
        /// <summary>
        /// 重载
        /// </summary>
        /// <param name="eventArgs"></param>
        protected override void OnEvent(EventArgs eventArgs)
        {
            RoutedEventArgs args = eventArgs as RoutedEventArgs;
            if (args != null)
                args.Handled = true;
            base.OnEvent(eventArgs);
        }
    }
}
