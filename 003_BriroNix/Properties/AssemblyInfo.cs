using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("ES Конфигуратор")]
[assembly: AssemblyDescription("Конфигуратор устройств с подключаемыми модулями")]
[assembly: AssemblyProduct("BriroNix")]
[assembly: AssemblyCopyright("")]
[assembly: ComVisible(false)]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
