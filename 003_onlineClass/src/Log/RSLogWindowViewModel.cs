using System.ComponentModel;

namespace onlineClass.Log
{
    /// <summary>
    /// 日志列表的一行
    /// </summary>
    public class RSLogWindowViewModel : INotifyPropertyChanged
    {
        private string m_strTime;
        private string m_strOwner;
        private string m_strIp;
        private string m_strOperate;
        public event PropertyChangedEventHandler PropertyChanged;

        private void SetPropertyChanged(string str)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(str));
            }
        }

        public string strTime
        {
            get { return m_strTime; }
            set { m_strTime = value; SetPropertyChanged("strTime"); }
        }

        public string strOwner
        {
            get { return m_strOwner; }
            set { m_strOwner = value; SetPropertyChanged("strOwner"); }
        }

        public string strIp
        {
            get { return m_strIp; }
            set { m_strIp = value; SetPropertyChanged("strIp"); }
        }

        public string strOperate
        {
            get { return m_strOperate; }
            set { m_strOperate = value; SetPropertyChanged("strOperate"); }
        }
    }
}
