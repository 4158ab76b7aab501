using System;
using System.Windows;
using onlineClass.MainView.IMPage.ViewModel;

namespace onlineClass.MainView.IMModel
{
    /// <summary>
    /// 应用通知模板点击跳转（无openModel的模板）
    /// </summary>
    public class RSAppNoticeForwardModel
    {
        static RSAppNoticeForwardModel staticInstance;
        public static RSAppNoticeForwardModel GetInstance()
        {
            if (staticInstance == null)
            {
                staticInstance = new RSAppNoticeForwardModel();
            }
            return staticInstance;
        }

        public virtual void BodyForwadUri(Object obj)
        {
            var vm = obj as RSIMContentItemViewModel;
            if (vm != null)
                ForwadUri(vm, vm.IMAppNoticeTemplete.AppNoticewebForwardUrl, vm.IMAppNoticeTemplete.AppNoticeTitle);
        }

        public virtual void LeftBtnForwadUri(Object obj)
        {
            var vm = obj as RSIMContentItemViewModel;
            if (vm != null && vm.IMAppNoticeTemplete.ObsActions.Count > 0)
                ForwadUri(vm, vm.IMAppNoticeTemplete.ObsActions[0].AppNoticeActionforwardUrl, vm.StrOwnerName);
        }

        public virtual void RightBtnForwadUri(Object obj)
        {
            var vm = obj as RSIMContentItemViewModel;
            if (vm != null && vm.IMAppNoticeTemplete.ObsActions.Count > 1)
                ForwadUri(vm, vm.IMAppNoticeTemplete.ObsActions[1].AppNoticeActionforwardUrl, vm.StrOwnerName);
        }

        private void ForwadUri(RSIMContentItemViewModel vm, string url, string title)
        {
            if (string.IsNullOrEmpty(url))
                return;
            url = url.Replace("#AccessToken#", RSShellData.g_AccessToken);
            if (url.Contains("goToDownloadMobileApp"))
            {
                ShowGotoDownloadAppInDrawerControl();
                return;
            }
            RSTabItemInfo info = new RSTabItemInfo();
            info.strImgPath = vm.StrOwnerHeader;
            info.strShowTitle = title;
            info.strUrl = url;
            info.openType = (int)IMEnum.OpenType.desktop;
            (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.MainViewCloudDesktopNewWorkEvent, info);
        }

        /// <summary>
        /// 抽屉中显示下载手机App
        /// </summary>
        public void ShowGotoDownloadAppInDrawerControl()
        {
            (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.ShowDrawerDownloadAppEvent, null);
        }

        /// <summary>
        /// 跳转通知（工作台）
        /// </summary>
        public void JumpNoticeWPFPageByParam(RSIMContentItemViewModel vm)
        {
            (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.JumpOtherSwitchAndViewEvent, RSShellData.NavigationPage.PageWorkDesktop);
        }

        /// <summary>
        /// 跳转待办
        /// </summary>
        public void JumpTaskWPFPageByParam(RSIMContentItemViewModel vm)
        {
            (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.JumpTaskByIdEvent, vm.IMAppNoticeTemplete.AppNoticewebForwardUrl);
        }

        /// <summary>
        /// 跳转日程
        /// </summary>
        public void JumpScheduleWPFPageByParam(RSIMContentItemViewModel vm)
        {
            (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.JumpScheduleByIdEvent, vm.IMAppNoticeTemplete.AppNoticewebForwardUrl);
        }
    }
}
