using System;
using System.IO;
using System.Windows;
using onlineClass.Controller;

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
            // 配置文件和图片不存在时安装随程序发布的默认文件
            InstallAppData(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AppData"), Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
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

        //把随程序发布的 AppData 目录中本机没有的文件复制到 %APPDATA%
        private static void InstallAppData(string srcDir, string dstDir)
        {
            foreach (string file in Directory.GetFiles(srcDir, "*", SearchOption.AllDirectories))
            {
                string dst = Path.Combine(dstDir, file.Substring(srcDir.Length + 1));
                if (!File.Exists(dst))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(dst));
                    File.Copy(file, dst);
                }
            }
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
