// Stand-in for the maker's device library (Belvovex.Devices.dll): the ЭНИП-2 (PMU) driver over IEC 60870-5-104.
using System;
using Belvovex.Devices.Common;
using Belvovex.Devices.Common.Protocols.Iec101;

namespace Belvovex.Devices.Enip3
{
    /// <summary>ЭНИП-2 (PMU) reached over IEC 104 (TCP port 2404).</summary>
    public class Enip3 : Iec104Device
    {
        /// <summary>What the last <see cref="ReadDescription"/> found; null before.</summary>
        public Enip3Description Description { get; private set; }

        public Enip3Description ReadDescription()
        {
            uint serialNumber;
            Version firmware;
            ReadIdentity(out serialNumber, out firmware);

            Description = new Enip3Description { SerialNumber = serialNumber, FirmwareVersion = firmware };
            return Description;
        }
    }

    public class Enip3Description
    {
        public uint? SerialNumber { get; set; }

        public Version FirmwareVersion { get; set; }

        public DeviceDescription GetDescription()
        {
            return new DeviceDescription
            {
                { "Модель", "ЭНИП-2 (PMU)" },
                { "Серийный номер", SerialNumber.ToString() },
                { "Версия ПО", FirmwareVersion == null ? "" : FirmwareVersion.ToString() }
            };
        }
    }
}
