using System.ComponentModel;

namespace onlineClass.MainView.AddressListPage.ViewModel
{
    /// <summary>
    /// 通讯录节点下的项（人员或下级组织）
    /// </summary>
    public class RSAddressListPageTreeItemContentViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public void SetPropertyChanged(string str)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(str));
            }
        }

        private string m_mainTitle;
        public string MainTitle
        {
            get
            {
                return m_mainTitle;
            }
            set
            {
                m_mainTitle = value;
                SetPropertyChanged("MainTitle");
            }
        }

        private string m_subTitle;
        public string SubTitle
        {
            get
            {
                return m_subTitle;
            }
            set
            {
                m_subTitle = value;
                SetPropertyChanged("SubTitle");
            }
        }

        private string m_strHeader;
        public string strHeader
        {
            get
            {
                return m_strHeader;
            }
            set
            {
                m_strHeader = value;
                SetPropertyChanged("strHeader");
            }
        }

        private string m_headerNode;
        public string HeaderNode
        {
            get
            {
                return m_headerNode;
            }
            set
            {
                m_headerNode = value;
                SetPropertyChanged("HeaderNode");
            }
        }

        private int m_nodeId;
        public int NodeId
        {
            get
            {
                return m_nodeId;
            }
            set
            {
                m_nodeId = value;
                SetPropertyChanged("NodeId");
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

        private bool m_hasChildrens;
        public bool HasChildrens
        {
            get
            {
                return m_hasChildrens;
            }
            set
            {
                m_hasChildrens = value;
                SetPropertyChanged("HasChildrens");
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

        private string m_schoolId;
        public string SchoolId
        {
            get
            {
                return m_schoolId;
            }
            set
            {
                m_schoolId = value;
                SetPropertyChanged("SchoolId");
            }
        }

        private bool m_isGroup;
        public bool IsGroup
        {
            get
            {
                return m_isGroup;
            }
            set
            {
                m_isGroup = value;
                SetPropertyChanged("IsGroup");
            }
        }

        private bool m_isRequester;
        public bool IsRequester
        {
            get
            {
                return m_isRequester;
            }
            set
            {
                m_isRequester = value;
                SetPropertyChanged("IsRequester");
            }
        }

        private bool m_bChecked;
        public bool BChecked
        {
            get
            {
                return m_bChecked;
            }
            set
            {
                m_bChecked = value;
                SetPropertyChanged("BChecked");
            }
        }

        private RSAddressListPageControlItem m_VMItem = new RSAddressListPageControlItem();
        public RSAddressListPageControlItem VMItem
        {
            get
            {
                return m_VMItem;
            }
            set
            {
                m_VMItem = value;
                SetPropertyChanged("VMItem");
            }
        }
    }
}
