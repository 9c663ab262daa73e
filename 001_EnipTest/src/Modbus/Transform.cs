using System;

namespace Modbus
{
    /// <summary>
    /// Class for manipulation and transformation of bytes.
    /// </summary>
    class Transform
    {
        /// <summary>
        /// Converts byte[] to ushort.
        /// </summary>
        /// <param name="data">An array of bytes.</param>
        /// <param name="index">Index of the first element.</param>
        public static ushort ToUshort(byte[] data, int index)
        {
            // The first byte is the high byte.
            return (ushort)(data[index] << 8 | data[index + 1]);
        }

        /// <summary>
        /// Converts byte[] to short.
        /// </summary>
        /// <param name="data">An array of bytes.</param>
        /// <param name="index">Index of the first element.</param>
        public static short ToShort(byte[] data, int index)
        {
            // Values 0x8000 to 0xFFFF come out negative, so FF FE gives -2.
            return (short)(data[index] << 8 | data[index + 1]);
        }
        /// <summary>
        /// Converts byte[] to uint.
        /// </summary>
        /// <param name="data">An array of bytes.</param>
        /// <param name="index">Index of the first element.</param>
        public static uint ToUint(byte[] data, int index)
        {
            // The register at index+2 is the high word and the register at index is the low word,
            // each big-endian. For example, {00 01 00 02} gives 0x00020001 = 131073.
            return (uint)data[index + 2] << 24 | (uint)data[index + 3] << 16 | (uint)data[index] << 8 | (uint)data[index + 1];
        }

        /// <summary>
        /// Converts byte[] with K-factor to real value.
        /// </summary>
        /// <param name="data">An array of bytes.</param>
        /// <param name="index">Index of the first element.</param>
        /// <param name="K">K-factor of the converting.</param>
        /// <param name="sign">The sign of converting (true - signed, false - unsigned).</param>
        public static double ToDouble(byte[] data, int index, double K, bool sign)
        {
            // Word order matches ToUint. When signed, a set top bit gives a negative value. The
            // product passes through float, so the result keeps only float precision.
            if (sign)
                return (float)((long)(data[index + 2] << 8 * 3 | data[index + 3] << 8 * 2 | data[index] << 8 | data[index + 1]) * K);
            else
                return (float)((ulong)(uint)(data[index + 2] << 8 * 3 | data[index + 3] << 8 * 2 | data[index] << 8 | data[index + 1]) * K);
        }

        /// <summary>
        /// Converts byte[] with K-factor to real value.
        /// </summary>
        /// <param name="data">An array of bytes.</param>
        /// <param name="index">Index of the first element.</param>
        /// <param name="K">K-factor of the converting.</param>
        /// <param name="sign">The sign of converting (true - signed, false - unsigned).</param>
        public static float ToFloat(byte[] data, int index, double K, bool sign)
        {
            // Reads one register. For example, FF FE with K = 0.1 gives -0.2 when signed and
            // 6553.4 when unsigned.
            if (sign)
                return (float)((short)(data[index] << 8 | data[index + 1]) * K);
            else
                return (float)((ushort)(data[index] << 8 | data[index + 1]) * K);
        }
    }
}
