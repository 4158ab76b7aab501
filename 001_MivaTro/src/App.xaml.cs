using System.Windows;

namespace MivaTro
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        public MainController MainController;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            MainController = new MainController();
            MainController.InitMivaTro();
        }
    }
}
