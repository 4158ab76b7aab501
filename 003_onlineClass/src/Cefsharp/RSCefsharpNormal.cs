/*
 * Wraps a WinForms ChromiumWebBrowser for general pages and registers no bridge object of its own.
 * Init creates the browser at the given URL, stores it as the home page, installs the pop-up and
 * context-menu handlers, and turns on the process-wide legacy JavaScript binding and WCF settings.
 * Close tears down both the browser and its parent control.
 */
using System;
using System.Windows.Forms;
using CefSharp;
using CefSharp.WinForms;
using onlineClass.Cefsharp.CefClass;

namespace onlineClass.Cefsharp
{
    public class RSCefsharpNormal : RSCefsharpBase
    {
        private string m_HomePage;
        public override void Init(string url)
        {

            m_HomePage = url;
            chromiumWebBrowser = new CefSharp.WinForms.ChromiumWebBrowser(url);
            chromiumWebBrowser.LifeSpanHandler = new CefClass.OpenPageSelf();
            chromiumWebBrowser.MenuHandler = new CefClass.MenuHandler();
            CefSharpSettings.LegacyJavascriptBindingEnabled = true;
            CefSharpSettings.WcfEnabled = true;

        }
        private void ChromeBrowser_IsBrowserInitializedChanged(object sender, IsBrowserInitializedChangedEventArgs args)
        {
            if (args.IsBrowserInitialized)
            {
                chromiumWebBrowser.ShowDevTools();
            }
        }
        public override void ReLoad(string url)
        {
            chromiumWebBrowser.Load(url);
        }
        public ChromiumWebBrowser chromiumWebBrowser { get; set; } 
        
        public override void Close() {
            if (chromiumWebBrowser != null) {
                // After the browser is asked to close, the parent WinForms control is disposed
                // rather than the browser itself, so the control must already sit inside a parent.
                // A forced full garbage collection follows.
                chromiumWebBrowser.GetBrowser().CloseBrowser(false);
                chromiumWebBrowser.Parent.Dispose();
                GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);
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
            return chromiumWebBrowser.Address;
        }
    }
}
