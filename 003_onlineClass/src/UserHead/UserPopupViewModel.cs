using System.ComponentModel;
using System.Windows.Media;

namespace onlineClass.UserHead
{
    /// <summary>
    /// 头像菜单的位置和个人信息
    /// </summary>
    public class UserPopupViewModel : INotifyPropertyChanged
    {
        private double m_dLeft;
        private double m_dTop;
        private string m_strName;
        private string m_strSchool;
        private ImageSource m_ImgSource;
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
            set { m_dLeft = value; SetPropertyChanged("dLeft"); }
        }

        public double dTop
        {
            get { return m_dTop; }
            set { m_dTop = value; SetPropertyChanged("dTop"); }
        }

        public string strName
        {
            get { return m_strName; }
            set { m_strName = value; SetPropertyChanged("strName"); }
        }

        public string strSchool
        {
            get { return m_strSchool; }
            set { m_strSchool = value; SetPropertyChanged("strSchool"); }
        }

        public ImageSource ImgSource
        {
            get { return m_ImgSource; }
            set { m_ImgSource = value; SetPropertyChanged("ImgSource"); }
        }
    }
}
