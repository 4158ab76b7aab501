using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using onlineClass.Controller;
using onlineClass.MainView.AddressListPage.ViewModel;
using onlineClass.MainView.IMModel;
using onlineClass.MainView.IMPage.ViewModel;

namespace onlineClass.MainView.AddressListPage
{
    /// <summary>
    /// RSAddressListPage.xaml 的交互逻辑
    /// </summary>
    public partial class RSAddressListPage : Page
    {
        private delegate void AddItemDelegate();
        private RSAddressListPageViewModel m_vm = new RSAddressListPageViewModel();
        //常用联系人 / 我的讨论组
        private RSAddressListPageTabControlViewModel m_TabVM = new RSAddressListPageTabControlViewModel();
        private RSIMAndAddrListModel m_Model = RSIMAndAddrListModel.GetInstance();
        //逐级浏览的节点
        private Stack<RSAddressListPageTreeViewModel> m_NodePath = new Stack<RSAddressListPageTreeViewModel>();

        public RSAddressListPage()
        {
            InitializeComponent();
            DataContext = m_vm;
            ListTab.DataContext = m_TabVM;
            Dispatcher.BeginInvoke(new AddItemDelegate(ThreadInit));
        }

        private async void ThreadInit()
        {
            await m_Model.HttpGetgIMAddressListRoot(m_vm, 0);
        }

        //组织树选择：根节点只展开，其下的节点显示其成员
        private void TreeOrg_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            var node = e.NewValue as RSAddressListPageTreeViewModel;
            if (node == null || node.ObsAddressListTreeItem.Count > 0)
                return;
            m_NodePath.Clear();
            ShowNode(node, node.IdRoot, node.SchoolId, node.TypeRoot);
        }

        private async void ShowNode(RSAddressListPageTreeViewModel node, int nodeId, string schoolId, string type)
        {
            if (await m_Model.HttpGetgIMAddressListNode(node, nodeId, schoolId, type))
            {
                m_NodePath.Push(node);
                ShowContent(node);
            }
        }

        private void ShowContent(RSAddressListPageTreeViewModel node)
        {
            ListContent.ItemsSource = node.ObsItemContent;
            TBNodeTitle.Text = node.HeaderNode;
            ListTab.Visibility = Visibility.Collapsed;
            ListContent.Visibility = Visibility.Visible;
        }

        private void ListContent_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var item = ListContent.SelectedItem as RSAddressListPageTreeItemContentViewModel;
            if (item == null)
                return;
            if (item.IsGroup)
            {
                //下一级组织
                ShowNode(new RSAddressListPageTreeViewModel(), item.NodeId, item.SchoolId, item.NodeType);
            }
            else
            {
                ShowDetails(item);
            }
        }

        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            if (m_NodePath.Count > 1)
            {
                m_NodePath.Pop();
                ShowContent(m_NodePath.Peek());
            }
        }

        private async void TBSearch_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Enter || string.IsNullOrEmpty(TBSearch.Text))
                return;
            var result = new RSAddressListPageTreeViewModel() { HeaderNode = TBSearch.Text };
            if (await m_Model.HttpSearchIMAddressList(result, TBSearch.Text))
            {
                m_NodePath.Clear();
                m_NodePath.Push(result);
                ShowContent(result);
            }
        }

        private async void CommonContacts_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (await m_Model.HttpGetgIMAddressCommonUsersList(m_TabVM))
                ShowTab((sender as TextBlock).Text);
        }

        private async void MyGroups_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (await m_Model.HttpGetgIMAddressGroupList(m_TabVM))
                ShowTab((sender as TextBlock).Text);
        }

        private void ShowTab(string strTitle)
        {
            TBNodeTitle.Text = strTitle;
            ListContent.Visibility = Visibility.Collapsed;
            ListTab.Visibility = Visibility.Visible;
        }

        private void ListTab_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var item = ListTab.SelectedItem as RSAddressListPageUserItemViewModel;
            if (item == null)
                return;
            if (item.BGroup)
            {
                //讨论组
                item.UserInfoVM.MainTitle = item.StrItem;
                item.UserInfoVM.SubTitle = item.SubStrItem;
                item.UserInfoVM.ImgItem = item.ImgItem;
                item.UserInfoVM.NodeId = item.ItemId;
                item.UserInfoVM.IsGroup = true;
            }
            ShowDetails(item.UserInfoVM);
        }

        private void ShowDetails(RSAddressListPageTreeItemContentViewModel item)
        {
            SPDetails.DataContext = item;
            SPDetails.Visibility = Visibility.Visible;
            BtnAddContact.Visibility = item.IsGroup ? Visibility.Collapsed : Visibility.Visible;
        }

        //人员的用户ID
        private static string GetUserId(RSAddressListPageTreeItemContentViewModel item)
        {
            return item.VMItem.UserId ?? item.NodeId.ToString();
        }

        private async void BtnAddContact_Click(object sender, RoutedEventArgs e)
        {
            var item = SPDetails.DataContext as RSAddressListPageTreeItemContentViewModel;
            await m_Model.HttpAddUserToCommonContacts(GetUserId(item), item.VMItem.NodeType ?? item.NodeType);
        }

        //发起会话：取得会话信息后交给IM页面
        private async void BtnSendMsg_Click(object sender, RoutedEventArgs e)
        {
            var item = SPDetails.DataContext as RSAddressListPageTreeItemContentViewModel;
            string strSessionId = item.NodeId.ToString();
            string strSessionType = "IM_GROUP";
            if (!item.IsGroup)
            {
                strSessionId = await m_Model.HttpGetIMToken(GetUserId(item));
                strSessionType = "IM_O2O";
                if (strSessionId == null)
                    return;
            }
            var session = new RSChatSessionItemViewModel();
            if (m_Model.AddrListGetSingleSessionInfoNew(session, strSessionId, strSessionType))
            {
                RSSQLLiteController.AddressUserToInsertToSessionLsit(session);
                (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.IMNewSessionEvent, session);
            }
        }

        private async void BtnCreateGroup_Click(object sender, RoutedEventArgs e)
        {
            var win = new RSAddressListCreateGroupWindow();
            win.Owner = RSShellFun.GetAncestor<Window>(this);
            if (win.ShowDialog() == true)
            {
                if (await m_Model.HttpGetgIMAddressGroupList(m_TabVM))
                    ShowTab(Application.Current.FindResource("AddresslistGroup").ToString());
            }
        }
    }
}
