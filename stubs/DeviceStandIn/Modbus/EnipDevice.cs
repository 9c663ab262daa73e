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
    /// supply, ratings, serial number, firmware), MAC address, password, calibration, event log,
    /// DIO channels with their TS log (EnipDevice.Dio.cs).
    /// Special registers (0x64 read / 0x65 write): information block 0..11, waveforms
    /// 0x9C40..0x9E1F (read), clock 0x9C40 and TU command 0x9C41 (write), AC TS voltages 0x9E20,
    /// authorisation 0x9E28, DIO quality 0x9E41, angle type 0x9E43 (FW 2.0.0.6 on), statistics
    /// 0xA028, USB-COM switch 0xFA18, and per register map the MAC, flush, security and reset
    /// registers (the 2012 map also the production block 0xFDE8 and the calibration block
    /// 0xFA00..0xFA1F). Holding registers: the measurement block 0..91 computed from time, state
    /// and calibration; the reset register; the TS log count 0xEA63 and the event count 0xEA64
    /// (writing 'ES' clears them). Files: 0 TS log, 1 event log, 2 DIO configuration, 3 DIO names.
    /// Coils (05): TU commands of old firmware. Anything else is answered with an exception.
    /// An authorisation lasts as long as the link (connection, USB opening) it was made on.
    /// </summary>
    public partial class EnipDevice : ModbusSlave
    {
        private const ushort SecurityCode = 0x4553; // "ES"
        private const int InformationLength = 12;
        private const int AuthorizationRegister = 0x9E28;
        private const int ClockRegister = 0x9C40;
        private const int TelecontrolRegister = 0x9C41;
        private const int WaveformRegister = 0x9C40;
        private const int WaveformLength = 80;
        private const int AcTsRegister = 0x9E20;
        private const int DioQualityRegister = 0x9E41;
        private const int AngleTypeRegister = 0x9E43;
        private const int StatisticsRegister = 0xA028;
        private const int StatisticsLength = 54;
        private const int UsbComRegister = 0xFA18;
        private const int TsCountRegister = 0xEA63;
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
        private bool _synchronized;
        private bool _authorized;
        private ModbusLink _authorizedLink;
        private bool _unlocked;
        private bool _usbCom;
        private readonly List<RegisterBlock> _specialBlocks = new List<RegisterBlock>();
        private readonly List<RegisterBlock> _holdingBlocks = new List<RegisterBlock>();

        private EnipDevice(byte address, RegisterMap map, string password)
            : base(address)
        {
            _map = map;
            _password = password;
            _started = DateTime.UtcNow;
        }

        /// <summary>Firmware a.b.c.d as 0xaabbccdd, as EnipTest compares it.</summary>
        public uint Version
        {
            get { return (uint)(Firmware[0] << 24 | Firmware[1] << 16 | Firmware[2] << 8 | Firmware[3]); }
        }

        /// <summary>0 cos φ, 1 tg φ, 2 φ in degrees: how registers 48..51 carry the power factor (FW 2.0.0.6 on).</summary>
        public byte AngleType { get; private set; }

        /// <summary>Changes are allowed on the link of the request being handled.</summary>
        private bool Authorized
        {
            get { return _authorized && _authorizedLink == Link; }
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
        /// newDesign, mac, angleType, calibration (array from 0xFA00), usb {productId, product,
        /// version}, tcp {address, discoveryId, name}, dio (see SeedDio).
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
                AngleType = (byte)((int?)settings["angleType"] ?? 0),
            };
            device.SeedDio(settings["dio"] as JArray);
            device.MapRegisters();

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

        protected override void OnRequest()
        {
            UpdateDio(DateTime.UtcNow);
        }

        /// <summary>
        /// Each register from the block it lies in (a read that starts in a block stays in it to
        /// its end; the 2012 map's MAC lies inside the waveform area), every block computed once
        /// per request; no block: exception 2.
        /// </summary>
        protected override ushort[] ReadRegisters(bool special, int start, int count)
        {
            var values = new ushort[count];
            RegisterBlock block = null;
            ushort[] read = null;
            for (int i = 0; i < count; i++)
            {
                int register = start + i;
                if (block == null || register >= block.First + block.Length)
                {
                    block = (special ? _specialBlocks : _holdingBlocks).FirstOrDefault(b => register >= b.First && register < b.First + b.Length);
                    if (block == null)
                        throw new ModbusSlaveException(IllegalDataAddress);
                    read = block.Read();
                }
                values[i] = read[register - block.First];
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

        /// <summary>TU command of old firmware: coil = TU number, FF00 switches it on (for 2 s), 0000 releases it.</summary>
        protected override void WriteCoil(int coil, bool on)
        {
            Telecontrol(coil, on, 2);
        }

        protected override byte[] ReadFileRecord(int file, int record, int length)
        {
            if (file != EventLogFile)
                return ReadDioFile(file, record, length);
            if (record >= _events.Count)
                throw new ModbusSlaveException(IllegalDataAddress);
            if (length != 4 && length != 0)
                throw new ModbusSlaveException(IllegalDataValue);

            return _events[record];
        }

        /// <summary>The blocks of registers this device has, by register map and firmware.</summary>
        private void MapRegisters()
        {
            Action<List<RegisterBlock>, int, int, Func<ushort[]>> add = (list, first, length, read) =>
                list.Add(new RegisterBlock { First = first, Length = length, Read = read });
            add(_holdingBlocks, 0, MeasurementLength, () => Measure(DateTime.UtcNow));
            add(_holdingBlocks, TsCountRegister, 1, () => new[] { (ushort)_tsLog.Count });
            add(_holdingBlocks, EventCountRegister, 1, () => new[] { (ushort)_events.Count });

            add(_specialBlocks, 0, InformationLength, () =>
            {
                byte[] block = GetInformationBlock();
                return Enumerable.Range(0, InformationLength).Select(k => (ushort)(block[2 * k] << 8 | block[2 * k + 1])).ToArray();
            });
            // The six bytes as they lie in the device's memory, read as little-endian words.
            add(_specialBlocks, _map.Mac, 3, () => Enumerable.Range(0, 3).Select(k => (ushort)(_mac[2 * k] | _mac[2 * k + 1] << 8)).ToArray());
            add(_specialBlocks, WaveformRegister, 6 * WaveformLength, Waveforms);
            add(_specialBlocks, AcTsRegister, 8, AcTsVoltages);
            add(_specialBlocks, AuthorizationRegister, 1, () => new[] { (ushort)(Authorized ? 1 : 0) });
            if (Version >= 0x01030005)
                add(_specialBlocks, DioQualityRegister, 2, () => { uint quality = DioQuality(); return new[] { (ushort)quality, (ushort)(quality >> 16) }; });
            if (Version >= 0x02000006)
                add(_specialBlocks, AngleTypeRegister, 1, () => new ushort[] { AngleType });
            add(_specialBlocks, StatisticsRegister, StatisticsLength, Statistics);
            add(_specialBlocks, UsbComRegister, 1, () => new[] { _usbCom ? SecurityCode : (ushort)0 });
            if (_map.Production >= 0)
                add(_specialBlocks, _map.Production, 4, () => new[] { VoltageCode, CurrentCode, PowerType, DeviceType });
            if (_map.Calibration >= 0)
            {
                add(_specialBlocks, _map.Calibration, CalibrationLength, () =>
                {
                    if (!_unlocked)
                        throw new ModbusSlaveException(IllegalFunction);
                    return (ushort[])_calibration.Clone();
                });
            }
        }

        private void WriteHolding(int start, ushort[] values)
        {
            if (start != _map.Reset && start != EventCountRegister && start != TsCountRegister)
                throw new ModbusSlaveException(IllegalDataAddress);

            RequireAuthorization();
            if (values.Length != 1 || values[0] != SecurityCode)
                throw new ModbusSlaveException(IllegalDataValue);

            if (start == _map.Reset)
                Reset();
            else if (start == EventCountRegister)
                _events.Clear();
            else
                _tsLog.Clear();
            StandInLog.Write("{0}: 0x{1:X4} cleared", Name, start);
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
                _authorizedLink = Link;
                if (!_authorized)
                    _unlocked = false;
                StandInLog.Write("{0}: password {1}", Name, length == 0 ? "withdrawn" : _authorized ? "accepted" : "refused");
                return;
            }

            if (start == ClockRegister && values.Length == 3)
            {
                DateTime set = Epoch.AddSeconds(((uint)values[0] << 16) | values[1]).AddMilliseconds(values[2] % 1000);
                _clockOffset = (set - DateTime.UtcNow).TotalSeconds;
                _synchronized = true;
                StandInLog.Write("{0}: clock set to {1:O}", Name, set);
                return;
            }

            if (start == TelecontrolRegister && values.Length == 1)
            {
                // Low byte of the first data byte: TU number; 0x10: switch on (else release); second byte: seconds on.
                Telecontrol(values[0] >> 8 & 0x0F, (values[0] & 0x1000) != 0, values[0] & 0xFF);
                return;
            }

            if (start == UsbComRegister)
            {
                // The USB side becomes a USB-COM bridge until the next reset; the flag reads back here.
                if (values.Length != 1 || values[0] != SecurityCode)
                    throw new ModbusSlaveException(IllegalDataValue);
                _usbCom = true;
                StandInLog.Write("{0}: USB-COM mode", Name);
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
                if (!Authorized || !_unlocked)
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
            if (!Authorized)
                throw new ModbusSlaveException(IllegalFunction);
        }

        /// <summary>The restart a reset causes: permissions end, the uptime starts again.</summary>
        private void Reset()
        {
            _authorized = false;
            _unlocked = false;
            _usbCom = false;
            _started = DateTime.UtcNow;
            Array.Clear(BytesIn, 0, BytesIn.Length);
            Array.Clear(BytesOut, 0, BytesOut.Length);
            LastError = 0;
            _tsCount = _tuCount = 0;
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
        /// by the calibration coefficients (0x8000 = 1), with a 5th voltage and a 3rd current
        /// harmonic; energy accumulates since the last reset; 72..73 the DIO states; 89 the
        /// diagnostic bits (bit 6: clock not synchronised since power-on).
        /// </summary>
        private ushort[] Measure(DateTime now)
        {
            var r = new ushort[MeasurementLength];
            Phasors phasors = GetPhasors(now);
            double t = phasors.T;
            double[] u = phasors.U, i = phasors.I;
            double phi = phasors.Phi, uThd = Math.Sqrt(1 + phasors.H5 * phasors.H5), iThd = Math.Sqrt(1 + phasors.H3 * phasors.H3);
            double[] p = Enumerable.Range(0, 3).Select(k => u[k] * i[k] * Math.Cos(phi)).ToArray();
            double[] q = Enumerable.Range(0, 3).Select(k => u[k] * i[k] * Math.Sin(phi)).ToArray();
            double[] s1 = Enumerable.Range(0, 3).Select(k => u[k] * i[k]).ToArray();
            double[] line = Enumerable.Range(0, 3).Select(k => Difference(u[k], phasors.Angle[k], u[(k + 1) % 3], phasors.Angle[(k + 1) % 3])).ToArray();
            Func<double[], double, double[]> block = (factor, h) => new[]
            {
                u[0] * 10 * factor[0], u[1] * 10 * factor[0], u[2] * 10 * factor[0], u.Average() * 10 * factor[0],
                line[0] * 10 * factor[0], line[1] * 10 * factor[0], line[2] * 10 * factor[0], line.Average() * 10 * factor[0],
                i[0] * 1000 * factor[1], i[1] * 1000 * factor[1], i[2] * 1000 * factor[1], i.Average() * 1000 * factor[1],
                p[0], p[1], p[2], p.Sum(), q[0], q[1], q[2], q.Sum(),
                s1[0] * h, s1[1] * h, s1[2] * h, s1.Sum() * h,
            };
            double[] total = block(new[] { uThd, iThd }, uThd * iThd), first = block(new[] { 1.0, 1.0 }, 1);
            for (int k = 0; k < 24; k++)
            {
                r[k] = Register(total[k]);
                r[24 + k] = Register(first[k]); // first harmonic
            }

            double pf = p.Sum() / s1.Sum();
            for (int k = 0; k < 4; k++)
            {
                double angle = k < 3 ? phi : Math.Acos(pf);
                r[48 + k] = AngleType == 2 && Version >= 0x02000006 ? Register(angle * 180 / Math.PI * 100)
                    : AngleType == 1 && Version >= 0x02000006 ? Register(Math.Tan(angle) * 1000) : Register(Math.Cos(angle) * 1000);
            }
            r[52] = Register(phasors.F * 1000);
            double[] uSeq = Sequences(u, phasors.Angle), iSeq = Sequences(i, phasors.Angle.Select(a => a - phi).ToArray());
            for (int k = 0; k < 3; k++)
            {
                r[53 + k] = Register(uSeq[k] * 10);
                r[58 + k] = Register(iSeq[k] * 1000);
            }
            r[56] = Register(uSeq[2] / uSeq[1] * 100 * 1000); // unbalance, %
            r[57] = Register(phasors.H5 * 100 * 1000);       // distortion, %
            r[61] = Register(iSeq[2] / iSeq[1] * 100 * 1000);
            r[62] = Register(phasors.H3 * 100 * 1000);
            r[63] = Register(phasors.H5 * 100 * 1000);
            SetDouble(r, 64, p.Sum() * t / 3600);
            SetDouble(r, 68, q.Sum() * t / 3600);
            r[72] = (ushort)_dioState;
            r[73] = (ushort)(_dioState >> 16);
            DateTime clock = Clock();
            SetDouble(r, 74, Math.Floor((clock - Epoch).TotalSeconds));
            r[76] = (ushort)clock.Millisecond;
            r[77] = Register(250 + 20 * Math.Sin(2 * Math.PI * t / 300));
            r[78] = 1;
            r[79] = 1;
            r[80] = 100;
            r[81] = 1000;
            r[89] = (ushort)(_synchronized ? 0 : 1 << 6);
            return r;
        }

        /// <summary>
        /// 0x9C40.. : 80 samples of the current of phases A, B, C (mA), then of the voltage
        /// (0.1 V), signed, newest first, 4 kHz, the phase running on with real time.
        /// </summary>
        private ushort[] Waveforms()
        {
            Phasors phasors = GetPhasors(DateTime.UtcNow);
            var r = new ushort[6 * WaveformLength];
            double cycle = 2 * Math.PI * (50 * phasors.T % 1);
            for (int n = 0; n < WaveformLength; n++)
            {
                for (int k = 0; k < 3; k++)
                {
                    double u = cycle - 2 * Math.PI * phasors.F * n / 4000.0 + phasors.Angle[k], i = u - phasors.Phi;
                    r[k * WaveformLength + n] = (ushort)(short)Math.Round(phasors.I[k] * 1000 * Math.Sqrt(2) * (Math.Sin(i) + phasors.H3 * Math.Sin(3 * i)));
                    r[(3 + k) * WaveformLength + n] = (ushort)(short)Math.Round(phasors.U[k] * 10 * Math.Sqrt(2) * (Math.Sin(u) + phasors.H5 * Math.Sin(5 * u)));
                }
            }

            return r;
        }

        /// <summary>The fundamentals at a moment: phase voltages (V) and currents (A) RMS, voltage angles, φ, F, harmonic shares.</summary>
        private Phasors GetPhasors(DateTime now)
        {
            double t = (now - _started).TotalSeconds;
            double uPhase = (VoltageCode == 10 ? 100 : VoltageCode == 20 ? 220 : 380) / Math.Sqrt(3);
            double iRated = CurrentCode == 1000 ? 5 : 1;
            var phasors = new Phasors
            {
                T = t,
                U = new double[3],
                I = new double[3],
                Angle = new double[3],
                Phi = 0.5 + 0.1 * Math.Sin(2 * Math.PI * t / 45),
                F = 50 + 0.02 * Math.Sin(2 * Math.PI * t / 20) + (_calibration[0x1A] - 0x8000) * 0.001,
                H3 = 0.05 + 0.01 * Math.Sin(2 * Math.PI * t / 40),
                H5 = 0.02 + 0.005 * Math.Sin(2 * Math.PI * t / 25),
            };
            for (int k = 0; k < 3; k++)
            {
                phasors.U[k] = uPhase * Coefficient(k) * (1 + 0.01 * Math.Sin(2 * Math.PI * t / 10 + k));
                phasors.I[k] = iRated * Coefficient(3 + k) * (0.5 + 0.1 * Math.Sin(2 * Math.PI * t / 30 + k));
                phasors.Angle[k] = -2 * Math.PI * k / 3 + 0.005 * Math.Sin(2 * Math.PI * t / 17 + k);
            }

            return phasors;
        }

        /// <summary>|A − B| of two phasors.</summary>
        private static double Difference(double a, double angleA, double b, double angleB)
        {
            return Math.Sqrt(Math.Pow(a * Math.Cos(angleA) - b * Math.Cos(angleB), 2) + Math.Pow(a * Math.Sin(angleA) - b * Math.Sin(angleB), 2));
        }

        /// <summary>Zero, positive and negative sequence magnitudes of three phasors.</summary>
        private static double[] Sequences(double[] value, double[] angle)
        {
            var result = new double[3];
            for (int s = 0; s < 3; s++)
            {
                double re = 0, im = 0;
                for (int k = 0; k < 3; k++)
                {
                    double a = angle[k] + 2 * Math.PI * s * k / 3;
                    re += value[k] * Math.Cos(a);
                    im += value[k] * Math.Sin(a);
                }
                result[s] = Math.Sqrt(re * re + im * im) / 3;
            }

            return result;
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

        private sealed class Phasors
        {
            public double T, Phi, F, H3, H5;
            public double[] U, I, Angle;
        }

        /// <summary>Registers computed together (Read gives Length values from First).</summary>
        private sealed class RegisterBlock
        {
            public int First, Length;
            public Func<ushort[]> Read;
        }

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
