/*
 * Code-behind for the task list control. It turns mouse clicks on items and on the more-actions
 * popup into three public events: RightBtnClick for an item click, EditBtnClick for the edit row
 * and LeftBtnClick for the delete row. The work itself is left to subscribers. A click on an
 * item's more image stores that item's view model as the popup's DataContext, so the edit and
 * delete rows act on the same item.
 */
using onlineClass.MainView.TodoPage.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
namespace onlineClass.MainView.TodoPage.TodoUserControl
{
    /// <summary>
    /// RSTodoTaskItemsContentUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class RSTodoTaskItemsContentUserControl : UserControl
    {
        public RSTodoTaskItemsContentUserControl()
        {
            InitializeComponent();
        }

        private void BtnCancel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (LeftBtnClick != null)
            {
                LeftBtnClick(sender, e);
            }
        }

        private void BtnOk_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (RightBtnClick != null)
            {
                RightBtnClick(sender, e);
            }
        }
        private void NoticesitemsControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (RightBtnClick != null)
            {
                RightBtnClick(sender, e);
            }
        }
        /// <summary>
        /// All three events share this signature. Sender is the clicked element, whose DataContext
        /// carries the item.
        /// </summary>
        public delegate void ButtonClickedHandle(object sender, MouseButtonEventArgs e);
        public event ButtonClickedHandle RightBtnClick;           //声明成员事件
        public event ButtonClickedHandle LeftBtnClick;            //声明成员事件
        public event ButtonClickedHandle EditBtnClick;            //声明成员事件
        private void TodoItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
           
        }
        /// <summary>
        /// Closes the popup before raising EditBtnClick, then marks the event handled so it stops
        /// bubbling.
        /// </summary>
        private void _SPEdit_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MorePopup.IsOpen = false;

            if (EditBtnClick != null)
            {
                EditBtnClick(sender, e);
            }
            e.Handled = true;
            
        }


        /// <summary>
        /// Follows the same sequence as edit but raises LeftBtnClick. The cancel handler above
        /// raises the same event, so subscribers can't tell the two apart from the event alone.
        /// </summary>
        private void _SPDel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MorePopup.IsOpen = false;

            if (LeftBtnClick != null)
            {
                LeftBtnClick(sender, e);
            }
            e.Handled = true; 
        }

        private void BtnMore_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
           
        }

        private void BtnMore_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Marked handled first so the click doesn't bubble up to the enclosing Border, whose
            // handler would also raise RightBtnClick and open the item.
            e.Handled = true;
            RSCloudDesktopTodoItemViewModel VM = (sender as Image).DataContext as RSCloudDesktopTodoItemViewModel;
            // While the popup is already open, another click on the more image leaves the popup
            // and its DataContext unchanged.
            if (!MorePopup.IsOpen)
            {
                MorePopup.DataContext = VM;
                MorePopup.IsOpen = true;
            }
        }

        /// <summary>
        /// Clicking anywhere on an item's Border raises RightBtnClick with that Border as sender.
        /// </summary>
        private void TodoItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (RightBtnClick != null)
            {
                RightBtnClick(sender, e);
            }
        }
    }
}
