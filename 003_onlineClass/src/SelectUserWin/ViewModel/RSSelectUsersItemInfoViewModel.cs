using System.ComponentModel;

namespace onlineClass.SelectUserWin.ViewModel
{
    public class RSSelectUsersItemInfoViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public void SetPropertyChanged(string str)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(str));
            }
        }

        private RSSelectUsersItemInfo m_ItemInfo = new RSSelectUsersItemInfo();
        public RSSelectUsersItemInfo ItemInfo
        {
            get
            {
                return m_ItemInfo;
            }
            set
            {
                m_ItemInfo = value;
                SetPropertyChanged("ItemInfo");
            }
        }

        /// <summary>
        /// 是否选中
        /// </summary>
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

        /// <summary>
        /// 已有的选中项，不能取消
        /// </summary>
        private bool m_bRequester;
        public bool IsRequester
        {
            get
            {
                return m_bRequester;
            }
            set
            {
                m_bRequester = value;
                SetPropertyChanged("IsRequester");
            }
        }

        /// <summary>
        /// 是否为组织（可进入下一级）
        /// </summary>
        private bool m_bGroup;
        public bool IsGroup
        {
            get
            {
                return m_bGroup;
            }
            set
            {
                m_bGroup = value;
                SetPropertyChanged("IsGroup");
            }
        }

        /// <summary>
        /// 添加人员按钮项
        /// </summary>
        private bool m_bButton;
        public bool IsButton
        {
            get
            {
                return m_bButton;
            }
            set
            {
                m_bButton = value;
                SetPropertyChanged("IsButton");
            }
        }
    }
}
