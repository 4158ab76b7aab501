using System.Collections.ObjectModel;
using System.Windows.Input;
using onlineClass.MainView.IMPage.IMUserControl;
using static onlineClass.RSShellData;

namespace onlineClass.MainView.IMPage.ViewModel
{
    /// <summary>
    /// 会话列表菜单项
    /// </summary>
    public class RSChatSessionMenuItemViewModel : RSIMViewModelBase
    {
        private string m_strMenuItemName;
        public string MenuItemName
        {
            get
            {
                return m_strMenuItemName;
            }
            set
            {
                m_strMenuItemName = value;
                SetPropertyChanged("MenuItemName");
            }
        }

        private ICommand m_MenuCommand;
        public ICommand MenuCommand
        {
            get
            {
                return m_MenuCommand;
            }
            set
            {
                m_MenuCommand = value;
                SetPropertyChanged("MenuCommand");
            }
        }

    }

    /// <summary>
    /// 会话
    /// </summary>
    public class RSChatSessionItemViewModel : RSIMViewModelBase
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

        private int m_iGroupId;
        public int GroupId
        {
            get
            {
                return m_iGroupId;
            }
            set
            {
                m_iGroupId = value;
                SetPropertyChanged("GroupId");
            }
        }

        private int m_iPrimaryKeyId;
        public int PrimaryKeyId
        {
            get
            {
                return m_iPrimaryKeyId;
            }
            set
            {
                m_iPrimaryKeyId = value;
                SetPropertyChanged("PrimaryKeyId");
            }
        }

        private string m_strCreateSessionUnixTime;
        public string CreateSessionUnixTime
        {
            get
            {
                return m_strCreateSessionUnixTime;
            }
            set
            {
                m_strCreateSessionUnixTime = value;
                SetPropertyChanged("CreateSessionUnixTime");
            }
        }

        private int m_iCreateUser;
        public int CreateUser
        {
            get
            {
                return m_iCreateUser;
            }
            set
            {
                m_iCreateUser = value;
                SetPropertyChanged("CreateUser");
            }
        }

        private string m_strCreateUserName;
        public string CreateUserName
        {
            get
            {
                return m_strCreateUserName;
            }
            set
            {
                m_strCreateUserName = value;
                SetPropertyChanged("CreateUserName");
            }
        }

        private string m_strStrContent;
        public string StrContent
        {
            get
            {
                return m_strStrContent;
            }
            set
            {
                m_strStrContent = value;
                SetPropertyChanged("StrContent");
            }
        }

        private string m_strPublicUnixTime;
        public string PublicUnixTime
        {
            get
            {
                return m_strPublicUnixTime;
            }
            set
            {
                m_strPublicUnixTime = value;
                SetPropertyChanged("PublicUnixTime");
            }
        }

        private string m_strRecvIMToken;
        public string RecvIMToken
        {
            get
            {
                return m_strRecvIMToken;
            }
            set
            {
                m_strRecvIMToken = value;
                SetPropertyChanged("RecvIMToken");
            }
        }

        private string m_strImgHeader;
        public string ImgHeader
        {
            get
            {
                return m_strImgHeader;
            }
            set
            {
                m_strImgHeader = value;
                SetPropertyChanged("ImgHeader");
            }
        }

        private string m_strStrTitle;
        public string StrTitle
        {
            get
            {
                return m_strStrTitle;
            }
            set
            {
                m_strStrTitle = value;
                SetPropertyChanged("StrTitle");
            }
        }

        private string m_strStrSubTitle;
        public string StrSubTitle
        {
            get
            {
                return m_strStrSubTitle;
            }
            set
            {
                m_strStrSubTitle = value;
                SetPropertyChanged("StrSubTitle");
            }
        }

        private string m_strStrTitlePY;
        public string StrTitlePY
        {
            get
            {
                return m_strStrTitlePY;
            }
            set
            {
                m_strStrTitlePY = value;
                SetPropertyChanged("StrTitlePY");
            }
        }

        private string m_strStrTitlePyInitial;
        public string StrTitlePyInitial
        {
            get
            {
                return m_strStrTitlePyInitial;
            }
            set
            {
                m_strStrTitlePyInitial = value;
                SetPropertyChanged("StrTitlePyInitial");
            }
        }

        private EnumChatSessionType m_ChatSessionType;
        public EnumChatSessionType ChatSessionType
        {
            get
            {
                return m_ChatSessionType;
            }
            set
            {
                m_ChatSessionType = value;
                SetPropertyChanged("ChatSessionType");
            }
        }

        private int m_iMessageCount;
        public int MessageCount
        {
            get
            {
                return m_iMessageCount;
            }
            set
            {
                m_iMessageCount = value;
                SetPropertyChanged("MessageCount");
            }
        }

