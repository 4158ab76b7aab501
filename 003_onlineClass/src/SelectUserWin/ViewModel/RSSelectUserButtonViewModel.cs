using System.Collections.ObjectModel;
using System.ComponentModel;

namespace onlineClass.SelectUserWin.ViewModel
{
    /// <summary>
    /// 选择人员按钮：第一项为添加按钮，其后为已选择的人员
    /// </summary>
    public class RSSelectUserButtonViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public void SetPropertyChanged(string str)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(str));
            }
        }

        public RSSelectUserButtonViewModel()
        {
            m_ObsItemSelected.Add(new RSSelectUsersItemInfoViewModel() { BChecked = true, IsButton = true });
            m_ObsItemSelected[0].ItemInfo.UserHead = "pack://application:,,,/Image/Res/Imgadd.png";
        }

        private ObservableCollection<RSSelectUsersItemInfoViewModel> m_ObsItemSelected = new ObservableCollection<RSSelectUsersItemInfoViewModel>();
        public ObservableCollection<RSSelectUsersItemInfoViewModel> ObsItemSelected
        {
            get
            {
                return m_ObsItemSelected;
            }
        }

        /// <summary>
        /// 使用的模块
        /// </summary>
        private string m_strUseModule;
        public string UseModule
        {
            get
            {
                return m_strUseModule;
            }
            set
            {
                m_strUseModule = value;
                SetPropertyChanged("UseModule");
            }
        }
    }
}
