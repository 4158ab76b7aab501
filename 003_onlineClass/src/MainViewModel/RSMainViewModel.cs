/*
 * Sets up the main view's five navigation pages as native WPF pages rather than browser content.
 * Each Init method creates a RSCefsharpShowControl, shows its page host, collapses its browser
 * host and navigates the host to a XAML page packed in the application. CreateCefsharpShowInfo
 * adds the records to m_CefShowWinDictionary under navigation keys 1, 2, 3, 8 and 9, in that
 * order. ClearRSCefsharpShowWindowinfo closes every page's browser and every popup window, empties
 * both dictionaries and nulls the browser fields.
 */
using onlineClass.Cefsharp;
using onlineClass.Cefsharp.JSClass;
using onlineClass.Controller;
using onlineClass.MainView;
using System;
using System.Windows;

namespace onlineClass.MainViewModel
{
    /// <summary>
    /// Shares m_CefShowWinDictionary and m_PopupCefShowWinDictionary with the base class, and
    /// unlike the class-oriented view it keeps no separate tab-control dictionary.
    /// </summary>
    public class RSMainViewModel : RSMainViewModelBase
    {
        //业务控制管理
        public RSMainViewWindowController m_Controller;

        //界面显示
        public RSCefsharpShowWindow m_CefSharpShowWin;

        //界面显示资料
        public RSCefsharpShowWindowInfo m_CefSharpShowWinWorkInfo;      //工作台的界面资料
        public RSCefsharpShowWindowInfo m_CefSharpShowWinUserInfo;      //用户信息的界面资料
        public RSCefsharpShowWindowInfo m_CefSharpShowWinIMInfo;        //IM的界面资料
        public RSCefsharpShowWindowInfo m_CefSharpShowWinTodoTaskInfo;  //代办任务的界面资料
        public RSCefsharpShowWindowInfo m_CefSharpShowWinScheduleInfo;  //日程的界面资料
        public RSCefsharpShowWindowInfo m_CefSharpShowWinAddrListInfo;  //通讯录的界面资料


        public RSCefsharpShowWindowInfo m_CefSharpWinInfo;


        //CefSharp
        //Web的CefSharp实例的存储
        public RSCefsharpUserInfo m_CefUserInfo;
        /// <summary>
        /// In the code here these browser fields are only reset to null; the Init methods below
        /// create no browsers.
        /// </summary>
        public RSCefsharpWorkDesktop m_CefWork;
        public RSCefsharpAddressList m_CefAddressList;
        public RSCefsharpIM m_CefIM;


        //清理Cefsharp
        public override void ClearRSCefsharpShowWindowinfo()
        {
            foreach (var item in m_CefShowWinDictionary)
            {
                // CloseCef runs for every page record, although these pages show the page host and
                // leave the browser host collapsed.
                item.Value.m_Page.CloseCef();
            }

            foreach (var item in m_PopupCefShowWinDictionary)
            {
                // Each popup record holds a window, so the window is closed after its browser.
                item.Value.m_Win.CloseCef();
                item.Value.m_Win.Close();
            }

            // Clearing follows the loops because a collection cannot be changed while foreach
            // enumerates it.
            m_CefShowWinDictionary.Clear();
            m_PopupCefShowWinDictionary.Clear();

            //CefSharp实例的清空, 
            m_CefUserInfo = null;
            m_CefWork = null;
            m_CefAddressList = null;
            m_CefIM = null;
        }

        private void InitCefShowCloudDesktop()
        {
            //第一个
            m_CefSharpShowWinWorkInfo = new RSCefsharpShowWindowInfo();
            m_CefSharpShowWinWorkInfo.m_Page = new RSCefsharpShowControl();
            // The workbench is the only page starting with tab index 0, while every other page
            // here uses -1.
            m_CefSharpShowWinWorkInfo.TabControlSelectedIndex = 0;
            m_CefSharpShowWinWorkInfo.bUse = true;

            // Showing PageShow and collapsing CefSharpShow makes the control display the navigated
            // WPF page in place of the browser.
            m_CefSharpShowWinWorkInfo.m_Page.PageShow.Visibility = Visibility.Visible;
            m_CefSharpShowWinWorkInfo.m_Page.CefSharpShow.Visibility = Visibility.Collapsed;
            // The pack URI names a XAML page built into the application, so the path must match
            // where that page sits in the project.
            m_CefSharpShowWinWorkInfo.m_Page.PageShow.Navigate(new Uri(@"pack://application:,,,/MainView/ModularPage/RSWorkBenchPage_Ver010304.xaml"));

                
            // Key index 1 names the workbench page.
            m_CefShowWinDictionary.Add(RSShellData.g_strNavigationPageKey[1], m_CefSharpShowWinWorkInfo);
        }

