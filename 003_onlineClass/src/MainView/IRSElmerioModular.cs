/*
 * Builds and drives an IM-centred main view: a left switch bar placed in the main window's tool
 * panel, a TabControl placed in the main grid, and a view model whose dictionary maps page keys
 * and tab titles to page controls and browser info. InitFunModel must run before Init, because
 * Init's main tab and page selection read that dictionary. Navigation either shows the tab area
 * (work desktop) or puts one fixed-key page into FrameShow, and remembers the choice in
 * m_UsePageName. Tabs are keyed by title: opening a title reuses its tab or registers a new entry
 * with the model and adds a closable tab, and clicking a tab's close image removes both.
 */
using System;
using System.Collections.Generic;

using Fleck;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using CefSharp;
using CefSharp.WinForms;

using onlineClass.Controller;
using onlineClass.CustomButton;
using onlineClass.MainViewModel;
using onlineClass.MainView.SwitchBar;


namespace onlineClass.MainView
{
    public class IRSElmerioModular : IRSFunctionBaseInterface
    {
        /// <summary>
        /// Read once from the current school when the instance is created; later changes to the
        /// current school do not reach this field unless the setter is used.
        /// </summary>
        private int m_schoolid = RSShellData.g_currentSchool.m_iSchoolId;
        public int m_iSchoolid { get { return m_schoolid; } set { m_schoolid = value; } }

        /// <summary>
        /// Title of the last selected tab; it starts as the navigation key at index 1, which is
        /// also the dictionary key whose page fills the main tab.
        /// </summary>
        public string m_strPreSwitchBtnTabItemName = RSShellData.g_strNavigationPageKey[1];
        /// <summary>
        /// Last navigation page chosen; Init reapplies it at the end, so it survives a
        /// ChangeSwitchBar/Init round trip.
        /// </summary>
        private RSShellData.NavigationPage m_UsePageName = RSShellData.NavigationPage.PageIM;

        private RSSwitchBarelmerio m_Switchbar;
        private RSMainViewWindowController m_control;
        private RSMainViewModelBase m_MainModel;
        private TabControl m_tabMain;

