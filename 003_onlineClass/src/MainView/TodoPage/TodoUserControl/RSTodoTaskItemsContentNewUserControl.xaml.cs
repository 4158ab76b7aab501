/*
 * Code-behind for the to-do list control. A click on an item in either list is passed on to
 * whoever subscribed to RightBtnClick. The two toggle buttons flip the show flags on the
 * RSTodoTaskListViewModel bound to the clicked border, so the flag on the view model decides
 * whether each group is shown.
 */
using onlineClass.MainView.TodoPage.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace onlineClass.MainView.TodoPage.TodoUserControl
{
    /// <summary>
    /// RSTodoTaskItemsContentNewUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class RSTodoTaskItemsContentNewUserControl : UserControl
    {
        public bool ShowLessSevenDays = true;
        public bool ShowMoreSevenDays = true;
        public RSTodoTaskItemsContentNewUserControl()
        {
            InitializeComponent();
        }
        public event ButtonClickedHandle RightBtnClick;
        public delegate void ButtonClickedHandle(object sender, MouseButtonEventArgs e);
        /// <summary>
        /// Both item handlers pass on the original sender and event arguments, so subscribers can
        /// tell which item was clicked from the sender.
        /// </summary>
        private void TodoItemItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // If nothing has subscribed, the click is ignored.
            if (RightBtnClick != null)
            {
                RightBtnClick(sender, e);
            }
        }

        private void TodoItemlaterItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (RightBtnClick != null)
            {
                RightBtnClick(sender, e);
            }
        }

        private void LessBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The sender must be a Border whose DataContext is an RSTodoTaskListViewModel.
            // Otherwise vm is null and the next line throws.
            var vm = (sender as Border).DataContext as RSTodoTaskListViewModel;
            vm.ShowLessSevenDays = !vm.ShowLessSevenDays;
        }

        private void MoreBtn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var vm = (sender as Border).DataContext as RSTodoTaskListViewModel;
            vm.ShowMoreSevenDays = !vm.ShowMoreSevenDays;
        }
    }
}
