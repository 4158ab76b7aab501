using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace onlineClass.CommonViewModel
{
    /// <summary>
    /// 日期选择控件视model
    /// </summary>
    public class RSDateSelectionControlViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        //选中日期
        private DateTime m_SelectDate = DateTime.Today;
        public DateTime SelectDate
        {
            get { return m_SelectDate; }
            set { m_SelectDate = value; SetPropertyChanged("SelectDate"); }
        }

        //日历显示的月份
        private DateTime m_DisplayDate = DateTime.Today;
        public DateTime DisplayDate
        {
            get { return m_DisplayDate; }
            set { m_DisplayDate = value; SetPropertyChanged("DisplayDate"); }
        }

        //有日程的日期
        public ObservableCollection<DateTime> ObsDate { get; set; } = new ObservableCollection<DateTime>();

        public void SetPropertyChanged(string str)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(str));
            }
        }
    }
}
