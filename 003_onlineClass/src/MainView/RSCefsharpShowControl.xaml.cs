/*
 * Hosts a page's Chromium browser inside a WindowsFormsHost, with a Frame next to it for WPF
 * pages. A caller passes an RSCefsharpBase through SetShowPage or ChangeShow, and its
 * GetCefsharpObj result, cast to a WinForms ChromiumWebBrowser, becomes the host's child. Reload
 * and CloseCef act on that stored page, and Loaded gives its browser focus.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using onlineClass.Cefsharp;

namespace onlineClass.MainView
{
    /// <summary>
    /// RSCefsharpShowControl.xaml 的交互逻辑
    /// </summary>
    public partial class RSCefsharpShowControl : UserControl
    {
        RSCefsharpBase m_Page = null;

        public RSCefsharpShowControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// When navigation carries extra data, the Frame's content must implement IRSPageBase to
        /// receive it.
        /// </summary>
        private void PageShow_LoadCompleted(object sender, NavigationEventArgs e)
        {
            if (e.ExtraData != null)
            {
                (e.Content as IRSPageBase).SetExtraData(e.ExtraData);
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (m_Page != null)
            {
                ((CefSharp.WinForms.ChromiumWebBrowser)m_Page.GetCefsharpObj()).Focus();
            }
        }
        /// <summary>
        /// Only does anything if a page was set before initialization finished.
        /// </summary>
        private void UserControl_Initialized(object sender, EventArgs e)
        {
            if (m_Page != null)
            {
                this.CefSharpShow.Child = (CefSharp.WinForms.ChromiumWebBrowser)m_Page.GetCefsharpObj();
            }
        }

        /// <summary>
        /// Passing null clears m_Page but leaves the previous browser in the host.
        /// </summary>
        public void SetShowPage(RSCefsharpBase page)
        {
            m_Page = page;
            if (m_Page != null)
            {
                this.CefSharpShow.Child = (CefSharp.WinForms.ChromiumWebBrowser)m_Page.GetCefsharpObj();
            }
        }

        public void ChangeShow(RSCefsharpBase page)
        {
            m_Page = page;
            if (m_Page != null)
            {
                this.CefSharpShow.Child = (CefSharp.WinForms.ChromiumWebBrowser)m_Page.GetCefsharpObj();
            }

        }

        /// <summary>
        /// 重载
        /// </summary>
        public void Reload()
        {
            if (null != m_Page)
            {
                
                ((CefSharp.WinForms.ChromiumWebBrowser)m_Page.GetCefsharpObj()).GetBrowser().Reload(false);
                this.CefSharpShow.Child = (CefSharp.WinForms.ChromiumWebBrowser)m_Page.GetCefsharpObj();
            }
        }

        /// <summary>
        /// 关闭Cef显示的浏览器
        /// </summary>
        public void CloseCef()
        {
            // Queued on the application dispatcher, so it runs later on the UI thread and may be
            // called from any thread; m_Page stays set after closing.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                CefSharpShow.Visibility = Visibility.Collapsed;
                if (null != m_Page)
                {
                    m_Page.Close();
                }
            }));
        }
    }
}
