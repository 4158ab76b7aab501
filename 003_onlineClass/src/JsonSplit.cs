using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace onlineClass
{
    public class JsonSplit
    {
        //是否是 json 对象或数组
        public static bool IsJson(string json)
        {
            if (string.IsNullOrWhiteSpace(json))
            {
                return false;
            }
            try
            {
                JToken token = JToken.Parse(json);
                return token.Type == JTokenType.Object || token.Type == JTokenType.Array;
            }
            catch (JsonReaderException)
            {
                return false;
            }
        }
    }
}
