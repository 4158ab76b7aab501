/*
 * Holds the single Frame of the login area and switches its pages. InitFrameObj must run first,
 * because it stores the frame, the main page and an optional element shown beside the pages, and
 * GoBack and JumpPage use that frame. m_MainPage keeps the login page that is reused or replaced.
 * m_UsingPage tracks the page currently displayed.
 */
using onlineClass.LoginPage;
using System.Windows;
using System.Windows.Controls;

namespace onlineClass.Controller
{
    public static class RSFramecontroler
    {
        static Frame m_frame;
        static Page m_MainPage;
        /// <summary>
        /// Shown on the forgot-password pages and hidden on the login pages through
        /// SetPrePageUIVisibility; it stays null if never supplied.
        /// </summary>
        static UIElement m_PrePageUI;
        public static Page m_UsingPage { get; set; }

        public static Page GetMainPage()
        {
            return m_MainPage;
        }

        /// <summary>
        /// A null preuiobj keeps the element from an earlier call. With a null main page the frame
        /// is still stored, but no navigation happens and false is returned.
        /// </summary>
        public static bool InitFrameObj(object obj, Page mainpage, UIElement preuiobj = null)
        {
            m_frame = (Frame)obj;
            if (null != preuiobj)
            {
                m_PrePageUI = preuiobj;
            }
            if (null != mainpage)
            {
                m_MainPage = mainpage;
                m_UsingPage = mainpage;
                m_frame.Navigate(m_MainPage);
                return true;
            }
            else
            {
                return false;
            }
        }

        public static void SetPrePageUIVisibility(Visibility v)
        {
            if (null != m_PrePageUI)
            {
                m_PrePageUI.Visibility = v;
            }
        }

        public static void GoBack()
        {
            if (true == m_frame.CanGoBack)
            {
                m_frame.GoBack();
            }
        }

        public static void JumpPage(RSShellData.NavigationPage page)
        {
            switch (page)
            {
                case RSShellData.NavigationPage.PageLogin:
                    // -1 means the current page is not the QR login page. Otherwise 1 or 0 carries
                    // that page's auto-login checkbox over to the login page, together with
                    // bSwitch.
                    int bAutoLogin = -1;
                    if (m_UsingPage.GetType() == typeof(RSQRLoginPage))
                    {
                        bAutoLogin = (m_UsingPage as RSQRLoginPage).Check_Auto.IsChecked.Value ? 1 : 0;
                    }
                    // An existing login page, recognised by its Title, is shown again. Any other
                    // main page is replaced by a new RSLoginPage, which then becomes the main
                    // page.
                    if (m_MainPage.Title == "RSLoginPage")
                    {
                        m_frame.Navigate(m_MainPage);
                        m_UsingPage = m_MainPage;
                        if (bAutoLogin >= 0)
                        {
                            (m_MainPage as RSLoginPage).bSwitch = true;
                            (m_MainPage as RSLoginPage).m_bAutoLogin = bAutoLogin;
                            (m_MainPage as RSLoginPage).Check_Auto.IsChecked = bAutoLogin > 0 ? true : false;
                        }
                    }
                    else
                    {
                        m_UsingPage = new RSLoginPage();
                        m_MainPage = m_UsingPage;
                        if (bAutoLogin >= 0)
                        {
                            (m_MainPage as RSLoginPage).bSwitch = true;
                            (m_MainPage as RSLoginPage).m_bAutoLogin = bAutoLogin;
                            (m_MainPage as RSLoginPage).Check_Auto.IsChecked = bAutoLogin > 0 ? true : false;
                        }
                        m_frame.Navigate(m_UsingPage);
                    }
                    SetPrePageUIVisibility(Visibility.Hidden);
                    break;

                case RSShellData.NavigationPage.PageQRLogin:
                    // Reads m_bAutoLogin from the main page, so the main page must be an
                    // RSLoginPage when this case runs.
                    m_UsingPage = new RSQRLoginPage((m_MainPage as RSLoginPage).m_bAutoLogin);
                    m_frame.Navigate(m_UsingPage);
                    SetPrePageUIVisibility(Visibility.Hidden);
                    break;

                case RSShellData.NavigationPage.PageLogining:
                    m_UsingPage = new RSLoginingPage();
                    m_frame.Navigate(m_UsingPage);
                    SetPrePageUIVisibility(Visibility.Hidden);
                    break;

                case RSShellData.NavigationPage.PageForgetPwd1:
                    m_UsingPage = new RSForgetPwdPage1();
                    m_frame.Navigate(m_UsingPage);
                    SetPrePageUIVisibility(Visibility.Visible);
                    break;

                case RSShellData.NavigationPage.PageForgetPwd2:
                    m_UsingPage = new RSForgetPwdPage2();
                    m_frame.Navigate(m_UsingPage);
                    SetPrePageUIVisibility(Visibility.Visible);
                    break;

                default:
                    break;
            }
        }
    }
}
