/*
 * Defines a settings class whose InitSettings method accepts a chat session item view model and
 * performs no work with it.
 */
using onlineClass.MainView.IMPage.ViewModel;
using static onlineClass.RSShellData;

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
