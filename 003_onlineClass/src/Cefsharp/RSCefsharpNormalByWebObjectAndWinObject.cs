/*
 * Hosts a Chromium browser that also lets the user drag its owning window by pressing inside a
 * draggable area of the page. Init installs the drag, popup, menu and request handlers and waits
 * for the native browser to exist. It then hooks the browser widget's messages. A left-button
 * press inside the DragDropHandler's draggableRegion is turned into a title-bar press posted to
 * the window stored in m_Win. InitJSIOClass must therefore supply that window before any drag can
 * work.
 */
using CefSharp.WinForms;
using CefSharp;
using System;

namespace onlineClass.Cefsharp
{
    public class RSCefsharpNormalByWebObjectAndWinObject : RSCefsharpBase
    {
        public delegate void SendHandleMessageDelegate();

        public  ChromiumWebBrowser chromiumWebBrowser { get; set; } // 谷歌内核
        private string m_HomePage;//主页地址
        /// <summary>
        /// Set by InitJSIOClass. SendHandleMessage casts it to RSCefsharpShowWindow, so it must
        /// hold that window type when a press reaches the draggable region.
        /// </summary>
        public object m_Win;

        public override void Init(string url)
        {
            m_HomePage = url;

            chromiumWebBrowser = new ChromiumWebBrowser(url: url);
            chromiumWebBrowser.DragHandler = new CefClass.DragDropHandler();//拖动的类
            chromiumWebBrowser.LifeSpanHandler = new CefClass.OpenPageSelf();//不允许弹窗
            chromiumWebBrowser.MenuHandler = new CefClass.MenuHandler();//右键菜单问题
            chromiumWebBrowser.RequestHandler = new CefClass.RSRequestHandler();//拦截服务器返回的头文件
            // The widget message hook needs the native browser, so it is installed from this event
            // instead of directly in Init.
            chromiumWebBrowser.IsBrowserInitializedChanged += ChromeBrowser_IsBrowserInitializedChanged;
        }
        public void InitJSIOClass(string objName, object objClass,object objwin)
        {
            CefSharpSettings.LegacyJavascriptBindingEnabled = true;
            CefSharpSettings.WcfEnabled = true;
            m_Win = objwin;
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
                chromiumWebBrowser.GetBrowser().CloseBrowser(false);
                // The hosting parent control is disposed instead of the browser object itself, and
                // then a forced collection of all generations follows.
                System.Windows.Forms.Control ct = chromiumWebBrowser.Parent;
                ct.Dispose();
                GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);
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
            return this.chromiumWebBrowser.Address;
        }
        private void ChromeBrowser_IsBrowserInitializedChanged(object sender, IsBrowserInitializedChangedEventArgs args)
        {
            if (args.IsBrowserInitialized)
            {
                CefClass.ChromeWidgetMessageInterceptor.SetupLoop(this.chromiumWebBrowser, (System.Windows.Forms.Message message) =>
                {
                    if (message.Msg == Win32Api.WM_LBUTTONDOWN)
                    {
                        // LParam carries the client coordinates with x in the low word and y in
                        // the high word; for example, 0x00140032 gives x=50, y=20.
                        var position = new System.Drawing.Point((int)message.LParam);

                        if ((this.chromiumWebBrowser.DragHandler as CefClass.DragDropHandler).draggableRegion.IsVisible(position))
                        {
                            // The capture release and window message run through the WPF
                            // application's dispatcher, so they execute on its UI thread.
                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(delegate
                            {
                                Win32Api.ReleaseCapture();
                                this.SendHandleMessage();
                            }));
                            //这里不知道为什么不能用win32api.releasecapture()结合win32api.sendmessage()使用，会导致窗体在拖动非常卡顿，使用sendhandlemessage()方法则消除该问题
                        }
                    }
                });
            }
        }
        public void SendHandleMessage()
        {
            // A maximized window is not moved, so the press is ignored there.
            if ((m_Win as onlineClass.MainView.RSCefsharpShowWindow).WindowState == System.Windows.WindowState.Maximized)
            {
                return;
            }
            // PostMessage queues a non-client left-button press with HT_CAPTION. Windows then
            // treats it as a press on the title bar and starts its own window-move loop, and the
            // call returns without waiting.
            Win32Api.PostMessage((m_Win as onlineClass.MainView.RSCefsharpShowWindow).m_hWnd, Win32Api.WM_NCLBUTTONDOWN, Win32Api.HT_CAPTION, 0);
        }
    }
}
