// Stand-in for the devices: the ЭНИП-2 (PMU) Modbus RTU service link on a serial pty, over the same state as its IEC 104 side.
using System;
using System.IO;
using DeviceStandIn.Modbus;
using Newtonsoft.Json.Linq;

namespace DeviceStandIn
{
    internal static partial class Program
    {
        /// <summary>"serviceLink": path of the pty link (relative paths from the program's folder); none, no service link.</summary>
        private static void StartPmuServiceLink(JObject settings, PmuStation pmu)
        {
            var link = (string)settings["serviceLink"];
            if (string.IsNullOrEmpty(link))
                return;

            link = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, link);
            SerialLine.Start(link, new ModbusSlave[] { new PmuServiceSlave(pmu) });
            Console.WriteLine("iec104: ЭНИП-2 (PMU) service link (Modbus RTU, unit 1, 9600) on {0}", link);
        }
    }

    /// <summary>
    /// Unit 1. Holding registers 0 firmware (major high), 3..5 MAC, 6..7 IP address, 8..9 subnet
    /// mask, 10..11 gateway, 12 ASDU address, 0x14..0x15 serial number (low word first); byte data
    /// low byte first in each register. Registers 1, 2, 13..0x13 are reserved (read 0, not
    /// writable); register 0 is read-only; nothing lies beyond 0x15.
    /// </summary>
    internal sealed class PmuServiceSlave : ModbusSlave
    {
        private const int RegisterCount = 0x16;
        private readonly PmuStation _pmu;
        private readonly ushort _firmware;

        public PmuServiceSlave(PmuStation pmu) : base(1)
        {
            _pmu = pmu;
            _firmware = (ushort)(pmu.Firmware.Major << 8 | pmu.Firmware.Minor);
        }

        protected override ushort[] ReadRegisters(bool special, int start, int count)
        {
            if (special || start + count > RegisterCount)
                throw new ModbusSlaveException(IllegalDataAddress);

            lock (_pmu.Lock)
            {
                ushort[] map = Map();
                var values = new ushort[count];
                Array.Copy(map, start, values, 0, count);
                return values;
            }
        }

        protected override void WriteRegisters(bool special, int start, ushort[] values)
        {
            lock (_pmu.Lock)
            {
                ushort[] map = Map();
                for (int i = 0; i < values.Length; i++)
                {
                    int register = start + i;
                    if (special || register == 0 || register == 1 || register == 2 || (register > 12 && register < 0x14) || register >= RegisterCount)
                        throw new ModbusSlaveException(IllegalDataAddress);
                    map[register] = values[i];
                }

                _pmu.MacAddress = Bytes(map, 3, 3);
                _pmu.IPAddress = Bytes(map, 6, 2);
                _pmu.SubnetMask = Bytes(map, 8, 2);
                _pmu.Gateway = Bytes(map, 10, 2);
                _pmu.AsduAddress = map[12];
                _pmu.SerialNumber = (uint)(map[0x14] | map[0x15] << 16);
                Console.WriteLine("service: register {0} <- {1}; S/N {2}, MAC {3}, IP {4}/{5}, gateway {6}, ASDU {7}", start, string.Join(" ", values),
                    _pmu.SerialNumber, BitConverter.ToString(_pmu.MacAddress), new System.Net.IPAddress(_pmu.IPAddress), new System.Net.IPAddress(_pmu.SubnetMask),
                    new System.Net.IPAddress(_pmu.Gateway), _pmu.AsduAddress);
            }
        }

        /// <summary>The registers as the PMU's state gives them now.</summary>
        private ushort[] Map()
        {
            var map = new ushort[RegisterCount];
            map[0] = _firmware;
            Words(_pmu.MacAddress).CopyTo(map, 3);
            Words(_pmu.IPAddress).CopyTo(map, 6);
            Words(_pmu.SubnetMask).CopyTo(map, 8);
            Words(_pmu.Gateway).CopyTo(map, 10);
            map[12] = _pmu.AsduAddress;
            map[0x14] = (ushort)_pmu.SerialNumber;
            map[0x15] = (ushort)(_pmu.SerialNumber >> 16);
            return map;
        }

        private static ushort[] Words(byte[] bytes)
        {
            var words = new ushort[bytes.Length / 2];
            for (int i = 0; i < words.Length; i++)
                words[i] = (ushort)(bytes[2 * i] | bytes[2 * i + 1] << 8);
            return words;
        }

        private static byte[] Bytes(ushort[] map, int start, int count)
        {
            var bytes = new byte[2 * count];
            for (int i = 0; i < count; i++)
            {
                bytes[2 * i] = (byte)map[start + i];
                bytes[2 * i + 1] = (byte)(map[start + i] >> 8);
            }
            return bytes;
        }
    }
}
