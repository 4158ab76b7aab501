using System.Collections.ObjectModel;

namespace onlineClass.SelectUserWin.ViewModel
{
    /// <summary>
    /// 当前层级显示的可选项
    /// </summary>
    public class RSSelectUsersNodeViewModel
    {
        public ObservableCollection<RSSelectUsersItemInfoViewModel> ObsItemNode { get; } = new ObservableCollection<RSSelectUsersItemInfoViewModel>();
    }
}
