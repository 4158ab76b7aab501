using System.Collections.ObjectModel;
using System.ComponentModel;

namespace onlineClass.MainView.AddressListPage.ViewModel
{
    /// <summary>
    /// 通讯录页面
    /// </summary>
    public class RSAddressListPageViewModel : INotifyPropertyChanged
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
        /// 组织树
        /// </summary>
        public ObservableCollection<RSAddressListPageTreeViewModel> ObsAddressListTreeControl { get; } = new ObservableCollection<RSAddressListPageTreeViewModel>();
    }
}
