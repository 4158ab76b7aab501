using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using onlineClass.MainView.AddressListPage.ViewModel;
using onlineClass.MainView.IMModel;
using onlineClass.MainView.IMPage.ViewModel;
using onlineClass.MainView.ViewModel;

namespace onlineClass.MainView.AddressListPage
{
    /// <summary>
    /// 创建讨论组 / 添加群成员
    /// </summary>
    public partial class RSAddressListCreateGroupWindow : Window
    {
        private RSIMAndAddrListModel m_Model = RSIMAndAddrListModel.GetInstance();
        private RSAddressListPageViewModel m_vm = new RSAddressListPageViewModel();
        //已选择的人员与组织，IsRequester 为已在群内的成员
        private ObservableCollection<RSAddressListPageTreeItemContentViewModel> m_ObsItemSelected = new ObservableCollection<RSAddressListPageTreeItemContentViewModel>();
        private Stack<RSAddressListPageTreeViewModel> m_NodePath = new Stack<RSAddressListPageTreeViewModel>();
        //添加成员的群，0 为新建
        private int m_iGroupId = 0;

        public RSAddressListCreateGroupWindow()
        {
            InitializeComponent();
            ListSelected.ItemsSource = m_ObsItemSelected;
            this.Loaded += RSAddressListCreateGroupWindow_Loaded;
        }

        /// <summary>
        /// 向已有的群添加成员，现有成员不可取消
        /// </summary>
        public void SetIsSelectedUser(int groupId, ObservableCollection<RSIMUsersInfoViewModel> obsUsers)
        {
            m_iGroupId = groupId;
            TBGroupName.Visibility = Visibility.Collapsed;
            foreach (var user in obsUsers)
            {
                AddSelectedUser(user, true);
            }
        }

        /// <summary>
        /// 由单聊的对方创建讨论组
        /// </summary>
        public void SetIsSelectedUser(RSIMUsersInfoViewModel user)
        {
            AddSelectedUser(user, false);
        }

        /// <summary>
        /// 向会话的群添加成员
        /// </summary>
        public void SetIsSelectedUser(RSChatSessionItemViewModel vm)
        {
            SetIsSelectedUser(vm.GroupId, vm.SettingsVM.ObsSettingsGroupUsers);
        }

        private void AddSelectedUser(RSIMUsersInfoViewModel user, bool bRequester)
        {
            var item = new RSAddressListPageTreeItemContentViewModel();
            item.NodeId = user.UserID;
            item.strHeader = user.StrName;
            item.HeaderNode = user.StrName;
            item.MainTitle = user.StrName;
            item.ImgItem = user.ImgHeader;
            //群成员均为人员
            item.NodeType = "TEACHER";
            item.IsRequester = bRequester;
            item.BChecked = true;
            m_ObsItemSelected.Add(item);
        }

        private async void RSAddressListCreateGroupWindow_Loaded(object sender, RoutedEventArgs e)
        {
            if (await m_Model.HttpGetgIMAddressListRoot(m_vm, 0) && m_vm.ObsAddressListTreeControl.Count > 0)
            {
                //从第一个根节点的组织开始
                var root = m_vm.ObsAddressListTreeControl[0].ObsAddressListTreeItem[0];
                ShowNode(new RSAddressListPageTreeViewModel(), root.IdRoot, root.SchoolId, root.TypeRoot);
            }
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
            foreach (var item in node.ObsItemContent)
            {
                item.BChecked = m_ObsItemSelected.Any(s => s.NodeId == item.NodeId);
            }
            ListContent.ItemsSource = node.ObsItemContent;
            TBNodeTitle.Text = node.HeaderNode;
        }

        private void Node_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var item = (sender as FrameworkElement).DataContext as RSAddressListPageTreeItemContentViewModel;
            if (item.IsGroup)
                ShowNode(new RSAddressListPageTreeViewModel(), item.NodeId, item.SchoolId, item.NodeType);
        }

        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            if (m_NodePath.Count > 1)
            {
                m_NodePath.Pop();
                ShowContent(m_NodePath.Peek());
            }
        }

        private void CheckItem_Click(object sender, RoutedEventArgs e)
        {
            var item = (sender as FrameworkElement).DataContext as RSAddressListPageTreeItemContentViewModel;
            SetChecked(item, !item.BChecked);
        }

        private void RemoveSelected_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            SetChecked((sender as FrameworkElement).DataContext as RSAddressListPageTreeItemContentViewModel, false);
        }

        private void SetChecked(RSAddressListPageTreeItemContentViewModel item, bool bChecked)
        {
            var selected = m_ObsItemSelected.FirstOrDefault(s => s.NodeId == item.NodeId);
            //已在群内的成员不能取消
            if (selected != null && selected.IsRequester)
            {
                item.BChecked = true;
                return;
            }
            item.BChecked = bChecked;
            if (bChecked && selected == null)
            {
                m_ObsItemSelected.Add(item);
            }
            else if (!bChecked && selected != null)
            {
                m_ObsItemSelected.Remove(selected);
                if (m_NodePath.Count > 0)
                {
                    foreach (var n in m_NodePath.Peek().ObsItemContent.Where(n => n.NodeId == item.NodeId))
                        n.BChecked = false;
                }
            }
        }

        private async void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            bool bRet;
            if (m_iGroupId != 0)
                bRet = await m_Model.HttpAddUserToGroup(m_iGroupId, m_ObsItemSelected);
            else
                bRet = await m_Model.HttpCreateGroup(TBGroupName.Text, m_ObsItemSelected);
            if (bRet)
                this.DialogResult = true;
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
