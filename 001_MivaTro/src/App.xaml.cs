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
            //直播壳程序的消息交给 MainController
            MainController.m_SockClient.m_OnRecvFrame = (strTag, obj) =>
            {
                if (strTag == "#RS#DEVCKA")
                    MainController.GetCheckDevReturn();
                else if (strTag == "#RS#ROOMCT")
                    MainController.SetLiveRoomPopularity((string)obj);
                else
                    MainController.GetIMChat();
            };
            MainController.InitMivaTro();
        }
    }
}
