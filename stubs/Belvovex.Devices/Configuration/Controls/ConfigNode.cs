// Stand-in for the maker's device library (Belvovex.Devices.dll): a piece of device configuration with the type of its editor.
using System;

namespace Belvovex.Devices.Configuration.Controls
{
    /// <summary>
    /// Holds the data a controller reads and writes; derived nodes add the properties. The
    /// configuration panel shows it in a new editor of EditorType (a ConfigNodeEditor with a
    /// public parameterless constructor). A caption of "-" means no heading.
    /// </summary>
    public class ConfigNode : IDisposable
    {
        public ConfigNode(string caption, Type editorType)
        {
            if (editorType != null && !typeof(ConfigNodeEditor).IsAssignableFrom(editorType))
                throw new ArgumentException("The editor must be a ConfigNodeEditor", "editorType");

            Caption = caption;
            EditorType = editorType;
        }

        public string Caption { get; private set; }

        public Type EditorType { get; private set; }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
