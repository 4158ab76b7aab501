/*
 * Routes application notifications to the main window. HandleNotify matches each command code in
 * an if/else chain and either acts at once or hands the work to the UI dispatcher. A successful
 * login creates or reshows the main window, picks one of two modular objects by
 * RSShellData.g_SoftVer and initialises it. Later commands reach pages and browser views through
 * the dictionaries of that active modular's model, keyed by entries of
 * RSShellData.g_strNavigationPageKey. Most handlers use m_Modular and m_MainWin without a check,
 * so they depend on the login command having run first.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using CefSharp;
using CefSharp.WinForms;
using onlineClass;
using Newtonsoft.Json.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using NAudio.Wave;
using RestSharp;
using onlineClass.MainView;
using onlineClass.Cefsharp;
using onlineClass.MainViewModel;
using onlineClass.MainView.ModularPage;
using onlineClass.MainView.SwitchBar;
using onlineClass.MainView.SchedulePage;
using System.Windows.Controls.Primitives;
using onlineClass.MessageBoxViewMark;

namespace onlineClass.Controller
{
    /// <summary>
    /// Keeps one main window that is built on the first login and reused after that, plus the
    /// overlay window and both modular objects.
    /// </summary>
    public class RSMainViewWindowController : IReceiveNotifyInterface
    {
        /// <summary>
        /// Null until the first CmdLoginSuccess; only some handlers check for null, and the rest
        /// assume the window exists.
        /// </summary>
        public RSMainViewWindow m_MainWin;

        /// <summary>
        /// Both modular objects are created up front and live as long as this controller. Switching
        /// program only changes which one m_Modular points to and initialises it again.
        /// </summary>
        IRS3ClassesModular m_ClassesModular = new IRS3ClassesModular();
        IRSElmerioModular m_TianwaModular = new IRSElmerioModular();
        /// <summary>
        /// Overlay window made by RunMark(true) and set to null by RunMark(false).
        /// </summary>
        RSMainViewWindowMark m_Mark;

        /// <summary>
        /// The active modular, which stays null until the first login; this is why the popup-close
        /// commands check it.
        /// </summary>
        public IRSFunctionBaseInterface m_Modular;

        /// <summary>
        /// Set on login and never cleared here; CmdShowWindow does nothing until this is true.
        /// </summary>
        bool m_bLogin;
        /// <summary>
        /// The expected type of obj depends on the command and is cast without a check, so a wrong
        /// type throws InvalidCastException. Branches that use Invoke block the caller until the UI
        /// work ends, while BeginInvoke branches queue the work and return at once.
        /// </summary>
        public void HandleNotify(RSShellData.AppNotifyCmd cmd, object obj)
        {              
            if (cmd == RSShellData.AppNotifyCmd.CmdLoginSuccess)
            {
                m_bLogin = true;
                // On a later login the existing window is shown again, and the WebSocket server is
                // not started a second time.
                if (m_MainWin != null)
                {
                    m_MainWin.Show();
                }
                else
                {
                    m_MainWin = new RSMainViewWindow(this);
                    m_MainWin.Show();                   
                    // The server is started only here, together with the first creation of the
                    // window.
                    new RSMeetingWebSocketServer().InitServer(this);
                }
				// Runs on every login, whether the window is new or reused.
				m_MainWin.SetUserHeadImage();                
                // g_SoftVer 0 selects m_TianwaModular and any other value selects
                // m_ClassesModular. Both branches call InitFunModel before Init and then reload
                // the skin resources.
                if (RSShellData.g_SoftVer == 0)
                {
                    m_Modular = m_TianwaModular;
                    m_Modular.InitFunModel(this);
                    m_Modular.Init(this);
                    RSShellFun.ChangeSkinResource();
                }
                else
                {
                    m_Modular = m_ClassesModular;
                    m_Modular.InitFunModel(this);
                    m_Modular.Init(this);
                    RSShellFun.ChangeSkinResource();
                }
                
                m_MainWin.Activate();
            }
            else if (cmd == RSShellData.AppNotifyCmd.CmdMainViewNewTabItem)
            {
                // Tab requests that arrive before the window exists are dropped. Invoke runs the
                // tab creation on the UI thread and waits for it to finish.
                if (m_MainWin == null)
                    return;
                Application.Current.Dispatcher.Invoke(new Action(() => {
                    MainViewNewTabItem((RSTabItemInfo)obj);
                }));
            }
            else if (cmd == RSShellData.AppNotifyCmd.CmdMainViewClassTabCtrlNewTabItem)
            {
                // Differs from the branch above only in the true flag passed on through
                // MainViewNewTabItemByClass.
                if (m_MainWin == null)
                    return;
                Application.Current.Dispatcher.Invoke(new Action(() => {
                    MainViewNewTabItemByClass((RSTabItemInfo)obj);
                }));
            }
            else if (cmd == RSShellData.AppNotifyCmd.CmdMainViewNewPopupWindow)
            {
                if (m_MainWin == null)
                    return;
                Application.Current.Dispatcher.Invoke(new Action(() => {
                    MainViewNewPopupWindow((RSTabItemInfo)obj);
                }));               
            }
            else if (cmd == RSShellData.AppNotifyCmd.CmdMainViewClosePopupWindow)
            {
                if (m_Modular == null)
                    return;
                // obj must be an RSCefsharpShowWindowInfo; the popup is removed by its desktop
                // title and object name.
                RSCefsharpShowWindowInfo temp = (RSCefsharpShowWindowInfo)obj;
                m_Modular.GetModel().RemovePopupCefsharpShowInfo(temp.strCloudDesktopTitleName, temp.strObjName);
            }
            else if (cmd == RSShellData.AppNotifyCmd.CmdMainViewClosePopupToolWindow)
            {
                if (m_Modular == null)
                    return;
                // Tool popups are identified by their title string alone, so null is passed for
                // the object name.
                m_Modular.GetModel().RemovePopupCefsharpShowInfo((string)obj,null);
            }
            else if (cmd == RSShellData.AppNotifyCmd.CmdMainViewNewSwitchProgramUIEvent)
            {
                // The UI is rebuilt for the new program before the app controller runs the
                // navigation event with "3ClassBackBtn".
                Application.Current.Dispatcher.Invoke(new Action(() => {
                    SwitchProgramAndChangeUI((RSTabItemInfo)obj);
                    (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.RunNavigationWinEvent, "3ClassBackBtn");
                    
                }));
            }
            else if (cmd == RSShellData.AppNotifyCmd.CmdSetUserHeadImg)
            {
                // Unlike the login path, this does not check that the window exists.
                m_MainWin.SetUserHeadImage();
            }
            else if (cmd == RSShellData.AppNotifyCmd.CmdCloseApp)
            {
                // The window is hidden and cleared first, then the model's show-window info is
                // cleared. m_bCloseApp is set to true before Close, so the flag is already set
                // while the window closes.
                m_MainWin.Hide();
                m_MainWin.ClearWin();
                m_Modular.GetModel().ClearRSCefsharpShowWindowinfo();
                m_MainWin.m_bCloseApp = true;
                m_MainWin.Close();
            }
            else if (cmd == RSShellData.AppNotifyCmd.CmdShowWindow)
            {
                // Ignored before login; otherwise the window goes back into the taskbar and is
                // restored to normal size.
                if (m_bLogin)
                {
                    m_MainWin.ShowInTaskbar = true;
                    m_MainWin.WindowState = WindowState.Normal;
                }
            }else if(cmd == RSShellData.AppNotifyCmd.CmdSwitchBarSelectIM)
            {
                // Selects the IM switch bar and the IM page before opening the conversation for
                // the user id string in obj.
                Application.Current.Dispatcher.Invoke(new Action(() => {
                    m_Modular.SelectSwitchBarByName(RSShellData.LeftSwitchBar.SwitchBarIM);
                    m_Modular.SelectNavigationPageByName(RSShellData.NavigationPage.PageIM,true);
                    m_MainWin.ShowIMNewUserIdCefsharp((string)obj);
                }));                
            }else if(cmd == RSShellData.AppNotifyCmd.CmdCheckCloudClassInfo)
            {
                // Moves to the work desktop page, then opens obj as a tab through the same call
                // used for normal tab creation.
                Application.Current.Dispatcher.Invoke(new Action(() => {
                    m_Modular.SelectSwitchBarByName(RSShellData.LeftSwitchBar.SwitchBarWork);
                    m_Modular.SelectNavigationPageByName(RSShellData.NavigationPage.PageWorkDesktop, true);
                    MainViewNewTabItemForReloadUrl((RSTabItemInfo)obj); 
                }));
            }
            else if(cmd == RSShellData.AppNotifyCmd.CmdHideWindow)
            {
                Application.Current.Dispatcher.Invoke(new Action(() => {
                    m_MainWin.HideWin();
                }));          
            }
            else if(cmd == RSShellData.AppNotifyCmd.CmdSwitchSchool)
            {
                // Only a string obj switches the school in the model; the skin and the modular UI
                // are rebuilt in either case.
                if (obj is string)
                {
                    m_Modular.GetModel().SwitchSchool((string)obj);
                }
                RSShellFun.ChangeSkinResource();
                SetMainViewWindowUI();
                // Re-initialising the pages is queued, so it runs after the current UI work. The
                // entries at keys [3] and [1] must exist, or the dictionary indexer throws
                // KeyNotFoundException.
                m_MainWin.Dispatcher.BeginInvoke(new Action(() => {
                    System.Collections.Generic.Dictionary<string, RSCefsharpShowWindowInfo> target = this.m_Modular.GetModel().GetDictionary();
                    // FindVisualChild looks for the Page inside the stored container; if none is
                    // found, that page's Init is skipped.
                    Page tepage = RSShellFun.FindVisualChild<Page>(target[RSShellData.g_strNavigationPageKey[3]].m_Page);
                    if(tepage != null)
                    {
                        ((tepage as onlineClass.MainView.IMPage.RSIMPage)).Init();
                    }
                    Page tepage1 = RSShellFun.FindVisualChild<Page>(target[RSShellData.g_strNavigationPageKey[1]].m_Page);
                    if (tepage1 != null)
                    {
                        ((tepage1 as onlineClass.MainView.ModularPage.RSWorkBenchPage_Ver010304)).Init();
                    }

                }), new object[] { });
            }
            else if(cmd == RSShellData.AppNotifyCmd.CmdRefreshTopmostCefsharpWin)
            {
                this.m_Modular.RefreshPage();
            }
            else if(cmd == RSShellData.AppNotifyCmd.CmdAppJumpWebViewCourseMoreEvent)
            {
                // Shows the browser and selects the course page without the true flag, then calls
                // getResInfo with the int in obj. For example, an obj of 42 runs getResInfo(42) in
                // the page.
                m_MainWin.ShowCefsharp(true);
                m_Modular.SelectSwitchBarByName(RSShellData.LeftSwitchBar.SwitchBarCourse);
                m_Modular.SelectNavigationPageByName(RSShellData.NavigationPage.PageCourse,false);
                string strRun = string.Format("{0}({1})", "getResInfo",(int)obj);
                ((ChromiumWebBrowser)m_MainWin.m_CefSharpBase.GetCefsharpObj()).ExecuteScriptAsync(strRun);
            }else if(cmd == RSShellData.AppNotifyCmd.CmdRunMainViewWindowMark)
            {
                // obj is a bool: true shows the overlay and false closes it.
                m_MainWin.Dispatcher.BeginInvoke(new Action(() => {
                    RunMark((bool)obj);
                }), new object[] { });

            }else if(cmd == RSShellData.AppNotifyCmd.CmdIMRecvMsg)
            {
                // Before the window exists, the message is only stored and counted. It is inserted
                // into the message table, and the unread count goes up unless the type is groupTip
                // or groupSetting or the sender is the current user.
                if (m_MainWin == null)
                {
                    RSShellData.RSIMRecvMessage temp_msg = (RSShellData.RSIMRecvMessage)obj;
                    RSSQLLiteController.InsertToMessageListTabel(temp_msg);

                    if (temp_msg.msgType != "groupTip" && temp_msg.msgType != "groupSetting" && temp_msg.msgFromUserId != RSShellData.g_UserID.ToString())
                    {
                        RSShellData.IunReadMsgCount++;
                    }
                    return;
                }

                // With the window present, a found IM page handles the message itself. If no IM
                // page is found, the same store-and-count path runs instead.
                m_MainWin.Dispatcher.BeginInvoke(new Action(() => {
                    System.Collections.Generic.Dictionary<string, RSCefsharpShowWindowInfo> target = this.m_Modular.GetModel().GetDictionary();
                    Page tepage = RSShellFun.FindVisualChild<Page>(target[RSShellData.g_strNavigationPageKey[3]].m_Page);
                    if (tepage != null)
                    {
                        ((tepage as onlineClass.MainView.IMPage.RSIMPage)).RecvIMMsg(((RSShellData.RSIMRecvMessage)obj));
                    }
                    else
                    {
                        RSShellData.RSIMRecvMessage temp_msg = (RSShellData.RSIMRecvMessage)obj;
                        RSSQLLiteController.InsertToMessageListTabel(temp_msg);

                        if (temp_msg.msgType != "groupTip" && temp_msg.msgType != "groupSetting" && temp_msg.msgFromUserId != RSShellData.g_UserID.ToString())
                        {
                            RSShellData.IunReadMsgCount++;
                        }
                    }

                }), new object[] { });

            }else if(cmd == RSShellData.AppNotifyCmd.CmdIMNewSession)
            {
                // The IM page is selected before obj is handed to its NewSession.
                Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                    m_Modular.SelectSwitchBarByName(RSShellData.LeftSwitchBar.SwitchBarIM);
                    m_Modular.SelectNavigationPageByName(RSShellData.NavigationPage.PageIM,true);
                    System.Collections.Generic.Dictionary<string, RSCefsharpShowWindowInfo> target = this.m_Modular.GetModel().GetDictionary();
                    Page tepage = RSShellFun.FindVisualChild<Page>(target[RSShellData.g_strNavigationPageKey[3]].m_Page);
                    if (tepage != null)
                    {
                        ((tepage as onlineClass.MainView.IMPage.RSIMPage)).NewSession(obj);
                    }
                }), new object[] { });
            }else if(cmd == RSShellData.AppNotifyCmd.CmdJumpOtherSwitchAndView)
            {
                // Only the work desktop and schedule pages are handled; any other page value in
                // obj does nothing.
                if((RSShellData.NavigationPage)obj == RSShellData.NavigationPage.PageWorkDesktop)
                {
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                        m_Modular.SelectSwitchBarByName(RSShellData.LeftSwitchBar.SwitchBarWork);
                        m_Modular.SelectNavigationPageByName(RSShellData.NavigationPage.PageWorkDesktop, true);
                    }), new object[] { });
                }else if((RSShellData.NavigationPage) obj == RSShellData.NavigationPage.PageSchedule)
                {
                    System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                        m_Modular.SelectSwitchBarByName(RSShellData.LeftSwitchBar.SwitchBarSchedule);
                        m_Modular.SelectNavigationPageByName(RSShellData.NavigationPage.PageSchedule, true);
                    }), new object[] { });
                }
            }else if(cmd == RSShellData.AppNotifyCmd.CmdJumpScheduleById)
            {
                // Invoke blocks until the schedule page is selected, so the entry at key [9] is
                // read afterwards. Its PageShow content is cast to RSSchedulePage so it can
                // receive obj.
                Application.Current.Dispatcher.Invoke(new Action(() => {
                    m_Modular.SelectSwitchBarByName(RSShellData.LeftSwitchBar.SwitchBarSchedule);
                    m_Modular.SelectNavigationPageByName(RSShellData.NavigationPage.PageSchedule, true);
                }));
                
                Dictionary<string, RSCefsharpShowWindowInfo> dic = m_Modular.GetModel().GetDictionary();
                (dic[RSShellData.g_strNavigationPageKey[9]].m_Page.PageShow.Content as RSSchedulePage).SetExtraData(obj);
            }
            else if(cmd == RSShellData.AppNotifyCmd.CmdJumpTaskById)
            {
                
                Application.Current.Dispatcher.Invoke(new Action(() => {
                    m_Modular.SelectSwitchBarByName(RSShellData.LeftSwitchBar.SwitchBarTodo);
                    m_Modular.SelectNavigationPageByName(RSShellData.NavigationPage.PageTodoTask, true);
                }));
                Dictionary<string, RSCefsharpShowWindowInfo> dic = m_Modular.GetModel().GetDictionary();
                (dic[RSShellData.g_strNavigationPageKey[8]].m_Page.PageShow.Content as onlineClass.MainView.TodoPage.RSTodoPage).SetExtraData(obj);
            }
            else if(cmd == RSShellData.AppNotifyCmd.CmdShowDrawerDownloadApp)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                    System.Collections.Generic.Dictionary<string, RSCefsharpShowWindowInfo> target = this.m_Modular.GetModel().GetDictionary();
                    Page tepage = RSShellFun.FindVisualChild<Page>(target[RSShellData.g_strNavigationPageKey[3]].m_Page);
                    if (tepage != null)
                    {
                        ((tepage as onlineClass.MainView.IMPage.RSIMPage)).DrawerDownloadApp(obj);
                    }
                }));
            }else if(cmd == RSShellData.AppNotifyCmd.CmdSyncIMMessageList)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                    System.Collections.Generic.Dictionary<string, RSCefsharpShowWindowInfo> target = this.m_Modular.GetModel().GetDictionary();
                    // An empty dictionary means no pages have been registered yet. The sync is
                    // skipped instead of throwing on the key lookup.
                    if (target.Count == 0)
                        return;
                    Page tepage = RSShellFun.FindVisualChild<Page>(target[RSShellData.g_strNavigationPageKey[3]].m_Page);
                    if (tepage != null)
                    {
                        ((tepage as onlineClass.MainView.IMPage.RSIMPage)).GetOffLineMessageIntoSessionViewModel();
                    }
                }));
            }else if(cmd == RSShellData.AppNotifyCmd.CmdRefreshWorkBenchPage)
            {
                // The same empty-dictionary guard applies before the workbench page at key [1] is
                // found and its notices are re-initialised.
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => {
                    System.Collections.Generic.Dictionary<string, RSCefsharpShowWindowInfo> target = this.m_Modular.GetModel().GetDictionary();
                    if (target.Count == 0)
                        return;
                    Page tepage = RSShellFun.FindVisualChild<Page>(target[RSShellData.g_strNavigationPageKey[1]].m_Page);
                    if (tepage != null)
                    {
                        ((tepage as onlineClass.MainView.ModularPage.RSWorkBenchPage_Ver010304)).NoticeInit();
                    }
                }));
            }else if(cmd == RSShellData.AppNotifyCmd.CmdDrawerPage)
            {
                System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() => {

                    // The exact runtime type of obj selects the drawer. A string is loaded as a
                    // URL, an RSTabItemInfo supplies both title and URL, and any other value is
                    // cast to Page and shown in the plain drawer.
                    if(obj.GetType() == typeof(string))
                    {
                        (m_MainWin.DrawerCef).Visibility = Visibility.Visible;
                        // Each request builds a new browser object and replaces the drawer's
                        // current child with it.
                        RSCefsharpNormal _YJDSWebObj = new RSCefsharpNormal();
                        _YJDSWebObj.Init(obj as string);
                        (m_MainWin.DrawerCef).CefSharpShow.Child = _YJDSWebObj.GetCefsharpObj() as ChromiumWebBrowser;
                    }else if(obj.GetType() == typeof(RSTabItemInfo))
                    {
                        (m_MainWin.DrawerCef).Visibility = Visibility.Visible;
                        (m_MainWin.DrawerCef).LabTitle.Content = ((RSTabItemInfo)obj).strShowTitle;
                        RSCefsharpNormal _YJDSWebObj = new RSCefsharpNormal();
                        _YJDSWebObj.Init(((RSTabItemInfo)obj).strUrl);
                        (m_MainWin.DrawerCef).CefSharpShow.Child = _YJDSWebObj.GetCefsharpObj() as ChromiumWebBrowser;
                    }
                    else
                    {
                        (m_MainWin.Drawer).Visibility = Visibility.Visible;
                        (m_MainWin.Drawer).FramePage.Content = (Page)obj;

                    }

                }));
            }
        }
        /// <summary>
        /// Covers the main window with an owned overlay window whose inputs are disabled, or closes
        /// that overlay.
        /// </summary>
        private void RunMark(bool bMark)
        {
            if (bMark)
            {
                m_Mark = new RSMainViewWindowMark();                
                m_Mark.Owner = m_MainWin;
                RSMainViewWindowMarkViewModel temp = m_Mark.GetVM() as RSMainViewWindowMarkViewModel;
                // A zero left margin on borderWin means the overlay uses the window's actual
                // position and size. Otherwise it is moved in by 10 and shrunk by 20 on each axis.
                // For example, a 1000x600 window at (100,50) gives a 980x580 overlay at (110,60).
                if (m_MainWin.borderWin.Margin.Left == 0)
                {
                    temp.dLeft = m_MainWin.Left;
                    temp.dTop = m_MainWin.Top;
                    temp.MainViewWidth = m_MainWin.ActualWidth;
                    temp.MainViewHeight = m_MainWin.ActualHeight;                    
                }
                else
                {
                    temp.dLeft = m_MainWin.Left + 10;
                    temp.dTop = m_MainWin.Top + 10;
                    temp.MainViewWidth = m_MainWin.Width - 20;
                    temp.MainViewHeight = m_MainWin.Height - 20;                    
                }
                m_Mark.Show();
                // IsEnabled is set to false after Show, so the overlay takes no user input.
                m_Mark.IsEnabled = false;

            }
            else
            {
                // Clearing m_Mark makes a second close request do nothing.
                if(m_Mark != null)
                {
                    m_Mark.Close();
                    m_Mark = null;
                }
            }
        }
        /// <summary>
        /// ChangeSwitchBar runs on the outgoing modular before m_Modular is reassigned. The
        /// incoming one is then set up with InitFunModel before Init, as at login, which requires
        /// m_Modular to be set already.
        /// </summary>
        public void SetMainViewWindowUI()
        {
            if (RSShellData.g_SoftVer == 0)
            {
                m_Modular.ChangeSwitchBar();
                m_Modular = m_TianwaModular;
                m_Modular.InitFunModel(this);
                m_Modular.Init(this);
                
            }
            else
            {
                m_Modular.ChangeSwitchBar();
                m_Modular = m_ClassesModular;
                m_Modular.InitFunModel(this);
                m_Modular.Init(this);                
            }

            // Copies the current school id into the modular when the two differ.
            if(m_Modular.m_iSchoolid != RSShellData.g_currentSchool.m_iSchoolId)
            {
                m_Modular.m_iSchoolid = RSShellData.g_currentSchool.m_iSchoolId;
            }
            
        }
        /// <summary>
        /// These three getters read from whichever modular is active at call time, so their results
        /// change after a program switch.
        /// </summary>
        public Dictionary<string, RSCefsharpShowWindowInfo> GetCefShowInfoDictionary()
        {
            return m_Modular.GetModel().GetDictionary();
        }
        public Dictionary<string, RSCefsharpShowWindowInfo> GetClassTabCtrlCefShowInfoDictionary()
        {
            return m_Modular.GetModel().GetClassTabCtrlCefShowInfoDictionary();
        }
        public Dictionary<string, RSCefsharpShowWindowInfo> GetPopupWinCefShowInfoDictionary()
        {
            return m_Modular.GetModel().GetPopupWinDictionary();
        }
        #region MainviewSwitch
        private void MainViewNewPopupWindow(RSTabItemInfo info)
        {
            // openType 12 registers the popup under the object name "examinationobj" and any other
            // type under "jsObj". The popup is registered in the model before the window shows it.
            if(info.openType == 12)
            {
                m_Modular.GetModel().AddPopupCefsharpShowInfo(info.strShowTitle, info.strUrl, "examinationobj", info.openType);
            }
            else
            {
                m_Modular.GetModel().AddPopupCefsharpShowInfo(info.strShowTitle, info.strUrl, "jsObj", info.openType);
            }            
            m_MainWin.ShowPopupCefShowWin(info);
        }
        private void SwitchProgramAndChangeUI(RSTabItemInfo info)
        {
            // Writing openType into g_SoftVer is what makes SetMainViewWindowUI pick the other
            // modular. The skin is reloaded before the UI is rebuilt.
            RSShellData.g_SoftVer = info.openType;
            RSShellFun.ChangeSkinResource();
            SetMainViewWindowUI();

            // After the rebuild, the back grid and title label are shown with the tab's title.
            m_MainWin.GridBack.Visibility = Visibility.Visible;
            m_MainWin.LabMainAppTitle.Visibility = Visibility.Visible;
            m_MainWin.LabMainAppTitle.Content = info.strShowTitle;
        }
        private void MainViewNewTabItem(RSTabItemInfo info)
        {
            m_Modular.MainViewNewTabItem(info,false);
        }
        private void MainViewNewTabItemByClass(RSTabItemInfo info)
        {
            m_Modular.MainViewNewTabItem(info, true);
        }
        private void MainViewNewTabItemForReloadUrl(RSTabItemInfo info)
        {
                // Same call as MainViewNewTabItem; it is reached from CmdCheckCloudClassInfo.
                m_Modular.MainViewNewTabItem(info, false);
        }
        public void MainViewSwitchPage(RSShellData.NavigationPage page)
        {
            // User info, exhibition and more are handled by the window itself; every other page is
            // passed to the active modular's page selection.
            switch (page)
            {
                case RSShellData.NavigationPage.PageUserInfo:
                    {
                        m_MainWin.RunUserInfo();
                    }
                    break;              
                case RSShellData.NavigationPage.PageExhibition:
                    {

                        // The popup info uses the object name "rsdatacenterobj", the title at key
                        // [6] and openType 1. Building the exhibition requires the active model to
                        // be an RSMainView3ClassModel, or the cast throws InvalidCastException.
                        RSTabItemInfo temp = new RSTabItemInfo();
                        temp.strObjName = "rsdatacenterobj";
                        temp.strShowTitle = RSShellData.g_strNavigationPageKey[6];
                        temp.openType = 1;
                        ((RSMainView3ClassModel)m_Modular.GetModel()).CreateCefsharpExhibition();
                        m_MainWin.ShowPopupCefShowWin(temp);
                    }
                    break;
                case RSShellData.NavigationPage.PageMore:
                    {
                        m_MainWin.ShowMoreBtnPopView();
                    }
                    break;
                default:
                    {
                        m_Modular.SelectNavigationPageByName(page, true);
                    }
                    break;
            }
        }
#endregion
        public void MainViewClickSetting()
        {
            // Runs the ZoomSDKSettingDlg operate event on the UI thread and waits for it.
            Application.Current.Dispatcher.Invoke(new Action(() => {
                (Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.ZoomSDKSettingDlg,null);
            }));
        }
    }
}
