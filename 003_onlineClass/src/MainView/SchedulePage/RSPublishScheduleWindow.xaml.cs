using onlineClass.CommonViewModel;
using onlineClass.MainView.SchedulePage.Model;
using onlineClass.MainView.SchedulePage.ViewModel;
using System;
using System.Windows;
using System.Windows.Input;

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

        private async void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            RSSchedulePublishViewModel vm = DataContext as RSSchedulePublishViewModel;
            DateTime start, end;
            if (string.IsNullOrEmpty(vm.ScheduleTitle))
            {
                MessageBox.Show(this, Application.Current.FindResource("SchedulePublishTipTitle").ToString());
                return;
            }
            if (!DateTime.TryParse(vm.ScheduleStartTime, out start) || !DateTime.TryParse(vm.ScheduleEndTime, out end))
            {
                MessageBox.Show(this, Application.Current.FindResource("SchedulePublishTipTime").ToString());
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

        //日期选择控件打开：停在视model已有的开始、结束时间上
        private void TBStart_Checked(object sender, RoutedEventArgs e)
        {
            DSStart.SetSelectDate((DataContext as RSSchedulePublishViewModel).ScheduleStartTime);
        }

        private void TBEnd_Checked(object sender, RoutedEventArgs e)
        {
            DSEnd.SetSelectDate((DataContext as RSSchedulePublishViewModel).ScheduleEndTime);
        }

        //日期选择控件确定：写回开始、结束时间并收起
        private void DSStart_OKBtnClick(object sender, MouseButtonEventArgs e)
        {
            (DataContext as RSSchedulePublishViewModel).ScheduleStartTime = (DSStart.DataContext as RSDateSelectionControlViewModel).SelectDate.ToString("yyyy-MM-dd HH:mm");
            TBStart.IsChecked = false;
        }

        private void DSEnd_OKBtnClick(object sender, MouseButtonEventArgs e)
        {
            (DataContext as RSSchedulePublishViewModel).ScheduleEndTime = (DSEnd.DataContext as RSDateSelectionControlViewModel).SelectDate.ToString("yyyy-MM-dd HH:mm");
            TBEnd.IsChecked = false;
        }
    }
}
