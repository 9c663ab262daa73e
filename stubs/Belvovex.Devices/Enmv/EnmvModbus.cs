// Stand-in for the maker's device library (Belvovex.Devices.dll): driver of the ENMV metering module over Modbus RTU.
using System.ComponentModel;
using Belvovex.Devices.Common;
using Belvovex.Devices.Common.Modbus;
using Belvovex.Devices.Common.Providers;

namespace Belvovex.Devices.Enmv
{
    /// <summary>The ENMV: identification from the information block (special registers 0..11), as the ENIP-2 family has it.</summary>
    public class EnmvModbus : ModbusDevice
    {
        private const int InformationRegister = 0x0000;
        private const int InformationLength = 12;

        public EnmvModbus(IProvider provider)
            : base(provider)
        {
        }

        /// <summary>Identifies the device inside an authorised session.</summary>
        public EnmvDescription ReadDescriptionSecure()
        {
            using (AuthorizedSession())
            {
                return EnmvDescription.FromInformationBlock(ReadSpecialRegisters(InformationRegister, InformationLength));
            }
        }
    }

    /// <summary>Serial number (LE at byte 4) and firmware a.b.c.d (byte 8) of the information block.</summary>
    public class EnmvDescription
    {
        public uint SerialNumber { get; set; }

        public byte[] Firmware { get; set; }

        public static EnmvDescription FromInformationBlock(byte[] data)
        {
            return new EnmvDescription
            {
                SerialNumber = (uint)(data[4] | (data[5] << 8) | (data[6] << 16) | (data[7] << 24)),
                Firmware = new[] { data[8], data[9], data[10], data[11] },
            };
        }

        /// <summary>"Модель" names the family; a caller that knows the execution replaces it.</summary>
        public DeviceDescription GetDeviceDescription()
        {
            return new DeviceDescription
            {
                { "Модель", "ЭНМВ" },
                { "Серийный номер", SerialNumber == 0xFFFFFFFF ? "не задан" : SerialNumber.ToString() },
                { "Версия ПО", string.Join(".", Firmware) },
            };
        }
    }

    /// <summary>How an ENMV is reached: the Modbus execution.</summary>
    public enum EnmvType
    {
        [Description("Modbus")]
        Modbus,
    }
}
