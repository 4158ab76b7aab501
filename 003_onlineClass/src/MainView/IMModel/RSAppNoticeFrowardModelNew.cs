/*
 * Routes clicks on app-notice messages in the chat view to a destination, chosen from fields of
 * the message's view model. A click on the message body is routed by session id and URL content to
 * in-app pages, a new tab, or a schedule jump. A click on the left or right button uses the first
 * or second action's URL to open a tab. Every handler replaces the "#AccessToken#" placeholder
 * with the global access token. Every handler stops early and shows the mobile-app download drawer
 * when the raw URL contains "goToDownloadMobileApp". Results are sent as events through the
 * application's AppController.
 */
using System;
using System.Windows;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Linq;
using RestSharp;
using Newtonsoft.Json.Linq;

namespace onlineClass.MainView.IMModel
{
    /// <summary>
    /// Overrides the three forwarding hooks of RSAppNoticeForwardModel, and keeps a static instance
    /// of its own alongside the base type.
    /// </summary>
    public class RSAppNoticeFrowardModelNew : RSAppNoticeForwardModel
    {
        static RSAppNoticeFrowardModelNew staticInstance;
        /// <summary>
        /// Creates the instance on the first call and returns the same object afterwards; there is
        /// no locking around the null check.
        /// </summary>
        public static RSAppNoticeFrowardModelNew GetInstance()
        {
            if (staticInstance == null)
            {
                staticInstance = new RSAppNoticeFrowardModelNew();
            }
            return staticInstance;
        }

        /// <summary>
        /// 消息体Url跳转处理
        /// </summary>
        /// <param name="obj"></param>
        public override void  BodyForwadUri (Object obj)
        {
            // Only the exact type RSIMContentItemViewModel is handled, so subclasses and other
            // types are ignored; a null argument throws on GetType.
            if (obj.GetType() == typeof(IMPage.ViewModel.RSIMContentItemViewModel))
            {
                IMPage.ViewModel.RSIMContentItemViewModel imContextViewModel = obj as IMPage.ViewModel.RSIMContentItemViewModel;
                if (!string.IsNullOrEmpty(imContextViewModel.IMAppNoticeTemplete.AppNoticewebForwardUrl))
                {
                    string forwardUrl = imContextViewModel.IMAppNoticeTemplete.AppNoticewebForwardUrl;
                    // The substituted URL is used only when opening a tab or jumping to a
                    // schedule; the checks below still test the raw template URL.
                    if(forwardUrl.Contains("#AccessToken#"))
                    {
                        forwardUrl = forwardUrl.Replace("#AccessToken#",RSShellData.g_AccessToken);
                    }

                    // The download case returns before any session routing, so such a message
                    // never opens a page or tab.
                    if (imContextViewModel.IMAppNoticeTemplete.AppNoticewebForwardUrl.Contains("goToDownloadMobileApp"))
                    {
                        ShowGotoDownloadAppInDrawerControl();
                        return;
                    }
                    // None of the session branches returns, so a message can also reach the http
                    // or desktop_full steps below.
                    if (imContextViewModel.StrSessionId == "session_notice")
                    {
                        JumpNoticeWPFPageByParam(imContextViewModel);
                    }
                    // A task notice opens its in-app page only when the URL is not a web address;
                    // web-address task notices fall through to the tab branch instead.
                    if ((imContextViewModel.StrSessionId == "session_task")&&(!imContextViewModel.IMAppNoticeTemplete.AppNoticewebForwardUrl.Contains("http")))
                    {
                        JumpTaskWPFPageByParam(imContextViewModel);
                    }
                    if (imContextViewModel.StrSessionId == "session_schedule")
                    {
                        JumpScheduleWPFPageByParam(imContextViewModel);
                    }
                    if(imContextViewModel.IMAppNoticeTemplete.AppNoticewebForwardUrl.Contains("http"))
                    {
                        RSTabItemInfo info = new RSTabItemInfo();
                        info.strImgPath = imContextViewModel.StrOwnerHeader;
                        info.strShowTitle = imContextViewModel.IMAppNoticeTemplete.AppNoticeTitle;
                        info.strUrl = forwardUrl;
                        // The value is the lowercased open model, matched by substring in a fixed
                        // order. Because "modal" is tested first, a value containing both "modal"
                        // and "desktop" maps to modal. When nothing matches, openType keeps its
                        // default but the tab event is still raised.
                        var upperModel = imContextViewModel.IMAppNoticeTemplete.AppNoticeopenModel.ToLower();
                        if (upperModel.Contains("modal"))
                        {
                            info.openType = (int)IMEnum.OpenType.modal;
                        }
                        else if (upperModel.Contains("side_panel"))
                        {
                            info.openType = (int)IMEnum.OpenType.sidePanel;
                        }
                        else if (upperModel.Contains("webpage"))
                        {
                            info.openType = (int)IMEnum.OpenType.webPage;
                        }
                        else if (upperModel.Contains("desktop"))
                        {
                            // The desktop mode also switches the main view to the work-desktop
                            // page before the tab event is raised.
                            info.openType = (int)IMEnum.OpenType.desktop;
                            (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.JumpOtherSwitchAndViewEvent, RSShellData.NavigationPage.PageWorkDesktop);
                        }
                        (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.MainViewCloudDesktopNewWorkEvent, info);
                        return;
                    }

                    // This step is reached only for URLs without "http", because the tab branch
                    // returns. "desktop_full" also contains "desktop", but that mapping applies
                    // only inside the tab branch.
                    if (imContextViewModel.IMAppNoticeTemplete.AppNoticeopenModel.ToLower().Contains("desktop_full")
                        && imContextViewModel.StrSessionId == "session_schedule")
                    {
                        (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.JumpScheduleByIdEvent, forwardUrl);
                    }
                }
            }
        }

