/*
 * Shared contract for each browser host: start at a URL, navigate, close, expose the control, and
 * report home and current addresses.
 */
namespace onlineClass.Cefsharp
{
    public abstract class RSCefsharpBase
    {
        public abstract void Init(string url);
        public abstract void Close();
        public abstract void ReLoad(string url);
        public abstract object GetCefsharpObj();
        public abstract string GetHomePage();
        public abstract string GetCurrentPage();
    }
}
