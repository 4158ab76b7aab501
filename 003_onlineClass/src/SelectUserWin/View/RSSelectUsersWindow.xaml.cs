using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using onlineClass.SelectUserWin.ViewModel;

namespace onlineClass.SelectUserWin
{
    /// <summary>
    /// RSSelectUsersWindow.xaml 的交互逻辑
    /// </summary>
    public partial class RSSelectUsersWindow : Window
    {
        private RSSelectUsersViewModel m_vm = new RSSelectUsersViewModel();

        public RSSelectUsersWindow()
        {
            InitializeComponent();
            this.DataContext = m_vm;
            this.Loaded += RSSelectUsersWindow_Loaded;
        }

        /// <summary>
        /// 设置已选择的项
        /// </summary>
        public void InitSelected(ObservableCollection<RSSelectUsersItemInfoViewModel> obs)
        {
            foreach (var item in obs)
            {
                if (item.IsButton)
                    continue;
                item.BChecked = true;
                m_vm.ObsSelectItem.Add(item);
            }
        }

        private void RSSelectUsersWindow_Loaded(object sender, RoutedEventArgs e)
        {
            SyncChecked();
            //调用方未给出可选项时，从组织架构选择
            if (m_vm.NodeVM.ObsItemNode.Count == 0 && m_vm.ObsBreadCrumbPath.Count == 0)
                LoadOrganization();
        }

        //组织架构浏览（RSSelectUsersWindow.Organization.cs）
        partial void LoadOrganization();
        partial void OpenNode(RSSelectUsersItemInfoViewModel item);
        partial void OpenPath(RSBreadCrumbItemViewModel path);

        //当前层级的项按已选择列表勾选
        private void SyncChecked()
        {
            foreach (var item in m_vm.NodeVM.ObsItemNode)
            {
                if (m_vm.ObsSelectItem.Any(s => SameItem(s, item)))
                    item.BChecked = true;
            }
        }

        //同一班级、年级可分别选学生和家长
        private static bool SameItem(RSSelectUsersItemInfoViewModel a, RSSelectUsersItemInfoViewModel b)
        {
            return a.ItemInfo.ItemID == b.ItemInfo.ItemID && a.ItemInfo.UserType == b.ItemInfo.UserType;
        }

        private void CheckItem_Click(object sender, RoutedEventArgs e)
        {
            var item = (sender as FrameworkElement).DataContext as RSSelectUsersItemInfoViewModel;
            SetChecked(item, !item.BChecked);
        }

        private void RemoveSelected_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var item = (sender as FrameworkElement).DataContext as RSSelectUsersItemInfoViewModel;
            SetChecked(item, false);
        }

        private void SetChecked(RSSelectUsersItemInfoViewModel item, bool bChecked)
        {
            //范围项(老师、学生、家长)只能进入，不能选
            if (item.ItemInfo.ItemID == null)
            {
                item.BChecked = false;
                return;
            }
            //已有的项不能取消
            if (!bChecked && item.IsRequester)
            {
                item.BChecked = true;
                return;
            }
            if (bChecked)
            {
                if (m_vm.SelecterTemplate == "listboxSingleCheck")
                {
                    foreach (var s in m_vm.ObsSelectItem)
                        s.BChecked = false;
                    foreach (var n in m_vm.NodeVM.ObsItemNode)
                        n.BChecked = false;
                    m_vm.ObsSelectItem.Clear();
                }
                item.BChecked = true;
                if (!m_vm.ObsSelectItem.Any(s => SameItem(s, item)))
                    m_vm.ObsSelectItem.Add(item);
            }
            else
            {
                item.BChecked = false;
                foreach (var s in m_vm.ObsSelectItem.Where(s => SameItem(s, item)).ToList())
                {
                    s.BChecked = false;
                    m_vm.ObsSelectItem.Remove(s);
                }
                foreach (var n in m_vm.NodeVM.ObsItemNode.Where(n => SameItem(n, item)))
                    n.BChecked = false;
            }
        }

        private void Node_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            OpenNode((sender as FrameworkElement).DataContext as RSSelectUsersItemInfoViewModel);
        }

        //返回路径中的上级
        private void BreadCrumb_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            OpenPath((sender as FrameworkElement).DataContext as RSBreadCrumbItemViewModel);
        }

        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

        private void BtnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
