using System.ComponentModel;

namespace onlineClass.SelectUserWin.ViewModel
{
    /// <summary>
    /// 面包屑路径项
    /// </summary>
    public class RSBreadCrumbItemViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public void SetPropertyChanged(string str)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(str));
            }
        }

        private string m_strPath;
        public string StrPath
        {
            get
            {
                return m_strPath;
            }
            set
            {
                m_strPath = value;
                SetPropertyChanged("StrPath");
            }
        }

        /// <summary>
        /// 是否为最后一级
        /// </summary>
        private bool m_bPathEnd;
        public bool PathEnd
        {
            get
            {
                return m_bPathEnd;
            }
            set
            {
                m_bPathEnd = value;
                SetPropertyChanged("PathEnd");
            }
        }

        /// <summary>
        /// 路径对应的组织节点
        /// </summary>
        public int NodeId { get; set; }
        public string SchoolId { get; set; }
        public string NodeType { get; set; }
        //所在范围: null 组织架构, "STUDENT" 学生, "PARENT" 家长
        public string UserType { get; set; }
    }
}
