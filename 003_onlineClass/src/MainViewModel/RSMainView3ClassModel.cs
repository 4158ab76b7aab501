/*
 * Builds the browser-hosted pages for the class-oriented main view. Each Init method pairs a fresh
 * RSCefsharpShowWindowInfo with a cached RSCefsharpNormalByWebObject, loads it from a server URL
 * carrying the app key and access token, and registers the pair under a navigation key.
 * CreateCefsharpShowInfo runs the four Init methods in order, and the exhibition page is opened
 * separately as a popup through the base class. The cached browser fields persist until
 * ClearRSCefsharpShowWindowinfo closes every page and popup, empties the dictionaries and nulls
 * the fields, so the next CreateCefsharpShowInfo builds new browsers.
 */
using onlineClass.MainView;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Windows;
using System.Windows.Threading;
using RestSharp;
using onlineClass.Cefsharp.JSClass;
using onlineClass.Cefsharp;

namespace onlineClass.MainViewModel
{
    public class RSMainView3ClassModel : RSMainViewModelBase
    {
        /// <summary>
        /// Display records are rebuilt on every Init call, while the browser objects below are
        /// reused as long as they are non-null.
        /// </summary>
        private RSCefsharpShowWindowInfo m_CefSharpShowWinCourseCenter;      //课程中心的界面资料
        private RSCefsharpShowWindowInfo m_CefSharpShowWinClass;             //开始上课的界面资料
        private RSCefsharpShowWindowInfo m_CefSharpShowWinIMInfo;            //IM的界面资料
        private RSCefsharpShowWindowInfo m_CefSharpShowWinMy;                //我的界面资料


        //CefSharp
        //Web的CefSharp实例的存储
        private RSCefsharpNormalByWebObject m_CefCenter;
        /// <summary>
        /// Each is created at most once between clears, because the Init methods test for null
        /// before constructing it and loading its URL.
        /// </summary>
        private RSCefsharpNormalByWebObject m_CefClass;
        private RSCefsharpNormalByWebObject m_CefIM;
        private RSCefsharpNormalByWebObject m_CefMy;



        //清理Cefsharp
        public override void ClearRSCefsharpShowWindowinfo()
        {
            // Pages hosted in the main area only have their browser closed, while popups below
            // also have their window closed.
            foreach (var item in m_CefShowWinDictionary)
            {
                item.Value.m_Page.CloseCef();
            }

            foreach (var item in m_CefShowWinDictionaryClassTabCtrl)
            {
                item.Value.m_Page.CloseCef();
            }

            foreach (var item in m_PopupCefShowWinDictionary)
            {
                // A popup record holds its own window, so both its browser and the window are
                // shut.
                item.Value.m_Win.CloseCef();
                item.Value.m_Win.Close();
            }

            // Clearing comes after all three loops because changing a collection while foreach
            // enumerates it would invalidate the enumerator.
            m_CefShowWinDictionaryClassTabCtrl.Clear();
            m_CefShowWinDictionary.Clear();
            // With the browser fields nulled next, every Init method constructs and loads a new
            // browser on the next CreateCefsharpShowInfo.
            m_PopupCefShowWinDictionary.Clear();

            //CefSharp实例的清空, 
            m_CefCenter = null;
            m_CefClass = null;
            m_CefIM = null;
            m_CefMy = null;
        }

        private void InitCefShowCourseCenter()
        {
            //第一个
            m_CefSharpShowWinCourseCenter = new RSCefsharpShowWindowInfo();
            m_CefSharpShowWinCourseCenter.m_Page = new RSCefsharpShowControl();
            // The course center is the only page here with a fixed tab index of 0, while IM and My
            // use -1.
            m_CefSharpShowWinCourseCenter.TabControlSelectedIndex = 0;
            m_CefSharpShowWinCourseCenter.bUse = true;

            // For a base URL U this gives U?AppKey=<key>&AccessToken=<token>, and both values are
            // read from RSShellData at call time, so they must be set before this runs.
            string strCourseCenter = RSShellData.g_UrlIQ3ClassesCourseCenter + "?AppKey="
                        + RSShellData.g_AppKey + "&AccessToken=" + RSShellData.g_AccessToken;//NO_CHINESE

            if (m_CefCenter == null)
            {
                m_CefCenter = new RSCefsharpNormalByWebObject();
                m_CefCenter.Init(strCourseCenter);
                // Page script reaches the RSCourseCenter under the name rscoursecenterobj, and
                // that object is given the same browser instance.
                m_CefCenter.InitJSIOClass("rscoursecenterobj", new RSCourseCenter(m_CefCenter));
            }



            m_CefSharpShowWinCourseCenter.m_RSCef = m_CefCenter;
            // Navigation key index 4 names the course center page.
            m_CefShowWinDictionary.Add(RSShellData.g_strNavigationPageKey[4], m_CefSharpShowWinCourseCenter);
        }

