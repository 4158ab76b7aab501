/*
 * Holds the notice list screen's state: the notice items, a flag that allows publishing, a total
 * count and an unread count. The counts are strings set by the caller. They are not computed from
 * ListNotices, so they do not follow additions, removals or changes to an item's NoticeReaded.
 * Simple setters always raise PropertyChanged. The list raises only when a different collection
 * instance is assigned.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace onlineClass.MainView.ViewModel
{
    /// <summary>
    /// 通知
    /// </summary>
    public class RSNoticesViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Created when the object is built, so ListNotices starts empty instead of null.
        /// </summary>
        private ObservableCollection<RSCloudDesktopNoticeItemViewModel> m_listNotices = new ObservableCollection<RSCloudDesktopNoticeItemViewModel>();
        private bool m_bCanNoticePublish;
        private string m_strNoticesTotal;
        private string m_strUnReadNotices;
        public event PropertyChangedEventHandler PropertyChanged;
        private void SetPropertyChanged(string str)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(str));
            }
        }

        /// <summary>
        /// 是否可以发布通知
        /// </summary>
        public bool CanNoticePublish
        {
            get
            {
                return m_bCanNoticePublish;
            }
            set
            {
                m_bCanNoticePublish = value;
                // Raises on every assignment, so bound publish controls re-evaluate even when the
                // flag is unchanged.
                SetPropertyChanged("CanNoticePublish");
            }
        }

        public string NoticesTotal
        {
            get
            {
                return m_strNoticesTotal;
            }
            set
            {
                m_strNoticesTotal = value;
                SetPropertyChanged("NoticesTotal");
            }
        }

        /// <summary>
        /// 通知
        /// </summary>
        public string UnReadNotices
        {
            get
            {
                return m_strUnReadNotices;
            }
            set
            {
                m_strUnReadNotices = value;
                SetPropertyChanged("UnReadNotices");
            }
        }

        public ObservableCollection<RSCloudDesktopNoticeItemViewModel> ListNotices
        {
            get
            {
                return m_listNotices;
            }
            set
            {
                // This is a reference comparison. Replacing the list with the same instance raises
                // nothing, and item changes are announced by the collection itself.
                if (m_listNotices != value)
                {
                    m_listNotices = value;
                    SetPropertyChanged("ListNotices");
                }
            }
        }
    }
}
