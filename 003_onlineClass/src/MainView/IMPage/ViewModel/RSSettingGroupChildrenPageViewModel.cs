/*
 * View model holding two lists of settings function buttons for a group settings page, one under
 * permission settings and one under special settings. Both start as empty ObservableCollections.
 * Their setters raise SetPropertyChanged only when a different collection instance is assigned, so
 * clearing or filling an existing list relies on the collection's own change notifications.
 */
using System.Collections.ObjectModel;
using System.Windows;

namespace onlineClass.MainView.IMPage.ViewModel
{
    public class RSSettingGroupChildrenPageViewModel : RSIMViewModelBase
    {
        private ObservableCollection<RSChatSessionItemSettingsFunctionButtonViewModel> m_ObsPermissionSettingsItem =
            new ObservableCollection<RSChatSessionItemSettingsFunctionButtonViewModel>();

        public ObservableCollection<RSChatSessionItemSettingsFunctionButtonViewModel> ObsPermissionSettingsItem
        {
            get
            {
                return (m_ObsPermissionSettingsItem);
            }
            set
            {
                // A reference check: reassigning the current instance is ignored, while assigning
                // null is accepted and announced.
                if (m_ObsPermissionSettingsItem != value)
                {
                    m_ObsPermissionSettingsItem = value;
                    SetPropertyChanged("ObsPermissionSettingsItem");
                }
            }
        }

        private ObservableCollection<RSChatSessionItemSettingsFunctionButtonViewModel> m_ObsSpecialSettingsItem =
            new ObservableCollection<RSChatSessionItemSettingsFunctionButtonViewModel>();

        public ObservableCollection<RSChatSessionItemSettingsFunctionButtonViewModel> ObsSpecialSettingsItem
        {
            get
            {
                return (m_ObsSpecialSettingsItem);
            }
            set
            {
                // Same rule as ObsPermissionSettingsItem: only a new instance triggers the
                // notification, not changes to its items.
                if (m_ObsSpecialSettingsItem != value)
                {
                    m_ObsSpecialSettingsItem = value;
                    SetPropertyChanged("ObsSpecialSettingsItem");
                }
            }
        }
    }
}
