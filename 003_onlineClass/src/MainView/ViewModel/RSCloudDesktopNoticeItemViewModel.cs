/*
 * Describes one notice in a list: its ID, title, content, publish time as text, a separate
 * timestamp string, the publishing unit and a read flag. Each setter stores the value and always
 * raises PropertyChanged. This lets a notice already on screen change, for example become read,
 * without its list being rebuilt. The display time and the timestamp are kept apart, so setting
 * one never updates the other, and the caller must keep the two consistent. RSNoticesViewModel
 * holds these items in its ListNotices collection.
 */
using System.ComponentModel;

namespace onlineClass.MainView.ViewModel
{
    public class RSCloudDesktopNoticeItemViewModel : INotifyPropertyChanged
    {

        private string m_strNoticeId;
        private string m_strNoticeTitle;
        private string m_strNoticeContent;
        private string m_strNoticePublicTime;
        private string m_NoticePublicUnixTime;
        private string m_strNoticePublicOrg;
        private bool m_bRead;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// This is public, so other code can force a refresh of one property by name. It does
        /// nothing when no handler is attached.
        /// </summary>
        public void SetPropertyChanged(string str)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(str));
            }
        }

        public string NoticeID
        {
            get
            {
                return m_strNoticeId;
            }
            set
            {
                m_strNoticeId = value;
                SetPropertyChanged("NoticeID");

            }

        }

        public string NoticeTitle
        {
            get
            {
                return m_strNoticeTitle;
            }
            set
            {
                m_strNoticeTitle = value;
                SetPropertyChanged("NoticeTitle");

            }
        }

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
        ///  发布时间
        /// </summary>
        public string NoticePublicTime
        {
            get
            {
                return m_strNoticePublicTime;
            }
            set
            {
                m_strNoticePublicTime = value;
                SetPropertyChanged("NoticePublicTime");

            }
        }

        /// <summary>
        /// 时间戳
        /// </summary>
        public string NoticePublicUnixTime
        {
            get
            {
                return m_NoticePublicUnixTime;
            }
            set
            {
                // Stored as a string, not a number. Any sorting by it is text comparison unless
                // the caller converts it first.
                m_NoticePublicUnixTime = value;
                SetPropertyChanged("NoticePublicUnixTime");
            }
        }

        /// <summary>
        /// 发布单位
        /// </summary>
        public string NoticePublicOrg
        {
            get
            {
                return m_strNoticePublicOrg;
            }
            set
            {
                m_strNoticePublicOrg = value;
                SetPropertyChanged("NoticePublicOrg");
            }
        }

        /// <summary>
        /// 是否已阅读
        /// </summary>
        public bool NoticeReaded
        {
            get
            {
                return m_bRead;
            }
            set
            {
                // Raises even when the flag already has this value. The unread count in
                // RSNoticesViewModel is not updated from here.
                m_bRead = value;
                SetPropertyChanged("NoticeReaded");
            }
        }
    }
}
