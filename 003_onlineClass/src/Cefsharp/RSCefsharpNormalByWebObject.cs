/*
 * Wraps a WinForms ChromiumWebBrowser for pages that receive a script bridge object. Init creates
 * the browser and records its home page. InitJSIOClass, which needs Init to have run first, sets
 * the process-wide binding flags and registers the object, and Close tears the browser down.
 * FrameLoadEnd, when raised, tells the app controller on the UI thread that loading has finished.
 */
using CefSharp;
using CefSharp.WinForms;
using onlineClass.Cefsharp.CefClass;
using System;
using System.Windows.Forms;

namespace onlineClass.Cefsharp
{
    public class RSCefsharpNormalByWebObject : RSCefsharpBase
    {
        private string m_HomePage;
        public override void Init(string url)
        {
            m_HomePage = url;
            chromiumWebBrowser = new CefSharp.WinForms.ChromiumWebBrowser(url);

            chromiumWebBrowser.LifeSpanHandler = new CefClass.OpenPageSelf();
            chromiumWebBrowser.MenuHandler = new CefClass.MenuHandler();
        }
        private void FrameLoadEnd(object sender, FrameLoadEndEventArgs args) {
            // Invoke blocks the thread that raised the event until the controller has handled it
            // on the WPF UI thread.
            System.Windows.Application.Current.Dispatcher.Invoke(() => {
                (System.Windows.Application.Current as App).AppController.OperateEvent(RSShellData.AppOperateEvent.WebLoadEndToShowCefWinEvent, null);
                return;
            });
        }
        private void ChromeBrowser_IsBrowserInitializedChanged(object sender, IsBrowserInitializedChangedEventArgs args)
        {
            if (args.IsBrowserInitialized)
            {
                chromiumWebBrowser.ShowDevTools();
            }
        }

        public void InitJSIOClass(String objName, object objClass)
        {
            CefSharpSettings.LegacyJavascriptBindingEnabled = true;
            CefSharpSettings.WcfEnabled = true;
            // The object is registered for async binding, so page script reaches its methods under
            // objName.
            chromiumWebBrowser.JavascriptObjectRepository.Register(objName, objClass, isAsync: true, BindingOptions.DefaultBinder);
        }
        public override void ReLoad(string url)
        {
            chromiumWebBrowser.Load(url);
        }
        public ChromiumWebBrowser chromiumWebBrowser { get; set; } 
        
        public override void Close() {
            // Any exception during close, such as one from a null Parent, is caught and dropped,
            // so failures here do not reach the caller.
            try
            {
                if (chromiumWebBrowser != null)
                {
                    chromiumWebBrowser.GetBrowser().CloseBrowser(false);
                    // The parent control is disposed rather than the browser, and a forced full
                    // garbage collection then runs.
                    chromiumWebBrowser.Parent.Dispose();
                    GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);
                }
            }
            catch {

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
