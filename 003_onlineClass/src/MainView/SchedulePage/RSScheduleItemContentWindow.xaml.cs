using System;
using System.Windows;

namespace onlineClass.MainView.SchedulePage
{
    /// <summary>
    /// 日程快速查看窗口（单例）
    /// </summary>
    public partial class RSScheduleItemContentWindow : Window
    {
        static private RSScheduleItemContentWindow staticInstance;

        static public RSScheduleItemContentWindow GetInstance()
        {
            if (staticInstance == null)
            {
                staticInstance = new RSScheduleItemContentWindow();
            }
            return staticInstance;
        }

        private RSScheduleItemContentWindow()
        {
            InitializeComponent();
        }

        //隐藏，供下次复用
        public void RSClose()
        {
            Hide();
        }

        private void Window_Deactivated(object sender, EventArgs e)
        {
            RSClose();
        }

        //Alt+F4 也只隐藏：单例关闭后不能再 Show
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;
            RSClose();
        }
    }
}
