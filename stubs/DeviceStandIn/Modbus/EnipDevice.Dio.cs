// Stand-in for the devices: an ENIP-2 device's DIO channels (TU, TS, setpoints), its TS log and its statistics.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace DeviceStandIn.Modbus
{
    public partial class EnipDevice
    {
        private const int DioCount = 32;
        private const int IdTu = 1, IdTs = 2, IdSetpoint = 3;
        private const int TsLogFile = 0, DioConfigFile = 2, DioNameFile = 3;

        private readonly Dio[] _dio = Enumerable.Range(0, DioCount).Select(k => new Dio()).ToArray();
        private readonly List<TsRecord> _tsLog = new List<TsRecord>();
        private readonly DateTime _dioEpoch = DateTime.UtcNow;
        private DateTime _dioUpdated = DateTime.UtcNow;
        private uint _dioState;
        private uint _tsCount, _tuCount;

        /// <summary>Records the TS log keeps (the oldest go): 200 with the quality word (FW 2.0.0.6 on), else 300.</summary>
        private int TsCapacity
        {
            get { return Version >= 0x02000006 ? 200 : 300; }
        }

        /// <summary>
        /// "dio": channel k = entry k (null: disabled), each with an optional "name" (file 3) and one of
        /// { "tu": TU number 0..9 (even ON, odd OFF of output n/2+1) },
        /// { "ts": hardware input 0..7, "power": "AC"/"DC", "invert": bool, "toggle": seconds between
        ///   changes of the input, "follows": output whose TU ON/OFF sets the input (a breaker's position) },
        /// { "goose": external TS number (GOOSE; no subscription here, so its quality is bad) },
        /// { "sp": measurement register 0..143, "mode": 0 min / 1 max / 2 out / 3 in, "level", "band" (register units) }.
        /// </summary>
        private void SeedDio(JArray entries)
        {
            for (int k = 0; entries != null && k < entries.Count && k < DioCount; k++)
            {
                var entry = entries[k] as JObject;
                if (entry == null)
                    continue;

                Dio dio = _dio[k];
                dio.Enabled = true;
                dio.Name = (string)entry["name"];
                if (entry["tu"] != null)
                {
                    dio.Id = IdTu;
                    dio.TuHw = 1;
                    dio.TuIndex = (int)entry["tu"];
                }
                else if (entry["ts"] != null || entry["goose"] != null)
                {
                    dio.Id = IdTs;
                    dio.TsHw = entry["ts"] != null ? 1 : 0;
                    dio.HwTs = (int?)entry["ts"] ?? 0;
                    dio.ExtTs = (int?)entry["goose"] ?? 0;
                    dio.PowerType = (sbyte)((string)entry["power"] == "AC" ? 1 : (string)entry["power"] == "DC" ? 0 : -1);
                    dio.Invert = (bool?)entry["invert"] == true ? 1 : 0;
                    dio.Toggle = (double?)entry["toggle"] ?? 0;
                    dio.Follows = (int?)entry["follows"] ?? -1;
                }
                else if (entry["sp"] != null)
                {
                    dio.Id = IdSetpoint;
                    dio.SpSource = (short)(int)entry["sp"];
                    dio.SpMode = (int?)entry["mode"] ?? 1;
                    dio.SpLevel = (double?)entry["level"] ?? 0;
                    dio.SpBand = (double?)entry["band"] ?? Math.Abs(dio.SpLevel) / 100;
                }
                else
                {
                    dio.Enabled = false;
                }
            }

            for (int k = 0; k < DioCount; k++)
                _dioState |= (_dio[k].Enabled && _dio[k].Invert != 0 ? 1u : 0) << k;
        }

        /// <summary>Brings the channels up to <paramref name="now"/>: toggling inputs, ending TU pulses, setpoints.</summary>
        private void UpdateDio(DateTime now)
        {
            var changes = new List<Tuple<DateTime, int, bool>>();
            for (int k = 0; k < DioCount; k++)
            {
                Dio dio = _dio[k];
                if (!dio.Enabled)
                    continue;

                if (dio.Id == IdTs && dio.Toggle > 0)
                {
                    long from = (long)Math.Floor((_dioUpdated - _dioEpoch).TotalSeconds / dio.Toggle);
                    long to = (long)Math.Floor((now - _dioEpoch).TotalSeconds / dio.Toggle);
                    for (long n = Math.Max(from + 1, to - TsCapacity); n <= to; n++)
                        changes.Add(Tuple.Create(_dioEpoch.AddSeconds(n * dio.Toggle), k, n % 2 == 1));
                }

                if (dio.Id == IdTu && dio.ReleaseAt <= now)
                {
                    changes.Add(Tuple.Create(dio.ReleaseAt, k, false));
                    dio.ReleaseAt = DateTime.MaxValue;
                }
            }

            foreach (Tuple<DateTime, int, bool> change in changes.OrderBy(c => c.Item1))
                SetInput(change.Item2, change.Item3, change.Item1);

            if (_dio.Any(dio => dio.Enabled && dio.Id == IdSetpoint))
            {
                ushort[] measured = Measure(now);
                for (int k = 0; k < DioCount; k++)
                {
                    Dio dio = _dio[k];
                    if (!dio.Enabled || dio.Id != IdSetpoint || dio.SpSource < 0 || dio.SpSource > 143)
                        continue;

                    int source = dio.SpSource % 72;
                    double value = source >= 12 && source < 24 || source >= 36 && source < 52 || source == 63 ? (double)(short)measured[source] : measured[source];
                    bool inside = Math.Abs(value - dio.SpLevel) <= dio.SpBand;
                    SetInput(k, dio.SpMode == 0 ? value < dio.SpLevel : dio.SpMode == 1 ? value > dio.SpLevel : dio.SpMode == 2 ? !inside : inside, now);
                }
            }

            _dioUpdated = now;
        }

        /// <summary>
        /// TU number <paramref name="index"/> (TU command 0x9C41 or coil): on for <paramref name="seconds"/>
        /// (0: until released) or released; inputs following the output take the new position.
        /// No enabled TU channel with that number: exception 2.
        /// </summary>
        private void Telecontrol(int index, bool on, int seconds)
        {
            DateTime now = DateTime.UtcNow;
            int k = Array.FindIndex(_dio, dio => dio.Enabled && dio.Id == IdTu && dio.TuIndex == index);
            if (k < 0)
                throw new ModbusSlaveException(IllegalDataAddress);

            _tuCount++;
            _dio[k].ReleaseAt = on && seconds > 0 ? now.AddSeconds(seconds) : DateTime.MaxValue;
            SetInput(k, on, now);
            for (int j = 0; j < DioCount && on; j++)
            {
                if (_dio[j].Enabled && _dio[j].Id == IdTs && _dio[j].Follows == index / 2)
                    SetInput(j, index % 2 == 0, now);
            }
            StandInLog.Write("{0}: TU {1} {2} {3} s", Name, index, on ? "on" : "off", seconds);
        }

        /// <summary>Channel k's contact (input, output or setpoint) at a moment; a change of its state goes to the TS log.</summary>
        private void SetInput(int k, bool contact, DateTime at)
        {
            Dio dio = _dio[k];
            dio.Contact = contact;
            bool state = contact ^ dio.Invert != 0;
            uint bit = 1u << k;
            if ((_dioState & bit) != 0 == state)
                return;

            _dioState = state ? _dioState | bit : _dioState & ~bit;
            if (dio.Id == IdTs)
                _tsCount++;
            DateTime clock = at.AddSeconds(_clockOffset);
            _tsLog.Add(new TsRecord
            {
                State = _dioState, Quality = DioQuality(), Id = (byte)dio.Id, Index = (byte)k,
                Ms = (ushort)clock.Millisecond, Seconds = (uint)(clock - Epoch).TotalSeconds,
            });
            if (_tsLog.Count > TsCapacity)
                _tsLog.RemoveAt(0);
        }

        /// <summary>Bit k: channel k enabled and its value valid (a GOOSE input has none here).</summary>
        private uint DioQuality()
        {
            uint quality = 0;
            for (int k = 0; k < DioCount; k++)
                quality |= (_dio[k].Enabled && !(_dio[k].Id == IdTs && _dio[k].TsHw == 0) ? 1u : 0) << k;
            return quality;
        }

        /// <summary>0x9E20: the voltage (V) on each of the 8 hardware inputs wired for AC.</summary>
        private ushort[] AcTsVoltages()
        {
            var volts = new ushort[8];
            double t = (DateTime.UtcNow - _dioEpoch).TotalSeconds;
            foreach (Dio dio in _dio.Where(d => d.Enabled && d.Id == IdTs && d.TsHw == 1 && d.PowerType == 1 && d.HwTs < 8))
                volts[dio.HwTs] = (ushort)Math.Round(dio.Contact ? 220 + 3 * Math.Sin(t / 7 + dio.HwTs) : 2 + Math.Sin(t / 3));
            return volts;
        }

        /// <summary>
        /// 0xA028: bytes in / out of ports 1..3 and USB (64-bit each, low word first), Ethernet in /
        /// out, uptime s, last exception code, TS changes, TU commands, conversion and main cycle
        /// times (average, maximum; 0.1 µs and 5 µs units), ADC errors.
        /// </summary>
        private ushort[] Statistics()
        {
            var r = new ushort[StatisticsLength];
            Action<int, ulong, int> put = (at, value, words) =>
            {
                for (int w = 0; w < words; w++)
                    r[at + w] = (ushort)(value >> 16 * w);
            };
            for (int port = 0; port < 4; port++)
            {
                put(4 * port, BytesIn[port], 4);
                put(16 + 4 * port, BytesOut[port], 4);
            }
            put(32, BytesIn[ModbusLink.Ethernet], 4);
            put(36, BytesOut[ModbusLink.Ethernet], 4);
            double uptime = (DateTime.UtcNow - _started).TotalSeconds;
            put(40, (ulong)uptime, 2);
            put(42, LastError, 2);
            put(44, _tsCount, 2);
            put(46, _tuCount, 2);
            r[48] = (ushort)(125 + 4 * Math.Sin(uptime / 11));
            r[49] = (ushort)(160 + 20 * Math.Abs(Math.Sin(uptime / 97)));
            r[50] = (ushort)(40 + 2 * Math.Sin(uptime / 13));
            r[51] = (ushort)(55 + 10 * Math.Abs(Math.Sin(uptime / 89)));
            put(52, (ulong)(uptime / 3600), 2);
            return r;
        }

        /// <summary>
        /// Files 0 (TS log record: state, quality from FW 2.0.0.6, ID/index, ms, seconds; little-endian),
        /// 2 (DIO configuration, 18 words, FW 1.3.0.5 on) and 3 (DIO name, cp1251).
        /// </summary>
        private byte[] ReadDioFile(int file, int record, int length)
        {
            if (file == TsLogFile)
            {
                if (record >= _tsLog.Count)
                    throw new ModbusSlaveException(IllegalDataAddress);

                TsRecord r = _tsLog[record];
                var bytes = new List<byte>(BitConverter.GetBytes(r.State));
                if (Version >= 0x02000006)
                    bytes.AddRange(BitConverter.GetBytes(r.Quality));
                // From FW 1.3.0.5: ID in bits 0-2, index in bits 3-7, flags and reserve 0; before: the index alone.
                bytes.AddRange(BitConverter.GetBytes(Version >= 0x01030005 ? (ushort)(r.Id | r.Index << 3) : (ushort)(r.Index & 0x1F)));
                bytes.AddRange(BitConverter.GetBytes(r.Ms));
                bytes.AddRange(BitConverter.GetBytes(r.Seconds));
                if (length != bytes.Count / 2)
                    throw new ModbusSlaveException(IllegalDataValue);
                return bytes.ToArray();
            }

            if (file != DioConfigFile && file != DioNameFile || Version < 0x01030005 || record >= DioCount)
                throw new ModbusSlaveException(IllegalDataAddress);

            Dio dio = _dio[record];
            if (file == DioNameFile)
            {
                if (string.IsNullOrEmpty(dio.Name))
                    throw new ModbusSlaveException(IllegalDataAddress);
                return Encoding.GetEncoding(1251).GetBytes(dio.Name);
            }

            if (length != 18)
                throw new ModbusSlaveException(IllegalDataValue);
            var config = new byte[36];
            config[0] = (byte)(dio.Enabled ? 1 : 0);
            config[1] = (byte)dio.Id;
            config[2] = (byte)(string.IsNullOrEmpty(dio.Name) ? 0 : 1);
            config[4] = (byte)dio.TuHw;
            config[5] = (byte)dio.TuIndex;
            config[8] = (byte)dio.TsHw;
            config[9] = (byte)dio.HwTs;
            config[10] = (byte)dio.PowerType;
            config[11] = (byte)dio.Invert;
            config[12] = 0xFF; // external device: -1 = GOOSE
            config[13] = (byte)dio.ExtTs;
            config[16] = (byte)dio.SpSource;
            config[17] = (byte)(dio.SpSource >> 8);
            config[18] = (byte)dio.SpMode;
            return config;
        }

        /// <summary>One DIO channel: its configuration (as file 2 gives it) and the stand-in's wiring.</summary>
        private sealed class Dio
        {
            public bool Enabled;
            public int Id;
            public string Name;
            public sbyte TuHw = -1, PowerType = -1;
            public int TuIndex, TsHw, HwTs, Invert, ExtTs, SpMode;
            public short SpSource = -1;
            public double SpLevel, SpBand, Toggle;
            public int Follows = -1;
            public bool Contact;
            public DateTime ReleaseAt = DateTime.MaxValue;
        }

        private struct TsRecord
        {
            public uint State, Quality, Seconds;
            public byte Id, Index;
            public ushort Ms;
        }
    }
}
