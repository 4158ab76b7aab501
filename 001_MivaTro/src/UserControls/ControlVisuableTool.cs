/*
 * Attached properties that turn a left click on an element into a visibility toggle for another
 * element. Assigning ShowWindowTarget subscribes the click handler when CanShow is true at that
 * moment. Each click then reads both properties again and flips the target between Visible and
 * Hidden.
 */
using System.Windows;

namespace MivaTro.UserControls
{
    /// <summary>
    /// 处理窗体的显示
    /// </summary>
   public  class ControlVisuableTool
    {
       #region ShowWindowTarget
        /// <summary>
        /// The change callback of this property, not of CanShow, decides whether the click handler
        /// is attached.
        /// </summary>
        public static readonly DependencyProperty ShowWindowTargetProperty = DependencyProperty.RegisterAttached("ShowWindowTarget", typeof(UIElement), typeof(ControlVisuableTool), new PropertyMetadata(null, ShowWindowTargetChanged));
        /// <summary>
        ///  显示窗体的目标窗体
        /// </summary>
        public UIElement ShowWindowTarget;

        public static UIElement GetShowWindowTarget(DependencyObject obj)
        {
            return (UIElement)obj.GetValue(ShowWindowTargetProperty);
        }

        public static void SetShowWindowTarget(DependencyObject obj, UIElement value)
        {
            obj.SetValue(ShowWindowTargetProperty, value);
        }
        #endregion
        #region CanShow

        /// <summary>
        /// Defaults to true, so assigning a target alone enables toggling. Changing CanShow later
        /// neither adds nor removes the handler; a false value only makes later clicks do nothing.
        /// </summary>
        public static readonly DependencyProperty CanShowProperty = DependencyProperty.RegisterAttached("CanShow", typeof(bool), typeof(ControlVisuableTool), new PropertyMetadata(true, CanShowChanged));

        public static bool GetCanShow(DependencyObject obj)
        {
            return (bool)obj.GetValue(CanShowProperty);
        }

        public static void SetCanShow(DependencyObject obj, bool value)
        {
            obj.SetValue(CanShowProperty, value);
        }
        #endregion
        #region CanShow

        public bool CanShow;
        #endregion
        #region 改变事件

        private static void ShowWindowTargetChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UIElement ctrl = sender as UIElement;
            if (ctrl != null)
            {
                if (GetCanShow(sender as DependencyObject))
                {
                    // Removing before adding keeps exactly one subscription when the target is
                    // reassigned several times.
                    ctrl.MouseLeftButtonDown -= MouseLeftButtonDown;
                    ctrl.MouseLeftButtonDown += MouseLeftButtonDown;
                }
                else
                {
                    ctrl.MouseLeftButtonDown -= MouseLeftButtonDown;
                }
            }

        }
        #endregion
        private static void CanShowChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }
        #region MouseLeftButtonDown 
       /// <summary>
       /// 鼠标左键按下
       /// </summary>
       /// <param name="sender"></param>
       /// <param name="e"></param>
        private static void MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            bool isShow = GetCanShow(sender as DependencyObject);
            UIElement ctrl = GetShowWindowTarget(sender as DependencyObject);
            // A target cleared to null leaves the handler attached but without effect.
            if (isShow && ctrl != null)
            {
                // Collapsed counts as not visible and becomes Visible; a visible target becomes
                // Hidden and keeps its layout space.
                if (ctrl.Visibility != Visibility.Visible)
                {
                    ctrl.Visibility = Visibility.Visible;
                }
                else
                {
                    ctrl.Visibility = Visibility.Hidden;
                }
            }
        }
        #endregion
    }
}
