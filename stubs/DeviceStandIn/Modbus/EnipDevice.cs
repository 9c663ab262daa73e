// Stand-in for the devices: an ENIP-2 family device (ENIP-2 (2012), ENIP-2 (V2), ENMV) behind its Modbus RTU slave.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace DeviceStandIn.Modbus
{
    /// <summary>
    /// State seeded from one entry of the "modbus" settings, kept in memory: identity (type,
    /// supply, ratings, serial number, firmware), MAC address, password, calibration, event log.
    /// Special registers (0x64/0x65): information block 0..11, authorisation 0x9E28, clock 0x9C40,
    /// and per register map the MAC, flush, security and reset registers (the 2012 map also the
    /// production block 0xFDE8 and the calibration block 0xFA00..0xFA1F). Holding registers: the
    /// measurement block 0..91 computed from time, state and calibration; the reset register;
    /// the event count 0xEA64; file 1 is the event log.
    /// </summary>
    public class EnipDevice : ModbusSlave
    {
        private const ushort SecurityCode = 0x4553; // "ES"
        private const int InformationLength = 12;
        private const int AuthorizationRegister = 0x9E28;
        private const int ClockRegister = 0x9C40;
        private const int EventCountRegister = 0xEA64;
        private const int EventLogFile = 1;
        private const int MeasurementLength = 92;
        private const int CalibrationLength = 0x20;

        private const ushort EventReset = 0;
        private const ushort EventPowerOn = 1;
        private const ushort EventSettingsChanged = 4;

        private readonly RegisterMap _map;
        private readonly string _password;
        private readonly ushort[] _calibration = new ushort[CalibrationLength];
        private readonly List<byte[]> _events = new List<byte[]>();
        private byte[] _mac;
        private DateTime _started;
        private double _clockOffset;
        private bool _authorized;
        private bool _unlocked;

        private EnipDevice(byte address, RegisterMap map, string password)
            : base(address)
        {
            _map = map;
            _password = password;
            _started = DateTime.UtcNow;
        }

        public string Name { get; private set; }

        public ushort DeviceType { get; private set; }

        public ushort PowerType { get; private set; }

        /// <summary>10, 20, 40 = 100, 220, 380 V.</summary>
        public ushort VoltageCode { get; private set; }

        /// <summary>200 = 1 A, 1000 = 5 A.</summary>
        public ushort CurrentCode { get; private set; }

        public bool Iec61850 { get; private set; }

        public byte Hardware { get; private set; }

        public uint SerialNumber { get; private set; }

        public byte[] Firmware { get; private set; }

        public bool NewDesign { get; private set; }

        /// <summary>Network order.</summary>
        public byte[] Mac
        {
            get { return (byte[])_mac.Clone(); }
        }

        /// <summary>USB product id and string when the device is on the virtual USB; 0 when not.</summary>
        public ushort UsbProductId { get; private set; }

        public string UsbProduct { get; private set; }

        public ushort UsbVersion { get; private set; }

        /// <summary>Loopback address of its TCP side (port 80), null when it has none.</summary>
        public string TcpAddress { get; private set; }

        /// <summary>Device id of its discovery reply.</summary>
        public uint DiscoveryId { get; private set; }

        /// <summary>NetBIOS name of its discovery reply.</summary>
        public string NetName { get; private set; }

        /// <summary>
        /// One device from its settings: name, map ("2012" or "v2"), address, password, serial,
        /// firmware "a.b.c.d", hardware, deviceType, powerType, voltage, current, iec61850,
        /// newDesign, mac, calibration (array from 0xFA00), usb {productId, product, version},
        /// tcp {address, discoveryId, name}.
        /// </summary>
        public static EnipDevice FromSettings(JObject settings)
        {
            RegisterMap map = (string)settings["map"] == "2012" ? RegisterMap.Map2012 : RegisterMap.MapV2;
            var device = new EnipDevice((byte)((int?)settings["address"] ?? 1), map, (string)settings["password"] ?? string.Empty)
            {
                Name = (string)settings["name"] ?? "ENIP",
                DeviceType = (ushort)((int?)settings["deviceType"] ?? 2),
                PowerType = (ushort)((int?)settings["powerType"] ?? 1),
                VoltageCode = (ushort)((int?)settings["voltage"] ?? 20),
                CurrentCode = (ushort)((int?)settings["current"] ?? 1000),
                Iec61850 = (bool?)settings["iec61850"] ?? false,
                Hardware = (byte)((int?)settings["hardware"] ?? 10),
                SerialNumber = (uint?)settings["serial"] ?? 0xFFFFFFFF,
                Firmware = ((string)settings["firmware"] ?? "1.0.0.0").Split('.').Select(byte.Parse).ToArray(),
                NewDesign = (bool?)settings["newDesign"] ?? true,
                _mac = ParseMac((string)settings["mac"] ?? "00-00-00-00-00-00"),
            };

            for (int i = 0; i < CalibrationLength; i++)
                device._calibration[i] = 0x8000;
            device._calibration[0x1A] = 0x8000; // frequency correction 0, stored + 32768
            var calibration = settings["calibration"] as JArray;
            if (calibration != null)
            {
                for (int i = 0; i < calibration.Count && i < CalibrationLength; i++)
                    device._calibration[i] = (ushort)(int)calibration[i];
            }

            var usb = settings["usb"] as JObject;
            if (usb != null)
            {
                device.UsbProductId = ushort.Parse((string)usb["productId"], NumberStyles.HexNumber);
                device.UsbProduct = (string)usb["product"] ?? device.Name;
                device.UsbVersion = ushort.Parse((string)usb["version"] ?? "0100", NumberStyles.HexNumber);
            }

            var tcp = settings["tcp"] as JObject;
            if (tcp != null)
            {
                device.TcpAddress = (string)tcp["address"] ?? "127.0.0.1";
                device.DiscoveryId = uint.Parse((string)tcp["discoveryId"] ?? "32F2E202", NumberStyles.HexNumber);
                device.NetName = (string)tcp["name"] ?? "ENIP2";
            }

            device.AddEvent(EventPowerOn);
            return device;
        }

        /// <summary>The 50-byte reply to a discovery request ("ES" 06 00 00 00) for the given IPv4 address.</summary>
        public byte[] GetDiscoveryReply(byte[] ip)
        {
            var reply = new byte[50];
            reply[0] = (byte)'E';
            reply[1] = (byte)'S';
            reply[2] = 50;
            reply[4] = 1;
            BitConverter.GetBytes(DiscoveryId).CopyTo(reply, 6);
            BitConverter.GetBytes(SerialNumber).CopyTo(reply, 10);
            _mac.CopyTo(reply, 14);
            ip.CopyTo(reply, 20);
            new byte[] { 255, 0, 0, 0 }.CopyTo(reply, 24);
            ip.CopyTo(reply, 28);
            reply[32] = 0;
            reply[33] = 1;
            byte[] name = Encoding.ASCII.GetBytes((NetName + new string(' ', 15)).Substring(0, 15));
            name.CopyTo(reply, 34);
            return reply;
        }

        /// <summary>Serial number (LE in bytes 3..6) for the HID-level query 01 FF 01.</summary>
        public byte[] GetSerialReport()
        {
            return BitConverter.GetBytes(SerialNumber);
        }

        protected override ushort[] ReadRegisters(bool special, int start, int count)
        {
            ushort[] measurements = !special && start < MeasurementLength ? Measure() : null;
            var values = new ushort[count];
            for (int i = 0; i < count; i++)
            {
                int register = start + i;
                values[i] = special ? ReadSpecial(register)
                    : register < MeasurementLength ? measurements[register]
                    : ReadHolding(register);
            }

            return values;
        }

        protected override void WriteRegisters(bool special, int start, ushort[] values)
        {
            if (special)
                WriteSpecial(start, values);
            else
                WriteHolding(start, values);
        }

        protected override byte[] ReadFileRecord(int file, int record, int length)
        {
            if (file != EventLogFile || record >= _events.Count)
                throw new ModbusSlaveException(IllegalDataAddress);
            if (length != 4 && length != 0)
                throw new ModbusSlaveException(IllegalDataValue);

            return _events[record];
        }

        private ushort ReadHolding(int register)
        {
            if (register == EventCountRegister)
                return (ushort)_events.Count;

            return HoldingRegisters[register];
        }

        private void WriteHolding(int start, ushort[] values)
        {
            if (start < MeasurementLength)
                throw new ModbusSlaveException(IllegalDataAddress);

            if (start == _map.Reset || start == EventCountRegister)
            {
                RequireAuthorization();
                if (values.Length != 1 || values[0] != SecurityCode)
                    throw new ModbusSlaveException(IllegalDataValue);

                if (start == _map.Reset)
                    Reset();
                else
                    _events.Clear();
                return;
            }

            values.CopyTo(HoldingRegisters, start);
        }

        private ushort ReadSpecial(int register)
        {
            if (register < InformationLength)
            {
                byte[] block = GetInformationBlock();
                return (ushort)((block[2 * register] << 8) | block[2 * register + 1]);
            }

            if (register == AuthorizationRegister)
                return (ushort)(_authorized ? 1 : 0);

            if (register >= _map.Mac && register < _map.Mac + 3)
            {
                // The six bytes as they lie in the device's memory, read as little-endian words.
                int k = register - _map.Mac;
                return (ushort)(_mac[2 * k] | (_mac[2 * k + 1] << 8));
            }

            if (register >= ClockRegister && register < ClockRegister + 3)
            {
                DateTime clock = Clock();
                long seconds = (long)(clock - Epoch).TotalSeconds;
                return register == ClockRegister ? (ushort)(seconds >> 16)
                    : register == ClockRegister + 1 ? (ushort)seconds
                    : (ushort)clock.Millisecond;
            }

            if (_map.Production >= 0 && register >= _map.Production && register < _map.Production + 4)
                return new[] { VoltageCode, CurrentCode, PowerType, DeviceType }[register - _map.Production];

            if (_map.Calibration >= 0 && register >= _map.Calibration && register < _map.Calibration + CalibrationLength)
            {
                if (!_unlocked)
                    throw new ModbusSlaveException(IllegalFunction);
                return _calibration[register - _map.Calibration];
            }

            return SpecialRegisters[register];
        }

        private void WriteSpecial(int start, ushort[] values)
        {
            if (start == AuthorizationRegister && values.Length == 17)
            {
                int length = values[0] & 0xFF;
                var password = new StringBuilder();
                for (int i = 0; i < length && i < 32; i++)
                {
                    ushort word = values[1 + i / 2];
                    password.Append((char)(i % 2 == 0 ? word >> 8 : word & 0xFF));
                }

                // An empty password ends the session; a wrong one is refused.
                _authorized = length > 0 && password.ToString() == _password;
                if (!_authorized)
                    _unlocked = false;
                StandInLog.Write("{0}: password {1}", Name, length == 0 ? "withdrawn" : _authorized ? "accepted" : "refused");
                return;
            }

            if (start == ClockRegister && values.Length == 3)
            {
                DateTime set = Epoch.AddSeconds(((uint)values[0] << 16) | values[1]).AddMilliseconds(values[2] % 1000);
                _clockOffset = (set - DateTime.UtcNow).TotalSeconds;
                return;
            }

            if (start == _map.Mac && values.Length == 3)
            {
                RequireAuthorization();
                for (int k = 0; k < 3; k++)
                {
                    _mac[2 * k] = (byte)values[k];
                    _mac[2 * k + 1] = (byte)(values[k] >> 8);
                }
                AddEvent(EventSettingsChanged);
                StandInLog.Write("{0}: MAC {1}", Name, BitConverter.ToString(_mac));
                return;
            }

            if (start == _map.Security || start == _map.Flush)
            {
                RequireAuthorization();
                if (values.Length != 1 || values[0] != SecurityCode || (start == _map.Flush && !_unlocked))
                    throw new ModbusSlaveException(IllegalDataValue);

                if (start == _map.Security)
                {
                    _unlocked = true;
                }
                else
                {
                    // Erases the calibration page before it is written again; takes a while.
                    for (int i = 0; i < CalibrationLength; i++)
                        _calibration[i] = 0xFFFF;
                    Thread.Sleep(300);
                }
                return;
            }

            if (_map.Production >= 0 && start == _map.Production && values.Length == 4)
            {
                RequireAuthorization();
                if (!new[] { 10, 20, 40 }.Contains(values[0]) || !new[] { 200, 1000 }.Contains(values[1])
                    || values[2] < 1 || values[2] > 4 || values[3] > 6)
                    throw new ModbusSlaveException(IllegalDataValue);

                VoltageCode = values[0];
                CurrentCode = values[1];
                PowerType = values[2];
                DeviceType = values[3];
                AddEvent(EventSettingsChanged);
                StandInLog.Write("{0}: production {1}", Name, string.Join(" ", values));
                return;
            }

            if (_map.Calibration >= 0 && start >= _map.Calibration && start + values.Length <= _map.Calibration + CalibrationLength)
            {
                if (!_authorized || !_unlocked)
                    throw new ModbusSlaveException(IllegalFunction);

                values.CopyTo(_calibration, start - _map.Calibration);
                AddEvent(EventSettingsChanged);
                StandInLog.Write("{0}: calibration 0x{1:X4}: {2}", Name, start, string.Join(" ", values));
                return;
            }

            throw new ModbusSlaveException(IllegalDataAddress);
        }

        private void RequireAuthorization()
        {
            if (!_authorized)
                throw new ModbusSlaveException(IllegalFunction);
        }

        /// <summary>The restart a reset causes: permissions end, the uptime starts again.</summary>
        private void Reset()
        {
            _authorized = false;
            _unlocked = false;
            _started = DateTime.UtcNow;
            AddEvent(EventReset);
            StandInLog.Write("{0}: reset", Name);
        }

        /// <summary>24 bytes as EnipTest reads them from byte 3 of the reply.</summary>
        private byte[] GetInformationBlock()
        {
            var block = new byte[2 * InformationLength];
            block[0] = (byte)DeviceType;
            block[1] = (byte)(Iec61850 ? 1 : 0);
            block[2] = (byte)PowerType;
            block[3] = Hardware;
            BitConverter.GetBytes(SerialNumber).CopyTo(block, 4);
            Firmware.CopyTo(block, 8);
            block[18] = (byte)(NewDesign ? 1 : 0);
            BitConverter.GetBytes(VoltageCode).CopyTo(block, 20);
            BitConverter.GetBytes(CurrentCode).CopyTo(block, 22);
            return block;
        }

        /// <summary>
        /// The 92 measurement registers. Scales KU 1, KI 1, QU 100, QI 1000: U in 0.1 V, I in
        /// mA, P/Q/S in W, energies in Wh. Voltages and currents swing around the ratings, scaled
        /// by the calibration coefficients (0x8000 = 1); energy accumulates since the last reset.
        /// </summary>
        private ushort[] Measure()
        {
            var r = new ushort[MeasurementLength];
            DateTime now = DateTime.UtcNow;
            double t = (now - _started).TotalSeconds;
            double uPhase = (VoltageCode == 10 ? 100 : VoltageCode == 20 ? 220 : 380) / Math.Sqrt(3);
            double iRated = CurrentCode == 1000 ? 5 : 1;
            double phi = 0.5 + 0.1 * Math.Sin(2 * Math.PI * t / 45);
            var u = new double[3];
            var i = new double[3];
            for (int k = 0; k < 3; k++)
            {
                u[k] = uPhase * Coefficient(k) * (1 + 0.01 * Math.Sin(2 * Math.PI * t / 10 + k));
                i[k] = iRated * Coefficient(3 + k) * (0.5 + 0.1 * Math.Sin(2 * Math.PI * t / 30 + k));
            }

            double uMean = u.Average(), iMean = i.Average();
            double[] p = Enumerable.Range(0, 3).Select(k => u[k] * i[k] * Math.Cos(phi)).ToArray();
            double[] q = Enumerable.Range(0, 3).Select(k => u[k] * i[k] * Math.Sin(phi)).ToArray();
            double[] s = Enumerable.Range(0, 3).Select(k => u[k] * i[k]).ToArray();
            double[] block =
            {
                u[0] * 10, u[1] * 10, u[2] * 10, uMean * 10,
                u[0] * 10 * Math.Sqrt(3), u[1] * 10 * Math.Sqrt(3), u[2] * 10 * Math.Sqrt(3), uMean * 10 * Math.Sqrt(3),
                i[0] * 1000, i[1] * 1000, i[2] * 1000, iMean * 1000,
                p[0], p[1], p[2], p.Sum(), q[0], q[1], q[2], q.Sum(), s[0], s[1], s[2], s.Sum(),
            };
            for (int k = 0; k < 24; k++)
            {
                r[k] = Register(block[k]);
                r[24 + k] = Register(block[k] * 0.99); // first harmonic
            }

            for (int k = 0; k < 4; k++)
                r[48 + k] = Register(Math.Cos(phi) * 1000);
            r[52] = Register((50 + 0.02 * Math.Sin(2 * Math.PI * t / 20) + (_calibration[0x1A] - 0x8000) * 0.001) * 1000);
            r[54] = Register(uMean * 10);
            r[59] = Register(iMean * 1000);
            r[63] = 20;
            SetDouble(r, 64, p.Sum() * t / 3600);
            SetDouble(r, 68, q.Sum() * t / 3600);
            DateTime clock = Clock();
            SetDouble(r, 74, Math.Floor((clock - Epoch).TotalSeconds));
            r[76] = (ushort)clock.Millisecond;
            r[77] = Register(250 + 20 * Math.Sin(2 * Math.PI * t / 300));
            r[78] = 1;
            r[79] = 1;
            r[80] = 100;
            r[81] = 1000;
            return r;
        }

        /// <summary>Coefficient n of the calibration (Ua, Ub, Uc, Ia1, Ib1, Ic1 ...) as a factor; erased or absent = 1.</summary>
        private double Coefficient(int n)
        {
            ushort raw = _map.Calibration >= 0 ? _calibration[n] : (ushort)0x8000;
            return raw == 0xFFFF ? 1 : raw / 32768.0;
        }

        private static ushort Register(double value)
        {
            return (ushort)(int)Math.Round(Math.Max(short.MinValue, Math.Min(ushort.MaxValue, value)));
        }

        /// <summary>A 32-bit value, low register first.</summary>
        private static void SetDouble(ushort[] r, int index, double value)
        {
            uint v = (uint)Math.Max(0, value);
            r[index] = (ushort)v;
            r[index + 1] = (ushort)(v >> 16);
        }

        private DateTime Clock()
        {
            return DateTime.UtcNow.AddSeconds(_clockOffset);
        }

        /// <summary>Type, milliseconds, seconds since 1970, little-endian (as EnipTest reads file 1).</summary>
        private void AddEvent(ushort type)
        {
            DateTime clock = Clock();
            var record = new byte[8];
            BitConverter.GetBytes(type).CopyTo(record, 0);
            BitConverter.GetBytes((ushort)clock.Millisecond).CopyTo(record, 2);
            BitConverter.GetBytes((uint)(clock - Epoch).TotalSeconds).CopyTo(record, 4);
            _events.Add(record);
        }

        private static byte[] ParseMac(string text)
        {
            return text.Split('-', ':').Select(part => byte.Parse(part, NumberStyles.HexNumber)).ToArray();
        }

        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>Where a family's special registers lie.</summary>
        private sealed class RegisterMap
        {
            /// <summary>ENIP-2 (2012): MAC 0x9DFE, flush/security/reset 0xFA30..0xFA32, production 0xFDE8, calibration 0xFA00.</summary>
            public static readonly RegisterMap Map2012 = new RegisterMap
            {
                Mac = 0x9DFE, Flush = 0xFA30, Security = 0xFA31, Reset = 0xFA32, Production = 0xFDE8, Calibration = 0xFA00
            };

            /// <summary>ENIP-2 (V2), ENMV: MAC 0x9E3E, flush/security/reset 0xFA10..0xFA12.</summary>
            public static readonly RegisterMap MapV2 = new RegisterMap
            {
                Mac = 0x9E3E, Flush = 0xFA10, Security = 0xFA11, Reset = 0xFA12, Production = -1, Calibration = -1
            };

            public int Mac, Flush, Security, Reset, Production, Calibration;
        }
    }
}
