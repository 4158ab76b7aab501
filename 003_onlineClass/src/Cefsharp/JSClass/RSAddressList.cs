/*
 * Exposes methods that a page in the address-list browser can call to reach the shell. Logout on
 * expiry, the update check and the switch to IM all go to the app controller's OperateEvent.
 * reLoad steers the wrapped RSCefsharpAddressList back to its home page or its current page.
 */
using System;

namespace onlineClass.Cefsharp.JSClass
{
    class RSAddressList
    {
        private RSCefsharpAddressList m_Obj;

        public RSAddressList()
        {
        }

        public RSAddressList(Object obj)
        {
            // The cast throws InvalidCastException unless obj is an RSCefsharpAddressList. reLoad
            // relies on this constructor having set m_Obj.
            m_Obj = (RSCefsharpAddressList)obj;
        }
        public void logonExpired()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.LogoutEvent, null);
            });
        }
        public void checkUpdate()
        {
            (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.AppCheckUpdataEvent, null);
        }
        public void startorjoinMeeting(string strJSon)
        {

        }

        public void gotoIM(string userId)
        {
            (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.SwitchBarIMBtnEvent, userId);
        }

        /// <summary>
        /// 0 reloads the home page the browser wrapper was initialised with; any other value, such
        /// as 1 or -1, reloads its current address.
        /// </summary>
        public void reLoad(int iflag)
        {
            if (iflag == 0)
            {
                m_Obj.ReLoad(m_Obj.GetHomePage());
            }
            else
            {
                m_Obj.ReLoad(m_Obj.GetCurrentPage());
            }
        }
    }
}
