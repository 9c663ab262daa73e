// Stand-in for the devices: starts the IEC 60870-5-104 stations (ЭНИП-2 (PMU), ЭНМВ-3) and the PMU's RS-232 service link.
using System;
using System.Net;
using Newtonsoft.Json.Linq;

namespace DeviceStandIn
{
    internal static partial class Program
    {
        /// <summary>
        /// Reads the "iec104" section: "pmu" and "enmv3", each with address, port, asduAddress,
        /// password, serialNumber, firmware, mac and its coefficients; the PMU may name a
        /// "serviceLink" serial port for its Modbus RTU service link.
        /// </summary>
        static partial void StartIec104(JObject settings)
        {
            var section = settings["iec104"] as JObject;
            if (section == null)
                return;

            var pmuSettings = section["pmu"] as JObject;
            if (pmuSettings != null)
            {
                var pmu = new PmuStation(pmuSettings);
                StartIec104Server(pmuSettings, pmu, "ЭНИП-2 (PMU)");
                StartPmuServiceLink(pmuSettings, pmu);
            }

            var enmv3Settings = section["enmv3"] as JObject;
            if (enmv3Settings != null)
                StartIec104Server(enmv3Settings, new Enmv3Station(enmv3Settings), "ЭНМВ-3");
        }

        private static void StartIec104Server(JObject settings, Iec104Station station, string name)
        {
            IPAddress address = IPAddress.Parse((string)settings["address"] ?? "127.0.0.1");
            if (!IPAddress.IsLoopback(address))
                throw new ArgumentException("iec104: only loopback addresses are served: " + address);

            var endPoint = new IPEndPoint(address, (int?)settings["port"] ?? 2404);
            new Iec104Server(endPoint, station).Start();
            Console.WriteLine("iec104: {0} S/N {1}, ASDU {2} on {3}", name, station.SerialNumber, station.AsduAddress, endPoint);
        }
    }
}
