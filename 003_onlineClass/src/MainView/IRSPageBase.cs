namespace onlineClass.MainView
{
    /// <summary>
    /// 导航时带附加数据的页面（Frame的LoadCompleted中交给页面）
    /// </summary>
    public interface IRSPageBase
    {
        void SetExtraData(object ExtraData);
    }
}
