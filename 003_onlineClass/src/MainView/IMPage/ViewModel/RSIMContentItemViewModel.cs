using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Windows.Threading;
using static onlineClass.RSShellData;

namespace onlineClass.MainView.IMPage.ViewModel
{
    /// <summary>
    /// 会话消息列表
    /// </summary>
    public class RSIMContentViewModel : RSIMViewModelBase
    {
        private ObservableCollection<RSIMContentItemViewModel> m_ObsIMChatContent = new ObservableCollection<RSIMContentItemViewModel>();
        public ObservableCollection<RSIMContentItemViewModel> ObsIMChatContent
        {
            get
            {
                return m_ObsIMChatContent;
            }
            set
            {
                m_ObsIMChatContent = value;
                SetPropertyChanged("ObsIMChatContent");
            }
        }
    }

    /// <summary>
    /// 消息
    /// </summary>
    public class RSIMContentItemViewModel : RSIMViewModelBase
    {
        private string m_strStrIMID;
        public string StrIMID
        {
            get
            {
                return m_strStrIMID;
            }
            set
            {
                m_strStrIMID = value;
                SetPropertyChanged("StrIMID");
            }
        }

        private string m_strStrSessionId;
        public string StrSessionId
        {
            get
            {
                return m_strStrSessionId;
            }
            set
            {
                m_strStrSessionId = value;
                SetPropertyChanged("StrSessionId");
            }
        }

        private string m_strStrIMContent;
        public string StrIMContent
        {
            get
            {
                return m_strStrIMContent;
            }
            set
            {
                m_strStrIMContent = value;
                SetPropertyChanged("StrIMContent");
            }
        }

        private string m_strStrIMMsgType;
        public string StrIMMsgType
        {
            get
            {
                return m_strStrIMMsgType;
            }
            set
            {
                m_strStrIMMsgType = value;
                SetPropertyChanged("StrIMMsgType");
            }
        }

        private string m_strStrIMMsgCode;
        public string StrIMMsgCode
        {
            get
            {
                return m_strStrIMMsgCode;
            }
            set
            {
                m_strStrIMMsgCode = value;
                SetPropertyChanged("StrIMMsgCode");
            }
        }

        private string m_strStrIMSendTimeStamp;
        public string StrIMSendTimeStamp
        {
            get
            {
                return m_strStrIMSendTimeStamp;
            }
            set
            {
                m_strStrIMSendTimeStamp = value;
                SetPropertyChanged("StrIMSendTimeStamp");
            }
        }

        private string m_strStrOwnerHeader;
        public string StrOwnerHeader
        {
            get
            {
                return m_strStrOwnerHeader;
            }
            set
            {
                m_strStrOwnerHeader = value;
                SetPropertyChanged("StrOwnerHeader");
            }
        }

        private string m_strStrOwnerName;
        public string StrOwnerName
        {
            get
            {
                return m_strStrOwnerName;
            }
            set
            {
                m_strStrOwnerName = value;
                SetPropertyChanged("StrOwnerName");
            }
        }

        private int m_iIMSenderID;
        public int IMSenderID
        {
            get
            {
                return m_iIMSenderID;
            }
            set
            {
                m_iIMSenderID = value;
                SetPropertyChanged("IMSenderID");
            }
        }

        private EnumChatSessionType m_SessionType;
        public EnumChatSessionType SessionType
        {
            get
            {
                return m_SessionType;
            }
            set
            {
                m_SessionType = value;
                SetPropertyChanged("SessionType");
            }
        }

        private string m_strStrMsgSource;
        public string StrMsgSource
        {
            get
            {
                return m_strStrMsgSource;
            }
            set
            {
                m_strStrMsgSource = value;
                SetPropertyChanged("StrMsgSource");
            }
        }

        private string m_strStrMsgFrom;
        public string StrMsgFrom
        {
            get
            {
                return m_strStrMsgFrom;
            }
            set
            {
                m_strStrMsgFrom = value;
                SetPropertyChanged("StrMsgFrom");
            }
        }

        private string m_strStrAppTemplateContent;
        public string StrAppTemplateContent
        {
            get
            {
                return m_strStrAppTemplateContent;
            }
            set
            {
                m_strStrAppTemplateContent = value;
                SetPropertyChanged("StrAppTemplateContent");
            }
        }

        private int m_iGroupID;
        public int GroupID
        {
            get
            {
                return m_iGroupID;
            }
            set
            {
                m_iGroupID = value;
                SetPropertyChanged("GroupID");
            }
        }

        private int m_iGroupUserCount;
        public int GroupUserCount
        {
            get
            {
                return m_iGroupUserCount;
            }
            set
            {
                m_iGroupUserCount = value;
                SetPropertyChanged("GroupUserCount");
            }
        }

        private bool m_bOffLine;
        public bool OffLine
        {
            get
            {
                return m_bOffLine;
            }
            set
            {
                m_bOffLine = value;
                SetPropertyChanged("OffLine");
            }
        }

        private bool m_bBReaded;
        public bool BReaded
        {
            get
            {
                return m_bBReaded;
            }
            set
            {
                m_bBReaded = value;
                SetPropertyChanged("BReaded");
            }
        }

        private int m_iMsgreadCnt;
        public int MsgreadCnt
        {
            get
            {
                return m_iMsgreadCnt;
            }
            set
            {
                m_iMsgreadCnt = value;
                SetPropertyChanged("MsgreadCnt");
            }
        }

