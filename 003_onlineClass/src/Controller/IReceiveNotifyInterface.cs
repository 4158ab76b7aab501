namespace onlineClass.Controller
{
    //各业务控制器接收 RSAppController 分发的命令
    public interface IReceiveNotifyInterface
    {
        void HandleNotify(RSShellData.AppNotifyCmd cmd, object obj);
    }
}
