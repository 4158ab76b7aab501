using onlineClass.MainView.IMModel;
using onlineClass.SelectUserWin.ViewModel;

namespace onlineClass.SelectUserWin
{
    /// <summary>
    /// 从组织架构逐级选择：根下分老师(组织架构)、学生、家长三个范围，各取其选人地址
    /// </summary>
    public partial class RSSelectUsersWindow
    {
        private RSIMAndAddrListModel m_Model = RSIMAndAddrListModel.GetInstance();

        async partial void LoadOrganization()
        {
            if (await m_Model.HttpGetgIMAddressListRoot(m_vm, 0) && m_vm.ObsAddressListTreeControl.Count > 0)
            {
                var root = m_vm.ObsAddressListTreeControl[0].ObsAddressListTreeItem[0];
                AddPath(root.HeaderRoot, root.IdRoot, root.SchoolId, root.TypeRoot, null);
            }
        }

        private void AddPath(string strPath, int nodeId, string schoolId, string type, string userType)
        {
            foreach (var p in m_vm.ObsBreadCrumbPath)
                p.PathEnd = false;
            var path = new RSBreadCrumbItemViewModel() { StrPath = strPath, PathEnd = true, NodeId = nodeId, SchoolId = schoolId, NodeType = type, UserType = userType };
            m_vm.ObsBreadCrumbPath.Add(path);
            ShowNode(path);
        }

        //根下为三个范围(无 ItemID)，其下为所选范围的节点
        private async void ShowNode(RSBreadCrumbItemViewModel path)
        {
            if (m_vm.ObsBreadCrumbPath.IndexOf(path) == 0)
            {
                m_vm.NodeVM.ObsItemNode.Clear();
                string[] userTypes = { null, "STUDENT", "PARENT" };
                string[] names = { "SelectUsersRangeTeacher", "SelectUsersRangeStudent", "SelectUsersRangeParent" };
                for (int i = 0; i < userTypes.Length; i++)
                {
                    var item = new RSSelectUsersItemInfoViewModel() { IsGroup = true };
                    item.ItemInfo.ItemName = FindResource(names[i]).ToString();
                    item.ItemInfo.UserType = userTypes[i];
                    m_vm.NodeVM.ObsItemNode.Add(item);
                }
                return;
            }
            if (await m_Model.HttpGetPickUserNode(m_vm.NodeVM.ObsItemNode, path.UserType, path.NodeId, path.SchoolId, path.NodeType))
                SyncChecked();
        }

        partial void OpenNode(RSSelectUsersItemInfoViewModel item)
        {
            if (!item.IsGroup)
                return;
            var last = m_vm.ObsBreadCrumbPath[m_vm.ObsBreadCrumbPath.Count - 1];
            if (item.ItemInfo.ItemID == null)
                AddPath(item.ItemInfo.ItemName, last.NodeId, last.SchoolId, last.NodeType, item.ItemInfo.UserType);
            else
                AddPath(item.ItemInfo.ItemName, int.Parse(item.ItemInfo.ItemID), item.ItemInfo.SchoolId, item.ItemInfo.NodeType, last.UserType);
        }

        partial void OpenPath(RSBreadCrumbItemViewModel path)
        {
            if (path.PathEnd)
                return;
            while (m_vm.ObsBreadCrumbPath[m_vm.ObsBreadCrumbPath.Count - 1] != path)
                m_vm.ObsBreadCrumbPath.RemoveAt(m_vm.ObsBreadCrumbPath.Count - 1);
            path.PathEnd = true;
            ShowNode(path);
        }
    }
}
