/*
 * Attached behaviour that lets an element be dragged with the mouse once IsDragMoveable is set
 * true on it. For ordinary elements, mouse down records two things: the pointer position in the
 * parent's coordinates and the current TranslateTransform offset. Mouse move sets the offset to
 * that start offset plus the pointer's travel, and mouse up releases the captured mouse. For a
 * Window, the same handlers hand over to Window.DragMove instead, optionally only when a
 * DragMoveTarget element is under the pointer. All drag state lives in static fields, so every
 * registered element shares one set of values and one drag is tracked at a time.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;

namespace MivaTro.UserControls
{
    /// <summary>
    /// 窗口控制类
    /// </summary>
   public class ControlDragTool:DependencyObject
    {
       #region IsDragMoveable

       /// <summary>
       /// Shared by every registered element, so a press on one element overwrites the start values
       /// recorded for any other.
       /// </summary>
       private static bool _isMouseDown = false;
       private static bool _isDragMoved = false;
       /// <summary>
       /// Pointer position at mouse down, measured against the visual parent. The element path uses
       /// it to compute travel; the window path uses it to detect movement.
       /// </summary>
       private static Point _mouseDownPosition;
       /// <summary>
       /// Translate offset at mouse down, so a second drag continues from where the first one left
       /// the element instead of jumping back.
       /// </summary>
       private static Point _mouseDownControlPosition;
        public static readonly DependencyProperty IsDragMoveableProperty = DependencyProperty.RegisterAttached("IsDragMoveable", typeof(bool), typeof(ControlDragTool), new PropertyMetadata(false, IsDragMoveableChangedCallback));

        public static bool GetIsDragMoveable(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsDragMoveableProperty);
        }

        public static void SetIsDragMoveable(DependencyObject obj, bool value)
        {
            obj.SetValue(IsDragMoveableProperty, value);
        }
        #endregion
        #region IsDragMoveableChanged
        /// <summary>
        /// Runs only when the value changes, so the three handlers are added once when it becomes
        /// true and removed when it becomes false.
        /// </summary>
        private static void IsDragMoveableChangedCallback(object sender, DependencyPropertyChangedEventArgs e)
        {

            UIElement ctrl = sender as UIElement;
            //判断该属性是真是假
            if (GetIsDragMoveable(ctrl))
            {
                //当该属性为真时 将鼠标监听方法注册
                ctrl.PreviewMouseDown += PreviewMouseDown;
                ctrl.PreviewMouseMove += PreviewMouseMove;
                ctrl.PreviewMouseUp += PreviewMouseUp;
                // Returns early so the detach steps below run only for false.
                return;
            }

            ctrl.PreviewMouseDown -= PreviewMouseDown;
            ctrl.PreviewMouseMove -= PreviewMouseMove;
            ctrl.PreviewMouseUp -= PreviewMouseUp;
        }
        #endregion
        #region DragMoveTarget

        /// <summary>
        /// Read only when the host is a Window; with it unset, the whole window surface can start a
        /// drag.
        /// </summary>
        public static readonly DependencyProperty DragMoveTargetProperty = DependencyProperty.RegisterAttached("DragMoveTarget", typeof(UIElement), typeof(ControlDragTool), new PropertyMetadata());

        public static UIElement GetDragMoveTarget(DependencyObject obj)
        {
            return (UIElement)obj.GetValue(DragMoveTargetProperty);
        }

        public static void SetDragMoveTarget(DependencyObject obj, UIElement value)
        {
            obj.SetValue(DragMoveTargetProperty, value);
        }

        /// <summary>
        /// 当前移动控件是否包含指定控件
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="trarget"></param>
        /// <returns></returns>
        public static bool FindChildObjects(DependencyObject obj, UIElement trarget)
        {
            // Checks direct visual children only, by reference, and returns false for an element
            // with no children. A grandchild equal to the target is not found.
            for (int i = 0; i <= VisualTreeHelper.GetChildrenCount(obj) - 1; i++)
            {
                //获取子控件
                UIElement c_target = VisualTreeHelper.GetChild(obj, i) as UIElement;
                if (c_target == trarget)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
        #region PreviewMouseDown
        /// <summary>
        /// Decides, on the window path, whether the current press may start DragMove; it is
        /// recomputed on every press.
        /// </summary>
        private static bool _CanMoved=true;

       
        private static void PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            //获取到按下的控件
            UIElement ctrl = sender as UIElement;
            if (CheckIsWindow(sender)==false)
            {
                _isMouseDown = true;

                // Measured against the parent rather than the element itself, because the element
                // moves during the drag and its own coordinates would shift with it.
                _mouseDownPosition = e.GetPosition(VisualTreeHelper.GetParent(ctrl) as UIElement);

                TranslateTransform translate = null;

                //当RenderTransform不为空值时
                if (ctrl.RenderTransform != null)
                {
                    translate = FindTranslate(ctrl.RenderTransform);
                }

                if (translate == null)
                {
                    translate = new TranslateTransform();
                    // A null or identity transform is simply replaced. Any other transform is kept
                    // by grouping it with the new translate, added last, so the drag offset
                    // applies after the existing scale, rotation or skew.
                    if (ctrl.RenderTransform == null || ctrl.RenderTransform == Transform.Identity)
                    {
                        ctrl.RenderTransform = translate;
                    }
                    else
                    {
                        TransformGroup group = new TransformGroup();
                        group.Children.Add(ctrl.RenderTransform);
                        group.Children.Add(translate);
                        ctrl.RenderTransform = group;
                    }
                }

                _mouseDownControlPosition = new Point(translate.X, translate.Y);

                // Capturing keeps move and up events coming to this element when the pointer runs
                // ahead of it, so the drag does not stop midway.
                ctrl.CaptureMouse();

            }
            else
            {

                _CanMoved = true;
                UIElement target = GetDragMoveTarget(ctrl);
                if (target != null)
                {
                    // With a target set, a press anywhere else on the window leaves _CanMoved
                    // false and no drag begins.
                    if ((bool)target.GetValue(UIElement.IsMouseOverProperty))
                    {
                        _CanMoved = true;
                    }
                    else
                    {
                        _CanMoved = false;//指定移动控件下 该标志控制 不允许移动
                    }
                }
                if (_CanMoved)
                {
                    _mouseDownPosition = e.GetPosition(VisualTreeHelper.GetParent(ctrl) as UIElement);
                }
            }
        }


      
        private static void PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (CheckIsWindow(sender) == false)
            {
                if (_isMouseDown)
                {
                    //获取父控件 并返回相对于对象的鼠标坐标 获取到当前鼠标的位置
                    UIElement ctrl = sender as UIElement;

                    Point point = e.GetPosition(VisualTreeHelper.GetParent(ctrl) as UIElement);

                    //获取到当前鼠标的位置与之前判断的位置差值
                    Vector moveDistance = point - _mouseDownPosition;

                    TranslateTransform translate = FindTranslate(ctrl.RenderTransform);
                    //实时的去改变坐标。
                    translate.X = _mouseDownControlPosition.X + moveDistance.X;
                    translate.Y = _mouseDownControlPosition.Y + moveDistance.Y;
                }
            }
            else
            {
                Window ctrl = sender as Window;
                // Window drags follow only the left button, while the element path reacts to any
                // button.
                if (Mouse.LeftButton == MouseButtonState.Pressed)
                {
                    // Comparing with the press point means a press without movement does not start
                    // DragMove.
                    if (_mouseDownPosition != e.GetPosition(VisualTreeHelper.GetParent(ctrl) as UIElement))
                    {
                        if (_CanMoved)
                        {
                            _isDragMoved = true;
                            // DragMove requires the left button to be down, which the checks above
                            // ensure; it returns once the button is released.
                            ctrl.DragMove();
                        }
                    }
                }
            }
        }
        #endregion
        #region PreviewMouseUp
        private static void PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            //获取到鼠标释放时的控件
            if (CheckIsWindow(sender) == false)
            {
                UIElement ctrl = sender as UIElement;
                // Ends the drag so later moves without a press no longer shift the element.
                _isMouseDown = false;
                ctrl.ReleaseMouseCapture();
            }
            else
            {
                if (_isDragMoved)
                {
                    _isDragMoved = false;
                    // A mouse up arriving after a window drag is marked handled, so controls
                    // inside the window do not treat it as the end of a click. The flag is reset
                    // so the next release passes normally.
                    e.Handled = true;
                }
            }
        }
        #endregion

        /// <summary>
        /// Returns the transform itself if it is a TranslateTransform, otherwise the first
        /// TranslateTransform among a group's direct children. Returns null when there is none;
        /// nested groups are not searched.
        /// </summary>
        private static TranslateTransform FindTranslate(Transform transform)
        {
            TranslateTransform translate = transform as TranslateTransform;
            TransformGroup group = transform as TransformGroup;
            if (translate == null && group != null)
            {
                foreach (Transform child in group.Children)
                {
                    translate = child as TranslateTransform;
                    if (translate != null)
                        break;
                }
            }
            return translate;
        }

        public static bool CheckIsWindow(object sender)
        {
            if(sender is Window)
                return true;
            else
                return false;
      
        }
    }
}
