// Stand-in for the devices: ЭНИП-2 (PMU) and ЭНМВ-3 as IEC 104 stations, state in memory, answering the maker's private requests.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace DeviceStandIn
{
    /// <summary>
    /// What both devices share: identity, password, ASDU address and the private requests (type 200,
    /// object address = request code). Refusals are negative activation confirmations; an unknown
    /// request is answered with COT 47, a foreign common address with COT 46.
    /// </summary>
    internal abstract class Iec104Station : IIec104Station
    {
        public const byte PrivateTypeId = 200;
        protected const byte Requested = 5, Activation = 6, ActivationConfirmation = 7, ActivationTermination = 10;
        private const byte Interrogation = 100, InterrogatedByStation = 20;
        private const byte UnknownTypeId = 44, UnknownCommonAddress = 46, UnknownObjectAddress = 47;

        private const uint Login = 1, Identify = 2, WriteSerialNumber = 8, WriteMacAddress = 9, ReadMacAddress = 10;

        protected readonly object Sync = new object();
        protected static readonly Stopwatch Clock = Stopwatch.StartNew();

        public uint SerialNumber;
        public byte[] MacAddress;
        public ushort AsduAddress;
        private readonly string _password;
        public readonly Version Firmware;

        protected Iec104Station(JObject settings)
        {
            SerialNumber = (uint)settings["serialNumber"];
            MacAddress = ((string)settings["mac"]).Split('-', ':').Select(b => Convert.ToByte(b, 16)).ToArray();
            AsduAddress = (ushort)settings["asduAddress"];
            _password = (string)settings["password"] ?? "";
            Firmware = Version.Parse((string)settings["firmware"] ?? "1.0");
        }

        public IEnumerable<Iec104Asdu> Handle(Iec104Asdu request, Iec104Session session)
        {
            lock (Sync)
            {
                if (request.CommonAddress != AsduAddress)
                    return new[] { request.Reply(UnknownCommonAddress, true) };

                if (request.TypeId == Interrogation)
                {
                    var replies = new List<Iec104Asdu> { request.Reply(ActivationConfirmation, false) };
                    replies.AddRange(Measurements(InterrogatedByStation));
                    replies.Add(request.Reply(ActivationTermination, false));
                    return replies;
                }
                if (request.TypeId != PrivateTypeId)
                    return new[] { request.Reply(UnknownTypeId, true) };

                bool read = request.Cot == Requested;
                if (request.ObjectAddress == Login && !read)
                {
                    session.LoggedIn = Encoding.UTF8.GetString(request.Data) == _password;
                    return new[] { session.LoggedIn ? request.Reply(ActivationTermination, false) : request.Reply(ActivationConfirmation, true) };
                }
                if (!session.LoggedIn)
                    return new[] { request.Reply(ActivationConfirmation, true) };

                byte[] reply = read ? Read(request.ObjectAddress) : null;
                if (read && reply != null)
                    return new[] { request.Reply(Requested, false, reply) };
                if (!read && request.Cot == Activation)
                {
                    bool? accepted = Write(request.ObjectAddress, request.Data);
                    if (accepted.HasValue)
                        return new[] { accepted.Value ? request.Reply(ActivationTermination, false) : request.Reply(ActivationConfirmation, true) };
                }
                return new[] { request.Reply(UnknownObjectAddress, true) };
            }
        }

        /// <summary>Data of a private read, null for an unknown code.</summary>
        protected virtual byte[] Read(uint code)
        {
            switch (code)
            {
                case Identify:
                    return BitConverter.GetBytes(SerialNumber).Concat(new[] { (byte)Firmware.Major, (byte)Firmware.Minor }).ToArray();
                case ReadMacAddress:
                    return (byte[])MacAddress.Clone();
                default:
                    return null;
            }
        }

        /// <summary>Applies a private write: true accepted, false refused, null unknown code.</summary>
        protected virtual bool? Write(uint code, byte[] data)
        {
            switch (code)
            {
                case WriteSerialNumber:
                    if (data.Length != 4 || BitConverter.ToUInt32(data, 0) == 0)
                        return false;
                    SerialNumber = BitConverter.ToUInt32(data, 0);
                    Console.WriteLine("iec104: S/N of ASDU {0} set to {1}", AsduAddress, SerialNumber);
                    return true;
                case WriteMacAddress:
                    if (data.Length != 6)
                        return false;
                    MacAddress = (byte[])data.Clone();
                    Console.WriteLine("iec104: MAC of ASDU {0} set to {1}", AsduAddress, BitConverter.ToString(MacAddress));
                    return true;
                default:
                    return null;
            }
        }

        /// <summary>The station's measured values as answers to an interrogation.</summary>
        protected virtual IEnumerable<Iec104Asdu> Measurements(byte cot)
        {
            return new Iec104Asdu[0];
        }

        /// <summary>
        /// Writes coefficients that follow a 4-byte secret (little-endian) into target, refusing a
        /// wrong secret or length. A coefficient 0 leaves the stored one as it is when keepOnZero is set;
        /// added is what the sender took off each one (kept modulo 65536).
        /// </summary>
        protected bool WriteCoefficients(byte[] data, uint key, ushort[] target, bool keepOnZero, int added = 0)
        {
            if (data.Length != 4 + 2 * target.Length || BitConverter.ToUInt32(data, 0) != Secret(SerialNumber, key))
            {
                Console.WriteLine("iec104: calibration write to ASDU {0} refused", AsduAddress);
                return false;
            }
            for (int i = 0; i < target.Length; i++)
            {
                ushort value = BitConverter.ToUInt16(data, 4 + 2 * i);
                if (value != 0 || !keepOnZero)
                    target[i] = (ushort)(value + added);
            }
            Console.WriteLine("iec104: coefficients of ASDU {0} set to {1}", AsduAddress, string.Join(", ", target));
            return true;
        }

        /// <summary>The calibration secret: the serial number and its bit mirror mixed with the key over 32 shifts.</summary>
        protected static uint Secret(uint serial, uint key)
        {
            uint mirror = 0;
            for (int bit = 0; bit < 32; bit++)
                if ((serial & (1u << bit)) != 0)
                    mirror |= 1u << (31 - bit);

            uint secret = 0;
            for (int round = 0; round < 32; round++)
            {
                secret = secret + (serial ^ key) - (mirror ^ ~key);
                serial <<= 1;
                mirror <<= 1;
            }
            return secret;
        }

        /// <summary>Coefficients as the device reports them: the stored set, then the working set (the same values here).</summary>
        protected static byte[] TwoSets(ushort[] coefficients)
        {
            return coefficients.Concat(coefficients).SelectMany(BitConverter.GetBytes).ToArray();
        }

        protected static ushort[] Coefficients(JToken token, int count, ushort fallback)
        {
            return token == null ? Enumerable.Repeat(fallback, count).ToArray() : token.Select(t => (ushort)t).ToArray();
        }
    }

    /// <summary>ЭНИП-2 (PMU): amplitude (13/14) and phase (15/16) coefficients Ua, Ub, Uc, Ia, Ib, Ic; network settings for the service link.</summary>
    internal sealed class PmuStation : Iec104Station
    {
        private const uint AmplitudeKey = 1201029882, PhaseKey = 3096884245;

        public readonly ushort[] Amplitude;
        public readonly ushort[] Phase;
        public byte[] IPAddress, SubnetMask, Gateway;

        public PmuStation(JObject settings) : base(settings)
        {
            Amplitude = Coefficients(settings["amplitude"], 6, 10000);
            Phase = Coefficients(settings["phase"], 6, 1000);
            IPAddress = System.Net.IPAddress.Parse((string)settings["ipAddress"] ?? "127.0.0.1").GetAddressBytes();
            SubnetMask = System.Net.IPAddress.Parse((string)settings["subnetMask"] ?? "255.0.0.0").GetAddressBytes();
            Gateway = System.Net.IPAddress.Parse((string)settings["gateway"] ?? "0.0.0.0").GetAddressBytes();
        }

        public object Lock { get { return Sync; } }

        protected override byte[] Read(uint code)
        {
            return code == 13 ? TwoSets(Amplitude) : code == 15 ? TwoSets(Phase) : base.Read(code);
        }

        protected override bool? Write(uint code, byte[] data)
        {
            return code == 14 ? WriteCoefficients(data, AmplitudeKey, Amplitude, false)
                // Phase coefficients come one lower than meant (0 as 65535); the station keeps the meant ones.
                : code == 16 ? WriteCoefficients(data, PhaseKey, Phase, false, 1)
                : base.Write(code, data);
        }
    }

    /// <summary>
    /// ЭНМВ-3: coefficients (13/14) of analog inputs 2 and 1 (in that order on the wire; 0 keeps a
    /// coefficient); the inputs measure a slowly varying signal scaled by coefficient / 10000.
    /// </summary>
    internal sealed class Enmv3Station : Iec104Station
    {
        private const uint CalibrationKey = 0x479642FA;
        private const byte ShortFloat = 13;

        /// <summary>Coefficients of input 2 and input 1.</summary>
        private readonly ushort[] _coefficients;
        private readonly double[] _signals;

        public Enmv3Station(JObject settings) : base(settings)
        {
            ushort[] byInput = Coefficients(settings["calibration"], 2, 10000);
            _coefficients = new[] { byInput[1], byInput[0] };
            _signals = settings["signals"] == null ? new[] { 12.0, 5.0 } : settings["signals"].Select(t => (double)t).ToArray();
        }

        protected override byte[] Read(uint code)
        {
            return code == 13 ? TwoSets(_coefficients) : base.Read(code);
        }

        protected override bool? Write(uint code, byte[] data)
        {
            return code == 14 ? WriteCoefficients(data, CalibrationKey, _coefficients, true) : base.Write(code, data);
        }

        /// <summary>Input n measures signal n, which swings ±1 % around its level with a period of 60 s.</summary>
        protected override IEnumerable<Iec104Asdu> Measurements(byte cot)
        {
            double swing = 1 + 0.01 * Math.Sin(2 * Math.PI * Clock.Elapsed.TotalSeconds / 60);
            for (int input = 1; input <= 2; input++)
            {
                float value = (float)(_signals[input - 1] * swing * _coefficients[2 - input] / 10000);
                yield return new Iec104Asdu
                {
                    TypeId = ShortFloat, Cot = cot, CommonAddress = AsduAddress, ObjectAddress = (uint)input,
                    Data = BitConverter.GetBytes(value).Concat(new byte[] { 0 }).ToArray()
                };
            }
        }
    }
}