        /// <summary>
        /// Creates the switch bar and tab control only on the first call, but adds the bar back to
        /// SP_Tool on every call, matching ChangeSwitchBar, which removes it.
        /// </summary>
        public void Init(object objControl)
        {
            if(m_Switchbar == null)
            {
                // m_control is assigned only here, so InitTabCtrl below and every later method
                // depend on the first Init call having run.
                m_control = objControl as RSMainViewWindowController;
                m_Switchbar = new RSSwitchBarelmerio();
                m_Switchbar.SetController(objControl);
                // Selects IM first, so on the first call the IM branch below puts the index-3 page
                // into FrameShow.
                m_Switchbar.SelectSwitchBarByName(RSShellData.LeftSwitchBar.SwitchBarIM);
            }

            if (m_tabMain == null)
            {
                m_tabMain = new TabControl();
                InitTabCtrl(m_tabMain);
                // The header comes from an application resource and the icon from the module's
                // image folder.
                InitTabItemMain(m_tabMain,
                    App.Current.FindResource("MainNavigationCloudDesktopBtnNew").ToString(),
                    new BitmapImage(new Uri(RSShellFun.GetModularImgPath("\\MainView\\ImgTab.png"))));
            }

            m_Switchbar.InitBarItem(RSShellData.g_UserType);
            Grid.SetRow(m_Switchbar, 1);
            ((RSMainViewWindowController)objControl).m_MainWin.SP_Tool.Children.Add(m_Switchbar);

            m_Switchbar.Visibility = Visibility.Visible;

            // The tab area is visible only while the cloud desktop item is selected on the bar.
            if(m_Switchbar.m_Select == RSShellData.LeftSwitchBar.SwitchBarCloudDesktop)
            {
                m_tabMain.Visibility = Visibility.Visible;
            }
            else
            {
                m_tabMain.Visibility = Visibility.Hidden;
            }

            if (m_Switchbar.m_Select == RSShellData.LeftSwitchBar.SwitchBarIM)
            {
                var Dictionary = m_MainModel.GetDictionary();
                m_control.m_MainWin.FrameShow.Content = Dictionary[RSShellData.g_strNavigationPageKey[3]].m_Page as RSCefsharpShowControl;
            }
            else if (m_Switchbar.m_Select == RSShellData.LeftSwitchBar.SwitchBarAddrList)
            {
                var Dictionary = m_MainModel.GetDictionary();
                // The page is set Hidden and then Visible before it becomes FrameShow content; the
                // net state is Visible.
                Dictionary[RSShellData.g_strNavigationPageKey[2]].m_Page.Visibility = Visibility.Hidden;
                Dictionary[RSShellData.g_strNavigationPageKey[2]].m_Page.Visibility = Visibility.Visible;
                m_control.m_MainWin.FrameShow.Content = Dictionary[RSShellData.g_strNavigationPageKey[2]].m_Page as RSCefsharpShowControl;
            }
            // Runs last, so the remembered page wins: with the IM item selected but m_UsePageName
            // at PageWorkDesktop, the tab area ends up shown and FrameShow hidden.
            SelectNavigationPageByName(m_UsePageName, true);
        }
        /// <summary>
        /// Null until InitFunModel has run.
        /// </summary>
        public RSMainViewModelBase GetModel()
        {
            return m_MainModel;
        }
        /// <summary>
        /// The single element is null if Init has not created the tab control yet.
        /// </summary>
        public Object[] GetModularTabControl()
        {
            return new Object[] { m_tabMain };
        }
        /// <summary>
        /// Only detaches and hides; the bar and tab control are kept so a later Init can show the
        /// same instances again.
        /// </summary>
        public void ChangeSwitchBar()
        {
            if (m_Switchbar != null)
            {
                m_control.m_MainWin.SP_Tool.Children.Remove(m_Switchbar);
            }
            if (m_tabMain != null)
            {
                m_tabMain.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// Creates and fills the model once; later calls do nothing, so pages and browser info
        /// persist across switches.
        /// </summary>
        public void InitFunModel(object objControl)
        {
            if(m_MainModel == null)
            {
                m_MainModel = new RSMainViewModel();
                m_MainModel.Init(objControl);
                m_MainModel.CreateCefsharpShowInfo();
            }
        }
        /// <summary>
        /// Reloads the selected tab's page when the tab area is visible, otherwise the browser
        /// hosted directly in CefSharpShow; it needs Init to have created m_tabMain.
        /// </summary>
        public void RefreshPage()
        {
            if(m_tabMain.Visibility == Visibility.Visible)
            {
                Object item = m_tabMain.SelectedItem;
                if(item != null)
                {
                    var openurl = (item as RSTabItemClose).Content as RSCefsharpShowControl;
                    openurl.Reload();
                }
            }
            else
            {
                var openurl = m_control.m_MainWin.CefSharpShow.Child as ChromiumWebBrowser;
                openurl.GetBrowser().Reload();
            }
        }

        /// <summary>
        /// strShowTitle is both the tab header and the dictionary key, so two requests with the
        /// same title share one tab; when CheckItemExist finds it, that call has already selected
        /// and refreshed it.
        /// </summary>
        public void MainViewNewTabItem(RSTabItemInfo info, bool bClassTabControl = false)
        {
            if (CheckItemExist(info, bClassTabControl) == false)
            {
                var ritem = new RSTabItemClose();
                ritem.Height = 32;
                ritem.Width = 108;
                ritem.CornerRadius = new CornerRadius(10, 10, 0, 0);
                ritem.Header = info.strShowTitle;
                ritem.LogoIcon = info.GetImgTitle();
                ritem.LogoIconHeigth = 14;
                ritem.LogoIconWidth = 14;
                ritem.LogoPadding = new Thickness(10, 8, 10, 8);
                ritem.CloseVisibility = Visibility.Visible;
                ritem.CloseItem += new RoutedEventHandler(PART_Close_TabItem_Click);
                ritem.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(TabItemMouseDown);
                // Items.Count before the Add is the index the new tab will take: with only the
                // main tab present, Count is 1 and the new tab lands at index 1.
                m_MainModel.AddCefsharpShowInfo(info.strShowTitle, info.strUrl, info.strObjName, m_tabMain.Items.Count, info.openType);
                m_strPreSwitchBtnTabItemName = info.strShowTitle;
                var Dictionary = m_MainModel.GetDictionary();
                // When the entry has browser info, it is attached to the page before the page
                // becomes the tab's content.
                if (Dictionary[info.strShowTitle].m_RSCef != null)
                {
                    Dictionary[info.strShowTitle].m_Page.SetShowPage(Dictionary[info.strShowTitle].m_RSCef);
                }
                ritem.Content = Dictionary[info.strShowTitle].m_Page;
                m_tabMain.Items.Add(ritem);
                m_tabMain.SelectedItem = ritem;
                ritem.IsSelected = true;
                ritem.Focus();
            }
            
        }

        public void SelectSwitchBarByName(RSShellData.LeftSwitchBar sbar)
        {
            m_Switchbar.SelectSwitchBarByName(sbar);
        }
        /// <summary>
        /// Each handled page sets the tab area, FrameShow and background, then records itself in
        /// m_UsePageName; any other enum value changes nothing.
        /// </summary>
        public void SelectNavigationPageByName(RSShellData.NavigationPage page, bool bJumpToTabItemPage = true)
        {
            switch (page)
            {
                case RSShellData.NavigationPage.PageWorkDesktop:
                    {
                        // Work desktop hides both the direct browser host and the frame and uses
                        // the background image; every other page shows FrameShow without it.
                        m_tabMain.Visibility = Visibility.Visible;
                        m_control.m_MainWin.CefSharpShow.Visibility = Visibility.Hidden;
                        m_control.m_MainWin.FrameShow.Visibility = Visibility.Hidden;
                        m_control.m_MainWin.SetBKImage(true);
                        // Focus moves to the tab control only when tabs beyond the main one exist
                        // and the caller asked for the jump.
                        if (m_tabMain.Items.Count > 1 && bJumpToTabItemPage)
                        {
                            m_tabMain.Focus();
                        }
                        m_UsePageName = RSShellData.NavigationPage.PageWorkDesktop;
                    }
                    break;
                case RSShellData.NavigationPage.PageAddressList:
                    {
                        m_tabMain.Visibility = Visibility.Hidden;
                        m_control.m_MainWin.FrameShow.Visibility = Visibility.Visible;
                        m_control.m_MainWin.SetBKImage(false);
                        var Dictionary = m_MainModel.GetDictionary();
                        // The other pages follow the same pattern with fixed key indexes: 2
                        // address list, 3 IM, 8 to-do tasks, 9 schedule.
                        m_control.m_MainWin.FrameShow.Content = Dictionary[RSShellData.g_strNavigationPageKey[2]].m_Page as RSCefsharpShowControl;
                        m_UsePageName = RSShellData.NavigationPage.PageAddressList;
                    }
                    break;
                case RSShellData.NavigationPage.PageIM:
                    {
                        m_tabMain.Visibility = Visibility.Hidden;
                        m_control.m_MainWin.FrameShow.Visibility = Visibility.Visible;
                        m_control.m_MainWin.SetBKImage(false);
                        var Dictionary = m_MainModel.GetDictionary();
                        m_control.m_MainWin.FrameShow.Content = Dictionary[RSShellData.g_strNavigationPageKey[3]].m_Page as RSCefsharpShowControl;
                        m_UsePageName = RSShellData.NavigationPage.PageIM;

                    }
                    break;
                case RSShellData.NavigationPage.PageTodoTask:
                    {
                        m_tabMain.Visibility = Visibility.Hidden;
                        m_control.m_MainWin.FrameShow.Visibility = Visibility.Visible;
                        m_control.m_MainWin.SetBKImage(false);
                        var Dictionary = m_MainModel.GetDictionary();
                        m_control.m_MainWin.FrameShow.Content = Dictionary[RSShellData.g_strNavigationPageKey[8]].m_Page as RSCefsharpShowControl;
                        m_UsePageName = RSShellData.NavigationPage.PageTodoTask;
                    }
                    break;
                case RSShellData.NavigationPage.PageSchedule:
                    {
                        m_tabMain.Visibility = Visibility.Hidden;
                        m_control.m_MainWin.FrameShow.Visibility = Visibility.Visible;
                        m_control.m_MainWin.SetBKImage(false);
                        var Dictionary = m_MainModel.GetDictionary();
                        m_control.m_MainWin.FrameShow.Content = Dictionary[RSShellData.g_strNavigationPageKey[9]].m_Page as RSCefsharpShowControl;
                        m_UsePageName = RSShellData.NavigationPage.PageSchedule;
                    }
                    break;
            }
        }
        /// <summary>
        /// A title counts as present only if it is both a dictionary key and a tab header; an entry
        /// without a tab returns false, so MainViewNewTabItem builds a new tab and registers the
        /// info again.
        /// </summary>
        private bool CheckItemExist(RSTabItemInfo info, bool bClassTabControl = false)
        {
            bool bExist = false;
            foreach (KeyValuePair<string, RSCefsharpShowWindowInfo> kvp in m_MainModel.GetDictionary())
            {
                if (kvp.Key == info.strShowTitle)
                {
                    foreach (TabItem item in m_tabMain.Items)
                    {
                        if ((string)item.Header == kvp.Key)
                        {
                            m_tabMain.SelectedItem = item;
                            item.Focus();
                            m_strPreSwitchBtnTabItemName = info.strShowTitle;
                            bExist = true;

                            // Re-registers the info with the matched tab's index and reattaches
                            // the browser control to the page, so reopening a title can point it
                            // at the new URL and settings.
                            m_MainModel.AddCefsharpShowInfo(info.strShowTitle, info.strUrl, info.strObjName, m_tabMain.SelectedIndex, info.openType);
                            if (kvp.Value.m_RSCef != null)
                            {
                                kvp.Value.m_Page.CefSharpShow.Child = (ChromiumWebBrowser)kvp.Value.m_RSCef.GetCefsharpObj();
                            }
                            item.Content = kvp.Value.m_Page;
                        }
                    }
                    // Returns after the first key that has a matching tab; the inner loop has
                    // already visited every tab for that key.
                    if (bExist)
                    {
                        return bExist;
                    }
                }
            }
            return bExist;
        }
        /// <summary>
        /// White text with fully transparent background and border (alpha 00), placed at row 1,
        /// column 1 of Grid_Main.
        /// </summary>
        private void InitTabCtrl(TabControl tabControl)
        {
            tabControl.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFFFF"));
            tabControl.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#00FFFFFF"));
            tabControl.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#00FFFFFF"));
            tabControl.BorderThickness = new Thickness(0);
            tabControl.Margin = new Thickness(0, 10, 0, 0);
            tabControl.Padding = new Thickness(0);
            Grid.SetColumn(tabControl, 1);
            Grid.SetRow(tabControl, 1);
            m_control.m_MainWin.Grid_Main.Children.Add(tabControl);
        }
        /// <summary>
        /// The main tab has its close button hidden; Clear keeps it the only and first item, so
        /// opened tabs start at index 1.
        /// </summary>
        private void InitTabItemMain(TabControl tabControl, string Header, BitmapImage Icon)
        {
            var ritem = new RSTabItemClose();
            ritem.CloseVisibility = Visibility.Hidden;
            ritem.BorderThickness = new Thickness(0);
            ritem.Header = Header;
            ritem.Width = 118;
            ritem.Height = 32;
            ritem.CornerRadius = new CornerRadius(10, 10, 0, 0);
            ritem.LogoIcon = Icon;
            ritem.LogoIconWidth = 14;
            ritem.LogoIconHeigth = 14;
            ritem.LogoPadding = new Thickness(10, 8, 10, 8);
            ritem.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(TabItemMouseDown);
            var Dictionary = m_MainModel.GetDictionary();
            
            
            // Shows the page stored under the navigation key at index 1, the same key
            // m_strPreSwitchBtnTabItemName starts with.
            ritem.Content = Dictionary[RSShellData.g_strNavigationPageKey[1]].m_Page;
            
            ritem.ItemMargin = new Thickness(10, 0, 0, 0);
            tabControl.Items.Clear();
            tabControl.Items.Add(ritem);
        }
        /// <summary>
        /// Every click focuses the tab and records its header; a close happens only when the
        /// click's original source is an Image named ImgClose.
        /// </summary>
        private void TabItemMouseDown(object sender, MouseButtonEventArgs e)
        {
            Object objHeader = ((RSTabItemClose)sender).Header;
            TabControl tabCtr = ((RSTabItemClose)sender).Parent as TabControl;
            tabCtr.Focus();
            ((RSTabItemClose)sender).Focus();
            m_strPreSwitchBtnTabItemName = (string)objHeader;
            if (e.OriginalSource.GetType() == typeof(System.Windows.Controls.Image))
            {
                if ((e.OriginalSource as System.Windows.Controls.Image).Name == "ImgClose")
                {
                    foreach (KeyValuePair<string, RSCefsharpShowWindowInfo> kvp in m_MainModel.GetDictionary())
                    {
                        if (kvp.Key == (string)objHeader)
                        {
                            // The entry is marked unused with index -1 before the model is asked
                            // to remove it, so it is in that state even if the removal does not
                            // happen.
                            kvp.Value.bUse = false;
                            kvp.Value.TabControlSelectedIndex = -1;
                            m_MainModel.TryRemoveCefsharpShowInfo(kvp.Key);
                            tabCtr.Items.Remove(sender as RSTabItemClose);
                            GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);//强制垃圾回收
                            // Exits the enumeration right after the removal call; if that call
                            // removed the key, advancing the dictionary enumerator would throw
                            // InvalidOperationException.
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns obj itself or its nearest visual ancestor of type T, or null once the walk
        /// passes the tree's root.
        /// </summary>
        private static T FindVisualParent<T>(DependencyObject obj) where T : class
        {
            while (obj != null)
            {
                if (obj is T)
                    return obj as T;

                obj = VisualTreeHelper.GetParent(obj);
            }
            return null;
        }
        private void PART_Close_TabItem_Click(object sender, RoutedEventArgs e)
        {

        }
    }
}
