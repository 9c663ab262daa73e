// Stand-in for the maker's device library (Belvovex.Devices.dll): Modbus function codes of the ENIP-2 family.
namespace Belvovex.Devices.Common.Protocols.Modbus
{
    /// <summary>Function codes: the standard ones and the family's vendor functions 0x64/0x65.</summary>
    public enum Command : byte
    {
        ReadHoldingRegisters = 0x03,
        WriteSingleRegister = 0x06,

        /// <summary>Vendor read of special registers; the reply is laid out as for 0x03.</summary>
        ReadSpecialRegisters = 0x64,

        /// <summary>Vendor write of special registers; laid out as 0x10, the reply echoes the address and count.</summary>
        WriteSpecialRegisters = 0x65,

        /// <summary>The same function 0x65 under its number.</summary>
        Modbus0x65 = 0x65,
    }
}
