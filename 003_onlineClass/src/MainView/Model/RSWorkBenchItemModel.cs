/*
 * Builds an RSTabItemInfo from a desktop item or from explicit page details, then asks the
 * application controller to open it by raising MainViewCloudDesktopNewWorkEvent. The three methods
 * differ only in where the icon, title, URL and open type come from. Only the by-param variant
 * also fills strObjName. What is done with the tab info is left to the controller.
 */
using onlineClass.MainView.ViewModel;
namespace onlineClass.MainView.Model
{
    public class RSWorkBenchItemModel
    {
        public void CloudDesktopItemFunction(RSCloudDesktopItemViewModel vm)
        {
            RSTabItemInfo tabiteminfo = new RSTabItemInfo();

            // A null view model still raises the event, with a tab info whose fields stay at their
            // defaults.
            if(vm!=null)
            { 
                tabiteminfo.strImgPath = vm.ImgIcon;
                tabiteminfo.strShowTitle = vm.strFunName;
                tabiteminfo.strUrl = vm.OpenUrl;
                tabiteminfo.openType = vm.OpenType;
            }

            (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.MainViewCloudDesktopNewWorkEvent, tabiteminfo);
        }

        

        public void CloudDesktopItemJumpWPFPage(string itemname, string pageurl, int openType,string icon = null)
        {
            RSTabItemInfo tabiteminfo = new RSTabItemInfo();
            // icon defaults to null, so callers that omit it send a tab info without an image
            // path.
            tabiteminfo.strImgPath = icon;
            tabiteminfo.strShowTitle = itemname;
            tabiteminfo.strUrl = pageurl;
            tabiteminfo.openType = openType;
            (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.MainViewCloudDesktopNewWorkEvent, tabiteminfo);
        }

        /// <summary>
        /// CloudDesktopItemJumpWPFPageByParam  通过传递参数 跳转wpf页面
        /// </summary>
        /// <param name="itemname"></param>
        /// <param name="pageurl"></param>
        /// <param name="openType"></param>
        /// <param name="param"></param>
        /// <param name="icon"></param>
        public void CloudDesktopItemJumpWPFPageByParam(string itemname, string pageurl, int openType,string param, string icon = null)
        {
            RSTabItemInfo tabiteminfo = new RSTabItemInfo();
            tabiteminfo.strImgPath = icon;
            tabiteminfo.strShowTitle = itemname;
            // param travels in strObjName, the only field this variant sets beyond
            // CloudDesktopItemJumpWPFPage.
            tabiteminfo.strObjName = param;
            tabiteminfo.strUrl = pageurl;
            tabiteminfo.openType = openType;
            (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.MainViewCloudDesktopNewWorkEvent, tabiteminfo);
        }



    }
}
