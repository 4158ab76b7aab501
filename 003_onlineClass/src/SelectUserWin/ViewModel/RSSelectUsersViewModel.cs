using System.Collections.ObjectModel;
using System.ComponentModel;
using onlineClass.MainView.AddressListPage.ViewModel;

namespace onlineClass.SelectUserWin.ViewModel
{
    public class RSSelectUsersViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public void SetPropertyChanged(string str)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(str));
            }
        }

        /// <summary>
        /// 选择模式 "listbox" 多选，"listboxSingleCheck" 单选
        /// </summary>
        private string m_strSelecterTemplate = "listbox";
        public string SelecterTemplate
        {
            get
            {
                return m_strSelecterTemplate;
            }
            set
            {
                m_strSelecterTemplate = value;
                SetPropertyChanged("SelecterTemplate");
            }
        }

        private string m_strWinTitle;
        public string WinTitle
        {
            get
            {
                return m_strWinTitle;
            }
            set
            {
                m_strWinTitle = value;
                SetPropertyChanged("WinTitle");
            }
        }

        public ObservableCollection<RSBreadCrumbItemViewModel> ObsBreadCrumbPath { get; } = new ObservableCollection<RSBreadCrumbItemViewModel>();

        /// <summary>
        /// 已选择的项
        /// </summary>
        public ObservableCollection<RSSelectUsersItemInfoViewModel> ObsSelectItem { get; } = new ObservableCollection<RSSelectUsersItemInfoViewModel>();

        public RSSelectUsersNodeViewModel NodeVM { get; } = new RSSelectUsersNodeViewModel();

        /// <summary>
        /// 组织树
        /// </summary>
        public ObservableCollection<RSAddressListPageTreeViewModel> ObsAddressListTreeControl { get; } = new ObservableCollection<RSAddressListPageTreeViewModel>();
    }
}
