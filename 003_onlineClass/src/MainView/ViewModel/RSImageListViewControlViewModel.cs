/*
 * Describes one entry of an image list: a display name, the image's URL and a link URL. Values are
 * stored as given, with no URL checks. Every setter always raises PropertyChanged.
 */
using System.ComponentModel;

namespace onlineClass.MainView.ViewModel
{
    public class RSImageListViewControlViewModel : INotifyPropertyChanged
    {

        private string m_strName;
        private string m_strImageUrl;
        private string m_strImageLinkUrl;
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

        /// <summary>
        /// 图片名称
        /// </summary>
        public string strImageName
        {
            get
            {
                return m_strName;
            }
            set
            {
                m_strName = value;
                // The notification string repeats the str-prefixed property name exactly, so
                // renaming the property means changing this string as well.
                SetPropertyChanged("strImageName");
            }
        }

        /// <summary>
        /// 图片url
        /// </summary>
        public string strImageUrl
        {
            get
            {
                return m_strImageUrl;
            }
            set
            {
                m_strImageUrl = value;
                SetPropertyChanged("strImageUrl");
            }
        }

        /// <summary>
        /// 链接Url
        /// </summary>
        public string strImageLinkUrl
        {
            get
            {
                return m_strImageLinkUrl;
            }
            set
            {
                m_strImageLinkUrl = value;
                SetPropertyChanged("strImageLinkUrl");
            }
        }
    }
}
