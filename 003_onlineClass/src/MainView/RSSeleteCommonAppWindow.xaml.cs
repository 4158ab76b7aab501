/*
 * Lets the user choose which cloud-desktop apps belong in the common list. setVM must be called
 * first: it shows the full group list and keeps the common groups, which clicks on an app then
 * change. Each click flips the item's CommonApp flag and adds it to, or removes it from, the
 * common groups to match. One window is shared through GetInstance and forgotten on close, since a
 * closed WPF window cannot be shown again.
 */
using onlineClass.MainView.ViewModel;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace onlineClass.MainView
{
    /// <summary>
    /// RSSeleteCommonAppWindow.xaml 的交互逻辑
    /// </summary>
    public partial class RSSeleteCommonAppWindow : Window
    {
        private static RSSeleteCommonAppWindow staticInstance;

        public ObservableCollection<RSCloudDesktopViewModel> ObsCloudDesktopList { get; set; }

        public ObservableCollection<RSCloudDesktopViewModel> ObsCommonlyCloudDesktopList { get; set; }

        public RSSeleteCommonAppWindow()
        {
            InitializeComponent();
        }

        public static RSSeleteCommonAppWindow GetInstance()
        {
            if (staticInstance == null)
            {
                staticInstance = new RSSeleteCommonAppWindow();
                
            }
            return staticInstance;
        }


        /// <summary>
        /// Only the first collection is shown; the second is edited by BtnAdd and must hold at
        /// least one group before an app is added.
        /// </summary>
        public void setVM(ObservableCollection<RSCloudDesktopViewModel> obs,ObservableCollection<RSCloudDesktopViewModel> obsCommonApp)
        {
            ObsCloudDesktopList = obs;
            ObsCommonlyCloudDesktopList = obsCommonApp;

            this.listBoxCloudDesktop.ItemsSource = ObsCloudDesktopList;
        }


        private void ImgClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }


        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Lets the next GetInstance build a new window.
            staticInstance = null;
        }
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                this.DragMove();
            }
        }
        private void listBoxCloudDesktop_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Scrolls the outer viewer directly so the ListBox doesn't swallow the wheel; a
            // positive Delta of 120 at offset 300 gives 180, moving up.
            scrView.ScrollToVerticalOffset(scrView.VerticalOffset - e.Delta);
        }

        /// <summary>
        /// The Border's DataContext must be an RSCloudDesktopItemViewModel.
        /// </summary>
        private void BtnAdd_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            RSCloudDesktopItemViewModel item = (sender as Border).DataContext as RSCloudDesktopItemViewModel;
            item.CommonApp = !item.CommonApp;

            // Clearing the flag removes the first item with the same FunID from every common
            // group; the break comes right after Remove, so the loop never runs on with shifted
            // indexes.
            if (item.CommonApp == false)
            {

                foreach (onlineClass.MainView.ViewModel.RSCloudDesktopViewModel viewModel in ObsCommonlyCloudDesktopList)
                {
                    if (viewModel.CloudDesktopItem.Count > 0)
                    {
                        for (int i = 0; i < viewModel.CloudDesktopItem.Count; i++)
                        {
                            var VMItem = viewModel.CloudDesktopItem[i];

                            if (VMItem.FunID == item.FunID)
                            {
                                viewModel.CloudDesktopItem.Remove(VMItem);
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                // New common apps always go to the front of the first group.
                ObsCommonlyCloudDesktopList[0].CloudDesktopItem.Insert(0, item);
            }
        }

        private void WrapPanel_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Stops the click at the panel, so a click on an app never reaches the window's
            // DragMove handler.
            e.Handled = true;
        }
    }
}
