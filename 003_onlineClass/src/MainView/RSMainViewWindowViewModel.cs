namespace onlineClass.MainView
{
    public class RSMainViewWindowViewModel
    {
    }
}
