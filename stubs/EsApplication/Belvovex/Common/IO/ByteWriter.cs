// Stand-in for the maker's shared library (EsApplication.dll): writes little-endian values into a byte array.
using System;
using System.IO;

namespace Belvovex.Common.IO
{
    /// <summary>Writes values one after another, low byte first.</summary>
    public class ByteWriter : IDisposable
    {
        private readonly MemoryStream _stream = new MemoryStream();
        private readonly BinaryWriter _writer;

        public ByteWriter()
        {
            _writer = new BinaryWriter(_stream);
        }

        public void Write(ushort value)
        {
            _writer.Write(value);
        }

        /// <summary>Exactly the bytes written so far (unlike MemoryStream.GetBuffer, no spare capacity).</summary>
        public byte[] GetBuffer()
        {
            _writer.Flush();
            return _stream.ToArray();
        }

        public void Dispose()
        {
            _writer.Dispose();
        }
    }
}
