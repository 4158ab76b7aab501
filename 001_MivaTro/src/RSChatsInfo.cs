using System;
using Newtonsoft;
using Newtonsoft.Json.Linq;

namespace MivaTro
{
    public static class RSChatsInfo
    {
        public static void AddChatsInfo(string userName, string content)
        {
            JObject joCharsInfo = new JObject();
            joCharsInfo["userName"] = userName;
            joCharsInfo["sendTimeStr"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            joCharsInfo["contentType"] = 1;
            joCharsInfo["content"] = content;
            RSShellData.g_chatJsonArr.Add(joCharsInfo);
        }
    }
}
