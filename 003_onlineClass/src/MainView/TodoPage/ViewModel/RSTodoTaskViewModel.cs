/*
 * Holds the to-do page's tabs, one RSTodoTaskListViewModel per tab, and notifies bindings when the
 * whole collection is replaced.
 */
using System.ComponentModel;
using System.Collections.ObjectModel;
namespace onlineClass.MainView.TodoPage.ViewModel
{
    public class RSTodoTaskViewModel : INotifyPropertyChanged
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
        /// The field is public, so assigning it directly skips the notification that the
        /// ObsTaskTabList setter raises.
        /// </summary>
        public ObservableCollection<RSTodoTaskListViewModel> m_ObsTaskTabList = new ObservableCollection<RSTodoTaskListViewModel>();
        public ObservableCollection<RSTodoTaskListViewModel> ObsTaskTabList
        {
            get
            {
                return m_ObsTaskTabList;
            }
            set
            {
                if (m_ObsTaskTabList != value)
                {
                    m_ObsTaskTabList = value;
                    SetPropertyChanged("ObsTaskTabList");
                }
            }
        }
    }
}
