/*
 * An Image that shows or hides another element each time the left mouse button is pressed on it.
 * Two dependency properties, which XAML can bind, hold the target element and a switch that turns
 * the toggle on. The constructor wires up the click handler that reads both.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MivaTro.UserControls
{
    class RSImage : Image
    {
        public static readonly DependencyProperty WindowProperty = DependencyProperty.Register(
            "ShowWindowTarget", typeof(UIElement), typeof(RSImage), new PropertyMetadata(default(UIElement)));

        /// <summary>
        /// Defaults to true, so a set target toggles unless CanShow is set to false.
        /// </summary>
        public static readonly DependencyProperty CanShowProperty = DependencyProperty.Register(
            "CanShow", typeof(bool), typeof(RSImage), new PropertyMetadata(true));

        public UIElement ShowWindowTarget
        {
            get { return (UIElement)GetValue(WindowProperty); }
            set { SetValue(WindowProperty, value); }
        }

        public bool CanShow
        {
            get { return (bool)GetValue(CanShowProperty); }
            set { SetValue(CanShowProperty, value); }
        }

        public RSImage()
        {
            MouseLeftButtonDown += RSImage_MouseLeftButtonDown;
        }

        private void RSImage_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (CanShow && ShowWindowTarget != null)
            {
                // Collapsed also counts as not visible, so a collapsed target becomes Visible.
                // Hiding uses Hidden, which keeps the target's layout space.
                if (ShowWindowTarget.Visibility != Visibility.Visible)
                {
                    ShowWindowTarget.Visibility = Visibility.Visible;
                }
                else
                {
                    ShowWindowTarget.Visibility = Visibility.Hidden;
                }
            }
        }
    }


}
