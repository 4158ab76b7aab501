/*
 * Holds the display state of a security-check window and passes each change on to bound WPF
 * controls. Each public property wraps a private field. Its setter stores the value, then calls
 * SetPropertyChanged with the property's own name, which raises PropertyChanged so bindings read
 * the property again. No property depends on another, so callers may set them in any order and
 * choose which panels show by assigning Visibility values.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;

namespace onlineClass.LoginPage.Safety
{
    /// <summary>
    /// There is no constructor, so every field starts at its type's default until a caller assigns
    /// it.
    /// </summary>
    public class RSSecurityWindowViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// default(Visibility) is Visible, so each panel, text block and the skip button starts out
        /// shown until a caller sets Collapsed or Hidden.
        /// </summary>
        private Visibility m_SPImageCodeVisibily;
        private Visibility m_SPNewPwdVisibily;
        private Visibility m_SPAuthorizedMobileCodeVisibily;
        private Visibility m_tbMobileNumVisibily;
        private Visibility m_tbSubContentVisibily;
        /// <summary>
        /// Text fields start as null, and a text block bound to null shows nothing.
        /// </summary>
        private String m_strtbSubContent;
        private string m_strtbContent;
        private string m_strLabRet;
        private ImageSource m_ImgCode;
        private Visibility m_btnSkipVisibily;
  
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// With no subscriber the event is null and the call does nothing. The string must match
        /// the property name exactly, or the binding on that property never refreshes.
        /// </summary>
        private void SetPropertyChanged(string str)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(str));
            }
        }
        public Visibility SPImageCodeVisibily
        {
            get
            {
                return m_SPImageCodeVisibily;
            }
            set
            {
                // The value is stored before notifying, so a handler that reads the property sees
                // the new value. Setters don't compare old and new values, so assigning the same
                // value notifies again.
                m_SPImageCodeVisibily = value;
                SetPropertyChanged("SPImageCodeVisibily");
            }
        }
        public Visibility SPNewPwdVisibily
        {
            get
            {
                return m_SPNewPwdVisibily;
            }
            set
            {
                m_SPNewPwdVisibily = value;
                SetPropertyChanged("SPNewPwdVisibily");
            }
        }
        public Visibility SPAuthorizedMobileCodeVisibily
        {
            get
            {
                return m_SPAuthorizedMobileCodeVisibily;
            }
            set
            {
                m_SPAuthorizedMobileCodeVisibily = value;
                SetPropertyChanged("SPAuthorizedMobileCodeVisibily");
            }
        }
        public Visibility tbMobileNumVisibily
        {
            get
            {
                return m_tbMobileNumVisibily;
            }
            set
            {
                m_tbMobileNumVisibily = value;
                SetPropertyChanged("tbMobileNumVisibily");
            }
        }
        public Visibility tbSubContentVisibily
        {
            get
            {
                return m_tbSubContentVisibily;
            }
            set
            {
                m_tbSubContentVisibily = value;
                SetPropertyChanged("tbSubContentVisibily");
            }
        }
        public string strtbSubContent
        {
            get
            {
                return m_strtbSubContent;
            }
            set
            {
                m_strtbSubContent = value;
                SetPropertyChanged("strtbSubContent");
            }
        }
        public string strtbContent
        {
            get
            {
                return m_strtbContent;
            }
            set
            {
                m_strtbContent = value;
                SetPropertyChanged("strtbContent");
            }
        }
        public string strLabRet
        {
            get
            {
                return m_strLabRet;
            }
            set
            {
                m_strLabRet = value;
                SetPropertyChanged("strLabRet");
            }
        }
        /// <summary>
        /// Assigning null clears the captcha image. The field is named m_ImgCode, but the
        /// notification must carry the property name ImgCodeSource.
        /// </summary>
        public ImageSource ImgCodeSource
        {
            get
            {
                return m_ImgCode;
            }
            set
            {
                m_ImgCode = value;
                SetPropertyChanged("ImgCodeSource");
            }
        }
        public Visibility btnSkipVisibily
        {
            get
            {
                return m_btnSkipVisibily;
            }
            set
            {
                m_btnSkipVisibily = value;
                SetPropertyChanged("btnSkipVisibily");
            }
        }
    }
}
