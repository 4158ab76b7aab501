/*
 * Serves as the bridge object for the work-desktop page. It forwards update checks and new-tab
 * requests to the app controller and reloads the wrapped RSCefsharpWorkDesktop.
 */
using System;

namespace onlineClass.Cefsharp.JSClass
{
    public class RSCloudDesktop
    {
        private RSCefsharpWorkDesktop m_Obj;
        public RSCloudDesktop()
        {
        }

        public RSCloudDesktop(Object obj)
        {
            m_Obj = (RSCefsharpWorkDesktop)obj;
        }

        public void checkUpdate()
        {
            (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.AppCheckUpdataEvent, null);
        }

        public void openUrl(string productName, string iconPath, string tabName, string url, string openType)
        {
            MainView.RSTabItemInfo obj = new MainView.RSTabItemInfo();
            obj.strObjName = productName;
            obj.strImgPath = iconPath;
            obj.strShowTitle = tabName;
            obj.strUrl = url;
            // openType comes in as text and is parsed here, so a non-numeric value throws
            // FormatException and no tab event is raised.
            obj.openType = int.Parse(openType);
            (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.MainViewCloudDesktopNewWorkEvent, obj);
        }

        public void reLoad(int iflag)
        {
            // 0 reloads the URL the wrapper was initialised with; any other value reloads its
            // current address.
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
