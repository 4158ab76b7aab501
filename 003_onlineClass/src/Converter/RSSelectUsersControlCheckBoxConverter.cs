/*
 * Decides whether address-list checkboxes are checked by matching NodeId values between the
 * selected users and the users shown. The parameter "all" tests a whole list for a select-all box.
 * Any other parameter tests one item and also copies BChecked onto it from its match in the
 * selection.
 */
using onlineClass.MainView.AddressListPage.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;

namespace onlineClass.Converter
{
    public class RSSelectUsersControlCheckBoxConverter : IMultiValueConverter
    {
        public object Convert(object[] value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                // Slot 0 is the selected users and slot 1 is every listed user. If either cast
                // fails, execution falls to the final false.
                if (parameter as string == "all")
                {
                    ObservableCollection<RSAddressListPageTreeItemContentViewModel> SelectedUsers = value[0] as ObservableCollection<RSAddressListPageTreeItemContentViewModel>;

                    ObservableCollection<RSAddressListPageTreeItemContentViewModel> AllUsers = value[1] as ObservableCollection<RSAddressListPageTreeItemContentViewModel>;
                    if (SelectedUsers != null && AllUsers != null)
                    {
                        int TotalCount = 0;
                        // Counts every selected entry whose NodeId matches a listed user. For
                        // example, 3 listed users who are all selected give 3 ≥ 3, which is true.
                        foreach (RSAddressListPageTreeItemContentViewModel item in AllUsers)
                        {
                            foreach (RSAddressListPageTreeItemContentViewModel SelectedUser in SelectedUsers)
                            {
                                if (SelectedUser.NodeId == item.NodeId)
                                {
                                    TotalCount++;
                                }
                            }
                        }
                        // An empty listed collection gives 0 ≥ 0, so the result is true.
                        if (TotalCount >= AllUsers.Count)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                else
                {
                    // Slot 1 is a single tree item checked against the selection.
                    ObservableCollection<RSAddressListPageTreeItemContentViewModel> SelectedUsers = value[0] as ObservableCollection<RSAddressListPageTreeItemContentViewModel>;

                    RSAddressListPageTreeItemContentViewModel AllUser = value[1] as RSAddressListPageTreeItemContentViewModel;

                    if (SelectedUsers != null && AllUser != null)
                    {
                        foreach (RSAddressListPageTreeItemContentViewModel SelectedUser in SelectedUsers)
                        {
                            if (SelectedUser.NodeId == AllUser.NodeId)
                            {
                                // Changes the item as a side effect. Its BChecked takes the
                                // selected entry's value before true is returned.
                                AllUser.BChecked = SelectedUser.BChecked;
                                return true;
                            }
                        }
                    }
                }
            }

            // This false covers a null array, failed casts and an item with no match.
            return false;
        }

        public object[] ConvertBack(object value, System.Type[] targetTypes,

                      object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
