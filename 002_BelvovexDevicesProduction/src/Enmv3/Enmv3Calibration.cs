/*
 * Converts calibration coefficients between the bytes of a device reply and four 16-bit values,
 * and back into bytes for writing. FromByteArray fills a new instance through a ByteReader.
 * GetBytes serializes through a ByteWriter, but only the two public values, so the internal
 * in-memory pair is read and never written.
 */
namespace Belvovex.Devices.Production.Enmv3
{
    using Belvovex.Common.IO;
    using Belvovex.Devices.Common;

    public class Enmv3Calibration
    {
        internal ushort InMemoryAnalogInput1 { get; set; }

        internal ushort InMemoryAnalogInput2 { get; set; }

        public ushort AnalogInput1 { get; set; }

        public ushort AnalogInput2 { get; set; }

        public static Enmv3Calibration FromByteArray(byte[] bytes)
        {
            var calib = new Enmv3Calibration();

            calib.Read(bytes);

            return calib;
        }

        private void Read(byte[] bytes)
        {
            using (var reader = new ByteReader(bytes))
            {
                ReadCoefficients(reader);
            }
        }

        private void ReadCoefficients(ByteReader reader)
        {
            // The reply carries the in-memory pair first, then the public pair, each with input 2
            // before input 1.
            InMemoryAnalogInput2 = reader.ReadUInt16();
            InMemoryAnalogInput1 = reader.ReadUInt16();
            AnalogInput2 = reader.ReadUInt16();
            AnalogInput1 = reader.ReadUInt16();
        }

        public byte[] GetBytes()
        {
            return Write();
        }

        private byte[] Write()
        {
            using (var writer = new ByteWriter())
            {
                WriteCoefficients(writer);
                return writer.GetBuffer();
            }
        }

        private void WriteCoefficients(ByteWriter writer)
        {
            // Output is 4 bytes, AnalogInput2 then AnalogInput1, in the same order as the public
            // pair on read.
            writer.Write(AnalogInput2);
            writer.Write(AnalogInput1);
        }
    }
}
