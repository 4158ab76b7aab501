/*
 * Bindable view model for a pushed app notice message, built from RSIMViewModelBase and two helper
 * item types. Each scalar setter stores the value and calls SetPropertyChanged with the property's
 * name. It does this even when the value is unchanged, so bindings refresh on every assignment.
 * The three collection properties start as empty ObservableCollections and notify only when a
 * different collection instance is assigned. Adding or removing entries is reported by the
 * collection itself rather than through this class. AdditionContent holds extra key/value lines
 * and IMAppActions holds action buttons; a notice holds any number of each.
 */
using System.Collections.ObjectModel;

namespace onlineClass.MainView.IMPage.ViewModel
{
    /// <summary>
    /// 推送消息模板ViewModel
    /// </summary>
    public class AppNoticeTemplete:RSIMViewModelBase
    {
        private bool m_bshowBayWindow;
        /// <summary>
        /// 是否顶部弹出窗口
        /// </summary>
        public bool ShowBayWindow
        {
            // The string passed to SetPropertyChanged in each setter must match the property name
            // exactly, or bindings to that property will not update.
            get { return m_bshowBayWindow; }
            set
            {
                m_bshowBayWindow = value;
                SetPropertyChanged("ShowBayWindow");
            }
        }

        private string m_strTitle;
        /// <summary>
        /// 标题
        /// </summary>
        public string AppNoticeTitle
        {
            get { return m_strTitle; }
            set
            {
                m_strTitle = value;
                SetPropertyChanged("AppNoticeTitle");
            }
        }

        private string m_strsecondTitle;
        /// <summary>
        /// 副标题
        /// </summary>
        public string AppNoticeSubTitle
        {
            get { return m_strsecondTitle; }
            set
            {
                m_strsecondTitle = value;
                SetPropertyChanged("AppNoticeSubTitle");
            }
        }

        private string m_ImgUrl;
        /// <summary>
        /// 消息图片
        /// </summary>
        public string AppNoticeImg
        {
            get { return m_ImgUrl; }
            set
            {
                m_ImgUrl = value;
                SetPropertyChanged("AppNoticeImg");
            }
        }

        private string m_strContent;
        /// <summary>
        /// 消息文本
        /// </summary>
        public string AppNoticeContent
        {
            get { return m_strContent; }
            set
            {
                m_strContent = value;
                SetPropertyChanged("AppNoticeContent");
            }
        }

        /// <summary>
        /// Initialised to an empty collection, so bindings and callers can enumerate it without a
        /// null check until someone assigns null through the setter.
        /// </summary>
        private ObservableCollection<AdditionContent> m_ObsAdditionContent = new ObservableCollection<AdditionContent>();
        /// <summary>
        /// 其他消息
        /// </summary>
        public ObservableCollection<AdditionContent> ObsAppNoticeAdditionContent
        {
            get { return m_ObsAdditionContent; }
            set
            {
                // A reference comparison: assigning the same instance raises no notification,
                // while assigning a new collection with identical contents still does.
                if (m_ObsAdditionContent != value)
                {
                    m_ObsAdditionContent = value;
                    SetPropertyChanged("ObsAppNoticeAdditionContent");
                }
            }
        }

        /// <summary>
        /// Also starts empty, and like the other collections raises a change notification only when
        /// a different instance is assigned.
        /// </summary>
        private ObservableCollection<string> m_ObsComment = new ObservableCollection<string>();
        /// <summary>
        /// 备用字段
        /// </summary>
        public ObservableCollection<string> ObsAppNoticeComment
        {
            get { return m_ObsComment; }
            set
            {
                if (m_ObsComment != value)
                {
                    m_ObsComment = value;
                    SetPropertyChanged("ObsAppNoticeComment");
                }
            }
        }

        /// <summary>
        /// Each entry is an IMAppActions carrying a code, a forward address and a display name; the
        /// collection order is the order bindings show the buttons in.
        /// </summary>
        private ObservableCollection<IMAppActions> m_ObsActionBtn = new ObservableCollection<IMAppActions>();
        /// <summary>
        /// 动作按钮
        /// </summary>
        public ObservableCollection<IMAppActions> ObsActions
        {
            get { return m_ObsActionBtn; }
            set
            {
                if (m_ObsActionBtn != value)
                {
                    m_ObsActionBtn = value;
                    SetPropertyChanged("ObsActions");
                }
            }
        }

