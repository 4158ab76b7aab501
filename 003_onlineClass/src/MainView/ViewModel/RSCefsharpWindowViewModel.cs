/*
 * Holds the top, left, width and height of the embedded browser area as doubles, so the view can
 * bind its placement to them. Each setter stores the value and always raises PropertyChanged with
 * the property's own name. Nothing clamps the values, so negative, zero or NaN sizes pass straight
 * through to whatever is bound.
 */
using System.ComponentModel;

namespace onlineClass.MainView.ViewModel
{
    public class RSCefsharpWindowViewModel : INotifyPropertyChanged
    {
        private double m_Top;
        private double m_Left;
        private double m_Width;
        private double m_Height;
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// This is private, so only the setters below can announce changes.
        /// </summary>
        private void SetPropertyChanged(string str)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(str));
            }
        }

        /// <summary>
        /// 浏览器窗口
        /// </summary>
        public double MainWinBodyTop
        {
            get
            {
                return m_Top;
            }
            set
            {
                // Raises even when the new value equals the old one.
                m_Top = value;
                SetPropertyChanged("MainWinBodyTop");
            }
        }

        public double MainWinBodyLeft
        {
            get
            {
                return m_Left;
            }
            set
            {
                m_Left = value;
                SetPropertyChanged("MainWinBodyLeft");
            }
        }

        public double MainWinBodyWidth
        {
            get
            {
                return m_Width;
            }
            set
            {
                m_Width = value;
                SetPropertyChanged("MainWinBodyWidth");
            }
        }

        public double MainWinBodyHeight
        {
            get
            {
                return m_Height;
            }
            set
            {
                m_Height = value;
                SetPropertyChanged("MainWinBodyHeight");
            }
        }
    }
}
