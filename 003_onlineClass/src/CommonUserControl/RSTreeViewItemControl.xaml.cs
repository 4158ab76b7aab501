/*
 * Tree view control that toggles expansion when an item's header grid is clicked and remembers the
 * last clicked child item in m_SelectItem. Child clicks are reported through ItemClick, and wheel
 * movement through ControlWheel with the control as sender. Root clicks put the selection back on
 * the remembered child, and ChannelSelectItem deselects and forgets it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace onlineClass.CommonUserControl
{
    /// <summary>
    /// RSTreeViewItemControl.xaml 的交互逻辑
    /// </summary>
    public partial class RSTreeViewItemControl : UserControl
    {
        public delegate void ItemClickHandle(object sender, MouseButtonEventArgs e);
        public event ItemClickHandle ItemClick = null;
        /// <summary>
        /// Last child item clicked; set in Bd_MouseLeftButtonDown and cleared only by
        /// ChannelSelectItem.
        /// </summary>
        private TreeViewItem m_SelectItem = null;
        public delegate void ControlMouseWheel(object sender, MouseWheelEventArgs e);
        public event ControlMouseWheel ControlWheel = null;
      

        public RSTreeViewItemControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 子类别中
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Bd_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The sender is a Grid inside a TreeViewItem template, so TemplatedParent yields the
            // item; in any other template tvItem is null.
            TreeViewItem tvItem = (sender as Grid).TemplatedParent as TreeViewItem;
            if (tvItem != null)
            {
                tvItem.IsExpanded = !tvItem.IsExpanded;
                m_SelectItem =tvItem;
                
            }
            // ItemClick is raised even when tvItem is null, so subscribers can receive a null
            // sender.
            if (ItemClick != null)            
                ItemClick(tvItem, e);
          
           
        }

        private void UserControl_Initialized(object sender, EventArgs e)
        {
          
        }
       
        /// <summary>
        /// 滚轮事件转发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeList_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The sender is replaced by this control.
            if (ControlWheel != null)
                ControlWheel(this, e);
        }
        /// <summary>
        /// 根目录点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Bd_MouseLeftButtonDown_Root(object sender, MouseButtonEventArgs e)
        {
            TreeViewItem tvItem = (sender as Grid).TemplatedParent as TreeViewItem;
            if (tvItem != null)
            {
                tvItem.IsExpanded = !tvItem.IsExpanded;
                if (m_SelectItem != null)
                {
                    // Queued with BeginInvoke so it runs after the root click has finished its own
                    // handling, putting the selection back on the remembered child.
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        
                        m_SelectItem.IsSelected = true;
                    }));
                }                
            }           
        }

        /// <summary>
        /// 取消TreeViewItem选择
        /// </summary>
        public void ChannelSelectItem()
        {
            if (m_SelectItem != null)
            {
                m_SelectItem.IsSelected = false;
                m_SelectItem = null;
            }
        }
       
    }
}
