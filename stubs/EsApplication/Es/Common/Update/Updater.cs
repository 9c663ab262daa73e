// Stand-in for the maker's shared library (EsApplication.dll): applies an update package.
using System.IO;
using System.IO.Compression;

namespace Es.Common.Update
{
    public class Updater
    {
        /// <summary>
        /// Unpacks the update package (a .zip of the application's files) over the current
        /// directory, the application's folder, replacing the files that are there.
        /// </summary>
        public void Update(string packagePath)
        {
            string target = Directory.GetCurrentDirectory();
            using (ZipArchive archive = ZipFile.OpenRead(packagePath))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    string path = Path.Combine(target, entry.FullName);
                    if (entry.FullName.EndsWith("/"))
                    {
                        Directory.CreateDirectory(path);
                        continue;
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                    entry.ExtractToFile(path, true);
                }
            }
        }
    }
}
