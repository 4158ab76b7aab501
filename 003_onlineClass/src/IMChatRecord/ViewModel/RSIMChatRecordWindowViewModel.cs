using System.Collections.ObjectModel;
using onlineClass.MainView.IMPage.ViewModel;
using static onlineClass.RSShellData;

namespace onlineClass.IMChatRecord.ViewModel
{
    /// <summary>
    /// 聊天记录窗口
    /// </summary>
    public class RSIMChatRecordWindowViewModel : RSIMViewModelBase
    {
        private string m_strSessionId;
        public string SessionId
        {
            get
            {
                return m_strSessionId;
            }
            set
            {
                m_strSessionId = value;
                SetPropertyChanged("SessionId");
            }
        }

        private string m_strSessionType;
        public string SessionType
        {
            get
            {
                return m_strSessionType;
            }
            set
            {
                m_strSessionType = value;
                SetPropertyChanged("SessionType");
            }
        }

        private ObservableCollection<RSIMChatRecordContentViewModel> m_ObsListHistory = new ObservableCollection<RSIMChatRecordContentViewModel>();
        public ObservableCollection<RSIMChatRecordContentViewModel> ObsListHistory
        {
            get
            {
                return m_ObsListHistory;
            }
            set
            {
                m_ObsListHistory = value;
                SetPropertyChanged("ObsListHistory");
            }
        }
    }

    /// <summary>
    /// 聊天记录条目
    /// </summary>
    public class RSIMChatRecordContentViewModel : RSIMViewModelBase
    {
        private int m_iOwnerId;
        public int OwnerId
        {
            get
            {
                return m_iOwnerId;
            }
            set
            {
                m_iOwnerId = value;
                SetPropertyChanged("OwnerId");
            }
        }

        private string m_strSessionId;
        public string SessionId
        {
            get
            {
                return m_strSessionId;
            }
            set
            {
                m_strSessionId = value;
                SetPropertyChanged("SessionId");
            }
        }

        private string m_strSessionType;
        public string SessionType
        {
            get
            {
                return m_strSessionType;
            }
            set
            {
                m_strSessionType = value;
                SetPropertyChanged("SessionType");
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

        private string m_strIMSendTimeStamp;
        public string IMSendTimeStamp
        {
            get
            {
                return m_strIMSendTimeStamp;
            }
            set
            {
                m_strIMSendTimeStamp = value;
                SetPropertyChanged("IMSendTimeStamp");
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
    }
}
