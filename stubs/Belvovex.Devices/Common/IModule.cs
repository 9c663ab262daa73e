// Stand-in for the maker's device library (Belvovex.Devices.dll): a device module loaded by the host.
using System;

namespace Belvovex.Devices.Common
{
    /// <summary>
    /// A device module: a CascadingSelector listing its devices, with a public parameterless
    /// constructor, declared by its assembly with ModuleDeclarationAttribute.
    /// </summary>
    public interface IModule : IDisposable
    {
        void Register(IApplication application);

        void Load(string path);

        void Save(string path);

        string DefaultExtension { get; }

        string FileFilter { get; }
    }

    /// <summary>Names a module type of the assembly: [assembly: ModuleDeclaration(typeof(X))].</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ModuleDeclarationAttribute : Attribute
    {
        public ModuleDeclarationAttribute(Type moduleType)
        {
            ModuleType = moduleType;
        }

        public Type ModuleType { get; private set; }
    }
}
