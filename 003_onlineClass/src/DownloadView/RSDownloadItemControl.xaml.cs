/*
 * Holds the display state of one download row for WPF binding. Five properties (icon, file name,
 * size text, state text and progress) each store their value and then raise PropertyChanged with
 * their own name, so bound controls redraw. The three public fields below them carry the resource
 * id, a state number and a timestamp, and they raise no notification. The list window reads the
 * state and timestamp fields, through each entry's m_ViewMode, when it orders its rows.
 */
using Newtonsoft.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace onlineClass.DownloadView
{
    /// <summary>
    /// 资源下载项视model
    /// </summary>
    public class RSDownloadItemControlViewModel: System.ComponentModel.INotifyPropertyChanged
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The setter raises PropertyChanged on every assignment, even when the value is unchanged.
        /// The name string passed to the event must match the property name exactly, or the bound
        /// element will not refresh.
        /// </summary>
        public System.Windows.Media.ImageSource ImgResPath
        {
            get
            {
                return m_strImgResPath;
            }
            set
            {
                m_strImgResPath = value;
                // PropertyChanged stays null until a binding or other listener subscribes, so a
                // value set before that is only stored.
                if (null != PropertyChanged)
                {
                    PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("ImgResPath")); ;
                }
            }
        }
        public string LabFileName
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
                    PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("LabFileName")); ;
                }
            }
        }
        public string LabFileSize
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
                    PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("LabFileSize")); ;
                }
            }
        }
        public string LabDownloadItemState
        {
            get
            {
                return m_strDownloadState;
            }
            set
            {
                m_strDownloadState = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("LabDownloadItemState")); ;
                }
            }
        }
        /// <summary>
        /// This is a long, not a double, and it is raised under the name "SilderProgress", which
        /// any binding must spell the same way.
        /// </summary>
        public long SilderProgress
        {
            get
            {
                return m_lSilderValue;
            }
            set
            {
                m_lSilderValue = value;
                if (null != PropertyChanged)
                {
                    PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs("SilderProgress")); ;
                }
            }
        }

        private System.Windows.Media.ImageSource m_strImgResPath = null;
        private string m_strFileName = null;
        private string m_strFileSize = null;
        private string m_strDownloadState = null;
        private long m_lSilderValue = 0;


        /// <summary>
        /// These are plain fields, so changing them updates no bound control. A new state or
        /// timestamp only moves the row the next time the list window rebuilds its rows.
        /// </summary>
        public string m_strResId = null;
        /// <summary>
        /// Starts at 1. When the list window sorts, a higher state sorts above a lower one.
        /// </summary>
        public int m_iState = 1;
        public long m_lTimestamp = 0;               //时间戳

        public RSDownloadItemControlViewModel()
        {
        }
    }
}
