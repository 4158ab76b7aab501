/*
 * Makes a RestSharp client send requests directly by giving it one shared proxy that has no
 * address, instead of the system default.
 */
using System.Net;
using RestSharp;

namespace MivaTro.UserControls
{
    public static class ExtensionMethods
    {
        public static void SetRestClientProxyNull(this RestClient rest)
        {
            rest.Proxy = proxyNull1;
        }

        public static WebProxy proxyNull1 = new WebProxy()
        {
            Address = null,
            UseDefaultCredentials = false,
            Credentials = null
        };
    }
}
