// Stands in for CefSharp's Cef and CefSettings (CefSharp assembly): Initialize accepts the settings and
// starts no browser process.
using System.Collections.Generic;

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
}
