/*
 * Appends one chat entry to the shared RSShellData.g_chatJsonArr: a JSON object holding the user
 * name, the local send time as yyyy-MM-dd HH:mm:ss, content type 1 and the content.
 */
using System;
using Newtonsoft;
using Newtonsoft.Json.Linq;

namespace MivaTro
{
    public static class RSChatsInfo
    {
        public static void AddChatsInfo(string userName, string content)
        {
            JObject joChatsInfo = new JObject();
            joChatsInfo["userName"] = userName;
            joChatsInfo["sendTimeStr"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            joChatsInfo["contentType"] = 1;
            joChatsInfo["content"] = content;
            RSShellData.g_chatJsonArr.Add(joChatsInfo);
        }
    }
}
