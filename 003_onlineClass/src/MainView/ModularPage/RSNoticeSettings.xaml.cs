/*
 * Shows and edits the list of notice administrators. On construction the view model becomes the
 * DataContext, and a queued dispatcher call asks the model to load the administrators into
 * m_vm.ObsItemSelected. It then copies them into m_obs and appends a placeholder "add" tile.
 * Clicking the placeholder removes it and opens a user picker seeded with the current list. If the
 * picker is confirmed, the picked set is diffed against m_obs to delete and add administrators,
 * the list and snapshot are loaded again, and the placeholder is re-appended. The snapshot is
 * always taken before the placeholder is added, so it never holds it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using onlineClass.SelectUserWin.ViewModel;
using onlineClass.MainView.Model;

namespace onlineClass.MainView.ModularPage
{
    /// <summary>
    /// RSNoticeSettings.xaml 的交互逻辑
    /// </summary>
    public partial class RSNoticeSettings : Page
    {
        /// <summary>
        /// Wraps ThreadInit so it can be handed to Dispatcher.BeginInvoke.
        /// </summary>
        private delegate void AddItemDelegate();
        public RSNoticeSettings()
        {
            InitializeComponent();
            DataContext = m_vm;
            // BeginInvoke queues ThreadInit on the UI dispatcher, so loading runs after the
            // constructor returns rather than inside it.
            Dispatcher.BeginInvoke(new AddItemDelegate(ThreadInit));
        }
        private RSSelectUserButtonViewModel m_vm = new RSSelectUserButtonViewModel();
        private RSNoticeSettingsModel m_Model = new RSNoticeSettingsModel();
        /// <summary>
        /// Administrators as last loaded, without the placeholder; UpdateData diffs against this
        /// baseline.
        /// </summary>
        private List<RSSelectUsersItemInfoViewModel> m_obs = new List<RSSelectUsersItemInfoViewModel>();
        private void ThreadInit()
        {
            m_Model.GetNoticeAdminList(m_vm);
            m_obs = m_vm.ObsItemSelected.ToList();
            InsertAddUserButton();
        }

        private void SPIcon_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RSSelectUsersItemInfoViewModel vmSender = (sender as StackPanel).DataContext as RSSelectUsersItemInfoViewModel;
            // The placeholder is recognised by ID "-1" together with its localized name; clicking
            // a real administrator does nothing.
            if (vmSender.ItemInfo.ItemID == "-1" && vmSender.ItemInfo.ItemName == Application.Current.FindResource("WorkBenchNoticeSettingsAddAdmin").ToString())
            {
                var win = new onlineClass.SelectUserWin.RSSelectUsersWindow();
                // Removed before InitSelected so the picker is not seeded with the placeholder.
                RemoveAddUserButton();
                win.Owner = RSShellFun.GetAncestor<Window>(this);
                win.InitSelected(m_vm.ObsItemSelected);
                if (win.ShowDialog().Value)
                {
                    RSSelectUsersViewModel vm = win.DataContext as RSSelectUsersViewModel;
                    UpdateData(vm.ObsSelectItem);
                    m_Model.GetNoticeAdminList(m_vm);
                    m_obs = m_vm.ObsItemSelected.ToList();
                }
                // Re-added whether the dialog was confirmed or cancelled; a cancel changes nothing
                // else.
                InsertAddUserButton();
            }
        }
        private void InsertAddUserButton()
        {
            RSSelectUsersItemInfoViewModel vm = new RSSelectUsersItemInfoViewModel();
            vm.ItemInfo.ItemName = Application.Current.FindResource("WorkBenchNoticeSettingsAddAdmin").ToString();
            vm.ItemInfo.UserHead = "pack://application:,,,/Image/Res/Imgadd.png";
            vm.ItemInfo.ItemID = "-1";
            m_vm.ObsItemSelected.Add(vm);
        }
        /// <summary>
        /// Two-way diff by ItemID between m_obs and the picked set. Example: snapshot IDs {1,2,3}
        /// and picked {2,3,4} give rdObs {1} for DelNoticeAdminList and addObs {4} for
        /// SetNoticeAdminList. Deletions are sent before additions, and both calls are made even
        /// when a set is empty.
        /// </summary>
        private void UpdateData(System.Collections.ObjectModel.ObservableCollection<RSSelectUsersItemInfoViewModel> obs)
        {
            var rdObs = new System.Collections.ObjectModel.ObservableCollection<RSSelectUsersItemInfoViewModel>();
            var addObs = new System.Collections.ObjectModel.ObservableCollection<RSSelectUsersItemInfoViewModel>();
            foreach (var item in m_obs)
            {
                bool isRemoved = false;
                foreach (var v in obs)
                {
                    if (item.ItemInfo.ItemID == v.ItemInfo.ItemID)
                    {
                        // True here means the item is still picked, so it is kept rather than
                        // deleted.
                        isRemoved = true;
                    }
                }
                if (isRemoved == false)
                {
                    rdObs.Add(item);
                }
            }
            m_Model.DelNoticeAdminList(rdObs);
            foreach (var item in obs)
            {
                bool isAdded = false;
                foreach (var v in m_obs)
                {
                    if (item.ItemInfo.ItemID == v.ItemInfo.ItemID)
                    {
                        isAdded = true;
                    }
                }
                if (isAdded == false)
                {
                    addObs.Add(item);
                }
            }
            m_Model.SetNoticeAdminList(addObs);
        }

        /// <summary>
        /// Only the last element is checked because InsertAddUserButton always appends the
        /// placeholder at the end.
        /// </summary>
        private void RemoveAddUserButton()
        {
            // 检测是否有添加管理员按钮，有的话删除
            if (m_vm.ObsItemSelected[m_vm.ObsItemSelected.Count - 1].ItemInfo.ItemID == "-1"
                                                      && m_vm.ObsItemSelected[m_vm.ObsItemSelected.Count - 1].ItemInfo.ItemName == Application.Current.FindResource("WorkBenchNoticeSettingsAddAdmin").ToString())
            {
                m_vm.ObsItemSelected.RemoveAt(m_vm.ObsItemSelected.Count - 1);
            }
        }
        private void BtnBack_Click(object sender, RoutedEventArgs e)
        {
            // Goes back by replacing the enclosing Frame's content with a new notices page.
            Frame frame = RSShellFun.GetAncestor<Frame>(this);
            frame.Content = new RSNoticesPage();
        }
    }
}
