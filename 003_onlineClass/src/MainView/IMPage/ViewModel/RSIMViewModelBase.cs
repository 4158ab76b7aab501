using System.ComponentModel;

namespace onlineClass.MainView.IMPage.ViewModel
{
    public class RSIMViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private int m_iIUserID;
        public int IUserID
        {
            get
            {
                return m_iIUserID;
            }
            set
            {
                m_iIUserID = value;
                SetPropertyChanged("IUserID");
            }
        }

        private string m_strImgUserHeader;
        public string ImgUserHeader
        {
            get
            {
                return m_strImgUserHeader;
            }
            set
            {
                m_strImgUserHeader = value;
                SetPropertyChanged("ImgUserHeader");
            }
        }

        private string m_strStrUserName;
        public string StrUserName
        {
            get
            {
                return m_strStrUserName;
            }
            set
            {
                m_strStrUserName = value;
                SetPropertyChanged("StrUserName");
            }
        }

        private bool m_bDealWith;
        public bool DealWith
        {
            get
            {
                return m_bDealWith;
            }
            set
            {
                m_bDealWith = value;
                SetPropertyChanged("DealWith");
            }
        }

        public void SetPropertyChanged(string str)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(str));
        }
    }
}
