/*
 * Describes one section of the cloud desktop: a title, an integer position and a collection of
 * RSCloudDesktopItemViewModel tiles. Text and position setters always raise PropertyChanged. The
 * tile collection raises only when a different instance is assigned. Adding or removing tiles is
 * announced by the collection itself.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace onlineClass.MainView.ViewModel
{
    /// <summary>
    /// CloudDesktopViewModel
    /// </summary>
    public class RSCloudDesktopViewModel : INotifyPropertyChanged
    {
        private string m_strTitle;
        private int m_iModulePos;
        public event PropertyChangedEventHandler PropertyChanged;
        private void SetPropertyChanged(string str)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(str));
            }
        }

        /// <summary>
        /// Created when the object is built, so a new section starts with an empty tile list
        /// instead of null.
        /// </summary>
        private ObservableCollection<RSCloudDesktopItemViewModel> m_CloudDesktopItem = new ObservableCollection<RSCloudDesktopItemViewModel>();

        public ObservableCollection<RSCloudDesktopItemViewModel> CloudDesktopItem
        {
            get
            {
                return m_CloudDesktopItem;
            }
            set
            {
                // This is a reference comparison, so reassigning the same collection raises
                // nothing.
                if (m_CloudDesktopItem != value)
                {
                    m_CloudDesktopItem = value;
                    SetPropertyChanged("CloudDesktopItem");
                }
            }
        }


        public string strTitle
        {
            get
            {
                return m_strTitle;
            }
            set
            {
                m_strTitle = value;
                SetPropertyChanged("strTitle");
            }
        }

        /// <summary>
        /// 模块位置
        /// </summary>
        public int ModulePos
        {
            get
            {
                return m_iModulePos;
            }
            set
            {
                // Any int is accepted. Nothing here checks for duplicate or negative positions
                // across sections.
                m_iModulePos = value;
                SetPropertyChanged("ModulePos");
            }
        }
    }
}
