/*
 * RestSharp client with a 10-second timeout; its shared WebProxy has no address, so requests go
 * directly to the server instead of through the system proxy.
 */
using RestSharp;
using RestSharp.Authenticators;
using System.Net;

namespace MivaTro.DerivedClass
{
    public class MyRestClient : RestClient
    {
        public  static WebProxy proxyNull1 = new WebProxy()
        {
            Address = null,
            UseDefaultCredentials = false,
            Credentials = null,
        };
        public MyRestClient(string url) : base(url)
        {
            Proxy = proxyNull1;
            Timeout = 10000;
        }
    }
}
