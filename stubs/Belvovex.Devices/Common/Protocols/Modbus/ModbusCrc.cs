// Stand-in for the maker's device library (Belvovex.Devices.dll): the CRC-16 of Modbus RTU frames.
namespace Belvovex.Devices.Common.Protocols.Modbus
{
    /// <summary>CRC-16/MODBUS (polynomial 0xA001 reflected, start 0xFFFF), sent low byte first.</summary>
    public static class ModbusCrc
    {
        public static ushort Compute(byte[] data, int offset, int count)
        {
            ushort crc = 0xFFFF;
            for (int i = offset; i < offset + count; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
            }

            return crc;
        }

        /// <summary>The frame with its CRC appended.</summary>
        public static byte[] Append(byte[] frame)
        {
            var result = new byte[frame.Length + 2];
            frame.CopyTo(result, 0);
            ushort crc = Compute(frame, 0, frame.Length);
            result[frame.Length] = (byte)crc;
            result[frame.Length + 1] = (byte)(crc >> 8);
            return result;
        }

        /// <summary>True when the last two bytes are the CRC of the rest.</summary>
        public static bool Check(byte[] frame)
        {
            return frame.Length >= 4 && Compute(frame, 0, frame.Length) == 0;
        }
    }
}
