using System.Collections.ObjectModel;
using System.ComponentModel;

namespace onlineClass.MainView.ViewModel
{
    /// <summary>
    /// 通知详情视model
    /// </summary>
    public class RSNoticeDetailsViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private void SetPropertyChanged(string str)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(str));
            }
        }

        private string m_strNoticeID;
        public string NoticeID
        {
            get { return m_strNoticeID; }
            set { m_strNoticeID = value; SetPropertyChanged("NoticeID"); }
        }

        private string m_strNoticeTitle;
        public string NoticeTitle
        {
            get { return m_strNoticeTitle; }
            set { m_strNoticeTitle = value; SetPropertyChanged("NoticeTitle"); }
        }

        //HTML正文
        private string m_strNoticeContent;
        public string NoticeContent
        {
            get { return m_strNoticeContent; }
            set { m_strNoticeContent = value; SetPropertyChanged("NoticeContent"); }
        }

        private string m_strNoticePublicOrg;
        public string NoticePublicOrg
        {
            get { return m_strNoticePublicOrg; }
            set { m_strNoticePublicOrg = value; SetPropertyChanged("NoticePublicOrg"); }
        }

        private string m_strNoticePublicTime;
        public string NoticePublicTime
        {
            get { return m_strNoticePublicTime; }
            set { m_strNoticePublicTime = value; SetPropertyChanged("NoticePublicTime"); }
        }

        private string m_strNoticePublisher;
        public string NoticePublisher
        {
            get { return m_strNoticePublisher; }
            set { m_strNoticePublisher = value; SetPropertyChanged("NoticePublisher"); }
        }

        private bool m_bNoticeReaded;
        public bool NoticeReaded
        {
            get { return m_bNoticeReaded; }
            set { m_bNoticeReaded = value; SetPropertyChanged("NoticeReaded"); }
        }

        private int m_iNoticeReadedCount;
        public int NoticeReadedCount
        {
            get { return m_iNoticeReadedCount; }
            set { m_iNoticeReadedCount = value; SetPropertyChanged("NoticeReadedCount"); }
        }

        private int m_iNoticeUnReadCount;
        public int NoticeUnReadCount
        {
            get { return m_iNoticeUnReadCount; }
            set { m_iNoticeUnReadCount = value; SetPropertyChanged("NoticeUnReadCount"); }
        }

        private int m_iNoticeWillReadCount;
        public int NoticeWillReadCount
        {
            get { return m_iNoticeWillReadCount; }
            set { m_iNoticeWillReadCount = value; SetPropertyChanged("NoticeWillReadCount"); }
        }

        //附件
        public ObservableCollection<RSNoticeAttachmentViewModel> ObListAttachment { get; } = new ObservableCollection<RSNoticeAttachmentViewModel>();
    }
}
