using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using onlineClass.Controller;

[assembly: InternalsVisibleTo("onlineClass.Tests")]

namespace onlineClass
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        public RSAppController AppController = new RSAppController();

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            AppController.Init();
            // 配置文件不存在时安装随程序发布的默认配置
            RSXMLClass.InstallConfig(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config"));
            RSXMLClass.RSXmlRead();
            RSXMLClass.RSXmlReadAddress();
            SetLanguage(RSShellData.g_LanguageIndex);
            RSShellData.g_StrServerConnectFailed = FindResource("LoginErrorRemote").ToString();
            // 检查更新
            AppController.CheckAppVersionForUpgrade();

            onlineClass.MainWindow win = new onlineClass.MainWindow();
            AppController.OperateEvent(RSShellData.AppOperateEvent.LoginViewCreateEvent, win);
            win.Show();
        }

        //界面文字按语言 id 选择 Lang/Lang_{id}.xaml, 没有该语言时保留默认
        private void SetLanguage(int iLanguage)
        {
            try
            {
                Resources.MergedDictionaries[1] = new ResourceDictionary { Source = new Uri(string.Format("pack://application:,,,/Lang/Lang_{0}.xaml", iLanguage)) };
            }
            catch (IOException)
            {
            }
        }
    }
}
