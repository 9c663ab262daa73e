using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("Enip Test")]
[assembly: AssemblyDescription("Проверка счётчиков ЭНИП-2")]
[assembly: AssemblyProduct("Enip Test")]
[assembly: AssemblyCopyright("")]
[assembly: ComVisible(false)]
// Build and Revision are left to the compiler: days since 2000-01-01 and two-second steps, shown in the caption as the build date.
[assembly: AssemblyVersion("1.0.*")]
