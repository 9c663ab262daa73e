// Stand-in for the maker's device library (Belvovex.Devices.dll): what an ENIP-2 (2012) meter says about itself.
using System.ComponentModel;
using Belvovex.Devices.Common;

namespace Belvovex.Devices.Enip2M
{
    /// <summary>
    /// The information block (12 special registers from 0, as EnipTest reads it): type, IEC 61850
    /// flag, supply, hardware version, serial number (LE), firmware a.b.c.d, the design flag at
    /// byte 18, rated voltage and current codes (LE) at bytes 20 and 22.
    /// </summary>
    public class Enip2MDescription
    {
        public Enip2MDescription()
        {
            DeviceType = Enip2MDeviceType.A3E4;
            PowerType = Enip2MPowerType.Ac220;
            VoltageResolution = 10;
            CurrentResolution = 1000;
            Firmware = new byte[4];
        }

        public Enip2MDeviceType DeviceType { get; set; }

        public Enip2MPowerType PowerType { get; set; }

        /// <summary>Rated voltage code: 10, 20, 40 = 100, 220, 380 V.</summary>
        public ushort VoltageResolution { get; set; }

        /// <summary>Rated current code: 200 = 1 A, 1000 = 5 A.</summary>
        public ushort CurrentResolution { get; set; }

        public bool Iec61850 { get; set; }

        /// <summary>Tens and units: 12 = 1.2.</summary>
        public byte HardwareVersion { get; set; }

        /// <summary>0xFFFFFFFF when not set.</summary>
        public uint SerialNumber { get; set; }

        /// <summary>a.b.c.d.</summary>
        public byte[] Firmware { get; set; }

        /// <summary>The current design (TS/TU 3/4) rather than the first one (0/8).</summary>
        public bool NewDesign { get; set; }

        /// <summary>
        /// The last two parts of the firmware as one number (1.0.1.5 -> 0x0105); bit 0x100 marks
        /// the firmware of the meters with line voltage coefficients (UL1..UL3).
        /// </summary>
        public int Version
        {
            get { return (Firmware[2] << 8) | Firmware[3]; }
        }

        public static Enip2MDescription FromInformationBlock(byte[] data)
        {
            return new Enip2MDescription
            {
                DeviceType = (Enip2MDeviceType)data[0],
                Iec61850 = data[1] != 0,
                PowerType = (Enip2MPowerType)data[2],
                HardwareVersion = data[3],
                SerialNumber = (uint)(data[4] | (data[5] << 8) | (data[6] << 16) | (data[7] << 24)),
                Firmware = new[] { data[8], data[9], data[10], data[11] },
                NewDesign = data[18] != 0,
                VoltageResolution = (ushort)(data[20] | (data[21] << 8)),
                CurrentResolution = (ushort)(data[22] | (data[23] << 8)),
            };
        }

        /// <summary>The designation, e.g. "ЭНИП-2-45/220-220-A3E4-11".</summary>
        public string GetName()
        {
            bool enip21 = DeviceType == Enip2MDeviceType.Enip21;
            string name = "ЭНИП-2-" + (enip21 ? "1" : "4") + (CurrentResolution == 1000 ? "5/" : "1/");
            if (enip21)
                name += "0-";
            else
                name += VoltageResolution == 10 ? "100-" : VoltageResolution == 20 ? "220-" : "380-";
            name += PowerType == Enip2MPowerType.Ac220 ? "220-" : "24-";

            switch (DeviceType)
            {
                case Enip2MDeviceType.A1E0:
                    return name + "A1E0-01";
                case Enip2MDeviceType.A2E0Kp:
                case Enip2MDeviceType.Enip21:
                    return name + "A2E0-32";
                case Enip2MDeviceType.A2E0:
                case Enip2MDeviceType.A3E4:
                case Enip2MDeviceType.A2E4x2:
                case Enip2MDeviceType.A2E4x2FX:
                    return name + DeviceType + (NewDesign ? "-11" : "-21");
                default:
                    return name + "UNKNOWN";
            }
        }

        public DeviceDescription GetDeviceDescription()
        {
            return new DeviceDescription
            {
                { "Модель", "ЭНИП-2" },
                { "Условное обозначение", GetName() },
                { "Серийный номер", SerialNumber == 0xFFFFFFFF ? "не задан" : SerialNumber.ToString() },
                { "Версия ПО", string.Join(".", Firmware) },
                { "Версия аппаратуры", (HardwareVersion / 10) + "." + (HardwareVersion % 10) },
            };
        }
    }

    /// <summary>Execution of the meter (type byte of the information block).</summary>
    public enum Enip2MDeviceType : ushort
    {
        [Description("A1E0 (ЭНИП-2-4)")]
        A1E0 = 0,
        [Description("A2E0 (без ТУ/ТС)")]
        A2E0 = 1,
        [Description("A3E4")]
        A3E4 = 2,
        [Description("A2E4x2")]
        A2E4x2 = 3,
        [Description("A2E4x2FX (2 оптических модуля)")]
        A2E4x2FX = 4,
        [Description("A2E0-32 (обнуление вторичных)")]
        A2E0Kp = 5,
        [Description("ЭНИП-2-1")]
        Enip21 = 6,
    }

    /// <summary>Supply of the meter.</summary>
    public enum Enip2MPowerType : ushort
    {
        [Description("~/= 110 - 220 В")]
        Ac220 = 1,
        [Description("От измерительной цепи")]
        Measuring = 2,
        [Description("=24 В")]
        Dc24 = 3,
        [Description("=12 В")]
        Dc12 = 4,
    }
}