        private void InitCefShowStartClass()
        {
            // User type 1 gets tab index 0 and any other value gets -1, and the two branches
            // differ in nothing else.
            if (RSShellData.g_UserType == 1)  //如果是学生身份的话
            {
                m_CefSharpShowWinClass = new RSCefsharpShowWindowInfo();
                m_CefSharpShowWinClass.m_Page = new RSCefsharpShowControl();
                m_CefSharpShowWinClass.TabControlSelectedIndex = 0;
                m_CefSharpShowWinClass.bUse = true;
            }
            else
            {
                m_CefSharpShowWinClass = new RSCefsharpShowWindowInfo();
                m_CefSharpShowWinClass.m_Page = new RSCefsharpShowControl();
                m_CefSharpShowWinClass.TabControlSelectedIndex = -1;
                m_CefSharpShowWinClass.bUse = true;
            }


            string strStartClass = RSShellData.g_UrlIQ3ClassesStartClass + "?AppKey="
                        + RSShellData.g_AppKey + "&AccessToken=" + RSShellData.g_AccessToken;//NO_CHINESE


            if (m_CefClass == null)
            {
                m_CefClass = new RSCefsharpNormalByWebObject();
                m_CefClass.Init(strStartClass);
                // Script on the start-class page reaches RSCourseClass under the name
                // rscreateclassobj.
                m_CefClass.InitJSIOClass("rscreateclassobj", new RSCourseClass(m_CefClass));
            }

            m_CefSharpShowWinClass.m_RSCef = m_CefClass;
            // The start-class record goes into both dictionaries under key index 5, so it is
            // listed for navigation and for the class tab control, and the clear method walks
            // both.
            m_CefShowWinDictionary.Add(RSShellData.g_strNavigationPageKey[5], m_CefSharpShowWinClass);
            m_CefShowWinDictionaryClassTabCtrl.Add(RSShellData.g_strNavigationPageKey[5], m_CefSharpShowWinClass);

        }

        private void InitCefShowIM()
        {
            m_CefSharpShowWinIMInfo = new RSCefsharpShowWindowInfo();
            m_CefSharpShowWinIMInfo.m_Page = new RSCefsharpShowControl();
            m_CefSharpShowWinIMInfo.TabControlSelectedIndex = -1;
            m_CefSharpShowWinIMInfo.bUse = true;

            string strIMUrl = RSShellData.g_UrlIM + "?AppKey="
                        + RSShellData.g_AppKey + "&AccessToken=" + RSShellData.g_AccessToken;//NO_CHINESE

            if (m_CefIM == null)
            {
                m_CefIM = new RSCefsharpNormalByWebObject();
                // Unlike the other three pages, the IM browser gets no JavaScript object bound.
                m_CefIM.Init(strIMUrl);
            }

            m_CefSharpShowWinIMInfo.m_RSCef = m_CefIM;
            m_CefShowWinDictionary.Add(RSShellData.g_strNavigationPageKey[3], m_CefSharpShowWinIMInfo);
        }

        private void InitCefShowMy()
        {
            m_CefSharpShowWinMy = new RSCefsharpShowWindowInfo();
            m_CefSharpShowWinMy.m_Page = new RSCefsharpShowControl();
            m_CefSharpShowWinMy.TabControlSelectedIndex = -1;
            m_CefSharpShowWinMy.bUse = true;

            string strMyUrl = RSShellData.g_UrlIQ3ClassesMy + "?AppKey="
                        + RSShellData.g_AppKey + "&AccessToken=" + RSShellData.g_AccessToken;//NO_CHINESE

            if (m_CefMy == null)
            {
                m_CefMy = new RSCefsharpNormalByWebObject();
                m_CefMy.Init(strMyUrl);
                m_CefMy.InitJSIOClass("rsmineobj", new RSMine(m_CefMy));
            }
            
            m_CefSharpShowWinMy.m_RSCef = m_CefMy;
            // Key index 7 names the My page.
            m_CefShowWinDictionary.Add(RSShellData.g_strNavigationPageKey[7], m_CefSharpShowWinMy);
        }

        //重写方法
        public override void CreateCefsharpShowInfo()
        {
            // The call order sets the order of insertion into m_CefShowWinDictionary: keys 4, 5,
            // 3, then 7.
            InitCefShowCourseCenter();
            InitCefShowStartClass();
            InitCefShowIM();
            InitCefShowMy();
        }

        /// <summary>
        /// 创建展示页面
        /// </summary>
        public void CreateCefsharpExhibition()
        {
            string strExhibition = RSShellData.g_UrlIQ3ClassesExhibition + "?AppKey="
                        + RSShellData.g_AppKey + "&AccessToken=" + RSShellData.g_AccessToken;
            // Nothing is cached here; the base AddPopupCefsharpShowInfo receives key index 6, the
            // URL, the script name rsdatacenterobj and the value 1.
            AddPopupCefsharpShowInfo(RSShellData.g_strNavigationPageKey[6], strExhibition, "rsdatacenterobj", 1);
        }

    }
}
