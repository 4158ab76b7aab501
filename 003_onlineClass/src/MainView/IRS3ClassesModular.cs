/*
 * Builds the main window's two tab areas, one for courses and one for classes, plus a left switch
 * bar, and swaps between them and a single browser host used by the message and "my" pages.
 * InitFunModel must run before Init, because building the fixed first tab of each area reads the
 * model's two dictionaries of browser page info. Further tabs are opened with MainViewNewTabItem,
 * keyed by their title in those dictionaries. A mouse-down on a tab's close image removes the tab
 * and its model entry. The last page shown and the last tab names touched are kept in public
 * fields, so a later Init can restore the same page.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using CefSharp;
using CefSharp.WinForms;

using onlineClass.MainViewModel;
using onlineClass.CustomButton;
using onlineClass.Controller;


namespace onlineClass.MainView
{
    public class IRS3ClassesModular : IRSFunctionBaseInterface
    {
        /// <summary>
        /// Switch bar, window controller and model are created once and reused by every later Init
        /// call.
        /// </summary>
        RS3ClassesSwitchBar m_Switchbar = null;
        RSMainViewWindowController m_control = null;
        RSMainViewModelBase m_MainModel = null;

        public int m_iSchoolid
        {
            get
            {
                return m_schoolid;
            }
            set
            {
                m_schoolid = value;
            }
        }
        /// <summary>
        /// Taken from the shared current-school record when the object is constructed; later
        /// changes to that record are not picked up.
        /// </summary>
        private int m_schoolid = RSShellData.g_currentSchool.m_iSchoolId;
        /// <summary>
        /// Starts as navigation key 4, the same key that InitTabItemMain uses for the fixed course
        /// tab; later updated to the title of the last course tab opened, selected or closed.
        /// </summary>
        public string m_strPreSwitchBtnTabItemName = RSShellData.g_strNavigationPageKey[4];
        /// <summary>
        /// Page restored at the end of Init, updated by each SelectNavigationPageByName case that
        /// switches pages.
        /// </summary>
        public RSShellData.NavigationPage m_UsePageName = RSShellData.NavigationPage.PageCourse;
        public string m_strPreClassSwitchBtnTabItemName = RSShellData.g_strNavigationPageKey[5];//ClassroomBtn


        /// <summary>
        /// Both tab controls sit in the same grid cell, so only their Visibility decides which one
        /// the user sees.
        /// </summary>
        TabControl m_tabMain = null;
        TabControl m_tabClass = null;

        //初始化 3.0教室
        public void Init(object objControl)
        {
            // Controller and switch bar are set up only on the first call; later calls reuse them
            // and only re-add the bar to the toolbar panel.
            if (m_Switchbar == null)
            {
                m_control = objControl as RSMainViewWindowController;
                m_Switchbar = new RS3ClassesSwitchBar();
                m_Switchbar.SetController(objControl);
                m_Switchbar.SelectSwitchBarByName(RSShellData.LeftSwitchBar.SwitchBarCourse);
            }

            // The course area gets its fixed first tab built from the main dictionary (index 0);
            // the class area below uses the class dictionary (index 1).
            if (m_tabMain == null )
            {
                m_tabMain = new TabControl();
                InitTabCtrl(m_tabMain);

                InitTabItemMain(m_tabMain,
                    Application.Current.FindResource("MainNavigationCourseBtn").ToString(),        //主界面 “课程” 按钮
                    new BitmapImage(new Uri(RSShellFun.GetModularImgPath("\\MainView\\ImgTab.png"))),
                    0);
            }
            if (m_tabClass == null)
            {
                m_tabClass = new TabControl();
                InitTabCtrl(m_tabClass, false);
                String strBtnName;
                // User type 1 gets the teacher-side caption for the class tab; every other value
                // gets the student caption.
                if (RSShellData.g_UserType == 1)
                {
                    strBtnName = System.Windows.Application.Current.FindResource("MainNavigationCloudClassBtn").ToString();
                }
                else//REQUEST_USER_STUDENT
                {
                    strBtnName = System.Windows.Application.Current.FindResource("MainNavigationCloudClassStudentBtn").ToString();
                }
                InitTabItemMain(m_tabClass,
                    strBtnName,        //主界面 “云教室” 按钮
                    new BitmapImage(new Uri(RSShellFun.GetModularImgPath("\\MainView\\ImgTab.png"))),
                    1);
            }

            // The bar is added to SP_Tool on every call; ChangeSwitchBar is the step that takes it
            // out again.
            m_Switchbar.InitBarItem(RSShellData.g_UserType);
            Grid.SetRow(m_Switchbar, 1);
            m_control.m_MainWin.SP_Tool.Children.Add(m_Switchbar);
            m_Switchbar.Visibility = Visibility.Visible;

            // Each area is first shown or collapsed from the bar's current selection, then the
            // call at the end may override this with the remembered page.
            if (m_Switchbar.m_Select == RSShellData.LeftSwitchBar.SwitchBarClass)
                m_tabClass.Visibility = Visibility.Visible;
            else
                m_tabClass.Visibility = Visibility.Collapsed;
            if (m_Switchbar.m_Select == RSShellData.LeftSwitchBar.SwitchBarCourse)
                m_tabMain.Visibility = Visibility.Visible;
            else
                m_tabMain.Visibility = Visibility.Collapsed;

            // On a first Init m_UsePageName is PageCourse, so the course area is shown and the
            // class area hidden, whatever the bar selected.
            this.SelectNavigationPageByName(m_UsePageName);
        }

        public void SelectSwitchBarByName(RSShellData.LeftSwitchBar sbar)
        {
            m_Switchbar.SelectSwitchBarByName(sbar);
        }
        /// <summary>
        /// Course and class pages hide the shared browser host; message and "my" pages hide both
        /// tab areas and put a browser from the main dictionary into that host. Exhibition and
        /// unknown pages change nothing, not even m_UsePageName.
        /// </summary>
        public void SelectNavigationPageByName(RSShellData.NavigationPage page, bool bJumpToTabItemPage = true)
        {
            switch (page)
            {
                case RSShellData.NavigationPage.PageCourse:
                    m_tabMain.Visibility = Visibility.Visible;
                    m_tabClass.Visibility = Visibility.Hidden;
                    m_control.m_MainWin.CefSharpShow.Visibility = Visibility.Hidden;
                    m_control.m_MainWin.SetBKImage(true);
                    // Focus is moved only when a tab beyond the fixed first one exists, and only
                    // if the caller asked for it; the class case below ignores bJumpToTabItemPage.
                    if (m_tabMain.Items.Count > 1 && bJumpToTabItemPage)
                    {
                        m_tabMain.Focus();
                    }
                    m_UsePageName = RSShellData.NavigationPage.PageCourse;
                    break;
                case RSShellData.NavigationPage.PageClass:
                    m_tabMain.Visibility = Visibility.Hidden;
                    m_tabClass.Visibility = Visibility.Visible;
                    m_control.m_MainWin.CefSharpShow.Visibility = Visibility.Hidden;
                    m_control.m_MainWin.SetBKImage(true);
                    if (m_tabClass.Items.Count > 1)
                    {
                        m_tabClass.Focus();
                    }
                    m_UsePageName = RSShellData.NavigationPage.PageClass;
                    break;
                case RSShellData.NavigationPage.PageMessage:
                    m_control.m_MainWin.SetBKImage(false);
                    m_tabMain.Visibility = Visibility.Hidden;
                    m_tabClass.Visibility = Visibility.Hidden;
                    m_control.m_MainWin.CefSharpShow.Visibility = Visibility.Visible;
                    // Navigation key 3 must already be in the main dictionary, or the indexer
                    // throws KeyNotFoundException.
                    RSCefsharpShowWindowInfo info = m_MainModel.GetDictionary()[RSShellData.g_strNavigationPageKey[3]];
                    m_control.m_MainWin.CefSharpShow.Child = info.m_RSCef.GetCefsharpObj() as ChromiumWebBrowser;
                    m_UsePageName = RSShellData.NavigationPage.PageMessage;
                    break;
                case RSShellData.NavigationPage.PageMy:
                    m_control.m_MainWin.SetBKImage(false);
                    m_tabMain.Visibility = Visibility.Hidden;
                    m_tabClass.Visibility = Visibility.Hidden;
                    m_control.m_MainWin.CefSharpShow.Visibility = Visibility.Visible;
                    // Same lookup as the message page, but with navigation key 7.
                    RSCefsharpShowWindowInfo info1 = m_MainModel.GetDictionary()[RSShellData.g_strNavigationPageKey[7]];
                    m_control.m_MainWin.CefSharpShow.Child = info1.m_RSCef.GetCefsharpObj() as ChromiumWebBrowser;
                    m_UsePageName = RSShellData.NavigationPage.PageMy;
                    break;
                case RSShellData.NavigationPage.PageExhibition:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Reloads whatever the user is looking at: the selected tab of whichever area is Visible,
        /// else the browser in the shared host. After ChangeSwitchBar both areas are Hidden, so the
        /// last branch runs.
        /// </summary>
        public void RefreshPage()
        {
            if (m_tabMain.Visibility == Visibility.Visible)
            {
                // Every tab's Content is expected to be the page control set by InitTabItemMain or
                // MainViewNewTabItem.
                Object obj = m_tabMain.SelectedItem;
                if (obj != null)
                {
                    ((obj as RSTabItemClose).Content as RSCefsharpShowControl).Reload();
                }
            }
            else if (m_tabClass.Visibility == Visibility.Visible)
            {
                Object obj = m_tabClass.SelectedItem;
                if (obj != null)
                {
                    ((obj as RSTabItemClose).Content as RSCefsharpShowControl).Reload();
                }
            }
            else
            {
                (m_control.m_MainWin.CefSharpShow.Child as ChromiumWebBrowser).GetBrowser().Reload();
            }
        }

        public RSMainViewModelBase GetModel()
        {
            return m_MainModel;
        }

        public object[] GetModularTabControl()
        {
            // Index 0 is the course area and index 1 is the class area.
            return new object[] { m_tabMain, m_tabClass };
        }
        /// <summary>
        /// Undoes the visible part of Init: removes the bar from the toolbar and hides both areas,
        /// but keeps every object so a later Init can show them again.
        /// </summary>
        public void ChangeSwitchBar()
        {
            if (m_Switchbar != null)
                m_control.m_MainWin.SP_Tool.Children.Remove(m_Switchbar); 
            if (m_tabClass != null)
                m_tabClass.Visibility = Visibility.Hidden;
            if (m_tabMain != null)
                m_tabMain.Visibility = Visibility.Hidden;
        }
        public void InitFunModel(object objControl)
        {
            // The model is created and filled only once; Init on the model must come before
            // CreateCefsharpShowInfo.
            if (m_MainModel == null)
            {
                m_MainModel = new RSMainView3ClassModel();
                m_MainModel.Init(objControl);
                m_MainModel.CreateCefsharpShowInfo();
            }
        }
        /// <summary>
        /// If a tab with the same title already exists, CheckItemExist selects it and nothing new
        /// is built; otherwise a closable tab is created and added to the course area, or to the
        /// class area when bClassTabControl is true.
        /// </summary>
        public void MainViewNewTabItem(RSTabItemInfo info, bool bClassTabControl = false)
        {
            if (!CheckItemExist(info, bClassTabControl))
            {
                RSTabItemClose tabitem = new RSTabItemClose();
                tabitem.Height = 30;
                tabitem.Width = 120;
                tabitem.CornerRadius = new CornerRadius(10, 10, 0, 0);
                tabitem.Header = info.strShowTitle;
                tabitem.LogoIcon = info.GetImgTitle();
                tabitem.LogoIconHeigth = 14;
                tabitem.LogoIconWidth = 14;
                tabitem.LogoPadding = new Thickness(10, 8, 10, 8);
                tabitem.CloseVisibility = Visibility.Visible;
                tabitem.CloseItem += new RoutedEventHandler(PART_Close_TabItem_Click);
                // Closing is detected on mouse-down in TabItemMouseDown, not through the CloseItem
                // event.
                tabitem.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(TabItemMouseDown);
                if (bClassTabControl)
                {
                    // The index passed is the item count before the add, which is the new tab's
                    // index after it. For example, with only the fixed tab present the count is 1
                    // and the new tab lands at index 1.
                    m_MainModel.AddClassTabCtrlCefsharpShowInfo(info.strShowTitle, info.strUrl, info.strObjName, m_tabClass.Items.Count);
                    m_strPreClassSwitchBtnTabItemName = info.strShowTitle;

                    Dictionary<String, RSCefsharpShowWindowInfo> DicInfo = m_MainModel.GetClassTabCtrlCefShowInfoDictionary();
                    // The lookup relies on the call above having registered an entry under
                    // strShowTitle; the page is given its browser before it becomes the tab's
                    // content.
                    DicInfo[info.strShowTitle].m_Page.SetShowPage(DicInfo[info.strShowTitle].m_RSCef);
                    tabitem.Content = DicInfo[info.strShowTitle].m_Page;
                    m_tabClass.Items.Add(tabitem);
                    m_tabClass.SelectedItem = tabitem;
                    tabitem.Focus();
                }
                else
                {
                    // Unlike the class path, the course path also passes the caller's open type to
                    // the model.
                    m_MainModel.AddCefsharpShowInfo(info.strShowTitle, info.strUrl, info.strObjName, m_tabMain.Items.Count, info.openType);
                    m_strPreSwitchBtnTabItemName = info.strShowTitle;

                    Dictionary<String, RSCefsharpShowWindowInfo> DicInfo = m_MainModel.GetDictionary();
                    DicInfo[info.strShowTitle].m_Page.SetShowPage(DicInfo[info.strShowTitle].m_RSCef);
                    tabitem.Content = DicInfo[info.strShowTitle].m_Page;
                    m_tabMain.Items.Add(tabitem);
                    m_tabMain.SelectedItem = tabitem;
                    tabitem.Focus();
                }
            }
        }

        #region 初始化 TabCtroller
        /// <summary>
        /// White text on a transparent background and border; the control is placed in column 1,
        /// row 1 of GridShow and starts visible or collapsed according to show.
        /// </summary>
        void InitTabCtrl(TabControl tabControl, bool show = true)
        {
            tabControl.Foreground = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FFFFFFFF"));
            tabControl.Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#00FFFFFF"));
            tabControl.BorderBrush = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#00FFFFFF"));
            tabControl.BorderThickness = new Thickness(0, 0, 0, 0);
            tabControl.Margin = new Thickness(0, 10, 0, 0);
            tabControl.Padding = new Thickness(0, 0, 0, 0);

            Grid.SetColumn(tabControl, 1);
            Grid.SetRow(tabControl, 1);
            if (show)
            {
                tabControl.Visibility = Visibility.Visible;
            }
            else
            {
                tabControl.Visibility = Visibility.Collapsed;
            }
            m_control.m_MainWin.GridShow.Children.Add(tabControl);
        }
        /// <summary>
        /// Builds the fixed first tab of an area: its close image is hidden, and it is wider than
        /// tabs opened later.
        /// </summary>
        void InitTabItemMain(System.Windows.Controls.TabControl tabControl, string Header, System.Windows.Media.Imaging.BitmapImage Icon, int iTabIndex = 0)
        {
            RSTabItemClose tabitem = new RSTabItemClose();
            tabitem.CloseVisibility = Visibility.Hidden;
            tabitem.Cursor = Cursors.Hand;
            tabitem.Header = Header;
            tabitem.Width = 140;
            tabitem.Height = 30;
            tabitem.CornerRadius = new CornerRadius(10, 10, 0, 0);
            tabitem.LogoIcon = Icon;
            tabitem.LogoIconWidth = 14;
            tabitem.LogoIconHeigth = 14;
            tabitem.LogoPadding = new Thickness(10, 8, 10, 8);
            tabitem.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(TabItemMouseDown);
            tabitem.ItemMargin = new Thickness(20, 0, 0, 0);
            Dictionary<String, RSCefsharpShowWindowInfo> DicInfo = null;
            // Index 0 takes navigation key 4 from the main dictionary and index 1 takes key 5 from
            // the class dictionary; any other index leaves the tab without content.
            if (iTabIndex == 0)
            {
                DicInfo = m_MainModel.GetDictionary();
                DicInfo[RSShellData.g_strNavigationPageKey[4]].m_Page.SetShowPage(DicInfo[RSShellData.g_strNavigationPageKey[4]].m_RSCef);
                tabitem.Content = DicInfo[RSShellData.g_strNavigationPageKey[4]].m_Page;
            }
            else if (iTabIndex == 1)
            {
                DicInfo = m_MainModel.GetClassTabCtrlCefShowInfoDictionary();
                DicInfo[RSShellData.g_strNavigationPageKey[5]].m_Page.SetShowPage(DicInfo[RSShellData.g_strNavigationPageKey[5]].m_RSCef);
                tabitem.Content = DicInfo[RSShellData.g_strNavigationPageKey[5]].m_Page;
            }
            
            // Clearing first keeps the fixed tab as the only item, at index 0.
            tabControl.Items.Clear();
            tabControl.Items.Add(tabitem);
        }
        #endregion


        #region 鼠标点下时 判断用户是否点击TabItem的关闭按钮（因此用MouseDown而不用Click，Click需要Mouseup情况下才检查 ）
        void TabItemMouseDown(Object sender, MouseButtonEventArgs e)
        {
            // The header holds the tab title, which is also the dictionary key used below.
            Object strTitle = (sender as System.Windows.Controls.TabItem).Header;
            (sender as RSTabItemClose).Focus();

            // Only a click on the image named ImgClose closes the tab; any other click just
            // focuses it.
            if (e.OriginalSource.GetType() == typeof(System.Windows.Controls.Image) && (e.OriginalSource as System.Windows.Controls.Image).Name == "ImgClose")
            {
                Dictionary<String, RSCefsharpShowWindowInfo> DicInfo = m_MainModel.GetDictionary();
                // The main dictionary is searched first, so a title present in both dictionaries
                // is closed through the course path.
                foreach (var item in DicInfo)
                {
                    if (item.Key == (String)strTitle)
                    {
                        m_strPreSwitchBtnTabItemName = (String)strTitle;

                        // The entry is marked unused with no selected index before it is handed to
                        // the model for removal.
                        item.Value.bUse = false;
                        item.Value.TabControlSelectedIndex = -1;
                        // The tab is removed from whichever TabControl holds it, found through its
                        // parent.
                        TabControl tabCtOne = (sender as System.Windows.Controls.TabItem).Parent as TabControl;
                        tabCtOne.Items.Remove(sender as RSTabItemClose);
                        m_MainModel.TryRemoveCefsharpShowInfo(item.Key);
                        // The loop ends right after the removal, so no further entries are
                        // visited.
                        GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);
                        return;
                    }
               }
               // Reached only when the title was not in the main dictionary; the same steps are
               // then applied to the class dictionary.
               Dictionary<String, RSCefsharpShowWindowInfo> DicClassInfo = m_MainModel.GetClassTabCtrlCefShowInfoDictionary();
               foreach (var item in DicClassInfo)
               {
                   if (item.Key == (String)strTitle)
                   {
                       m_strPreClassSwitchBtnTabItemName = (String)strTitle;

                       item.Value.bUse = false;
                       item.Value.TabControlSelectedIndex = -1;
                       TabControl tabCtOne = (sender as System.Windows.Controls.TabItem).Parent as TabControl;
                       tabCtOne.Items.Remove(sender as RSTabItemClose);
                       m_MainModel.TryRemoveCefsharpClassShowInfo(item.Key);
                       GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);
                       break;
                   }
               }
            }
        }
        #endregion

        #region 迭代获取与TabControl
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
        #endregion

       

        void PART_Close_TabItem_Click(Object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// Returns true only when the title is a key in the chosen dictionary and a tab in the
        /// matching area has that header. In that case the tab is selected, the entry is registered
        /// again at the selected index, and the browser is put back into the page. A key with no
        /// matching tab returns false, so the caller builds a new tab.
        /// </summary>
        Boolean CheckItemExist(RSTabItemInfo info, bool bClassTabControl = false)
        {
            Boolean bFind = false;
            Dictionary<String, RSCefsharpShowWindowInfo> DicInfo;
            if (bClassTabControl)
            {
                DicInfo = m_MainModel.GetClassTabCtrlCefShowInfoDictionary();
            }
            else
            {
                DicInfo = m_MainModel.GetDictionary();
            }
            foreach (var item in DicInfo)
            {
                if (item.Key == info.strShowTitle)
                {
                    if (bClassTabControl)
                    {
                        foreach (System.Windows.Controls.TabItem itemTemp in m_tabClass.Items)
                        {
                            if ((String)itemTemp.Header == item.Key)
                            {
                                m_tabClass.SelectedItem = itemTemp;
                                (itemTemp as RSTabItemClose).Focus();
                                m_strPreClassSwitchBtnTabItemName = info.strShowTitle;
                                bFind = true;
                                // The selected index is now the found tab's index.
                                m_MainModel.AddClassTabCtrlCefsharpShowInfo(info.strShowTitle, info.strUrl, info.strObjName, m_tabClass.SelectedIndex);
                                item.Value.m_Page.CefSharpShow.Child = item.Value.m_RSCef.GetCefsharpObj() as ChromiumWebBrowser;
                                (itemTemp as System.Windows.Controls.TabItem).Content = item.Value.m_Page;
                            }
                        }
                        if (bFind)
                        {
                            break;
                        }
                    }
                    else
                    {
                        foreach (System.Windows.Controls.TabItem itemTemp in m_tabMain.Items)
                        {
                            if ((String)itemTemp.Header == item.Key)
                            {
                                m_tabMain.SelectedItem = itemTemp;
                                (itemTemp as RSTabItemClose).Focus();
                                m_strPreSwitchBtnTabItemName = info.strShowTitle;
                                bFind = true;
                                // The course path passes 0 as the open type here, not the caller's
                                // value.
                                m_MainModel.AddCefsharpShowInfo(info.strShowTitle, info.strUrl, info.strObjName, m_tabMain.SelectedIndex, 0);
                                item.Value.m_Page.CefSharpShow.Child = item.Value.m_RSCef.GetCefsharpObj() as ChromiumWebBrowser;
                                (itemTemp as System.Windows.Controls.TabItem).Content = item.Value.m_Page;
                            }
                        }
                        // One match is enough, so the search over the dictionary stops.
                        if (bFind)
                        {
                            break;
                        }
                    }
                }
            }
            return bFind;
        }
        
    }
}
