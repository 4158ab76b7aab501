/*
 * Describes one app tile on the cloud desktop. It holds an icon string, a function name, a
 * function ID, a module ID, an open URL, an integer open type and a flag marking it as a common
 * app. Each setter stores the value as given and always raises PropertyChanged, so a tile already
 * shown updates in place. Tiles are grouped into sections by RSCloudDesktopViewModel's
 * CloudDesktopItem collection.
 */
using System.ComponentModel;

namespace onlineClass.MainView.ViewModel
{
    public class RSCloudDesktopItemViewModel : INotifyPropertyChanged
    {

        private bool m_bCommonApp;
        private string m_strImgIcon;
        private string m_strFunction;
        private string m_strFunctionId;
        private string m_strModularId;
        private string m_strUrl;
        private int m_OpenType;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        private void SetPropertyChanged(string str)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(str));
            }
        }

        public bool CommonApp
        {
            get
            {
                return m_bCommonApp;
            }
            set
            {
                // Raising here lets a tile shown in a list update its common-app state without the
                // list being rebuilt.
                m_bCommonApp = value;
                SetPropertyChanged("CommonApp");
            }
        }

        public string ImgIcon
        {
            get
            {
                return m_strImgIcon;
            }
            set
            {
                m_strImgIcon = value;
                SetPropertyChanged("ImgIcon");
            }
        }

        public string strFunName
        {
            get
            {
                return m_strFunction;
            }
            set
            {
                m_strFunction = value;
                // The notification uses the property name strFunName, not the field name
                // m_strFunction. Bindings must refer to strFunName.
                SetPropertyChanged("strFunName");
            }
        }

        /// <summary>
        /// FunctionId
        /// </summary>
        public string FunID
        {
            get
            {
                return m_strFunctionId;
            }
            set
            {
                m_strFunctionId = value;
                // FunID and ModularID are separate strings, and setting one never changes the
                // other.
                SetPropertyChanged("FunID");
            }
        }

        /// <summary>
        /// ModularID
        /// </summary>
        public string ModularID
        {
            get
            {
                return m_strModularId;
            }
            set
            {
                m_strModularId = value;
                SetPropertyChanged("ModularID");
            }
        }

        public string OpenUrl
        {
            get
            {
                return m_strUrl;
            }
            set
            {
                m_strUrl = value;
                SetPropertyChanged("OpenUrl");
            }
        }

        /// <summary>
        /// 打开类型
        /// </summary>
        public int OpenType
        {
            get
            {
                return m_OpenType;
            }
            set
            {
                // Any int is accepted. Nothing here limits or checks the value.
                m_OpenType = value;
                SetPropertyChanged("OpenType");
            }
        }
    }
}
