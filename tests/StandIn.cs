using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Belvovex.Devices.Common;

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
            // Each instance gets its own settings file, which Dispose deletes.
            string settings = _settings = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".json");
            File.WriteAllText(settings, settingsJson);
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DeviceStandIn.exe");
            // Both paths are quoted so that spaces in them stay within one argument.
            _process = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" \"" + settings + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            string line;
            // The constructor blocks until the process prints "ready", so clients connect only
            // after it is listening. A null line means output closed because the process ended.
            while ((line = _process.StandardOutput.ReadLine()) != "ready")
            {
                if (line == null)
                {
                    throw new InvalidOperationException("DeviceStandIn ended before it was ready");
                }
            }
        }

        /// <summary>One host command: SetConnection, Connect, ReadDescription, the command, Disconnect.</summary>
        internal static DeviceDescription Run<TCommand>(DeviceController controller) where TCommand : ApplicationCommand
        {
            var monitor = new Monitor();
            // The connection is set before Connect. The finally block below disconnects even when
            // the description or the command throws.
            controller.SetConnection();
            controller.Connect(monitor);
            try
            {
                DeviceDescription description = controller.ReadDescription(monitor);
                // Single requires the controller to offer exactly one command of that type.
                controller.ApplicationCommands.OfType<TCommand>().Single().Run(controller, monitor);
                return description;
            }
            finally
            {
                controller.Disconnect();
            }
        }

        /// <summary>A loopback TCP port free at this moment: for a virtual USB listener (WIN32STANDIN_HID_PORT).</summary>
        internal static int FreePort()
        {
            // Port 0 lets the system pick a port, which is released again right away.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            // The process is killed only while it still runs. Waiting for its exit comes before
            // the settings file is deleted.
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
