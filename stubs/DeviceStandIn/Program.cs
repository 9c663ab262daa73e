// Stand-in for the devices (ENIP-2 family over Modbus RTU, IEC 60870-5-104 devices, ES PDC): not the devices' firmware.
using System;
using System.IO;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace DeviceStandIn
{
    /// <summary>
    /// Starts every device the settings file names and serves them until killed.
    /// Usage: mono DeviceStandIn.exe [settings.json]; the default file lies beside the exe.
    /// Prints "ready" once every listener is up.
    /// </summary>
    internal static partial class Program
    {
        private static void Main(string[] args)
        {
            string path = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DeviceStandIn.json");
            JObject settings = JObject.Parse(File.ReadAllText(path));

            StartModbus(settings);
            StartIec104(settings);
            StartPdc(settings);

            Console.WriteLine("ready");
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>The ENIP-2 family's Modbus RTU devices (TCP, UDP discovery, serial pty, virtual HID).</summary>
        static partial void StartModbus(JObject settings);

        /// <summary>The IEC 60870-5-104 devices (ЭНИП-2 (PMU), ЭНМВ-3) and the PMU's service link.</summary>
        static partial void StartIec104(JObject settings);

        /// <summary>The ES PDC web socket.</summary>
        static partial void StartPdc(JObject settings);
    }
}
