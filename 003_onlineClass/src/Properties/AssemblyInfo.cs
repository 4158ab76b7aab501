using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("onlineClass.Tests")]
// 1.3.4: the work bench version the client carries (RSWorkBenchPage_Ver010304)
[assembly: AssemblyVersion("1.3.4.0")]
