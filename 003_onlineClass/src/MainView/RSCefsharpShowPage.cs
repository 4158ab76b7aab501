/*
 * Hosts a browser control, obtained from an RSCefsharpBase, inside the CefSharpShow element.
 * SetShowPage only stores the source, and the control is attached when Page_Loaded runs.
 * ChangeShow stores the source and attaches its control at once. CloseCef collapses the host and
 * closes the source on the UI thread.
 */
using onlineClass.Cefsharp;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace onlineClass.MainView
{
    /// <summary>
    /// RSCefsharpShowPage.xaml 的交互逻辑
    /// </summary>
    public partial class RSCefsharpShowPage : Page
    {
        private RSCefsharpBase m_Page;

        public RSCefsharpShowPage()
        {
            InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {


            if (m_Page != null)
            {
                // The `as` cast gives null for any object that is not a ChromiumWebBrowser, and
                // that null clears the host's child.
                CefSharpShow.Child = m_Page.GetCefsharpObj() as CefSharp.WinForms.ChromiumWebBrowser;
            }
        }

        private void PageShow_LoadCompleted(object sender, NavigationEventArgs e)
        {
            if (e.ExtraData != null)
            {
                ((IRSPageBase)e.Content).SetExtraData(e.ExtraData);
            }
        }
        public void SetShowPage(RSCefsharpBase page)
        {
            // Nothing is attached here, so it must be called before the page loads for the control
            // to appear.
            this.m_Page = page;
        }

        public void ChangeShow(RSCefsharpBase page)
        {
            this.m_Page = page;
            if (m_Page != null)
            {
                CefSharpShow.Child = m_Page.GetCefsharpObj() as CefSharp.WinForms.ChromiumWebBrowser;
            }
        }

        public void CloseCef()
        {
            // BeginInvoke queues the work on the application dispatcher and returns before it
            // runs, so callers on other threads can use this method.
            App.Current.Dispatcher.BeginInvoke(new Action(() => {
                this.CefSharpShow.Visibility = Visibility.Collapsed;
                if (m_Page != null)
                {
                    m_Page.Close();
                }
            }));
        }



        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
