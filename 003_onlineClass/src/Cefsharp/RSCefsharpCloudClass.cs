/*
 * Wraps an embedded Chromium browser with the same lifecycle as the other RSCefsharpBase hosts.
 * Init builds the control and stores the start URL as the home page, InitJSIOClass registers a
 * script-callable object, ReLoad navigates, and Close releases the browser. The class has no
 * access modifier, so it is internal to the assembly. Every member other than Init expects
 * chromiumWebBrowser to exist already.
 */
using CefSharp;
using CefSharp.WinForms;

namespace onlineClass.Cefsharp
{
    class RSCefsharpCloudClass : RSCefsharpBase
    {
        public ChromiumWebBrowser chromiumWebBrowser { get; set; } // 谷歌内核
        private string m_HomePage;//主页地址
        public override void Init(string url)
        {
            m_HomePage = url;

            chromiumWebBrowser = new ChromiumWebBrowser(url: url);

            chromiumWebBrowser.LifeSpanHandler = new CefClass.OpenPageSelf();//不允许弹窗
            chromiumWebBrowser.MenuHandler = new CefClass.MenuHandler();//右键菜单问题

        }
        private void ChromeBrowser_IsBrowserInitializedChanged(object sender, IsBrowserInitializedChangedEventArgs args)
        {
            if (args.IsBrowserInitialized)
            {
                chromiumWebBrowser.ShowDevTools();
            }
        }
        public void InitJSIOClass(string objName, object objClass)
        {
            // Static settings, so the binding mode changes for all browser instances, not only
            // this one.
            CefSharpSettings.LegacyJavascriptBindingEnabled = true;
            CefSharpSettings.WcfEnabled = true;

            // The registered object is asynchronous, so its methods return promises to page
            // script.
            chromiumWebBrowser.JavascriptObjectRepository.Register(objName, objClass, isAsync: true, options: BindingOptions.DefaultBinder);
        }
        public override void ReLoad(string url)
        {
            this.chromiumWebBrowser.Load(url);
        }
        public override void Close()
        {
            if (chromiumWebBrowser != null)
            {
                // Passing false requests a normal close, so unload handlers can run before the
                // browser goes away.
                chromiumWebBrowser.GetBrowser().CloseBrowser(false);
                if (chromiumWebBrowser != null && !chromiumWebBrowser.Disposing)
                {
                    chromiumWebBrowser.Dispose();
                }

            }
        }
        public override object GetCefsharpObj()
        {
            return this.chromiumWebBrowser;
        }

        public override string GetHomePage()
        {
            return m_HomePage;
        }
        public override string GetCurrentPage()
        {
            // Address follows the latest navigation, so after ReLoad it can differ from
            // GetHomePage, which keeps the URL given to Init.
            return this.chromiumWebBrowser.Address;
        }
    }
}
