using onlineClass.SelectUserWin.ViewModel;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace onlineClass.MainView.SchedulePage.ViewModel
{
    /// <summary>
    /// 发布、编辑日程视model
    /// </summary>
    public class RSSchedulePublishViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public void SetPropertyChanged(string str)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(str));
            }
        }

        private bool m_bEdit = false;
        public bool IsEdit
        {
            get { return m_bEdit; }
            set { m_bEdit = value; SetPropertyChanged("IsEdit"); }
        }

        private string m_strID;
        public string ScheduleID
        {
            get { return m_strID; }
            set { m_strID = value; SetPropertyChanged("ScheduleID"); }
        }

        private string m_strTitle;
        public string ScheduleTitle
        {
            get { return m_strTitle; }
            set { m_strTitle = value; SetPropertyChanged("ScheduleTitle"); }
        }

        private string m_strContent;
        public string ScheduleContent
        {
            get { return m_strContent; }
            set { m_strContent = value; SetPropertyChanged("ScheduleContent"); }
        }

        //提醒类型，对应ObsRemindType中的ID
        private int m_iRemindType = 1;
        public int ScheduleRemindType
        {
            get { return m_iRemindType; }
            set { m_iRemindType = value; SetPropertyChanged("ScheduleRemindType"); }
        }

        //提醒列表，由RSScheduleDateMultiValueConverter按全天与否填充
        public ObservableCollection<Datedict> ObsRemindType { get; } = new ObservableCollection<Datedict>();

        private bool m_bAllDay = false;
        public bool ScheduleisAllDay
        {
            get { return m_bAllDay; }
            set { m_bAllDay = value; SetPropertyChanged("ScheduleisAllDay"); }
        }

        private long m_lStartTimeSp;
        public long ScheduleStartTimeSp
        {
            get { return m_lStartTimeSp; }
            set { m_lStartTimeSp = value; SetPropertyChanged("ScheduleStartTimeSp"); }
        }

        private long m_lEndTimeSp;
        public long ScheduleEndTimeSp
        {
            get { return m_lEndTimeSp; }
            set { m_lEndTimeSp = value; SetPropertyChanged("ScheduleEndTimeSp"); }
        }

        //yyyy-MM-dd HH:mm
        private string m_strStartTime;
        public string ScheduleStartTime
        {
            get { return m_strStartTime; }
            set { m_strStartTime = value; SetPropertyChanged("ScheduleStartTime"); }
        }

        private string m_strEndTime;
        public string ScheduleEndTime
        {
            get { return m_strEndTime; }
            set { m_strEndTime = value; SetPropertyChanged("ScheduleEndTime"); }
        }

        //附件
        public ObservableCollection<RSShellData.IMResDbDownLoadInfo> ObsAttItemFileInfo { get; } = new ObservableCollection<RSShellData.IMResDbDownLoadInfo>();
        public ObservableCollection<string> ObsAttItem { get; } = new ObservableCollection<string>();

        //参与人
        private RSSelectUserButtonViewModel m_SelectUserVM = new RSSelectUserButtonViewModel() { UseModule = "Schedule" };
        public RSSelectUserButtonViewModel SelectUserVM
        {
            get { return m_SelectUserVM; }
            set { m_SelectUserVM = value; SetPropertyChanged("SelectUserVM"); }
        }
    }
}
