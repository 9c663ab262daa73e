// Stand-in for the maker's device library (Belvovex.Devices.dll): the base of a device module with settings kept as JSON.
using System;
using System.IO;
using System.Linq;
using Es.Common.Json;

namespace Belvovex.Devices.Common
{
    /// <summary>
    /// A device module: the root selector of its devices, whose entered settings (T) are saved
    /// to and opened from JSON files and kept between sessions in the host's autosave folder.
    /// </summary>
    public abstract class ModuleSelectorBase<T> : DeviceControllerSelector, IModule
    {
        private IApplication _application;

        protected ModuleSelectorBase(string displayName, string caption)
            : base(displayName, caption)
        {
        }

        /// <summary>Unique module name; the autosave file is named after it.</summary>
        public abstract string Name { get; }

        protected abstract T PersistentData { get; set; }

        public string DefaultExtension
        {
            get { return "json"; }
        }

        public string FileFilter
        {
            get { return "Файлы настроек (*.json)|*.json|Все файлы (*.*)|*.*"; }
        }

        private string AutosaveFile
        {
            get { return Path.Combine(_application.AutosavePath, Name + ".json"); }
        }

        /// <summary>
        /// Restores the settings of the last session and saves them again whenever a command
        /// stops. A missing or unreadable autosave file leaves the defaults, as the host does
        /// with its own state file.
        /// </summary>
        public void Register(IApplication application)
        {
            _application = application;
            try
            {
                if (File.Exists(AutosaveFile))
                    Load(AutosaveFile);
            }
            catch (Exception)
            {
            }
            _application.CommandStopped += (s, e) => Autosave();
        }

        public void Load(string path)
        {
            using (var reader = File.OpenText(path))
                PersistentData = new JsonSerializer().Deserialize<T>(reader);
        }

        public void Save(string path)
        {
            using (var writer = File.CreateText(path))
                new JsonSerializer().Serialize(writer, PersistentData);
        }

        private void Autosave()
        {
            if (_application != null)
                Save(AutosaveFile);
        }

        public void Dispose()
        {
            Autosave();
            foreach (var option in Options.OfType<IDisposable>())
                option.Dispose();
        }
    }
}