        private string m_strSessionStatus;
        public string SessionStatus
        {
            get
            {
                return m_strSessionStatus;
            }
            set
            {
                m_strSessionStatus = value;
                SetPropertyChanged("SessionStatus");
            }
        }

        private bool m_bBDisturb;
        public bool BDisturb
        {
            get
            {
                return m_bBDisturb;
            }
            set
            {
                m_bBDisturb = value;
                SetPropertyChanged("BDisturb");
            }
        }

        private bool m_bBHideSession;
        public bool BHideSession
        {
            get
            {
                return m_bBHideSession;
            }
            set
            {
                m_bBHideSession = value;
                SetPropertyChanged("BHideSession");
            }
        }

        private long m_lTopSessionTimeStamp;
        public long TopSessionTimeStamp
        {
            get
            {
                return m_lTopSessionTimeStamp;
            }
            set
            {
                m_lTopSessionTimeStamp = value;
                SetPropertyChanged("TopSessionTimeStamp");
            }
        }

        private long m_lLastOperateSessionTimeStamp;
        public long LastOperateSessionTimeStamp
        {
            get
            {
                return m_lLastOperateSessionTimeStamp;
            }
            set
            {
                m_lLastOperateSessionTimeStamp = value;
                SetPropertyChanged("LastOperateSessionTimeStamp");
            }
        }

        private RSChatSessionItemSettingsViewModel m_SettingsVM = new RSChatSessionItemSettingsViewModel();
        public RSChatSessionItemSettingsViewModel SettingsVM
        {
            get
            {
                return m_SettingsVM;
            }
            set
            {
                m_SettingsVM = value;
                SetPropertyChanged("SettingsVM");
            }
        }

        private RSIMContentViewModel m_IMVM = new RSIMContentViewModel();
        public RSIMContentViewModel IMVM
        {
            get
            {
                return m_IMVM;
            }
            set
            {
                m_IMVM = value;
                SetPropertyChanged("IMVM");
            }
        }

        private RSChatViewControl m_UCChatView;
        public RSChatViewControl UCChatView
        {
            get
            {
                return m_UCChatView;
            }
            set
            {
                m_UCChatView = value;
                SetPropertyChanged("UCChatView");
            }
        }

        private ObservableCollection<RSChatSessionMenuItemViewModel> m_ObsMenuItem = new ObservableCollection<RSChatSessionMenuItemViewModel>();
        public ObservableCollection<RSChatSessionMenuItemViewModel> ObsMenuItem
        {
            get
            {
                return m_ObsMenuItem;
            }
            set
            {
                m_ObsMenuItem = value;
                SetPropertyChanged("ObsMenuItem");
            }
        }

        private bool m_bOperateQuiteOrBannedGroup;
        public bool OperateQuiteOrBannedGroup
        {
            get
            {
                return m_bOperateQuiteOrBannedGroup;
            }
            set
            {
                m_bOperateQuiteOrBannedGroup = value;
                SetPropertyChanged("OperateQuiteOrBannedGroup");
            }
        }

        private bool m_bBeRecvMsg;
        public bool BeRecvMsg
        {
            get
            {
                return m_bBeRecvMsg;
            }
            set
            {
                m_bBeRecvMsg = value;
                SetPropertyChanged("BeRecvMsg");
            }
        }

        public delegate void ChatViewSendButtonClickedExecute(object obj);
        public event ChatViewSendButtonClickedExecute ChatViewSendButtonClicked;
        private void ChatViewSendButtonClickedButtonExecute(object sender)
        {
            if (ChatViewSendButtonClicked != null)
                ChatViewSendButtonClicked(sender);
        }

        public bool CanButtonClickedExecute()
        {
            return true;
        }

