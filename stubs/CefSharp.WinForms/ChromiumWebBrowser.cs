// Stands in for CefSharp.WinForms' ChromiumWebBrowser (embedded Chromium, not served): a plain WinForms control that
// keeps its address, its handlers and its bound JS objects and reports itself initialised once it has a window handle.
// It renders nothing.
using System;
using System.Windows.Forms;

namespace CefSharp.WinForms
{
    public class ChromiumWebBrowser : Control, IWebBrowser
    {
        private readonly StandInBrowser m_Browser;
        private bool m_bInitialized;

        public ChromiumWebBrowser(string url)
        {
            Address = url;
            m_Browser = new StandInBrowser(this);
        }

        public string Address { get; private set; }
        public ILifeSpanHandler LifeSpanHandler { get; set; }
        public IContextMenuHandler MenuHandler { get; set; }
        public IDragHandler DragHandler { get; set; }
        public IRequestHandler RequestHandler { get; set; }
        public IJavascriptObjectRepository JavascriptObjectRepository { get; } = new JavascriptObjectRepository();

        public event EventHandler<IsBrowserInitializedChangedEventArgs> IsBrowserInitializedChanged;

        public void Load(string url)
        {
            Address = url;
        }

        public IBrowser GetBrowser()
        {
            return m_Browser;
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (m_bInitialized)
                return;
            m_bInitialized = true;
            IsBrowserInitializedChanged?.Invoke(this, new IsBrowserInitializedChangedEventArgs(true));
        }

        private class StandInBrowser : IBrowser
        {
            private readonly ChromiumWebBrowser m_Owner;

            public StandInBrowser(ChromiumWebBrowser owner)
            {
                m_Owner = owner;
            }

            public void CloseBrowser(bool forceClose)
            {
            }

            public void Reload(bool ignoreCache = false)
            {
                m_Owner.Load(m_Owner.Address);
            }
        }
    }
}
