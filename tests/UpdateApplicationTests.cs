using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using Xunit;

namespace Tests
{
    public class UpdateApplicationTests
    {
        [Fact]
        public void LauncherUnpacksPackageOverWorkingDirectory()
        {
            string app = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(app);
            // a.txt must be overwritten. kept.txt is absent from the package and must survive.
            File.WriteAllText(Path.Combine(app, "a.txt"), "old");
            File.WriteAllText(Path.Combine(app, "kept.txt"), "kept");
            string package = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".zip");
            using (ZipArchive zip = ZipFile.Open(package, ZipArchiveMode.Create))
            {
                using (var w = new StreamWriter(zip.CreateEntry("a.txt").Open())) w.Write("new");
                // The entry in sub/ checks that the launcher creates subfolders.
                using (var w = new StreamWriter(zip.CreateEntry("sub/b.txt").Open())) w.Write("b");
            }

            string launcher = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UpdateApplication.exe");
            // The launcher unpacks into its working directory, not next to its own executable.
            var start = new ProcessStartInfo("mono", "\"" + launcher + "\" \"" + package + "\"") { WorkingDirectory = app, UseShellExecute = false, RedirectStandardError = true };
            // Stderr is read to the end before WaitForExit so a full pipe cannot stall the child.
            // It becomes the message when the exit code is nonzero.
            using (Process p = Process.Start(start)) { string error = p.StandardError.ReadToEnd(); p.WaitForExit(); Assert.True(p.ExitCode == 0, error); }

            Assert.Equal("new", File.ReadAllText(Path.Combine(app, "a.txt")));
            Assert.Equal("b", File.ReadAllText(Path.Combine(app, "sub", "b.txt")));
            Assert.Equal("kept", File.ReadAllText(Path.Combine(app, "kept.txt")));
        }
    }
}