        /// <summary>
        /// An int field, so it reads 0 until set; unlike the string properties it can never be
        /// null.
        /// </summary>
        private int m_iSchoolId;
        /// <summary>
        ///  学校id
        /// </summary>
        public int AppNoticeSchoolid
        {
            get { return m_iSchoolId; }
            set
            {
                m_iSchoolId = value;
                SetPropertyChanged("AppNoticeSchoolid");
            }
        }

        /// <summary>
        /// Defaults to 0 like AppNoticeSchoolid, with the same notify-on-every-assignment
        /// behaviour.
        /// </summary>
        private int m_isenderId;
        /// <summary>
        /// 发送人id
        /// </summary>
        public int AppNoticeSenderId
        {
            get { return m_isenderId; }
            set
            {
                m_isenderId = value;
                SetPropertyChanged("AppNoticeSenderId");
            }
        }

        /// <summary>
        /// Kept as free text: the setter accepts any string, including null, without validation.
        /// </summary>
        private string m_AppsourceType;
        /// <summary>
        /// 来源类型
        /// </summary>
        public string AppNoticeSourceType
        {
            get { return m_AppsourceType; }
            set
            {
                m_AppsourceType = value;
                SetPropertyChanged("AppNoticeSourceType");
            }
        }

        /// <summary>
        /// Stored exactly as given; nothing in this class checks that the value is a well-formed
        /// address.
        /// </summary>
        private string m_strwebForwardUrl;
        /// <summary>
        /// 推送消息转向网页地址
        /// </summary>
        public string AppNoticewebForwardUrl
        {
            get { return m_strwebForwardUrl; }
            set
            {
                m_strwebForwardUrl = value;
                SetPropertyChanged("AppNoticewebForwardUrl");
            }
        }

        /// <summary>
        /// Holds the open mode as a raw string; no set of allowed values is enforced here.
        /// </summary>
        private string m_openModel;
        /// <summary>
        /// 推送消息转向打开方式
        /// </summary>
        public string AppNoticeopenModel
        {
            get { return m_openModel; }
            set
            {
                m_openModel = value;
                SetPropertyChanged("AppNoticeopenModel");
            }
        }



    }

    /// <summary>
    /// 其他消息
    /// </summary>
    public class AdditionContent : RSIMViewModelBase
    {
        /// <summary>
        /// Key and value are independent strings with no uniqueness check, so a notice's list may
        /// contain the same key more than once.
        /// </summary>
        private string m_stradditionkey;
        /// <summary>
        /// 其他消息key
        /// </summary>
        public string AppNoticeAdditionKey
        {
            get { return m_stradditionkey; }
            set
            {
                m_stradditionkey = value;
                SetPropertyChanged("AppNoticeAdditionKey");
            }
        }

        private string m_stradditionValue;
        /// <summary>
        /// 其他消息value
        /// </summary>
        public string AppNoticeAdditionValue
        {
            get { return m_stradditionValue; }
            set
            {
                m_stradditionValue = value;
                SetPropertyChanged("AppNoticeAdditionValue");
            }
        }
    }

    /// <summary>
    /// 消息中动作按钮
    /// </summary>
    public class IMAppActions : RSIMViewModelBase
    {
        /// <summary>
        /// Each of the three setters notifies on every assignment, so rebinding identical values
        /// still refreshes a bound button.
        /// </summary>
        private string m_strcode;
        /// <summary>
        /// 动作码
        /// </summary>
        public string AppNoticeActionCode
        {
            get { return m_strcode; }
            set
            {
                m_strcode = value;
                SetPropertyChanged("AppNoticeActionCode");
            }
        }

        private string m_strforwardUrl;
        /// <summary>
        /// 转向地址
        /// </summary>
        public string AppNoticeActionforwardUrl
        {
            get { return m_strforwardUrl; }
            set
            {
                m_strforwardUrl = value;
                SetPropertyChanged("AppNoticeActionforwardUrl");
            }
        }

        private string m_strname;
        /// <summary>
        /// 按钮名称
        /// </summary>
        public string AppNoticeActionName
        {
            get { return m_strname; }
            set
            {
                m_strname = value;
                SetPropertyChanged("AppNoticeActionName");
            }
        }
    }
}
