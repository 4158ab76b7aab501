using System.ComponentModel;

namespace onlineClass.MessageBoxViewMark
{
    /// <summary>
    /// 遮罩窗口的位置和大小
    /// </summary>
    public class RSMainViewWindowMarkViewModel : INotifyPropertyChanged
    {
        private double m_dLeft;
        private double m_dTop;
        private double m_dWidth;
        private double m_dHeight;
        public event PropertyChangedEventHandler PropertyChanged;

        private void SetPropertyChanged(string str)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(str));
            }
        }

        public double dLeft
        {
            get { return m_dLeft; }
            set
            {
                m_dLeft = value;
                SetPropertyChanged("dLeft");
            }
        }

        public double dTop
        {
            get { return m_dTop; }
            set
            {
                m_dTop = value;
                SetPropertyChanged("dTop");
            }
        }

        public double MainViewWidth
        {
            get { return m_dWidth; }
            set
            {
                m_dWidth = value;
                SetPropertyChanged("MainViewWidth");
            }
        }

        public double MainViewHeight
        {
            get { return m_dHeight; }
            set
            {
                m_dHeight = value;
                SetPropertyChanged("MainViewHeight");
            }
        }
    }
}
