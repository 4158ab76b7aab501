/*
 * Holds the text for one download: its URL, file name, size, save path and an error string. Each
 * setter stores the value and then raises PropertyChanged with the property's own name, so any WPF
 * element bound to it refreshes. All five values start as null, and nothing here checks or
 * converts them. The class only keeps values and announces changes; whatever reads or fills it
 * lives elsewhere.
 */
using System.Windows;
using System.Windows.Controls;

namespace onlineClass.DownloadView
{
    public class RSDownloadViewModel: System.ComponentModel.INotifyPropertyChanged
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// These property names begin in lowercase, and bindings must use these exact names, since
        /// the event passes the same strings.
        /// </summary>
        public string strUrl {
            get
            {
                return m_strUrl;
            }
            set
            {
                m_strUrl = value;
                // The handler is null until a listener subscribes, so without this check the first
                // assignment before binding would throw.
                if (null != PropertyChanged)
                {
                    PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("strUrl")); ;
                }
            }
        }
        public string strFileName
        {
            get
            {
                return m_strFileName;
            }
            set
            {
                m_strFileName = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("strFileName")); ;
                }
            }
        }
        public string strFileSize
        {
            get
            {
                return m_strFileSize;
            }
            set
            {
                m_strFileSize = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("strFileSize")); ;
                }
            }
        }
        public string strSavePath
        {
            get
            {
                return m_strSavePath;
            }
            set
            {
                m_strSavePath = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("strSavePath")); ;
                }
            }
        }
        /// <summary>
        /// Like the other setters, this one raises the event even when it is given the same value
        /// again, including null.
        /// </summary>
        public string strError
        {
            get
            {
                return m_strError;
            }
            set
            {
                m_strError = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("strError")); ;
                }
            }
        }

        public RSDownloadViewModel()
        {
        }

        /// <summary>
        /// The backing fields start as null, so a bound element shows nothing until a value is set.
        /// </summary>
        private string m_strUrl = null;
        private string m_strFileName = null;
        private string m_strFileSize = null;
        private string m_strSavePath = null;
        private string m_strError = null;

    }
}
