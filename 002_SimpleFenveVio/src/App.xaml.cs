/*
 * Makes the WPF application a single instance: at startup it forces software-only rendering, then
 * creates an owned, named mutex and exits immediately if another process already holds that name.
 */
using System;
using System.Threading;
using System.Windows;

namespace SimpleFenveVio
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Keeping the mutex in a field holds it for the application's lifetime.
        /// </summary>
        Mutex mutex;
        public App() {
            this.Startup += new StartupEventHandler(App_Startup);
        }
        void App_Startup(object sender, StartupEventArgs e)
        {
            System.Windows.Media.RenderOptions.ProcessRenderMode = System.Windows.Interop.RenderMode.SoftwareOnly;
            bool ret;
            mutex = new Mutex(true, "SimpleFenveVio", out ret);
            if (!ret)
            {
                Environment.Exit(0);
            }
        }
    }
}
