/*
 * Scans a folder for .dll files, loads each one as an assembly, and creates the module types that
 * its ModuleDeclarationAttribute attributes declare. Control runs from LoadDirectory through
 * GetDlls, LoadFile, LoadAssembly and CheckAssembly to CreateModules and CreateModule. Failures
 * are logged through LoggingService and turned into an empty array or a null that is dropped, so
 * one bad file or type does not stop the rest.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Es.Common.Extensions;
using Belvovex.Devices.Common;

namespace BriroNix{
    ///<summary>
    ///Загружает модули устройств из dll-библиотек
    ///</summary>
    public class ModuleLoader{
        /// <summary>
        /// Starts as the shared no-op logger, so Log calls never need a null check.
        /// </summary>
        private LoggingService _loggingService = DefaultLoggingService;

        private static readonly LoggingService DefaultLoggingService = new NullLoggingService();

        public LoggingService LoggingService {
            get { return _loggingService;  }
            // Assigning null restores the no-op logger instead of storing null.
            set { _loggingService = value ?? DefaultLoggingService;  }
        }

        /// <summary>
        /// Загружает модули устройств из dll-библиотек, находящихся по указанному пути
        /// </summary>
        /// <param name="path">путь к загружаемым файлам</param>
        /// <returns>массив загруженных модулей</returns>
        public IModule[] LoadDirectory(string path){
            // Modules from all files are flattened into one array, in the order Directory.GetFiles
            // returns the files.
            return GetDlls(path)
                .SelectMany(x=> LoadFile(x))
                .ToArray();
        }

        private string[] GetDlls(string path){
            // The search pattern can also match longer extensions such as .dllx, so the Where
            // check keeps only names that end exactly in .dll, ignoring case.
            return Directory.GetFiles(path, "*.dll")
                .Where(name=> name.ToLowerInvariant().EndsWith(".dll"))
                .ToArray();
        }

        private IModule[] LoadFile(string file){
            var assembly = LoadAssembly(file);
            // A null or rejected assembly gives an empty array rather than null, which SelectMany
            // in LoadDirectory relies on.
            return CheckAssembly(assembly, file)
                ? CreateModules(assembly)
                : new IModule[0];
        }

        private IModule[] CreateModules(Assembly assembly){
            return  
                GetAttributes(assembly)
                .Select(x=> x.ModuleType)
                .Select(x=> CreateModule(x))
                .Where(x=> x != null)
                .ToArray();
        }

        private ModuleDeclarationAttribute[] GetAttributes(Assembly assembly){
            try{
                return assembly.GetAttributes<ModuleDeclarationAttribute>().ToArray();              
            }catch(Exception e){
                var message = String.Format("Ошибка инициализации сборки {0} из файла {1}", 
                    GetAssemblyName(assembly), 
                    GetAssemblyLocation(assembly));
                Log(message, e);
                return new ModuleDeclarationAttribute[0];
            }
        }

        private Assembly LoadAssembly(string file){
            try{
                // LoadFrom can return an assembly with the same identity that was already loaded
                // from another path, and CheckAssembly detects that case.
                return Assembly.LoadFrom(file);
            }catch (Exception e){
                Log("Ошибка загрузки сборки из файла " + file, e);
                return null;
            }
        }

        private bool CheckAssembly(Assembly assembly, string file){
            if (assembly == null)
                return false;

            // Accepts the assembly only if it was actually loaded from this file. Comparing full
            // paths while ignoring case treats a relative file argument and its resolved path as
            // equal.
            if (String.Equals(assembly.Location, Path.GetFullPath(file), StringComparison.OrdinalIgnoreCase))
                return true;

            var message = String.Format("Невозможно загрузить сборку {0} из файла {1}, так она уже загружена из {2}", 
                GetAssemblyName(assembly), 
                GetFileName(file), 
                GetAssemblyLocation(assembly));
            Log(message);
            return false;
        }

        private IModule CreateModule(Type type){
            try{
                // The type needs a public parameterless constructor. Any exception, including one
                // thrown by the constructor, is logged and the type is skipped.
                return Activator.CreateInstance(type) as IModule;
            }catch (Exception e){
                Log("Ошибка инициализации типа " + type.Name, e);
                return null;
            }
        }

        private void Log(string message) {
            LoggingService.Log(message);
        }

        private void Log(string message, Exception e)
        {
            LoggingService.Log(message);
            LoggingService.LogException(e);
        }

        private static string GetAssemblyName(Assembly assembly){
            return new AssemblyName(assembly.FullName).Name;
        }

        private static string GetAssemblyLocation(Assembly assembly){
            return GetFileName(assembly.Location);
        }

        private static string GetFileName(string path){
            var file = new FileInfo(path);
            // Keeps only the parent folder and the file name, so C:\app\modules\a.dll becomes
            // modules\a.dll on Windows.
            return Path.Combine(file.Directory.Name, file.Name);
        }

        private class NullLoggingService : LoggingService{
            public void Log(string message){ }

            public void LogException(Exception exception){ }
        }
    }
}
