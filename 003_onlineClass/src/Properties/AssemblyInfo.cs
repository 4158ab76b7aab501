using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("onlineClass.Tests")]
