using onlineClass.MainView.IMPage.ViewModel;

namespace onlineClass.MainView.IMPage.Model
{
    /// <summary>
    /// 会话设置项适配器（群、单聊、通知）
    /// </summary>
    public interface ISettingsItemInterface
    {
        int Init(RSChatSessionItemViewModel SessionItemVM);
    }
}
