using onlineClass.MainView.ViewModel;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace onlineClass.MainView.ModularPage
{
    /// <summary>
    /// 选择常用应用窗口（单例）：勾选全部应用中的常用项
    /// </summary>
    public partial class RSSeleteCommonAppWindow : Window
    {
        static private RSSeleteCommonAppWindow staticInstance;

        static public RSSeleteCommonAppWindow GetInstance()
        {
            if (staticInstance == null)
            {
                staticInstance = new RSSeleteCommonAppWindow();
            }
            return staticInstance;
        }

        private ObservableCollection<RSCloudDesktopViewModel> m_ListAll;
        private ObservableCollection<RSCloudDesktopViewModel> m_ListCommonly;

        private RSSeleteCommonAppWindow()
        {
            InitializeComponent();
        }

        public void setVM(ObservableCollection<RSCloudDesktopViewModel> listAll, ObservableCollection<RSCloudDesktopViewModel> listCommonly)
        {
            m_ListAll = listAll;
            m_ListCommonly = listCommonly;
            DataContext = listAll;
        }

        //常用应用 = 勾选的应用，“添加”图标留在最后
        private void BtnOk_Click(object sender, RoutedEventArgs e)
        {
            if (m_ListCommonly.Count > 0)
            {
                ObservableCollection<RSCloudDesktopItemViewModel> items = m_ListCommonly[0].CloudDesktopItem;
                RSCloudDesktopItemViewModel addItem = items.LastOrDefault(item => item.FunID == "");
                items.Clear();
                foreach (RSCloudDesktopItemViewModel item in m_ListAll.SelectMany(group => group.CloudDesktopItem).Where(item => item.CommonApp))
                {
                    items.Add(item);
                }
                if (addItem != null)
                {
                    items.Add(addItem);
                }
            }
            Close();
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            staticInstance = null;
        }
    }
}
