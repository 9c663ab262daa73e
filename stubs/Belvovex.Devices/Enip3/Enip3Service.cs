// Stand-in for the maker's device library (Belvovex.Devices.dll): the ЭНИП-2 (PMU) service link, Modbus RTU over RS-232.
using System;
using System.Net;
using Belvovex.Devices.Common;
using Belvovex.Devices.Common.Modbus;
using Belvovex.Devices.Common.Protocols.Modbus;
using Belvovex.Devices.Common.Providers;

namespace Belvovex.Devices.Enip3
{
    /// <summary>
    /// Unit 1 on the PMU's RS-232 service port. Holding registers: 0 firmware version (major in the
    /// high byte), 3..5 MAC, 6..7 IP address, 8..9 subnet mask, 10..11 gateway, 12 ASDU address,
    /// 0x14..0x15 serial number. Byte data lies in the registers low byte first (a 32-bit value low
    /// word first), so reads are transposed and WriteRegistersOneByOne packs two bytes low first.
    /// </summary>
    public class Enip3Service
    {
        private const int FirmwareRegister = 0, NetworkRegister = 6, NetworkRegisterCount = 7, SerialNumberRegister = 0x14;

        private readonly SerialProvider _provider = new SerialProvider();
        private readonly Link _link;

        public Enip3Service()
        {
            _link = new Link(_provider);
        }

        public void SetConnection(SerialConnection connection)
        {
            _provider.SetConnection(connection);
        }

        public void Connect()
        {
            _link.Connect();
        }

        public void Disconnect()
        {
            _link.Disconnect();
        }

        public DeviceDescription ReadDescription()
        {
            byte[] firmware = ReadHoldingRegisters(FirmwareRegister, 1);
            uint serialNumber = BitConverter.ToUInt32(ModbusBitConverter.GetTransposed(ReadHoldingRegisters(SerialNumberRegister, 2)), 0);
            return new DeviceDescription
            {
                { "Модель", "ЭНИП-2 (PMU)" },
                { "Серийный номер", serialNumber.ToString() },
                { "Версия ПО", firmware[0] + "." + firmware[1] }
            };
        }

        public Enip3ServiceConfiguration ReadConfiguration()
        {
            byte[] bytes = ModbusBitConverter.GetTransposed(ReadHoldingRegisters(NetworkRegister, NetworkRegisterCount));
            return new Enip3ServiceConfiguration
            {
                IPAddress = Address(bytes, 0),
                SubnetMask = Address(bytes, 4),
                Gateway = Address(bytes, 8),
                AsduAddress = BitConverter.ToUInt16(bytes, 12)
            };
        }

        /// <summary>Throws ConfigurationException, writing nothing, when the settings do not pass the validator.</summary>
        public void WriteConfiguration(Enip3ServiceConfiguration configuration)
        {
            foreach (var notice in new Enip3ServiceConfigurationValidator().Validate(configuration).Notices)
            {
                if (notice.IsError)
                    throw new ConfigurationException(notice.Message);
            }

            var bytes = new byte[2 * NetworkRegisterCount];
            IPAddress.Parse(configuration.IPAddress).GetAddressBytes().CopyTo(bytes, 0);
            IPAddress.Parse(configuration.SubnetMask).GetAddressBytes().CopyTo(bytes, 4);
            IPAddress.Parse(configuration.Gateway).GetAddressBytes().CopyTo(bytes, 8);
            BitConverter.GetBytes(configuration.AsduAddress).CopyTo(bytes, 12);
            WriteRegistersOneByOne(NetworkRegister, bytes);
        }

        /// <summary>2 × count bytes as they travel, each register high byte first.</summary>
        protected byte[] ReadHoldingRegisters(int start, int count)
        {
            return _link.Read(start, count);
        }

        /// <summary>One 0x06 write per two bytes, the first byte into the low half of the register.</summary>
        protected void WriteRegistersOneByOne(int start, byte[] data)
        {
            for (int i = 0; i + 1 < data.Length; i += 2)
                _link.Write(start + i / 2, BitConverter.ToUInt16(data, i));
        }

        private static string Address(byte[] bytes, int offset)
        {
            var address = new byte[4];
            Array.Copy(bytes, offset, address, 0, 4);
            return new IPAddress(address).ToString();
        }

        /// <summary>The Modbus RTU client (framing, CRC, checks) of the device library.</summary>
        private sealed class Link : ModbusDevice
        {
            public Link(IProvider provider) : base(provider)
            {
            }

            public byte[] Read(int start, int count)
            {
                return ReadHoldingRegisters(start, count);
            }

            public void Write(int register, ushort value)
            {
                WriteSingleRegister(register, value);
            }
        }
    }
}
