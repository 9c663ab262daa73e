// Stand-in for the maker's device library (Belvovex.Devices.dll): the ЭНМВ-3 driver over IEC 60870-5-104.
using System;
using Belvovex.Devices.Common;
using Belvovex.Devices.Common.Protocols.Iec101;

namespace Belvovex.Devices.Enmv3
{
    /// <summary>ЭНМВ-3 reached over IEC 104 on the port its selector gives.</summary>
    public class Enmv3 : Iec104Device
    {
        /// <summary>M_ME_NC_1: measured value, short floating point (4 bytes) and quality descriptor.</summary>
        private const byte ShortFloatTypeId = 13;

        /// <summary>Object addresses of the two analog inputs.</summary>
        private const uint AnalogInput1Address = 1, AnalogInput2Address = 2;

        /// <summary>What the last <see cref="ReadDescription"/> found; null before.</summary>
        public Enmv3Description Description { get; private set; }

        public Enmv3Description ReadDescription()
        {
            uint serialNumber;
            Version firmware;
            ReadIdentity(out serialNumber, out firmware);

            Description = new Enmv3Description { SerialNumber = serialNumber, FirmwareVersion = firmware };
            return Description;
        }

        /// <summary>Reads the analog inputs by a general interrogation.</summary>
        public Enmv3Measurement ReadMeasurement()
        {
            var measurement = new Enmv3Measurement();
            foreach (Asdu asdu in Interrogate())
            {
                if (asdu.TypeId != ShortFloatTypeId || asdu.Data.Length < 5)
                    continue;

                float value = BitConverter.ToSingle(asdu.Data, 0);
                if (asdu.ObjectAddress == AnalogInput1Address)
                    measurement.AnalogInput1 = value;
                else if (asdu.ObjectAddress == AnalogInput2Address)
                    measurement.AnalogInput2 = value;
            }
            return measurement;
        }
    }

    public class Enmv3Description
    {
        public uint? SerialNumber { get; set; }

        public Version FirmwareVersion { get; set; }

        public DeviceDescription GetDescription()
        {
            return new DeviceDescription
            {
                { "Модель", "ЭНМВ-3" },
                { "Серийный номер", SerialNumber.ToString() },
                { "Версия ПО", FirmwareVersion == null ? "" : FirmwareVersion.ToString() }
            };
        }
    }

    /// <summary>Values of the two analog inputs.</summary>
    public class Enmv3Measurement
    {
        public float AnalogInput1 { get; set; }

        public float AnalogInput2 { get; set; }
    }
}
