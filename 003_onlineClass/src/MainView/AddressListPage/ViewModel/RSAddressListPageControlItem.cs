using System.ComponentModel;

namespace onlineClass.MainView.AddressListPage.ViewModel
{
    /// <summary>
    /// 通讯录人员详情
    /// </summary>
    public class RSAddressListPageControlItem : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public void SetPropertyChanged(string str)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(str));
            }
        }

        private string m_userName;
        public string UserName
        {
            get
            {
                return m_userName;
            }
            set
            {
                m_userName = value;
                SetPropertyChanged("UserName");
            }
        }

        private string m_orgName;
        public string OrgName
        {
            get
            {
                return m_orgName;
            }
            set
            {
                m_orgName = value;
                SetPropertyChanged("OrgName");
            }
        }

        private string m_imgUserHead;
        public string ImgUserHead
        {
            get
            {
                return m_imgUserHead;
            }
            set
            {
                m_imgUserHead = value;
                SetPropertyChanged("ImgUserHead");
            }
        }

        private string m_peopleCount;
        public string PeopleCount
        {
            get
            {
                return m_peopleCount;
            }
            set
            {
                m_peopleCount = value;
                SetPropertyChanged("PeopleCount");
            }
        }

        private string m_nodeType;
        public string NodeType
        {
            get
            {
                return m_nodeType;
            }
            set
            {
                m_nodeType = value;
                SetPropertyChanged("NodeType");
            }
        }

        private string m_workNumber;
        public string WorkNumber
        {
            get
            {
                return m_workNumber;
            }
            set
            {
                m_workNumber = value;
                SetPropertyChanged("WorkNumber");
            }
        }

        private string m_phone;
        public string Phone
        {
            get
            {
                return m_phone;
            }
            set
            {
                m_phone = value;
                SetPropertyChanged("Phone");
            }
        }

        private string m_sex;
        public string Sex
        {
            get
            {
                return m_sex;
            }
            set
            {
                m_sex = value;
                SetPropertyChanged("Sex");
            }
        }

        private string m_userId;
        public string UserId
        {
            get
            {
                return m_userId;
            }
            set
            {
                m_userId = value;
                SetPropertyChanged("UserId");
            }
        }

        private string m_email;
        public string Email
        {
            get
            {
                return m_email;
            }
            set
            {
                m_email = value;
                SetPropertyChanged("Email");
            }
        }

        private string m_orgId;
        public string OrgId
        {
            get
            {
                return m_orgId;
            }
            set
            {
                m_orgId = value;
                SetPropertyChanged("OrgId");
            }
        }
    }
}
