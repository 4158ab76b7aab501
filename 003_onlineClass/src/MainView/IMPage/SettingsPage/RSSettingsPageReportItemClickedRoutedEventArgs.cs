using System.Windows;

namespace onlineClass.MainView.IMPage.SettingsPage
{
    /// <summary>
    /// 设置页选项点击参数，ItemDataContent为选项的DataContext
    /// </summary>
    public class RSSettingsPageReportItemClickedRoutedEventArgs : RoutedEventArgs
    {
        public object ItemDataContent { get; set; }
    }
}
