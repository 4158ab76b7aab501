/*
 * Holds the bindable state of one settings button in a chat session item: the session and group it
 * belongs to, its label, tip, button type, checked flag, a nickname and a navigation target. Each
 * property is a plain field plus a setter that stores the value and then calls SetPropertyChanged
 * from RSIMViewModelBase with the property's own name. Properties have no dependencies on each
 * other, so they can be set in any order.
 */
using System.Windows.Controls;

namespace onlineClass.MainView.IMPage.ViewModel
{
    /// <summary>
    /// Setters never compare against the old value, so assigning the same value twice still calls
    /// SetPropertyChanged each time.
    /// </summary>
    public class RSChatSessionItemSettingsFunctionButtonViewModel : RSIMViewModelBase
    {
        private string m_strSessionId;
        public string SessionId
        {
            get
            {
                return m_strSessionId;
            }
            set
            {
                // The field is written before SetPropertyChanged is called, so anything reading
                // SessionId in response sees the new value.
                m_strSessionId = value;
                SetPropertyChanged("SessionId");
            }
        }

        private int m_iGroupId;
        public int GroupId
        {
            get
            {
                return m_iGroupId;
            }
            set
            {
                m_iGroupId = value;
                SetPropertyChanged("GroupId");
            }
        }

        private string m_strSettingName;
        public string StrSettingName
        {
            get
            {
                return m_strSettingName;
            }
            set
            {
                m_strSettingName = value;
                SetPropertyChanged("StrSettingName");
            }
        }

        private string m_strSettingTip;
        public string StrSettingTip
        {
            get
            {
                return m_strSettingTip;
            }
            set
            {
                m_strSettingTip = value;
                SetPropertyChanged("StrSettingTip");
            }
        }

        /// <summary>
        /// The enum comes from RSShellData, and its default member applies until a value is
        /// assigned.
        /// </summary>
        private RSShellData.EnumChatSessionSettingsButtonType m_BtnType;
        public RSShellData.EnumChatSessionSettingsButtonType BtnType
        {
            get
            {
                return m_BtnType;
            }
            set
            {
                m_BtnType = value;
                SetPropertyChanged("BtnType");
            }
        }

        /// <summary>
        /// Starts as false until set, as a field default.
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

        private string m_strNickName;
        public string StrNickName
        {
            get
            {
                return m_strNickName;
            }
            set
            {
                m_strNickName = value;
                SetPropertyChanged("StrNickName");
            }
        }

        /// <summary>
        /// The field name differs from the property name, but the string passed to
        /// SetPropertyChanged is the property name, NavigationUri.
        /// </summary>
        private string m_Uri;
        public string NavigationUri
        {
            get
            {
                return m_Uri;
            }
            set
            {
                m_Uri = value;
                SetPropertyChanged("NavigationUri");
            }
        }
    }
}
