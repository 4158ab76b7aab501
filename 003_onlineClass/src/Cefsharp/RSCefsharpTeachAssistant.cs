/*
 * Wraps a WinForms ChromiumWebBrowser for the teaching-assistant window and lets the page drag
 * that window. Init creates the browser with drag, pop-up, menu and request handlers and
 * subscribes to initialisation. Once the native browser exists, a message loop on the Chrome
 * widget watches left-button presses. A press inside the region kept by DragDropHandler becomes a
 * title-bar press on the host window, which InitJSIOClass must have supplied.
 */
using CefSharp;
using CefSharp.WinForms;
using onlineClass.Cefsharp.CefClass;
using System;
using System.Windows.Forms;
using static onlineClass.Cefsharp.CefClass.ChromeWidgetMessageInterceptor;

namespace onlineClass.Cefsharp
{
    class RSCefsharpTeachAssistant : RSCefsharpBase
    {
        //发送消息
        public delegate void SendHandleMessageDelegate();
        private string m_HomePage;

        public ChromiumWebBrowser chromiumWebBrowser { get; set; } 
        /// <summary>
        /// This is the host window given to InitJSIOClass; SendHandleMessage casts it to
        /// RSCefsharpShowWindow.
        /// </summary>
        public Object m_Win;
        public override void Init(string url)
        {
            m_HomePage = url;
            chromiumWebBrowser = new CefSharp.WinForms.ChromiumWebBrowser(url);

            chromiumWebBrowser.DragHandler = new CefClass.DragDropHandler();
            chromiumWebBrowser.LifeSpanHandler = new CefClass.OpenPageSelf();
            chromiumWebBrowser.MenuHandler = new CefClass.MenuHandler();
            chromiumWebBrowser.RequestHandler = new CefClass.RSRequestHandler();

            // Subscribing here means the drag loop is installed only after the native browser
            // exists.
            chromiumWebBrowser.IsBrowserInitializedChanged += ChromeBrowser_IsBrowserInitializedChanged;

        }
        public void InitJSIOClass(String objName, object objClass, Object objwin)
        {
            CefSharpSettings.LegacyJavascriptBindingEnabled = true;
            CefSharpSettings.WcfEnabled = true;
            m_Win = objwin;
            chromiumWebBrowser.JavascriptObjectRepository.Register(objName, objClass, isAsync: true, BindingOptions.DefaultBinder);
        }
        public override void ReLoad(string url)
        {
            chromiumWebBrowser.Load(url);
        }
        public override void Close()
        {
            // The browser is closed without forcing, so page unload handlers may still run before
            // the control is disposed.
            chromiumWebBrowser.GetBrowser().CloseBrowser(false);
            if (chromiumWebBrowser != null)
            {
                chromiumWebBrowser.Dispose();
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
        private void ChromeBrowser_IsBrowserInitializedChanged(object sender, IsBrowserInitializedChangedEventArgs args)
        {
            if (args.IsBrowserInitialized)
            {
                // The callback receives the window messages delivered to the browser's Chrome
                // widget.
                ChromeWidgetMessageInterceptor.SetupLoop(this.chromiumWebBrowser, message =>
                {
                    if (message.Msg == Win32Api.WM_LBUTTONDOWN)
                    {
                        // LParam packs client coordinates with x in the low 16 bits and y in the
                        // high 16 bits, and Point(int) splits them the same way, so 0x00C80064
                        // gives (100, 200).
                        System.Drawing.Point pos = new System.Drawing.Point(message.LParam.ToInt32());
                        if (((DragDropHandler)this.chromiumWebBrowser.DragHandler).draggableRegion.IsVisible(pos))
                        {
                            System.Windows.Application.Current.Dispatcher.Invoke(() =>
                            {
                                // Mouse capture is released first so Windows can begin a move loop
                                // from the posted non-client press.
                                Win32Api.ReleaseCapture();
                                SendHandleMessage();
                            });
                        }
                    }
                });
            }
        }
        /// <summary>
        /// 发送消息
        /// </summary>
        public void SendHandleMessage()
        {
            // A maximised window is left alone; otherwise WM_NCLBUTTONDOWN with HTCAPTION makes
            // Windows treat the press as one on the caption bar and start dragging the window.
            if (((MainView.RSCefsharpShowWindow)m_Win).WindowState == System.Windows.WindowState.Maximized)
            {
                return;
            }
            Win32Api.PostMessage(((MainView.RSCefsharpShowWindow)m_Win).m_hWnd, Win32Api.WM_NCLBUTTONDOWN, Win32Api.HTCAPTION, 0);
        }
    }
    
}
