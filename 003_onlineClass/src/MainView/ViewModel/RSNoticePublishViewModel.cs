/*
 * Holds the state of a notice being written: its title, content and issuing unit, a list of
 * attachment path strings, and a nested user-selection model. Each change is announced through
 * PropertyChanged so that bound controls refresh. The three text setters always raise, even when
 * the value is unchanged. The two object-valued properties raise only when a different instance is
 * assigned. Adding or removing attachment paths is announced by the collection itself, not by this
 * class. No input is checked or trimmed.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace onlineClass.MainView.ViewModel
{
    /// <summary>
    /// RSNoticePublishViewModel
    /// </summary>
    public class RSNoticePublishViewModel : INotifyPropertyChanged
    {
        private string m_strNoticeTitle;
        private string m_strContent;
        private string m_strOrg;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// This is public, so other code can force a refresh of any property by name. It does
        /// nothing when no handler is attached. The string must match the property name exactly, or
        /// bindings ignore it.
        /// </summary>
        public void SetPropertyChanged(string str)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(str));
            }
        }

        /// <summary>
        /// 设置选择用户
        /// </summary>
        private SelectUserWin.ViewModel.RSSelectUserButtonViewModel m_SelectUserVM = new SelectUserWin.ViewModel.RSSelectUserButtonViewModel();
        /// <summary>
        /// 设置选择用户
        /// </summary>
        public SelectUserWin.ViewModel.RSSelectUserButtonViewModel SelectUserVM
        {
            get
            {
                return m_SelectUserVM;
            }
            set
            {
                // This is a reference comparison, so assigning the same instance raises nothing.
                if (m_SelectUserVM != value)
                {
                    m_SelectUserVM = value;
                    SetPropertyChanged("SelectUserVM");
                }
            }
        }

        /// <summary>
        /// 附件列表
        /// </summary>
        private ObservableCollection<string> m_ObsAttItemPath = new ObservableCollection<string>();
        /// <summary>
        /// 附件列表 
        /// </summary>
        public ObservableCollection<string> ObsAttItem
        {
            get
            {
                return m_ObsAttItemPath;
            }
            set
            {
                if (m_ObsAttItemPath != value)
                {
                    m_ObsAttItemPath = value;
                    // Raising here makes bindings switch to the new collection. Lists bound
                    // earlier stop receiving add and remove events from the old one.
                    SetPropertyChanged("ObsAttItem");
                }
            }
        }

        /// <summary>
        /// 通知标题
        /// </summary>
        public string NoticeTitle
        {
            get
            {
                return m_strNoticeTitle;
            }
            set
            {
                this.m_strNoticeTitle = value;
                SetPropertyChanged("NoticeTitle");
            }
        }

        /// <summary>
        /// 通知内容
        /// </summary>
        public string NoticeContent
        {
            get
            {
                return m_strContent;
            }
            set
            {
                this.m_strContent = value;
                SetPropertyChanged("NoticeContent");
            }
        }

        /// <summary>
        /// 通知单位
        /// </summary>
        public string NoticeOrg
        {
            get
            {
                return m_strOrg;
            }
            set
            {
                m_strOrg = value;
                SetPropertyChanged("NoticeOrg");
            }
        }
    }
}
