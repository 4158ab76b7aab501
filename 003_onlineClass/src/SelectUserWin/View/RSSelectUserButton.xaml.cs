using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using onlineClass.SelectUserWin.ViewModel;

namespace onlineClass.SelectUserWin.View
{
    /// <summary>
    /// 选择人员按钮，DataContext 为 RSSelectUserButtonViewModel
    /// </summary>
    public partial class RSSelectUserButton : UserControl
    {
        public RSSelectUserButton()
        {
            InitializeComponent();
        }

        private void Item_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var vm = this.DataContext as RSSelectUserButtonViewModel;
            var item = (sender as FrameworkElement).DataContext as RSSelectUsersItemInfoViewModel;
            if (vm == null || !item.IsButton)
                return;
            var win = new RSSelectUsersWindow();
            win.Owner = RSShellFun.GetAncestor<Window>(this);
            win.InitSelected(vm.ObsItemSelected);
            if (win.ShowDialog().Value)
            {
                var buttons = vm.ObsItemSelected.Where(i => i.IsButton).ToList();
                vm.ObsItemSelected.Clear();
                foreach (var b in buttons)
                    vm.ObsItemSelected.Add(b);
                foreach (var s in (win.DataContext as RSSelectUsersViewModel).ObsSelectItem)
                    vm.ObsItemSelected.Add(s);
            }
        }
    }
}
