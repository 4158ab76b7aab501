using onlineClass.MainView.IMPage.ViewModel;
using RSShellData;

namespace onlineClass.MainView.IMPage.Model
{
    public class RSSettingsBase
    {
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="SessionItemVM"></param>
        public void InitSettings(RSChatSessionItemViewModel SessionItemVM)
        {
            
        }
    }
}
