/*
 * Wraps a WinForms ChromiumWebBrowser for the user-info view. Init creates the browser at the
 * given URL, keeps it as the home page, and installs the pop-up and context-menu handlers.
 * InitJSIOClass, which needs Init to have run first, enables the process-wide binding settings and
 * registers the page's bridge object for async calls. ReLoad navigates, and Close shuts the
 * browser down and disposes the control.
 */
using CefSharp;
using CefSharp.WinForms;
using System;
using System.Windows.Forms;

namespace onlineClass.Cefsharp
{
    public class RSCefsharpUserInfo : RSCefsharpBase
    {
        private string m_HomePage;
        public override void Init(string url)
        {
            m_HomePage = url;
            chromiumWebBrowser = new CefSharp.WinForms.ChromiumWebBrowser(url);

            chromiumWebBrowser.LifeSpanHandler = new CefClass.OpenPageSelf();
            chromiumWebBrowser.MenuHandler = new CefClass.MenuHandler();

        }
        public void InitJSIOClass(String objName, object objClass, Object objwin)
        {
            CefSharpSettings.LegacyJavascriptBindingEnabled = true;
            CefSharpSettings.WcfEnabled = true;
            // The bridge object becomes reachable from page script under objName with async
            // binding.
            chromiumWebBrowser.JavascriptObjectRepository.Register(objName, objClass, isAsync: true, BindingOptions.DefaultBinder);
        }
        public override void ReLoad(string url)
        {
            chromiumWebBrowser.Load(url);
        }
        public override void Close()
        {
            if (chromiumWebBrowser != null)
            {
                // CloseBrowser(false) lets the page's unload handlers run; the control is disposed
                // afterwards unless disposal has already begun.
                chromiumWebBrowser.GetBrowser().CloseBrowser(false);
                if (chromiumWebBrowser != null && !chromiumWebBrowser.Disposing)
                {
                    chromiumWebBrowser.Dispose();
                }
            }
        }
        public override object GetCefsharpObj() {
            return chromiumWebBrowser;
        }

        public override string GetHomePage()
        {
            return m_HomePage;
        }
        /// <summary>
        /// GetHomePage returns the URL passed to Init, while this returns the one the browser
        /// currently shows.
        /// </summary>
        public override string GetCurrentPage()
        {
            return chromiumWebBrowser.Address;
        }
        public ChromiumWebBrowser chromiumWebBrowser { get; set; }
        private void ChromeBrowser_FrameLoadEnd(object sender, FrameLoadEndEventArgs args)
        {
        }
        private void ChromeBrowser_IsBrowserInitializedChanged(object sender, IsBrowserInitializedChangedEventArgs args)
        {
            if (args.IsBrowserInitialized)
            {
                chromiumWebBrowser.ShowDevTools();
            }
        }
    }
}
