// Stand-in for the maker's device library (Belvovex.Devices.dll): an application service data unit with one information object.
using System;

namespace Belvovex.Devices.Common.Protocols.Iec101
{
    /// <summary>
    /// ASDU as IEC 60870-5-104 carries it: type id, variable structure qualifier, two COT octets
    /// (cause with P/N and test bits, originator address), two-octet common address, then one
    /// information object: three-octet object address followed by <see cref="Data"/>.
    /// </summary>
    public class Asdu
    {
        private const byte NegativeBit = 0x40;

        public byte TypeId { get; set; }

        public COT COT { get; set; }

        /// <summary>The P/N bit: the station refused the command.</summary>
        public bool Negative { get; set; }

        public ushort CommonAddress { get; set; }

        public uint ObjectAddress { get; set; }

        /// <summary>The information elements of the object (may be empty, never null once parsed).</summary>
        public byte[] Data { get; set; }

        public byte[] GetBytes()
        {
            byte[] data = Data ?? new byte[0];
            var bytes = new byte[9 + data.Length];
            bytes[0] = TypeId;
            bytes[1] = 1;
            bytes[2] = (byte)((byte)COT | (Negative ? NegativeBit : 0));
            bytes[3] = 0;
            bytes[4] = (byte)CommonAddress;
            bytes[5] = (byte)(CommonAddress >> 8);
            bytes[6] = (byte)ObjectAddress;
            bytes[7] = (byte)(ObjectAddress >> 8);
            bytes[8] = (byte)(ObjectAddress >> 16);
            data.CopyTo(bytes, 9);
            return bytes;
        }

        public static Asdu Parse(byte[] bytes, int offset, int count)
        {
            if (count < 9)
                throw new FormatException("ASDU shorter than its header");

            var data = new byte[count - 9];
            Array.Copy(bytes, offset + 9, data, 0, data.Length);
            return new Asdu
            {
                TypeId = bytes[offset],
                COT = (COT)(bytes[offset + 2] & 0x3F),
                Negative = (bytes[offset + 2] & NegativeBit) != 0,
                CommonAddress = (ushort)(bytes[offset + 4] | bytes[offset + 5] << 8),
                ObjectAddress = (uint)(bytes[offset + 6] | bytes[offset + 7] << 8 | bytes[offset + 8] << 16),
                Data = data
            };
        }
    }
}
