// Stand-in for the maker's shared library (EsApplication.dll): byte-order helper for register data.
namespace Belvovex.Common.Extensions
{
    public static class ByteArrayExtensions
    {
        /// <summary>
        /// A copy with the two bytes of every 16-bit word swapped: little-endian words become the
        /// big-endian register order of Modbus and back (01 02 03 04 -> 02 01 04 03). An odd last
        /// byte stays where it is.
        /// </summary>
        public static byte[] Flip(this byte[] bytes)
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
