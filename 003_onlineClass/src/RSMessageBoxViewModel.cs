/*
 * Holds a message box's title, content, button texts, logo path and logo visibility as bindable
 * properties. Each setter stores the value and then raises PropertyChanged with the property's
 * name, so bound views refresh. Two public fields carry an operate event for each button.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace onlineClass
{
    public class RSMessageBoxViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Both fields start as NoneEvent. They are plain fields, so changing them raises no
        /// notification, and nothing in this class reads them.
        /// </summary>
        public RSShellData.AppOperateEvent okevent = RSShellData.AppOperateEvent.NoneEvent;
        public RSShellData.AppOperateEvent cancelevent = RSShellData.AppOperateEvent.NoneEvent;
        
        private string m_strTitle;
        public string strTitle
        {
            set
            {
                m_strTitle = value;
                // Notification fires on every set, even when the value is unchanged. The string
                // passed must match the property name exactly, so renaming the property means
                // updating it too.
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("strTitle"));
            }

            get { return m_strTitle; }
        }

        private string m_strImgLogoPath;
        public string strImgLogoPath
        {
            set
            {
                m_strImgLogoPath = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("strImgLogoPath"));
            }

            get { return m_strImgLogoPath; }
        }

        private string m_strContent;
        public string strContent
        {
            set
            {
                m_strContent = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("strContent"));
            }

            get { return m_strContent; }
        }

        private string m_strBtnOk;
        public string strBtnOk
        {
            set
            {
                m_strBtnOk = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("strBtnOk"));
            }

            get { return m_strBtnOk; }
        }

        private string m_strBtnCencel;
        public string strBtnCencel
        {
            set
            {
                m_strBtnCencel = value;
                // The notification name is spelled strBtnCencel, like the property, so bindings
                // must use that spelling.
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("strBtnCencel"));
            }

            get { return m_strBtnCencel; }
        }

        private Visibility m_LogoVisibility;
        /// <summary>
        /// Backed by m_LogoVisibility, which stays at Visible, the default Visibility value, until
        /// it is set.
        /// </summary>
        public Visibility ImgLogoVisibility
        {
            set
            {
                m_LogoVisibility = value;
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("ImgLogoVisibility"));
            }

            get { return m_LogoVisibility; }
        }
    }
}
