using onlineClass.CommonViewModel;
using onlineClass.MainView.TodoPage.Model;
using onlineClass.MainView.TodoPage.ViewModel;
using System;
using System.Windows;
using System.Windows.Input;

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
            DataContext = m_vm;
        }

        private async void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            DateTime end;
            if (string.IsNullOrEmpty(m_vm.TaskTitle))
            {
                MessageBox.Show(this, Application.Current.FindResource("TaskPublishTipTitle").ToString());
                return;
            }
            if (!DateTime.TryParse(m_vm.TodoTaskEndTime, out end))
            {
                MessageBox.Show(this, Application.Current.FindResource("SetDeadline").ToString());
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

        //日期选择控件打开：停在视model已有的截止时间上
        private void TBEnd_Checked(object sender, RoutedEventArgs e)
        {
            DSEnd.SetSelectDate(m_vm.TodoTaskEndTime);
        }

        //日期选择控件确定：写回截止时间并收起
        private void DSEnd_OKBtnClick(object sender, MouseButtonEventArgs e)
        {
            m_vm.TodoTaskEndTime = (DSEnd.DataContext as RSDateSelectionControlViewModel).SelectDate.ToString("yyyy-MM-dd HH:mm");
            TBEnd.IsChecked = false;
        }
    }
}
