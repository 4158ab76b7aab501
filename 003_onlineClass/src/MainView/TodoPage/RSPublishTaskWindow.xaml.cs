using onlineClass.MainView.TodoPage.Model;
using onlineClass.MainView.TodoPage.ViewModel;
using onlineClass.SelectUserWin.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;

namespace onlineClass.MainView.TodoPage
{
    /// <summary>
    /// 发布、编辑任务窗口
    /// </summary>
    public partial class RSPublishTaskWindow : Window
    {
        public RSTodoTaskPublishViewModel m_vm = new RSTodoTaskPublishViewModel();
        private RSTodoTaskModel m_TodoModel = new RSTodoTaskModel();

        public RSPublishTaskWindow()
        {
            InitializeComponent();
            //选择接收人按钮位于第0项（编辑时读取详情会保留它）
            if (m_vm.SelectUserVM.ObsItemSelected.Count == 0 || !m_vm.SelectUserVM.ObsItemSelected[0].IsButton)
            {
                RSSelectUsersItemInfoViewModel buttonItem = new RSSelectUsersItemInfoViewModel();
                buttonItem.BChecked = true;
                buttonItem.IsButton = true;
                buttonItem.ItemInfo.ItemName = Application.Current.FindResource("TaskPublishAddUsers").ToString();
                m_vm.SelectUserVM.ObsItemSelected.Insert(0, buttonItem);
            }
            DataContext = m_vm;
        }

        private void BtnUser_Click(object sender, RoutedEventArgs e)
        {
            RSSelectUsersItemInfoViewModel item = (sender as Button).DataContext as RSSelectUsersItemInfoViewModel;
            if (!item.IsButton)
            {
                m_vm.SelectUserVM.ObsItemSelected.Remove(item);
                return;
            }
            var win = new onlineClass.SelectUserWin.RSSelectUsersWindow();
            win.Owner = this;
            m_vm.SelectUserVM.ObsItemSelected.Remove(item);
            win.InitSelected(m_vm.SelectUserVM.ObsItemSelected);
            if (win.ShowDialog().Value)
            {
                RSSelectUsersViewModel svm = win.DataContext as RSSelectUsersViewModel;
                m_vm.SelectUserVM.ObsItemSelected.Clear();
                foreach (RSSelectUsersItemInfoViewModel selected in svm.ObsSelectItem)
                {
                    m_vm.SelectUserVM.ObsItemSelected.Add(selected);
                }
            }
            m_vm.SelectUserVM.ObsItemSelected.Insert(0, item);
        }

        private async void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            DateTime end;
            if (string.IsNullOrEmpty(m_vm.TaskTitle) || !DateTime.TryParse(m_vm.TodoTaskEndTime, out end))
            {
                return;
            }
            //编辑沿用任务id
            string uuid = m_vm.IsEdit ? m_vm.TaskID : RSShellFun.NewUUID();
            BtnOk.IsEnabled = false;
            bool ret = await m_TodoModel.PublishTask(m_vm, uuid, end.ToString("yyyy-MM-dd HH:mm"), m_vm.TodoTaskRemindType);
            BtnOk.IsEnabled = true;
            if (ret)
            {
                DialogResult = true;
            }
            else
            {
                MessageBox.Show(this, m_TodoModel.m_strRet);
            }
        }
    }
}