        private int m_iMsgunreadCnt;
        public int MsgunreadCnt
        {
            get
            {
                return m_iMsgunreadCnt;
            }
            set
            {
                m_iMsgunreadCnt = value;
                SetPropertyChanged("MsgunreadCnt");
            }
        }

        /// <summary>
        /// 发送倒计时：大于0发送中，0超时（显示重发），-1已送达或非本端发送
        /// </summary>
        private int m_iSendTimeOut = -1;
        public int SendTimeOut
        {
            get
            {
                return m_iSendTimeOut;
            }
            set
            {
                m_iSendTimeOut = value;
                SetPropertyChanged("SendTimeOut");
            }
        }

        private long m_lProgress;
        public long Progress
        {
            get
            {
                return m_lProgress;
            }
            set
            {
                m_lProgress = value;
                SetPropertyChanged("Progress");
            }
        }

        private long m_lMaxProgress;
        public long MaxProgress
        {
            get
            {
                return m_lMaxProgress;
            }
            set
            {
                m_lMaxProgress = value;
                SetPropertyChanged("MaxProgress");
            }
        }

        private IMResDbDownLoadInfo m_FileInfo = new IMResDbDownLoadInfo();
        public IMResDbDownLoadInfo FileInfo
        {
            get
            {
                return m_FileInfo;
            }
            set
            {
                m_FileInfo = value;
                SetPropertyChanged("FileInfo");
            }
        }

        private AppNoticeTemplete m_IMAppNoticeTemplete = new AppNoticeTemplete();
        public AppNoticeTemplete IMAppNoticeTemplete
        {
            get
            {
                return m_IMAppNoticeTemplete;
            }
            set
            {
                m_IMAppNoticeTemplete = value;
                SetPropertyChanged("IMAppNoticeTemplete");
            }
        }

        private DispatcherTimer m_Timer;
        /// <summary>
        /// 发送超时倒计时，SendTimeOut到0时显示重发
        /// </summary>
        public void SetTimer()
        {
            if (m_Timer == null)
            {
                m_Timer = new DispatcherTimer();
                m_Timer.Interval = TimeSpan.FromSeconds(1);
                m_Timer.Tick += (s, e) =>
                {
                    if (SendTimeOut > 0)
                        SendTimeOut--;
                    if (SendTimeOut <= 0)
                        m_Timer.Stop();
                };
            }
            m_Timer.Start();
        }

        public delegate void QueryReadedClickedExecute(object obj);
        public event QueryReadedClickedExecute QueryReadedClicked;
        private void QueryReadedClickedButtonExecute(object sender)
        {
            if (QueryReadedClicked != null)
                QueryReadedClicked(sender);
        }

        public delegate void ReSendIMMsgBtnClickedExecute(object obj);
        public event ReSendIMMsgBtnClickedExecute ReSendIMMsgBtnClicked;
        private void ReSendIMMsgBtnClickedButtonExecute(object sender)
        {
            if (ReSendIMMsgBtnClicked != null)
                ReSendIMMsgBtnClicked(sender);
        }

        public delegate void DownloadBtnClickedExecute(object obj);
        public event DownloadBtnClickedExecute DownloadBtnClicked;
        private void DownloadBtnClickedButtonExecute(object sender)
        {
            if (DownloadBtnClicked != null)
                DownloadBtnClicked(sender);
        }

        public delegate void AppNoticeBodyClickedExecute(object obj);
        public event AppNoticeBodyClickedExecute AppNoticeBodyClicked;
        private void AppNoticeBodyClickedButtonExecute(object sender)
        {
            if (AppNoticeBodyClicked != null)
                AppNoticeBodyClicked(sender);
        }

        public delegate void AppNoticeLeftBtnClickedExecute(object obj);
        public event AppNoticeLeftBtnClickedExecute AppNoticeLeftBtnClicked;
        private void AppNoticeLeftBtnClickedButtonExecute(object sender)
        {
            if (AppNoticeLeftBtnClicked != null)
                AppNoticeLeftBtnClicked(sender);
        }

        public delegate void AppNoticeRightBtnClickedExecute(object obj);
        public event AppNoticeRightBtnClickedExecute AppNoticeRightBtnClicked;
        private void AppNoticeRightBtnClickedButtonExecute(object sender)
        {
            if (AppNoticeRightBtnClicked != null)
                AppNoticeRightBtnClicked(sender);
        }

        public bool CanButtonClickedExecute()
        {
            return true;
        }
        public ICommand QueryReadedClick
        {
            get
            {
                return new RelayCommand(QueryReadedClickedButtonExecute, CanButtonClickedExecute);
            }
        }

        public ICommand ReSendClick
        {
            get
            {
                return new RelayCommand(ReSendIMMsgBtnClickedButtonExecute, CanButtonClickedExecute);
            }
        }

        public ICommand DownloadClick
        {
            get
            {
                return new RelayCommand(DownloadBtnClickedButtonExecute, CanButtonClickedExecute);
            }
        }

        public ICommand AppNoticeBodyClick
        {
            get
            {
                return new RelayCommand(AppNoticeBodyClickedButtonExecute, CanButtonClickedExecute);
            }
        }

        public ICommand AppNoticeLeftBtnClick
        {
            get
            {
                return new RelayCommand(AppNoticeLeftBtnClickedButtonExecute, CanButtonClickedExecute);
            }
        }

        public ICommand AppNoticeRightBtnClick
        {
            get
            {
                return new RelayCommand(AppNoticeRightBtnClickedButtonExecute, CanButtonClickedExecute);
            }
        }
    }
}
