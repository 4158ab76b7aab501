using onlineClass.MainView.TodoPage.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace onlineClass.MainView.TodoPage.DrawerPage
{
    /// <summary>
    /// RSTodoTaskDrawerPage.xaml 的交互逻辑
    /// </summary>
    public partial class RSTodoTaskDrawerPage : Page
    {
        public RSTodoTaskDrawerPage()
        {
            InitializeComponent();
        }

        private void ImgClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Collapsed hides the page and frees its layout space without unloading it or its
            // bindings.
            this.Visibility = Visibility.Collapsed;
        }

        private void ReadBtnExp_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
           
          
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            RSCloudDesktopTodoItemViewModel todoItemVm = (sender as Button).DataContext as RSCloudDesktopTodoItemViewModel;
            // Each click inverts the flag, so a second click restores it.
            todoItemVm.isReadExp = !todoItemVm.isReadExp;
        }

        private void BtnDoneExp_Click(object sender, RoutedEventArgs e)
        {
            RSCloudDesktopTodoItemViewModel todoItemVm = (sender as Button).DataContext as RSCloudDesktopTodoItemViewModel;
            todoItemVm.isDoneExp = !todoItemVm.isDoneExp;
        }
    }
}
