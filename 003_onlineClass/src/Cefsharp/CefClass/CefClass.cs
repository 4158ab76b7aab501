using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using CefSharp;
using CefSharp.WinForms;

namespace onlineClass.Cefsharp.CefClass
{
    // 不允许弹窗: a page that asks for a new window opens in the same browser
    public class OpenPageSelf : ILifeSpanHandler
    {
        public bool OnBeforePopup(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, string targetUrl, out IWebBrowser newBrowser)
        {
            newBrowser = null;
            chromiumWebBrowser.Load(targetUrl);
            return true;
        }
    }

    // 右键菜单: no context menu
    public class MenuHandler : IContextMenuHandler
    {
        public void OnBeforeContextMenu(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IMenuModel model)
        {
            model.Clear();
        }
    }

    // the page's -webkit-app-region areas, where a left press drags the window
    public class DragDropHandler : IDragHandler
    {
        public Region draggableRegion = new Region(Rectangle.Empty);

        public void OnDraggableRegionsChanged(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IList<DraggableRegion> regions)
        {
            Region region = new Region(Rectangle.Empty);
            if (regions != null)
            {
                foreach (DraggableRegion item in regions)
                {
                    Rectangle rect = new Rectangle(item.X, item.Y, item.Width, item.Height);
                    if (item.Draggable)
                        region.Union(rect);
                    else
                        region.Exclude(rect);
                }
            }
            draggableRegion = region;
        }
    }

    public class RSRequestHandler : IRequestHandler
    {
        public bool OnBeforeBrowse(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, string url, bool userGesture, bool isRedirect)
        {
            return false;
        }
    }

    // hands the messages of Chromium's render widget window to the host (the drag of a frameless window)
    public class ChromeWidgetMessageInterceptor : NativeWindow
    {
        private readonly Action<Message> m_ForwardAction;

        private ChromeWidgetMessageInterceptor(IntPtr hWnd, Action<Message> forwardAction)
        {
            m_ForwardAction = forwardAction;
            AssignHandle(hWnd);
        }

        public static void SetupLoop(ChromiumWebBrowser browser, Action<Message> forwardAction)
        {
            Thread thread = new Thread(() =>
            {
                for (int i = 0; i < 100 && !browser.IsDisposed; i++)
                {
                    IntPtr hWnd = IntPtr.Zero;
                    browser.Invoke(new Action(() => { hWnd = FindRenderWidget(browser.Handle); }));
                    if (hWnd != IntPtr.Zero)
                    {
                        browser.Invoke(new Action(() => { new ChromeWidgetMessageInterceptor(hWnd, forwardAction); }));
                        return;
                    }
                    Thread.Sleep(100);
                }
            });
            thread.IsBackground = true;
            thread.Start();
        }

        private static IntPtr FindRenderWidget(IntPtr hParent)
        {
            IntPtr found = IntPtr.Zero;
            EnumChildWindows(hParent, (hWnd, lParam) =>
            {
                StringBuilder name = new StringBuilder(256);
                GetClassName(hWnd, name, name.Capacity);
                if (name.ToString() == "Chrome_RenderWidgetHostHWND")
                {
                    found = hWnd;
                    return false;
                }
                return true;
            }, IntPtr.Zero);
            return found;
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            m_ForwardAction(m);
        }

        private delegate bool EnumWindowProc(IntPtr hWnd, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern bool EnumChildWindows(IntPtr hWndParent, EnumWindowProc lpEnumFunc, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetClassName(IntPtr hWnd, StringBuilder lpClassName, int nMaxCount);
    }
}