        /// <summary>
        /// Handles the left button by opening the first action's URL as a tab. Nothing happens when
        /// the action list is empty.
        /// </summary>
        public override void LeftBtnForwadUri(Object obj)
        {
            if (obj.GetType() == typeof(IMPage.ViewModel.RSIMContentItemViewModel))
            {
                IMPage.ViewModel.RSIMContentItemViewModel imContextViewModel = obj as IMPage.ViewModel.RSIMContentItemViewModel;
                if (imContextViewModel.IMAppNoticeTemplete.ObsActions.Count > 0)
                {
                    // An empty or null action URL aborts without any navigation.
                    if (imContextViewModel.IMAppNoticeTemplete.ObsActions[0].AppNoticeActionforwardUrl == ""|| imContextViewModel.IMAppNoticeTemplete.ObsActions[0].AppNoticeActionforwardUrl==null)
                    {
                        return;
                    }

                    string forwardUrl = imContextViewModel.IMAppNoticeTemplete.ObsActions[0].AppNoticeActionforwardUrl;
                    if (forwardUrl.Contains("#AccessToken#"))
                    {
                        forwardUrl = forwardUrl.Replace("#AccessToken#", RSShellData.g_AccessToken);
                    }
                    if (imContextViewModel.IMAppNoticeTemplete.ObsActions[0].AppNoticeActionforwardUrl.Contains("goToDownloadMobileApp"))
                    {
                        ShowGotoDownloadAppInDrawerControl();
                        return;
                    }

                    RSTabItemInfo info = new RSTabItemInfo();
                    info.strImgPath = imContextViewModel.StrOwnerHeader;
                    // Button tabs are titled with the owner name, unlike body clicks, which use
                    // the notice title.
                    info.strShowTitle = imContextViewModel.StrOwnerName;
                    info.strUrl = forwardUrl;
                    // The open mode comes from the notice template rather than from the action, so
                    // both buttons share one mode.
                    var upperModel = imContextViewModel.IMAppNoticeTemplete.AppNoticeopenModel.ToLower();
                    if (upperModel.Contains("modal"))
                    {
                        info.openType = (int)IMEnum.OpenType.modal;
                    }
                    else if (upperModel.Contains("side_panel"))
                    {
                        info.openType = (int)IMEnum.OpenType.sidePanel;
                    }
                    else if (upperModel.Contains("webpage"))
                    {
                        info.openType = (int)IMEnum.OpenType.webPage;
                    }
                    else if (upperModel.Contains("desktop"))
                    {
                        info.openType = (int)IMEnum.OpenType.desktop;
                        (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.JumpOtherSwitchAndViewEvent, RSShellData.NavigationPage.PageWorkDesktop);
                    }
                    (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.MainViewCloudDesktopNewWorkEvent, info);
                }    
            }
        }
        /// <summary>
        /// Same flow as the left button, but it uses the second action and needs at least two
        /// actions.
        /// </summary>
        public override void RightBtnForwadUri(Object obj)
        {
            if (obj.GetType() == typeof(IMPage.ViewModel.RSIMContentItemViewModel))
            {
                IMPage.ViewModel.RSIMContentItemViewModel imContextViewModel = obj as IMPage.ViewModel.RSIMContentItemViewModel;
                if (imContextViewModel.IMAppNoticeTemplete.ObsActions.Count > 1)
                {
                    if (imContextViewModel.IMAppNoticeTemplete.ObsActions[1].AppNoticeActionforwardUrl == "" || imContextViewModel.IMAppNoticeTemplete.ObsActions[1].AppNoticeActionforwardUrl == null)
                    {
                        return;
                    }

                    string forwardUrl = imContextViewModel.IMAppNoticeTemplete.ObsActions[1].AppNoticeActionforwardUrl;
                    if (forwardUrl.Contains("#AccessToken#"))
                    {
                        forwardUrl = forwardUrl.Replace("#AccessToken#", RSShellData.g_AccessToken);
                    }
                    if (imContextViewModel.IMAppNoticeTemplete.ObsActions[1].AppNoticeActionforwardUrl.Contains("goToDownloadMobileApp"))
                    {
                        ShowGotoDownloadAppInDrawerControl();
                        return;
                    }

                    RSTabItemInfo info = new RSTabItemInfo();
                    info.strImgPath = imContextViewModel.StrOwnerHeader;
                    info.strShowTitle = imContextViewModel.StrOwnerName;
                    info.strUrl = forwardUrl;
                    var upperModel = imContextViewModel.IMAppNoticeTemplete.AppNoticeopenModel.ToLower();
                    if (upperModel.Contains("modal"))
                    {
                        info.openType = (int)IMEnum.OpenType.modal;
                    }
                    else if (upperModel.Contains("side_panel"))
                    {
                        info.openType = (int)IMEnum.OpenType.sidePanel;
                    }
                    else if (upperModel.Contains("webpage"))
                    {
                        info.openType = (int)IMEnum.OpenType.webPage;
                    }
                    else if (upperModel.Contains("desktop"))
                    {
                        info.openType = (int)IMEnum.OpenType.desktop;
                        (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.JumpOtherSwitchAndViewEvent, RSShellData.NavigationPage.PageWorkDesktop);
                    }
                    (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.MainViewCloudDesktopNewWorkEvent, info);
                }
            }
        }
    }
}
