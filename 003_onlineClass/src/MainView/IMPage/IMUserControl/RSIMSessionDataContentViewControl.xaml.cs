/*
 * Code-behind for a session's message list. It loads older messages from SQLite when the user
 * wheels to the top and scrolls back to the earlier first item. It clears the session's
 * new-message flag at the bottom and reports incoming messages that become visible as read.
 * ScrollChanged runs for every scroll, whether from code or from the user; the bUpWheel flag set
 * by the mouse wheel limits loading to scrolls the user started.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using onlineClass.Controller;
using System.Windows.Threading;
using onlineClass.MainView.IMPage.ViewModel;
using onlineClass.MainView.IMModel;
using System.Data.SQLite;
using Newtonsoft.Json.Linq;

namespace onlineClass.MainView.IMPage.IMUserControl
{
    /// <summary>
    /// RSIMSessionDataContentViewControl.xaml 的交互逻辑
    /// </summary>
    public partial class RSIMSessionDataContentViewControl : UserControl
    {
        /// <summary>
        /// 为了使控制滚动条的时候，仅仅是滚动条，不显示底部的新消息，还是通过scollchanged事件，所以用一个bool变量来区分
        /// </summary>
        private bool bUpWheel = false;
        //判断是否为滚动条滚动，测试发现bscrollby仅仅在代码中修改时才为true，滚动滚轮是false，所以采用该方法控制
        public bool bDownWheel = true;
        
        /// <summary>
        /// Used only to send read receipts from ScrollChanged.
        /// </summary>
        private RSOperateModel m_opmodel = new RSOperateModel(null);
        public RSIMSessionDataContentViewControl()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private async void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            RSChatSessionItemViewModel vm = (sender as Control).DataContext as RSChatSessionItemViewModel;
            //滚动条拉到顶，加载以前的数据
            if (e.VerticalOffset == 0 && itemsControlChatView.Visibility == System.Windows.Visibility.Visible &&
                e.ExtentHeight > e.ViewportHeight && bUpWheel == true)
            {
                // Cleared before loading, so the extra ScrollChanged events that the load and
                // ScrollIntoView raise do not trigger another page.
                bUpWheel = false;
                //新加载的消息数，最初是0，加载完新数据后再修改
                //记录当前第一项,加载完后再跳转
                var temp = itemsControlChatView.Items[0];
                // Passes the number of messages already shown and a page size of 20. Scrolling to
                // the remembered first item then keeps the view where it was instead of staying at
                // the top.
                var info = RSSQLLiteController.SyncMessageListBySeesionID(vm, vm.IMVM.ObsIMChatContent.Count, 20);
                itemsControlChatView.ScrollIntoView(temp);

                //查询这些消息是否已读
                if (info.Count > 0)
                {
                    // Read status is queried only when rows were returned, and the local store is
                    // updated only if the query succeeds.
                    if (await RSIMAndAddrListModel.GetInstance().QueryMessageRead(info))
                    {
                        RSSQLLiteController.SyncIMMessageReadList(RSIMAndAddrListModel.GetInstance().m_LsitReadedList);
                    }
                }
            }

            // At the bottom, with offset above 0, or when all content fits in the viewport, the
            // session no longer needs its new-message flag.
            if ((e.ViewportHeight + e.VerticalOffset >= e.ExtentHeight && e.VerticalOffset > 0) ||e.ViewportHeight > e.ExtentHeight)
            {
                vm.BeRecvMsg = false;
            }

            //这边我需要将信息已读的数量进行更新，方便自己在页面上表现出已读的数量
            List<RSIMContentItemViewModel> ls = new List<RSIMContentItemViewModel>();
            for (int i = 0; i < itemsControlChatView.Items.Count; i++)
            {
                FrameworkElement container = itemsControlChatView.ItemContainerGenerator.ContainerFromIndex(i) as FrameworkElement;
                // Stops at the first item with no generated container, so items beyond it are not
                // checked on this pass.
                if (container == null)
                    break;
                //获取滚动条的根据元素的实际宽，高，位置(。。。。)centre tex不具备该属性，只有FrameworkElement的子类才具备。
                Point p = container.TranslatePoint(new Point(0,0),scrView);
                // An item counts as seen when its bottom edge lies inside the viewport. Example:
                // with a viewport of 500, Y=-30 and height 80 give 50 and count, while Y=450 and
                // height 80 give 530 and do not. Own messages and items already read are skipped.
                if (p.Y + container.ActualHeight > 0 && p.Y + container.ActualHeight <= e.ViewportHeight && (container.DataContext as RSIMContentItemViewModel).BReaded == false && (container.DataContext as RSIMContentItemViewModel).IMSenderID != RSShellData.g_UserID)
                {
                    (container.DataContext as RSIMContentItemViewModel).BReaded = true;
                    ls.Add(container.DataContext as RSIMContentItemViewModel);
                }
            }

            if (ls.Count > 0)
            {
                // Items are marked read locally first, then sent together in one call.
                m_opmodel.SendMessageToReaded(vm,ls);
            }
            e.Handled = true;
        }

        private void UserControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            RSChatSessionItemViewModel vm = (sender as Control).DataContext as RSChatSessionItemViewModel;
            if (vm == null)
                return;

            // A newly selected session opens at its newest message.
            scrView.ScrollToEnd();
        }

        private void scrView_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Set for any wheel direction; only ScrollChanged at the top uses it.
            bUpWheel = true;
        }

        private void bdNewMsg_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            scrView.ScrollToEnd();
        }
    }
}
