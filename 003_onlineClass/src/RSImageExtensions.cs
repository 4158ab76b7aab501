using System.IO;
using System.Net;

namespace onlineClass
{
    public static class RSImageExtensions
    {
        //下载网络图片, 失败返回 null
        public static System.Drawing.Image GetImageFromNet(string url, string cookie = null, string referer = null)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                if (!string.IsNullOrWhiteSpace(cookie))
                {
                    request.Headers[HttpRequestHeader.Cookie] = cookie;
                }
                if (!string.IsNullOrWhiteSpace(referer))
                {
                    request.Referer = referer;
                }
                using (WebResponse response = request.GetResponse())
                using (Stream stream = response.GetResponseStream())
                {
                    // 图片使用期间流须保持打开
                    MemoryStream ms = new MemoryStream();
                    stream.CopyTo(ms);
                    ms.Position = 0;
                    return new System.Drawing.Bitmap(ms);
                }
            }
            catch
            {
                return null;
            }
        }
    }
}