        private void InitCefShowAddrList()
        {

            m_CefSharpShowWinAddrListInfo = new RSCefsharpShowWindowInfo();
            m_CefSharpShowWinAddrListInfo.m_Page = new RSCefsharpShowControl();
            m_CefSharpShowWinAddrListInfo.TabControlSelectedIndex = -1;      
            m_CefSharpShowWinAddrListInfo.bUse = true;

            m_CefSharpShowWinAddrListInfo.m_Page.PageShow.Visibility = Visibility.Visible;
            m_CefSharpShowWinAddrListInfo.m_Page.CefSharpShow.Visibility = Visibility.Collapsed;
            m_CefSharpShowWinAddrListInfo.m_Page.PageShow.Navigate(new Uri(@"pack://application:,,,/MainView/AddressListPage/RSAddressListPage.xaml"));

            
            // Key index 2 names the address list page.
            m_CefShowWinDictionary.Add(RSShellData.g_strNavigationPageKey[2], m_CefSharpShowWinAddrListInfo);
        }

        private void InitCefShowIM()
        {

            m_CefSharpShowWinIMInfo = new RSCefsharpShowWindowInfo();
            m_CefSharpShowWinIMInfo.m_Page = new RSCefsharpShowControl();
            m_CefSharpShowWinIMInfo.TabControlSelectedIndex = -1;
            m_CefSharpShowWinIMInfo.bUse = true;

            m_CefSharpShowWinIMInfo.m_Page.PageShow.Visibility = Visibility.Visible;
            m_CefSharpShowWinIMInfo.m_Page.CefSharpShow.Visibility = Visibility.Collapsed;
            m_CefSharpShowWinIMInfo.m_Page.PageShow.Navigate(new Uri(@"pack://application:,,,/MainView/IMPage/RSIMPage.xaml"));

            // Key index 3 is the same index the class-oriented view uses for its IM page.
            m_CefShowWinDictionary.Add(RSShellData.g_strNavigationPageKey[3], m_CefSharpShowWinIMInfo);
        }

        private void InitCefShowTodoTask()
        {
            m_CefSharpShowWinTodoTaskInfo = new RSCefsharpShowWindowInfo();
            m_CefSharpShowWinTodoTaskInfo.m_Page = new RSCefsharpShowControl();
            m_CefSharpShowWinTodoTaskInfo.TabControlSelectedIndex = -1;
            m_CefSharpShowWinTodoTaskInfo.bUse = true;//默认全部可用

            m_CefSharpShowWinTodoTaskInfo.m_Page.PageShow.Visibility = Visibility.Visible;
            m_CefSharpShowWinTodoTaskInfo.m_Page.CefSharpShow.Visibility = Visibility.Collapsed;
            m_CefSharpShowWinTodoTaskInfo.m_Page.PageShow.Navigate(new Uri(@"pack://application:,,,/MainView/TodoPage/RSTodoPage.xaml"));

            // Key index 8 names the to-do page.
            m_CefShowWinDictionary.Add(RSShellData.g_strNavigationPageKey[8], m_CefSharpShowWinTodoTaskInfo);
        }

        private void InitCefShowSchedule()
        {
            m_CefSharpShowWinScheduleInfo = new RSCefsharpShowWindowInfo();
            m_CefSharpShowWinScheduleInfo.m_Page = new RSCefsharpShowControl();
            m_CefSharpShowWinScheduleInfo.TabControlSelectedIndex = -1;
            m_CefSharpShowWinScheduleInfo.bUse = true;//默认全部可用

            m_CefSharpShowWinScheduleInfo.m_Page.PageShow.Visibility = Visibility.Visible;
            m_CefSharpShowWinScheduleInfo.m_Page.CefSharpShow.Visibility = Visibility.Collapsed;
            m_CefSharpShowWinScheduleInfo.m_Page.PageShow.Navigate(new Uri(@"pack://application:,,,/MainView/SchedulePage/RSSchedulePage.xaml"));

            // Key index 9 names the schedule page.
            m_CefShowWinDictionary.Add(RSShellData.g_strNavigationPageKey[9], m_CefSharpShowWinScheduleInfo);
        }

        //重写方法
        public override void CreateCefsharpShowInfo()
        {
            // The call order is the order of insertion into the dictionary: keys 1, 2, 3, 8, then
            // 9.
            InitCefShowCloudDesktop();
            InitCefShowAddrList();
            InitCefShowIM();
            InitCefShowTodoTask();
            InitCefShowSchedule();
        }
    }
}
