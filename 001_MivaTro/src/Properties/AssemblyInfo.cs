using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("onlineClass.Tests")]
[assembly: InternalsVisibleTo("onlineClass")]
