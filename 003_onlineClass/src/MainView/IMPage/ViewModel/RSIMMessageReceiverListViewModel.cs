/*
 * View models for a message's read receipts. RSIMMessageListUserInfo holds one user's ID, the
 * message ID and a read flag. RSIMMessageReceiverListViewModel holds read and unread counts and
 * the users in each state.
 */
using System.Collections.ObjectModel;

namespace onlineClass.MainView.IMPage.ViewModel
{
    public class RSIMMessageListUserInfo : RSIMViewModelBase
    {
        private string m_strUserid;
        private string m_strMsgid;
        private bool m_bReadStatus;

        public string Userid
        {
            get
            {
                return m_strUserid;
            }
            set
            {
                m_strUserid = value;
                SetPropertyChanged("Userid");
            }
        }

        public string Msgid
        {
            get
            {
                return m_strMsgid;
            }
            set
            {
                m_strMsgid = value;
                SetPropertyChanged("Msgid");
            }
        }

        public bool ReadStatus
        {
            get
            {
                return m_bReadStatus;
            }
            set
            {
                m_bReadStatus = value;
                SetPropertyChanged("ReadStatus");
            }
        }
    }

    public class RSIMMessageReceiverListViewModel:RSIMViewModelBase
    {
        /// <summary>
        /// Stored apart from ObsUnRead; nothing here keeps this count equal to the collection's
        /// Count.
        /// </summary>
        public int UnReadCount
        {
            get
            {
                return m_iunReadCnt;
            }
            set
            {
                m_iunReadCnt = value;
                SetPropertyChanged("UnReadCount");
            }
        }

        public int ReadCount
        {
            get
            {
                return m_iReadCnt;
            }
            set
            {
                m_iReadCnt = value;
                SetPropertyChanged("ReadCount");
            }
        }

        /// <summary>
        /// Starts as an empty collection. The setter notifies only when a different instance is
        /// assigned, and adding or removing items notifies through the collection itself.
        /// </summary>
        public ObservableCollection<RSIMMessageListUserInfo> ObsReaded
        {
            get
            {
                return m_ObsReaded;
            }
            set
            {
                if (m_ObsReaded != value)
                {
                    m_ObsReaded = value;
                    SetPropertyChanged("ObsReaded");
                }
            }
        }

        /// <summary>
        /// Same rules as ObsReaded: starts empty and notifies only on a new instance.
        /// </summary>
        public ObservableCollection<RSIMMessageListUserInfo> ObsUnRead
        {
            get
            {
                return m_ObsUnRead;
            }
            set
            {
                if (m_ObsUnRead != value)
                {
                    m_ObsUnRead = value;
                    SetPropertyChanged("ObsUnRead");
                }
            }
        }
        private int m_iunReadCnt;
        private int m_iReadCnt;

        private ObservableCollection<RSIMMessageListUserInfo> m_ObsReaded = new ObservableCollection<RSIMMessageListUserInfo>();
        private ObservableCollection<RSIMMessageListUserInfo> m_ObsUnRead = new ObservableCollection<RSIMMessageListUserInfo>();
    }
}
