// Stand-in for the maker's shared library (EsApplication.dll): reads little-endian values from a byte array.
using System;
using System.IO;

namespace Belvovex.Common.IO
{
    /// <summary>Reads values one after another, low byte first; past the end it throws EndOfStreamException.</summary>
    public class ByteReader : IDisposable
    {
        private readonly BinaryReader _reader;

        public ByteReader(byte[] bytes)
        {
            _reader = new BinaryReader(new MemoryStream(bytes, false));
        }

        public ushort ReadUInt16()
        {
            return _reader.ReadUInt16();
        }

        public void Dispose()
        {
            _reader.Dispose();
        }
    }
}
