/*
 * Attached properties that give any WPF element simple press tracking, plus a way to set another
 * element's visibility from markup. Setting RegisterIsPress to true on an element subscribes mouse
 * handlers. Those handlers store IsPress and PressCount on that same element, and setting
 * RegisterIsPress back to false detaches them. The four element-typed properties act only in their
 * change callbacks. Each changes the Visibility of the element assigned to it, or of the
 * previously assigned element when the property is cleared. The element hosting the property is
 * left untouched.
 */
using System.Windows;

namespace MivaTro.UserControls
{
    /// <summary>
    /// 公用属性
    /// </summary>
   public class CommonProtertyTool
    {
       #region RegisterIsPress
       /// <summary>
       /// Defaults to false, so no handlers exist until it is set true. WPF calls the change
       /// callback only when the effective value actually changes, so setting true twice does not
       /// subscribe the handlers twice. Setting false removes the pair added earlier.
       /// </summary>
       public static readonly DependencyProperty RegisterIsPressProperty = DependencyProperty.RegisterAttached("RegisterIsPress", typeof(bool), typeof(CommonProtertyTool), new PropertyMetadata(false, RegisterIsPressChanged));

       public static bool GetIsPress(DependencyObject obj)
       {
           return (bool)obj.GetValue(IsPressProperty);
       }

       public static void SetIsPress(DependencyObject obj, bool value)
       {
           obj.SetValue(IsPressProperty, value);
       }

       public static bool GetRegisterIsPress(DependencyObject obj)
       {
           return (bool)obj.GetValue(RegisterIsPressProperty);
       }

       public static void SetRegisterIsPress(DependencyObject obj, bool value)
       {
           obj.SetValue(RegisterIsPressProperty, value);
       }
       #endregion
       #region IsPress

       /// <summary>
       /// Written only by the mouse handlers below: true on mouse down, false on mouse up. It
       /// therefore reads true only while a button is held over a registered element.
       /// </summary>
       public static readonly DependencyProperty IsPressProperty = DependencyProperty.RegisterAttached("IsPress", typeof(bool), typeof(CommonProtertyTool), new PropertyMetadata(false));

       public bool IsPress;
       #endregion
       #region RegisterIsPress

       public bool RegisterIsPress;
       #endregion
       #region PressCount

       /// <summary>
       /// Incremented once on mouse down and once on mouse up, wrapping to 0 when the up step
       /// reaches 4. From 0: down gives 1, up gives 2, the next down gives 3, and the next up gives
       /// 4, stored as 0. In the normal cycle an odd value means a button is currently down, and
       /// the count restarts every two full clicks.
       /// </summary>
       public static readonly DependencyProperty PressCountProperty = DependencyProperty.RegisterAttached("PressCount", typeof(int), typeof(CommonProtertyTool), new PropertyMetadata(0));

       public static int GetPressCount(DependencyObject obj)
       {
           return (int)obj.GetValue(PressCountProperty);
       }

       public static void SetPressCount(DependencyObject obj, int value)
       {
           obj.SetValue(PressCountProperty, value);
       }

       #endregion
       #region PressCount

