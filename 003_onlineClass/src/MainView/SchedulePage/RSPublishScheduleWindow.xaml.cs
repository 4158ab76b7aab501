using onlineClass.MainView.SchedulePage.Model;
using onlineClass.MainView.SchedulePage.ViewModel;
using onlineClass.SelectUserWin.ViewModel;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace onlineClass.MainView.SchedulePage
{
    /// <summary>
    /// 发布、编辑日程窗口
    /// </summary>
    public partial class RSPublishScheduleWindow : Window
    {
        public RSPublishScheduleWindow()
        {
            InitializeComponent();
        }

        //选择参与人按钮位于第0项
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            RSSchedulePublishViewModel vm = DataContext as RSSchedulePublishViewModel;
            if (!vm.SelectUserVM.ObsItemSelected.Any(item => item.IsButton))
            {
                RSSelectUsersItemInfoViewModel buttonItem = new RSSelectUsersItemInfoViewModel();
                buttonItem.BChecked = true;
                buttonItem.IsButton = true;
                buttonItem.ItemInfo.ItemName = Application.Current.FindResource("SchedulePublishAddUsers").ToString();
                vm.SelectUserVM.ObsItemSelected.Insert(0, buttonItem);
            }
        }

        private void BtnUser_Click(object sender, RoutedEventArgs e)
        {
            RSSelectUsersItemInfoViewModel item = (sender as Button).DataContext as RSSelectUsersItemInfoViewModel;
            RSSchedulePublishViewModel vm = DataContext as RSSchedulePublishViewModel;
            if (!item.IsButton)
            {
                vm.SelectUserVM.ObsItemSelected.Remove(item);
                return;
            }
            var win = new onlineClass.SelectUserWin.RSSelectUsersWindow();
            win.Owner = this;
            vm.SelectUserVM.ObsItemSelected.Remove(item);
            win.InitSelected(vm.SelectUserVM.ObsItemSelected);
            if (win.ShowDialog().Value)
            {
                RSSelectUsersViewModel svm = win.DataContext as RSSelectUsersViewModel;
                vm.SelectUserVM.ObsItemSelected.Clear();
                foreach (RSSelectUsersItemInfoViewModel selected in svm.ObsSelectItem)
                {
                    vm.SelectUserVM.ObsItemSelected.Add(selected);
                }
            }
            vm.SelectUserVM.ObsItemSelected.Insert(0, item);
        }

        private async void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            RSSchedulePublishViewModel vm = DataContext as RSSchedulePublishViewModel;
            DateTime start, end;
            if (string.IsNullOrEmpty(vm.ScheduleTitle) || !DateTime.TryParse(vm.ScheduleStartTime, out start) || !DateTime.TryParse(vm.ScheduleEndTime, out end))
            {
                return;
            }
            int remind = CBRemind.SelectedItem is Datedict ? (CBRemind.SelectedItem as Datedict).ID : 1;
            BtnOk.IsEnabled = false;
            var result = await RSScheduleModel.GetInstance().HttpPublishOrEditSchedule(vm, remind);
            BtnOk.IsEnabled = true;
            if (result.Item1)
            {
                DialogResult = true;
            }
            else
            {
                MessageBox.Show(this, result.Item2);
            }
        }
    }
}
