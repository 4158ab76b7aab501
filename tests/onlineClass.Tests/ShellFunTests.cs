using Newtonsoft.Json.Linq;
using onlineClass;
using Xunit;

namespace onlineClass.Tests
{
    public class ShellFunTests
    {
        // the replies' fields are read by a SelectToken path; a missing one gives default(T), not an error
        [Fact]
        public void GetJTokenValue_PathGivesValue_MissingGivesDefault()
        {
            JObject jo = JObject.Parse("{\"code\":0,\"data\":{\"name\":\"Li\",\"age\":12}}");
            Assert.Equal("Li", RSShellFun.GetJTokenValue<string>(jo, "data.name"));
            Assert.Equal(12, RSShellFun.GetJTokenValue<int>(jo, "data.age"));
            Assert.Null(RSShellFun.GetJTokenValue<string>(jo, "data.qq"));
            Assert.Equal(0, RSShellFun.GetJTokenValue<int>(jo, "total"));
        }

        // the client version sent as AppClientVersion and compared by the update check
        [Fact]
        public void AppVersion_IsTheAssemblyVersionInThreeParts()
        {
            Assert.Equal("10304", RSShellFun.get_AppVersion());
        }
    }
}
