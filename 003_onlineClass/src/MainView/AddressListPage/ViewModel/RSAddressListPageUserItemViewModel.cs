using System.ComponentModel;

namespace onlineClass.MainView.AddressListPage.ViewModel
{
    /// <summary>
    /// 常用联系人或讨论组项
    /// </summary>
    public class RSAddressListPageUserItemViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public void SetPropertyChanged(string str)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(str));
            }
        }

        private string m_imgItem;
        public string ImgItem
        {
            get
            {
                return m_imgItem;
            }
            set
            {
                m_imgItem = value;
                SetPropertyChanged("ImgItem");
            }
        }

        private int m_itemId;
        public int ItemId
        {
            get
            {
                return m_itemId;
            }
            set
            {
                m_itemId = value;
                SetPropertyChanged("ItemId");
            }
        }

        private int m_rootId;
        public int RootId
        {
            get
            {
                return m_rootId;
            }
            set
            {
                m_rootId = value;
                SetPropertyChanged("RootId");
            }
        }

        private string m_strItem;
        public string StrItem
        {
            get
            {
                return m_strItem;
            }
            set
            {
                m_strItem = value;
                SetPropertyChanged("StrItem");
            }
        }

        private string m_subStrItem;
        public string SubStrItem
        {
            get
            {
                return m_subStrItem;
            }
            set
            {
                m_subStrItem = value;
                SetPropertyChanged("SubStrItem");
            }
        }

        private long m_groupCreateTime;
        public long GroupCreateTime
        {
            get
            {
                return m_groupCreateTime;
            }
            set
            {
                m_groupCreateTime = value;
                SetPropertyChanged("GroupCreateTime");
            }
        }

        private int m_groupCreateUserID;
        public int GroupCreateUserID
        {
            get
            {
                return m_groupCreateUserID;
            }
            set
            {
                m_groupCreateUserID = value;
                SetPropertyChanged("GroupCreateUserID");
            }
        }

        private int m_grouphostUserID;
        public int GrouphostUserID
        {
            get
            {
                return m_grouphostUserID;
            }
            set
            {
                m_grouphostUserID = value;
                SetPropertyChanged("GrouphostUserID");
            }
        }

        private string m_grouphostUserName;
        public string GrouphostUserName
        {
            get
            {
                return m_grouphostUserName;
            }
            set
            {
                m_grouphostUserName = value;
                SetPropertyChanged("GrouphostUserName");
            }
        }

        private string m_groupStatus;
        public string GroupStatus
        {
            get
            {
                return m_groupStatus;
            }
            set
            {
                m_groupStatus = value;
                SetPropertyChanged("GroupStatus");
            }
        }

        private bool m_bGroup;
        public bool BGroup
        {
            get
            {
                return m_bGroup;
            }
            set
            {
                m_bGroup = value;
                SetPropertyChanged("BGroup");
            }
        }

        private RSAddressListPageTreeItemContentViewModel m_userInfoVM = new RSAddressListPageTreeItemContentViewModel();
        public RSAddressListPageTreeItemContentViewModel UserInfoVM
        {
            get
            {
                return m_userInfoVM;
            }
            set
            {
                m_userInfoVM = value;
                SetPropertyChanged("UserInfoVM");
            }
        }
    }
}
