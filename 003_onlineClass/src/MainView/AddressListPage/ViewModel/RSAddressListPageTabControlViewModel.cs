using System.Collections.ObjectModel;
using System.ComponentModel;

namespace onlineClass.MainView.AddressListPage.ViewModel
{
    /// <summary>
    /// 常用联系人 / 我的讨论组列表
    /// </summary>
    public class RSAddressListPageTabControlViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public void SetPropertyChanged(string str)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(str));
            }
        }

        public ObservableCollection<RSAddressListPageUserItemViewModel> ObsAddressListTabItem { get; } = new ObservableCollection<RSAddressListPageUserItemViewModel>();
    }
}
