/*
 * Request with a 10-second timeout and AppKey and AccessToken headers, read from static fields
 * when the request is constructed.
 */
using RestSharp;

namespace MivaTro.DerivedClass
{
    public class MyRestRequest : RestRequest
    {
        public MyRestRequest(Method method):base(method)
        {
            Timeout = 10000;
            AddHeader("AppKey", RSShellData.g_AppKey);
            AddHeader("AccessToken", MainApp.g_AccessToken);
        }
    }
}
