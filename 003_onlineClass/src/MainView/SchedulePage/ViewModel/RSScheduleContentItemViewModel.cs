using onlineClass.MainView.IMPage.ViewModel;
using System.ComponentModel;
using System.Windows.Input;

namespace onlineClass.MainView.SchedulePage.ViewModel
{
    /// <summary>
    /// 一条日程
    /// </summary>
    public class RSScheduleContentItemViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public void SetPropertyChanged(string str)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(str));
            }
        }

        public string ScheduleID { get; set; }

        private string m_strContent;
        public string ScheduleContent
        {
            get { return m_strContent; }
            set { m_strContent = value; SetPropertyChanged("ScheduleContent"); }
        }

        public int ScheduleRemindType { get; set; }
        public string ScheduleSourceType { get; set; }
        public string ScheduleDate { get; set; }
        public string ScheduleTime { get; set; }
        public bool AllDay { get; set; }
        public long BeginStamp { get; set; }
        public long EndStamp { get; set; }

        public delegate void ScheduleContentItemClickedExecute(object obj);
        public event ScheduleContentItemClickedExecute ScheduleContentItemClicked;
        public ICommand ItemClick
        {
            get { return new RelayCommand(o => ScheduleContentItemClicked?.Invoke(this), () => true); }
        }

        public delegate void ScheduleContentItemEditClickedExecute(object obj);
        public event ScheduleContentItemEditClickedExecute ScheduleContentItemEditClicked;
        public ICommand EditClick
        {
            get { return new RelayCommand(o => ScheduleContentItemEditClicked?.Invoke(this), () => true); }
        }

        public delegate void ScheduleContentItemDelClickedExecute(object obj);
        public event ScheduleContentItemDelClickedExecute ScheduleContentItemDelClicked;
        public ICommand DelClick
        {
            get { return new RelayCommand(o => ScheduleContentItemDelClicked?.Invoke(this), () => true); }
        }

        public delegate void ScheduleContentItemDetailClickedExecute(object obj);
        public event ScheduleContentItemDetailClickedExecute ScheduleContentItemDetailClicked;
        public ICommand DetailClick
        {
            get { return new RelayCommand(o => ScheduleContentItemDetailClicked?.Invoke(this), () => true); }
        }
    }
}
