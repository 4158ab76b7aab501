using onlineClass.MainView.AddressListPage.ViewModel;
using onlineClass.MainView.IMModel;
using onlineClass.SelectUserWin.ViewModel;

namespace onlineClass.SelectUserWin
{
    /// <summary>
    /// 从组织架构逐级选择
    /// </summary>
    public partial class RSSelectUsersWindow
    {
        private RSIMAndAddrListModel m_Model = RSIMAndAddrListModel.GetInstance();

        async partial void LoadOrganization()
        {
            if (await m_Model.HttpGetgIMAddressListRoot(m_vm, 0) && m_vm.ObsAddressListTreeControl.Count > 0)
            {
                var root = m_vm.ObsAddressListTreeControl[0].ObsAddressListTreeItem[0];
                AddPath(root.HeaderRoot, root.IdRoot, root.SchoolId, root.TypeRoot);
            }
        }

        private void AddPath(string strPath, int nodeId, string schoolId, string type)
        {
            foreach (var p in m_vm.ObsBreadCrumbPath)
                p.PathEnd = false;
            m_vm.ObsBreadCrumbPath.Add(new RSBreadCrumbItemViewModel() { StrPath = strPath, PathEnd = true, NodeId = nodeId, SchoolId = schoolId, NodeType = type });
            ShowNode(nodeId, schoolId, type);
        }

        //显示组织节点下的可选项
        private async void ShowNode(int nodeId, string schoolId, string type)
        {
            var node = new RSAddressListPageTreeViewModel();
            if (!await m_Model.HttpGetgIMAddressListNode(node, nodeId, schoolId, type))
                return;
            m_vm.NodeVM.ObsItemNode.Clear();
            foreach (var c in node.ObsItemContent)
            {
                var item = new RSSelectUsersItemInfoViewModel();
                item.ItemInfo.ItemID = c.NodeId.ToString();
                item.ItemInfo.ItemName = c.strHeader;
                item.ItemInfo.UserHead = c.ImgItem;
                item.ItemInfo.NodeType = c.NodeType;
                item.ItemInfo.OrgName = c.VMItem.OrgName;
                item.ItemInfo.SchoolId = c.SchoolId;
                item.IsGroup = c.IsGroup;
                m_vm.NodeVM.ObsItemNode.Add(item);
            }
            SyncChecked();
        }

        partial void OpenNode(RSSelectUsersItemInfoViewModel item)
        {
            if (item.IsGroup)
                AddPath(item.ItemInfo.ItemName, int.Parse(item.ItemInfo.ItemID), item.ItemInfo.SchoolId, item.ItemInfo.NodeType);
        }

        partial void OpenPath(RSBreadCrumbItemViewModel path)
        {
            if (path.PathEnd)
                return;
            while (m_vm.ObsBreadCrumbPath[m_vm.ObsBreadCrumbPath.Count - 1] != path)
                m_vm.ObsBreadCrumbPath.RemoveAt(m_vm.ObsBreadCrumbPath.Count - 1);
            path.PathEnd = true;
            ShowNode(path.NodeId, path.SchoolId, path.NodeType);
        }
    }
}
