// Stands in for CefSharp (CefSharp.dll and CefSharp.Core, the embedded Chromium browser; not served): the settings,
// the start call, the JS binding repository and the handler interfaces the client sets. Nothing is rendered here.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace CefSharp
{
    public class CefSettings
    {
        public IDictionary<string, string> CefCommandLineArgs { get; } = new Dictionary<string, string>();
        public string BrowserSubprocessPath { get; set; }
    }

    public static class Cef
    {
        public static bool Initialize(CefSettings settings)
        {
            return true;
        }
    }

    public static class CefSharpSettings
    {
        public static bool LegacyJavascriptBindingEnabled { get; set; }
        public static bool WcfEnabled { get; set; }
    }

    public class BindingOptions
    {
        public static BindingOptions DefaultBinder { get; } = new BindingOptions();
    }

    public interface IJavascriptObjectRepository
    {
        void Register(string name, object objectToBind, bool isAsync = false, BindingOptions options = null);
    }

    public class JavascriptObjectRepository : IJavascriptObjectRepository
    {
        private readonly Dictionary<string, object> m_Objects = new Dictionary<string, object>();

        public void Register(string name, object objectToBind, bool isAsync = false, BindingOptions options = null)
        {
            m_Objects[name] = objectToBind;
        }
    }

    public interface IBrowser
    {
        void CloseBrowser(bool forceClose);
        void Reload(bool ignoreCache = false);
    }

    public interface IFrame
    {
    }

    public interface IWebBrowser
    {
        string Address { get; }
        void Load(string url);
        IBrowser GetBrowser();
        IJavascriptObjectRepository JavascriptObjectRepository { get; }
    }

    public interface IMenuModel
    {
        bool Clear();
    }

    public class DraggableRegion
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public bool Draggable { get; set; }
    }

    public interface ILifeSpanHandler
    {
        bool OnBeforePopup(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, string targetUrl, out IWebBrowser newBrowser);
    }

    public interface IContextMenuHandler
    {
        void OnBeforeContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IMenuModel model);
    }

    public interface IDragHandler
    {
        void OnDraggableRegionsChanged(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IList<DraggableRegion> regions);
    }

    public interface IRequestHandler
    {
        bool OnBeforeBrowse(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, string url, bool userGesture, bool isRedirect);
    }

    public class IsBrowserInitializedChangedEventArgs : EventArgs
    {
        public bool IsBrowserInitialized { get; private set; }

        public IsBrowserInitializedChangedEventArgs(bool isBrowserInitialized)
        {
            IsBrowserInitialized = isBrowserInitialized;
        }
    }

    public class FrameLoadEndEventArgs : EventArgs
    {
    }

    public static class WebBrowserExtensions
    {
        // the stand-in runs no script; the call returns as CefSharp's does, before the page ran it
        public static void ExecuteScriptAsync(this IWebBrowser browser, string script)
        {
        }

        public static void ShowDevTools(this IWebBrowser browser)
        {
        }
    }
}
