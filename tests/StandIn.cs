using System;
using System.Diagnostics;
using System.IO;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Runs DeviceStandIn.exe with the given settings until disposed.</summary>
    internal sealed class StandIn : IDisposable
    {
        private readonly Process _process;
        private readonly string _settings;

        public StandIn(string settingsJson)
        {
            string settings = _settings = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".json");
            File.WriteAllText(settings, settingsJson);
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DeviceStandIn.exe");
            _process = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" \"" + settings + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            string line;
            while ((line = _process.StandardOutput.ReadLine()) != "ready")
            {
                if (line == null)
                {
                    throw new InvalidOperationException("DeviceStandIn ended before it was ready");
                }
            }
        }

        public void Dispose()
        {
            if (!_process.HasExited)
            {
                _process.Kill();
            }
            _process.WaitForExit();
            _process.Dispose();
            File.Delete(_settings);
        }
    }
}
