/*
 * Keeps the selected time in listTime visible: the control's Loaded, DataContextChanged and
 * IsVisibleChanged handlers each call ScrollIntoView on the current selection.
 */
using System.Windows;
using System.Windows.Controls;

namespace onlineClass.CommonUserControl
{
    /// <summary>
    /// RSTimeSelectionControl2.xaml 的交互逻辑
    /// </summary>
    public partial class RSTimeSelectionControl2 : UserControl
    {
        public RSTimeSelectionControl2()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            object objTemp = listTime.SelectedItem;
            listTime.ScrollIntoView(objTemp);
        }

        /// <summary>
        /// A new data context can bring a different selection, so the list scrolls again.
        /// </summary>
        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            object objTemp = listTime.SelectedItem;
            listTime.ScrollIntoView(objTemp);
        }

        /// <summary>
        /// Checked again when visibility changes, since the list may have been hidden when the
        /// selection moved.
        /// </summary>
        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            object objTemp = listTime.SelectedItem;
            listTime.ScrollIntoView(objTemp);
        }
    }
}
