
/*
 * View model for one group notice. It holds publish state, group ID, text, send time, sender
 * details and a group permission. Each setter stores the value and calls SetPropertyChanged with
 * the property's name, even when the value is unchanged, so bound views refresh on every
 * assignment.
 */
namespace onlineClass.MainView.IMPage.ViewModel
{
    public class RSGroupNoticeItemViewModel : RSIMViewModelBase
    {
        /// <summary>
        /// 是否发布
        /// </summary>
        private bool m_bPublish;
        public bool IsPublish
        {
            get
            {
                return m_bPublish;
            }
            set
            {
                m_bPublish = value;
                SetPropertyChanged("IsPublish");
            }
        }
        /// <summary>
        /// 群ID
        /// </summary>
        private int m_iGroupid;
        public int GroupID
        {
            get
            {
                return m_iGroupid;
            }
            set
            {
                m_iGroupid = value;
                SetPropertyChanged("GroupID");
            }
        }

        /// <summary>
        /// 公告内容
        /// </summary>
        private string m_strNoticeContent;
        public string NoticeContent
        {
            get
            {
                return m_strNoticeContent;
            }
            set
            {
                m_strNoticeContent = value;
                SetPropertyChanged("NoticeContent");
            }
        }

        /// <summary>
        /// 公告发送时间
        /// </summary>
        private long m_lNoticeSendTime;
        public long NoticeSendTime
        {
            get
            {
                return m_lNoticeSendTime;
            }
            set
            {
                m_lNoticeSendTime = value;
                SetPropertyChanged("NoticeSendTime");
            }
        }

        /// <summary>
        /// 群公告发送者ID
        /// </summary>
        private int m_iNoticeSenderId;
        public int NoticeSenderId
        {
            get
            {
                return m_iNoticeSenderId;
            }
            set
            {
                m_iNoticeSenderId = value;
                SetPropertyChanged("NoticeSenderId");
            }
        }

        /// <summary>
        /// 群公告发送者名称
        /// </summary>
        private string m_strNoticeSenderName;
        public string NoticeSenderName
        {
            get
            {
                return m_strNoticeSenderName;
            }
            set
            {
                m_strNoticeSenderName = value;
                SetPropertyChanged("NoticeSenderName");
            }
        }
        /// <summary>
        /// 群公告发送者头像
        /// </summary>
        private string m_strNoticeSenderHeader;
        public string NoticeSenderHeader
        {
            get
            {
                return m_strNoticeSenderHeader;
            }
            set
            {
                m_strNoticeSenderHeader = value;
                SetPropertyChanged("NoticeSenderHeader");
            }
        }

        /// <summary>
        /// Permission value of type RSShellData.EnumIMGroupPermission; the setter stores it as
        /// given, with no checks.
        /// </summary>
        private RSShellData.EnumIMGroupPermission m_IMGroupPermission;
        public RSShellData.EnumIMGroupPermission GroupPermission
        {
            get
            {
                return m_IMGroupPermission;
            }
            set
            {
                m_IMGroupPermission = value;
                SetPropertyChanged("GroupPermission");
            }

        }

        /// <summary>
        /// All fields keep their defaults: false, 0, null strings and the enum's zero value.
        /// </summary>
        public RSGroupNoticeItemViewModel()
        { }
    }
}
