// Stand-in for the maker's device library (Belvovex.Devices.dll): byte order of Modbus register data.
namespace Belvovex.Devices.Common.Protocols.Modbus
{
    /// <summary>Registers travel high byte first.</summary>
    public static class ModbusBitConverter
    {
        /// <summary>One register, high byte first: 0x4553 -> 45 53.</summary>
        public static byte[] GetBytes(ushort value)
        {
            return new[] { (byte)(value >> 8), (byte)value };
        }

        /// <summary>The register at <paramref name="offset"/>, high byte first.</summary>
        public static ushort ToUInt16(byte[] bytes, int offset)
        {
            return (ushort)((bytes[offset] << 8) | bytes[offset + 1]);
        }

        /// <summary>
        /// A copy with the bytes of every register swapped, turning register data into
        /// little-endian words and back (11 00 33 22 -> 00 11 22 33).
        /// </summary>
        public static byte[] GetTransposed(byte[] bytes)
        {
            var result = (byte[])bytes.Clone();
            for (int i = 0; i + 1 < result.Length; i += 2)
            {
                result[i] = bytes[i + 1];
                result[i + 1] = bytes[i];
            }

            return result;
        }
    }
}
