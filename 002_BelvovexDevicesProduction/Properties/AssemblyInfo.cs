using System.Reflection;
using Belvovex.Devices.Common;
using Belvovex.Devices.Production;

[assembly: AssemblyTitle("Belvovex.Devices.Production")]
[assembly: AssemblyProduct("Belvovex.Devices.Production")]
[assembly: AssemblyVersion("1.0.0.0")]

// The host finds the module through this attribute (003_BriroNix/src/ModuleLoader.cs).
[assembly: ModuleDeclaration(typeof(ProductionModuleSelector))]
