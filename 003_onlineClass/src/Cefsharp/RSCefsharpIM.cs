/*
 * Wraps a WinForms ChromiumWebBrowser for the instant-messaging view. Init must run first: it
 * creates the browser at the given URL, remembers that URL as the home page, and installs the
 * pop-up and context-menu handlers. InitJSIOClass then exposes a bridge object to page script,
 * ReLoad navigates, and Close shuts the browser down and disposes the control.
 */
using CefSharp;
using CefSharp.WinForms;
using onlineClass.Cefsharp.CefClass;
using System;

namespace onlineClass.Cefsharp
{
    public class RSCefsharpIM : RSCefsharpBase
    {
        private string m_HomePage;
        public override void Init(string url)
        {
            m_HomePage = url;
            chromiumWebBrowser = new CefSharp.WinForms.ChromiumWebBrowser(url);
            
            chromiumWebBrowser.LifeSpanHandler = new CefClass.OpenPageSelf();
            chromiumWebBrowser.MenuHandler = new CefClass.MenuHandler();
            
        }
        private void ChromeBrowser_IsBrowserInitializedChanged(object sender, IsBrowserInitializedChangedEventArgs args)
        {
            // When this is raised with IsBrowserInitialized true, DevTools opens for the browser.
            if (args.IsBrowserInitialized)
            {
                chromiumWebBrowser.ShowDevTools();
            }
        }
        public override void ReLoad(string url)
        {
            chromiumWebBrowser.Load(url);
        }

        public void InitJSIOClass(String objName, object objClass)
        {
            // These CefSharpSettings flags are static, so setting them affects every browser in
            // the process; the object is then registered under objName for async binding with the
            // default binder.
            CefSharpSettings.LegacyJavascriptBindingEnabled = true;
            CefSharpSettings.WcfEnabled = true;
            chromiumWebBrowser.JavascriptObjectRepository.Register(objName, objClass, isAsync: true, BindingOptions.DefaultBinder);
        }

        public ChromiumWebBrowser chromiumWebBrowser { get; set; } 
        
        public override void Close()
        {
            if (chromiumWebBrowser != null)
            {
                // CloseBrowser(false) asks the browser to close while still letting the page's
                // unload handlers run; the control is then disposed unless disposal is already
                // under way.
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
        public override string GetCurrentPage()
        {
            // Unlike GetHomePage, this returns the URL the browser shows now, which changes with
            // navigation.
            return chromiumWebBrowser.Address;
        }
    }
}