        /// <summary>
        /// 聊天框发送按钮
        /// </summary>
        public ICommand SendClick
        {
            get
            {
                return new RelayCommand(ChatViewSendButtonClickedButtonExecute, CanButtonClickedExecute);
            }
        }
    }

    /// <summary>
    /// 会话列表
    /// </summary>
    public class RSChatSessionViewViewModel : RSIMViewModelBase
    {
        private ObservableCollection<RSChatSessionItemViewModel> m_ObsIMChatSession = new ObservableCollection<RSChatSessionItemViewModel>();
        public ObservableCollection<RSChatSessionItemViewModel> ObsIMChatSession
        {
            get
            {
                return m_ObsIMChatSession;
            }
            set
            {
                m_ObsIMChatSession = value;
                SetPropertyChanged("ObsIMChatSession");
            }
        }
    }

    /// <summary>
    /// 会话设置
    /// </summary>
    public class RSChatSessionItemSettingsViewModel : RSIMViewModelBase
    {
        private int m_iGroupId;
        public int GroupId
        {
            get
            {
                return m_iGroupId;
            }
            set
            {
                m_iGroupId = value;
                SetPropertyChanged("GroupId");
            }
        }

        private EnumChatSessionType m_ChatSessionType;
        public EnumChatSessionType ChatSessionType
        {
            get
            {
                return m_ChatSessionType;
            }
            set
            {
                m_ChatSessionType = value;
                SetPropertyChanged("ChatSessionType");
            }
        }

        private string m_strStrNickName;
        public string StrNickName
        {
            get
            {
                return m_strStrNickName;
            }
            set
            {
                m_strStrNickName = value;
                SetPropertyChanged("StrNickName");
            }
        }

        private EnumIMGroupPermission m_GroupPermission;
        public EnumIMGroupPermission GroupPermission
        {
            get
            {
                return m_GroupPermission;
            }
            set
            {
                m_GroupPermission = value;
                SetPropertyChanged("GroupPermission");
            }
        }

        private ObservableCollection<onlineClass.MainView.ViewModel.RSIMUsersInfoViewModel> m_ObsSettingsGroupUsers = new ObservableCollection<onlineClass.MainView.ViewModel.RSIMUsersInfoViewModel>();
        public ObservableCollection<onlineClass.MainView.ViewModel.RSIMUsersInfoViewModel> ObsSettingsGroupUsers
        {
            get
            {
                return m_ObsSettingsGroupUsers;
            }
            set
            {
                m_ObsSettingsGroupUsers = value;
                SetPropertyChanged("ObsSettingsGroupUsers");
            }
        }

        private ObservableCollection<RSGroupNoticeItemViewModel> m_ObsGroupNotice = new ObservableCollection<RSGroupNoticeItemViewModel>();
        public ObservableCollection<RSGroupNoticeItemViewModel> ObsGroupNotice
        {
            get
            {
                return m_ObsGroupNotice;
            }
            set
            {
                m_ObsGroupNotice = value;
                SetPropertyChanged("ObsGroupNotice");
            }
        }

        private ObservableCollection<RSChatSessionItemSettingsFunctionButtonViewModel> m_ObsSettingsItem = new ObservableCollection<RSChatSessionItemSettingsFunctionButtonViewModel>();
        public ObservableCollection<RSChatSessionItemSettingsFunctionButtonViewModel> ObsSettingsItem
        {
            get
            {
                return m_ObsSettingsItem;
            }
            set
            {
                m_ObsSettingsItem = value;
                SetPropertyChanged("ObsSettingsItem");
            }
        }

        private ObservableCollection<RSChatSessionItemSettingsFunctionButtonViewModel> m_ObsPermissionSettingsItem = new ObservableCollection<RSChatSessionItemSettingsFunctionButtonViewModel>();
        public ObservableCollection<RSChatSessionItemSettingsFunctionButtonViewModel> ObsPermissionSettingsItem
        {
            get
            {
                return m_ObsPermissionSettingsItem;
            }
            set
            {
                m_ObsPermissionSettingsItem = value;
                SetPropertyChanged("ObsPermissionSettingsItem");
            }
        }

        private ObservableCollection<RSChatSessionItemSettingsFunctionButtonViewModel> m_ObsSpecialSettingsItem = new ObservableCollection<RSChatSessionItemSettingsFunctionButtonViewModel>();
        public ObservableCollection<RSChatSessionItemSettingsFunctionButtonViewModel> ObsSpecialSettingsItem
        {
            get
            {
                return m_ObsSpecialSettingsItem;
            }
            set
            {
                m_ObsSpecialSettingsItem = value;
                SetPropertyChanged("ObsSpecialSettingsItem");
            }
        }

        private int m_iManagersCount;
        public int ManagersCount
        {
            get
            {
                return m_iManagersCount;
            }
            set
            {
                m_iManagersCount = value;
                SetPropertyChanged("ManagersCount");
            }
        }

        private bool m_bBExpand;
        public bool BExpand
        {
            get
            {
                return m_bBExpand;
            }
            set
            {
                m_bBExpand = value;
                SetPropertyChanged("BExpand");
            }
        }

        public delegate void AddManagersClickedExecute(object obj);
        public event AddManagersClickedExecute AddManagersClicked;
        private void AddManagersClickedButtonExecute(object sender)
        {
            if (AddManagersClicked != null)
                AddManagersClicked(sender);
        }

        public delegate void RemoveManagerClickedExecute(object obj);
        public event RemoveManagerClickedExecute RemoveManagerClicked;
        private void RemoveManagerClickedButtonExecute(object sender)
        {
            if (RemoveManagerClicked != null)
                RemoveManagerClicked(sender);
        }

        public bool CanButtonClickedExecute()
        {
            return true;
        }
        public ICommand AddManagersClick
        {
            get
            {
                return new RelayCommand(AddManagersClickedButtonExecute, CanButtonClickedExecute);
            }
        }

        public ICommand RemoveManagerClick
        {
            get
            {
                return new RelayCommand(RemoveManagerClickedButtonExecute, CanButtonClickedExecute);
            }
        }
    }
}
