/*
 * Describes one notice attachment: its ID, name, URL, size as display text, size as a long and a
 * file type. Setters store values as given and always raise PropertyChanged. FileType is not
 * symmetric: the setter stores the raw type text, but the getter returns an icon image path picked
 * from that text. The two size properties are independent, so the caller must keep them
 * consistent.
 */
using System.ComponentModel;

namespace onlineClass.MainView.ViewModel
{
    public class RSNoticeAttachmentViewModel : INotifyPropertyChanged
    {

        private string m_strFileID;
        private string m_strFileName;
        private string m_strFileUrl;
        private string m_strFileSize;
        private long m_lFileSize;
        private string m_strFileType;
        public event PropertyChangedEventHandler PropertyChanged;
        private void SetPropertyChanged(string str)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(str));
            }
        }

        /// <summary>
        /// 附件ID
        /// </summary>
        public string FileID
        {
            get
            {
                return m_strFileID;
            }
            set
            {
                m_strFileID = value;
                SetPropertyChanged("FileID");
            }
        }

        public string FileName
        {
            get
            {
                return m_strFileName;
            }
            set
            {
                m_strFileName = value;
                SetPropertyChanged("FileName");
            }
        }

        public string FileUrl
        {
            get
            {
                return m_strFileUrl;
            }
            set
            {
                m_strFileUrl = value;
                SetPropertyChanged("FileUrl");
            }
        }

        /// <summary>
        /// This text is not derived from LongFileSize, and setting either size leaves the other
        /// unchanged.
        /// </summary>
        public string FileSize
        {
            get
            {
                return m_strFileSize;
            }
            set
            {
                m_strFileSize = value;
                SetPropertyChanged("FileSize");
            }
        }


        /// <summary>
        /// 文件长度
        /// </summary>
        public long LongFileSize
        {
            get
            {
                return m_lFileSize;
            }
            set
            {
                m_lFileSize = value;
                SetPropertyChanged("LongFileSize");
            }
        }

        public string FileType
        {
            get
            {
                // Checks run in this order, and the first substring match wins, using
                // case-sensitive Contains. For example, "docx" gives ImgWord, "pptx" gives ImgPPT,
                // "mp4" gives ImgVideo, and "pdf" or "DOC" falls through to ImgNormalFile.
                if (m_strFileType == null)
                {
                    return "../../Image/Res/ImgNormalFile.png";
                }
                else if (m_strFileType.Contains("doc"))
                {
                    return "../../Image/Res/ImgWord.png";
                }
                else if (m_strFileType.Contains("ppt"))
                {
                    return "../../Image/Res/ImgPPT.png";
                }
                else if (m_strFileType.Contains("mp4") || m_strFileType.Contains("avi") || m_strFileType.Contains("wmv") || m_strFileType.Contains("flv"))
                {
                    return "../../Image/Res/ImgVideo.png";
                }
                else
                {
                    return "../../Image/Res/ImgNormalFile.png";
                }
            }
            set
            {
                // Stores the raw type. After "FileType" is raised, bindings read the mapped icon
                // path, not this value.
                m_strFileType = value;
                SetPropertyChanged("FileType");
            }
        }
    }

}