       public int PressCount;
        #endregion
       #region RegisterIsPressChanged注册按下
        /// <summary>
        /// 注册按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void RegisterIsPressChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Mouse events exist only on UIElement, so any other host object is ignored.
            UIElement control = sender as UIElement;
            if (control != null)
            {
                // Reads the value just stored, which equals e.NewValue here, to choose between
                // attaching and detaching.
                if (GetRegisterIsPress(sender as DependencyObject))
                {
                    // These are the bubbling MouseDown and MouseUp events, added without
                    // handledEventsToo. If an inner control marks the event handled first, neither
                    // handler runs and IsPress and PressCount stay unchanged.
                    control.MouseDown += Control_PreviewMouseDown;
                    control.MouseUp += Control_PreviewMouseUp;
                }
                else
                {
                    control.MouseDown -= Control_PreviewMouseDown;
                    control.MouseUp -= Control_PreviewMouseUp;
                }
            }
        }
        #endregion
       #region MouseUp
        /// <summary>
        /// 鼠标弹起
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void Control_PreviewMouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (sender is UIElement)
            {
                int count = GetPressCount(sender as DependencyObject);
                ++count;
                // Uses >= rather than == so a value set from outside also wraps. For example, a
                // PressCount set to 10 goes to 11 on down and to 0 on the following up.
                if (count >= 4)
                {
                    count = 0;
                }
                SetPressCount(sender as DependencyObject, count);
                // Cleared after the count is stored, so code reacting to IsPress turning false
                // already sees the final count.
                SetIsPress(sender as DependencyObject, false);
            }
        }
        #endregion
       #region MouseDown
        /// <summary>
        /// 鼠标按下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void Control_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (sender is UIElement)
            {
                // No wrap on this side; the up handler resets the counter. In the normal cycle
                // this step starts from 0 or 2 and yields 1 or 3.
                int count = GetPressCount(sender as DependencyObject);
                ++count;
                SetPressCount(sender as DependencyObject, count);
                SetIsPress(sender as DependencyObject, true);
            }
        }
        #endregion

       #region ShowElecment
        /// <summary>
        /// Assigning an element makes that element Visible; the host of the property only stores
        /// the reference.
        /// </summary>
        public static readonly DependencyProperty ShowElecmentProperty = DependencyProperty.RegisterAttached("ShowElecment", typeof(UIElement), typeof(CommonProtertyTool), new PropertyMetadata(null, ShowElecmentPropertyChanged));

        public UIElement ShowElecment;
        /// <summary>
        ///  显示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void ShowElecmentPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {

            // The callback runs only on a change, so assigning the same element again does
            // nothing, even if other code has hidden it in the meantime.
            UIElement newValueElement = e.NewValue as UIElement;
            if (newValueElement != null)
            {
                newValueElement.Visibility = Visibility.Visible;
            }
            else
            {
                // Clearing the property to null also makes the previously assigned element
                // Visible, so removing the value does not undo the effect.
                UIElement val = e.OldValue as UIElement;
                if (val != null)
                {
                    val.Visibility = Visibility.Visible;
                }
            }
        }

        public static UIElement GetShowElecment(DependencyObject obj)
        {
            return (UIElement)obj.GetValue(ShowElecmentProperty);
        }

        public static void SetShowElecment(DependencyObject obj, UIElement value)
        {
            obj.SetValue(ShowElecmentProperty, value);
        }
        #endregion
       #region HideElecment
        /// <summary>
        /// Same pattern as ShowElecment but uses Hidden, which keeps the element's layout space
        /// while not drawing it. As there, clearing to null applies Hidden to the old element.
        /// </summary>
        public static readonly DependencyProperty HideElecmentProperty = DependencyProperty.RegisterAttached("HideElecment", typeof(UIElement), typeof(CommonProtertyTool), new PropertyMetadata(null, HideElecmentPropertyChanged));

        public UIElement HideElecment;
        /// <summary>
        ///  隐藏
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void HideElecmentPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {

            UIElement newValueElement = e.NewValue as UIElement;
            if (newValueElement != null)
            {
                newValueElement.Visibility = Visibility.Hidden;
            }
            else
            {
                UIElement val = e.OldValue as UIElement;
                if (val != null)
                {
                    val.Visibility = Visibility.Hidden;
                }
            }
        }

        public static UIElement GetHideElecment(DependencyObject obj)
        {
            return (UIElement)obj.GetValue(HideElecmentProperty);
        }
        public static void SetHideElecment(DependencyObject obj, UIElement value)
        {
            obj.SetValue(HideElecmentProperty, value);
        }
        #endregion
       #region CollapsedElecment
        /// <summary>
        /// Same pattern again with Collapsed, which, unlike Hidden, also removes the element from
        /// layout.
        /// </summary>
        public static readonly DependencyProperty CollapsedElecmentProperty = DependencyProperty.RegisterAttached("CollapsedElecment", typeof(UIElement), typeof(CommonProtertyTool), new PropertyMetadata(null, CollapsedElecmentPropertyChanged));

        public UIElement CollapsedElecment;
        /// <summary>
        /// 折叠
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void CollapsedElecmentPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {

            UIElement newValueElement = e.NewValue as UIElement;
            if (newValueElement != null)
            {
                newValueElement.Visibility = Visibility.Collapsed;
            }
            else
            {
                UIElement val = e.OldValue as UIElement;
                if (val != null)
                {
                    val.Visibility = Visibility.Collapsed;
                }
            }
        }

        public static UIElement GetCollapsedElecment(DependencyObject obj)
        {
            return (UIElement)obj.GetValue(CollapsedElecmentProperty);
        }
        public static void SetCollapsedElecment(DependencyObject obj, UIElement value)
        {
            obj.SetValue(CollapsedElecmentProperty, value);
        }
        #endregion
       #region ChangeVisuableElecment
        /// <summary>
        /// Toggles the assigned element each time a different non-null element is assigned.
        /// Clearing the property to null leaves every element as it is.
        /// </summary>
        public static readonly DependencyProperty ChangeVisuableElecmentProperty = DependencyProperty.RegisterAttached("ChangeVisuableElecment", typeof(UIElement), typeof(CommonProtertyTool), new PropertyMetadata(null, ChangeVisuableElecmentPropertyChanged));

        public UIElement ChangeVisuableElecment;
        /// <summary>
        /// 改变窗体的显示属性
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void ChangeVisuableElecmentPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {

            UIElement newValueElement = e.NewValue as UIElement;
            if (newValueElement != null)
            {
                // Anything not Visible, including Collapsed, becomes Visible, and Visible becomes
                // Hidden, never Collapsed. Because the callback fires only on a change, toggling
                // one element twice needs the value to pass through null or another element in
                // between, for example element, null, element.
                if (newValueElement.Visibility != Visibility.Visible)
                {
                    newValueElement.Visibility = Visibility.Visible;
                }
                else
                {
                    newValueElement.Visibility = Visibility.Hidden;
                }
            }
        }

        public static UIElement GetChangeVisuableElecment(DependencyObject obj)
        {
            return (UIElement)obj.GetValue(ChangeVisuableElecmentProperty);
        }

        public static void SetChangeVisuableElecment(DependencyObject obj, UIElement value)
        {
            obj.SetValue(ChangeVisuableElecmentProperty, value);
        }
        #endregion
    }
}
