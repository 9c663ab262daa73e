// Stand-in for the devices: starts the ENIP-2 family's Modbus devices from the "modbus" settings.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DeviceStandIn.Modbus;
using Newtonsoft.Json.Linq;

namespace DeviceStandIn
{
    internal static partial class Program
    {
        /// <summary>
        /// "modbus": { "log": bool, "serial": path of the RS-485 line's pty link (relative paths
        /// from the program's folder), "hidPort": port of the virtual USB listener,
        /// "devices": [ see EnipDevice.FromSettings ] }. Every device is on the serial line by its
        /// address; those with "usb" on the virtual USB, those with "tcp" on TCP port 80 of that
        /// address and in the discovery on UDP 4553.
        /// </summary>
        static partial void StartModbus(JObject settings)
        {
            var modbus = settings["modbus"] as JObject;
            if (modbus == null)
                return;

            StandInLog.Enabled = (bool?)modbus["log"] ?? false;
            List<EnipDevice> devices = ((JArray)modbus["devices"] ?? new JArray())
                .Select(device => EnipDevice.FromSettings((JObject)device))
                .ToList();

            var serial = (string)modbus["serial"];
            if (!string.IsNullOrEmpty(serial))
                SerialLine.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, serial), devices.Cast<ModbusSlave>().ToList());

            int? hidPort = (int?)modbus["hidPort"];
            if (hidPort != null)
                EnipHidLink.Start(hidPort.Value, devices.Where(device => device.UsbProductId != 0).ToList());

            List<EnipDevice> networked = devices.Where(device => device.TcpAddress != null).ToList();
            foreach (EnipDevice device in networked)
                EnipTcpLink.Start(device);
            if (networked.Count > 0)
                EnipDiscovery.Start(networked);
        }
    }
}
