using System.Collections.ObjectModel;
using System.ComponentModel;

namespace onlineClass.MainView.AddressListPage.ViewModel
{
    /// <summary>
    /// 通讯录组织树节点
    /// </summary>
    public class RSAddressListPageTreeViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public void SetPropertyChanged(string str)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(str));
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

        private int m_idRoot;
        public int IdRoot
        {
            get
            {
                return m_idRoot;
            }
            set
            {
                m_idRoot = value;
                SetPropertyChanged("IdRoot");
            }
        }

        private string m_headerRoot;
        public string HeaderRoot
        {
            get
            {
                return m_headerRoot;
            }
            set
            {
                m_headerRoot = value;
                SetPropertyChanged("HeaderRoot");
            }
        }

        private string m_imgRoot;
        public string ImgRoot
        {
            get
            {
                return m_imgRoot;
            }
            set
            {
                m_imgRoot = value;
                SetPropertyChanged("ImgRoot");
            }
        }

        private string m_typeRoot;
        public string TypeRoot
        {
            get
            {
                return m_typeRoot;
            }
            set
            {
                m_typeRoot = value;
                SetPropertyChanged("TypeRoot");
            }
        }

        public ObservableCollection<RSAddressListPageTreeViewModel> ObsAddressListTreeItem { get; } = new ObservableCollection<RSAddressListPageTreeViewModel>();

        public ObservableCollection<RSAddressListPageTreeItemContentViewModel> ObsItemContent { get; } = new ObservableCollection<RSAddressListPageTreeItemContentViewModel>();
    }
}
