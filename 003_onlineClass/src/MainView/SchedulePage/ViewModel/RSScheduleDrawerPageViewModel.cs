using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using System.Windows;

namespace onlineClass.MainView.SchedulePage.ViewModel
{
    /// <summary>
    /// 应答状态，即scheduleStatus（1为未应答）
    /// </summary>
    public enum BtnrResType
    {
        Tentative = 2,
        Accept = 3,
        Refuse = 4
    }

    /// <summary>
    /// 日程详情抽屉视model
    /// </summary>
    public class RSScheduleDrawerPageViewModel : INotifyPropertyChanged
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
        public string ScheduleTitle { get; set; }
        public string ScheduleContent { get; set; }
        public int ScheduleRemindType { get; set; }
        public bool ScheduleisAllDay { get; set; }
        public long ScheduleStartTimeSp { get; set; }
        public long ScheduleEndTimeSp { get; set; }
        public string ScheduleStartTime { get; set; }
        public string ScheduleEndTime { get; set; }

        //附件
        public ObservableCollection<RSShellData.IMResDbDownLoadInfo> ObsAttItemFileInfo { get; } = new ObservableCollection<RSShellData.IMResDbDownLoadInfo>();
        public ObservableCollection<string> ObsAttItem { get; } = new ObservableCollection<string>();

        //参与人及其应答
        public ObservableCollection<RSScheduleDrawerPageUsersViewModel> ObsUsers { get; } = new ObservableCollection<RSScheduleDrawerPageUsersViewModel>();
        //按应答分组（顺序同RSIMStringConverter：接受、暂定、拒绝、未应答）
        public List<RSScheduleDrawerPageUsersViewModel> AcceptUsers { get { return ObsUsers.Where(u => u.scheduleStatus == (int)BtnrResType.Accept).ToList(); } }
        public List<RSScheduleDrawerPageUsersViewModel> TentativeUsers { get { return ObsUsers.Where(u => u.scheduleStatus == (int)BtnrResType.Tentative).ToList(); } }
        public List<RSScheduleDrawerPageUsersViewModel> RefuseUsers { get { return ObsUsers.Where(u => u.scheduleStatus == (int)BtnrResType.Refuse).ToList(); } }
        public List<RSScheduleDrawerPageUsersViewModel> NoresponseUsers { get { return ObsUsers.Where(u => u.scheduleStatus == 1).ToList(); } }

        //下拉应答：顺序同RSScheduleDateConverter的ComboxSelectIndex
        public ObservableCollection<Datedict> ObsScheduleStatus { get; } = new ObservableCollection<Datedict>()
        {
            new Datedict(){ ID = (int)BtnrResType.Tentative, ValueName = Application.Current.FindResource("ScheduleBtnTentative").ToString() },
            new Datedict(){ ID = (int)BtnrResType.Accept, ValueName = Application.Current.FindResource("ScheduleBtnAccept").ToString() },
            new Datedict(){ ID = (int)BtnrResType.Refuse, ValueName = Application.Current.FindResource("ScheduleBtnRefuse").ToString() },
        };
    }

    /// <summary>
    /// 日程参与人
    /// </summary>
    public class RSScheduleDrawerPageUsersViewModel
    {
        public string ID { get; set; }
        public bool IsRead { get; set; }
        public string ObjID { get; set; }
        public int OrgID { get; set; }
        public string OrgName { get; set; }
        public string receiveType { get; set; }
        public int scheduleStatus { get; set; }
        public int SchoolId { get; set; }
        public int userId { get; set; }
        public string userHead { get; set; }
        public string userName { get; set; }
        public string userType { get; set; }
    }

    /// <summary>
    /// 日程下拉项（提醒类型、应答状态）
    /// </summary>
    public class Datedict : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public void SetPropertyChanged(string str)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(str));
            }
        }

        public int ID { get; set; }
        public string ValueName { get; set; }

        public delegate void ComboxBtnScheduleSelectionChangedExecute(object obj);
        public event ComboxBtnScheduleSelectionChangedExecute ComboxBtnScheduleSelectionChanged;

        //下拉选中时通知
        private bool m_BCheck;
        public bool BChecked
        {
            get { return m_BCheck; }
            set
            {
                if (m_BCheck != value)
                {
                    m_BCheck = value;
                    SetPropertyChanged("BChecked");
                    if (value && ComboxBtnScheduleSelectionChanged != null)
                    {
                        ComboxBtnScheduleSelectionChanged(this);
                    }
                }
            }
        }
    }
}
