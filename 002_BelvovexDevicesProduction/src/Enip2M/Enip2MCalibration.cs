/*
 * Holds one device calibration record of thirteen 16-bit words and converts it to and from bytes
 * through ByteWriter and ByteReader. FromByteArray creates an empty record and fills it by reading
 * the words in declared order: Ua through Ic2, then Freq, then UL1 to UL3. GetBytes emits only the
 * nine voltage and current words. The frequency and the three UL words have their own serializers,
 * GetFrequencyBytes and GetULBytes, which return those groups separately.
 */
using System;
using System.Text;
using Belvovex.Common.IO;

namespace Belvovex.Devices.Production.Enip2M
{
    public class Enip2MCalibration 
    {
        public ushort Ua {get;set;}
        public ushort Ub {get;set;}
        public ushort Uc {get;set;}
        public ushort Ia1{get;set;}
        public ushort Ib1{get;set;}
        public ushort Ic1{get;set;}
        public ushort Ia2{get;set;}
        public ushort Ib2{get;set;}
        public ushort Ic2{get;set;}
        /// <summary>
        /// Signed value held on the wire as an unsigned word biased by 32768. Read removes the bias
        /// and GetFrequencyBytes adds it back.
        /// </summary>
        public short  Freq {get;set;}
        public ushort UL1 { get; set; }
        public ushort UL2 { get; set; }
        public ushort UL3 { get; set; }

        /// <summary>
        /// Конвертирует структуру в массив байт
        /// </summary>
        /// <returns>Массив байт</returns>
        public byte[] GetBytes()
        {
            using (ByteWriter writer = new ByteWriter())
            {
                Write(writer);
                return writer.GetBuffer();
            }
        }
        /// <summary>
        /// Записывает данные калибровки в поток вывода.
        /// </summary>
        /// <param name="writer">Поток для записи</param>
        private void Write(ByteWriter writer)
        {
            // The order here must match the first nine reads in Read, since neither side writes
            // field tags.
            writer.Write(Ua);
            writer.Write(Ub);
            writer.Write(Uc);
            writer.Write(Ia1);
            writer.Write(Ib1);
            writer.Write(Ic1);
            writer.Write(Ia2);
            writer.Write(Ib2);
            writer.Write(Ic2);
        }
        /// <summary>
        /// Создает конфигурацию калибровки из байтового массива.
        /// </summary>
        /// <param name="bytes">Байтовый массив.</param>
        /// <returns>Объект конфигурации.</returns>
        public static Enip2MCalibration FromByteArray(byte[] bytes)
        {
            Enip2MCalibration configuration = new Enip2MCalibration();
            configuration.Read(bytes);
            return configuration;
        }
        /// <summary>
        /// Считывает данные калибровки из байтового массива.
        /// </summary>
        /// <param name="bytes">Байтовый массив.</param>
        private void Read(byte[] bytes)
        {
            using (ByteReader reader = new ByteReader(bytes))
            {
                Read(reader);
            }
        }
        /// <summary>
        /// Считывает данные калибровки из потока ввода.
        /// </summary>
        /// <param name="reader">Поток ввода.</param>
        private void Read(ByteReader reader)
        {
            Ua = reader.ReadUInt16();
            Ub = reader.ReadUInt16();
            Uc = reader.ReadUInt16();
            Ia1 = reader.ReadUInt16();
            Ib1 = reader.ReadUInt16();
            Ic1 = reader.ReadUInt16();
            Ia2 = reader.ReadUInt16();
            Ib2 = reader.ReadUInt16();
            Ic2 = reader.ReadUInt16();
            // Removes the bias. Raw 32768 gives 0, raw 32868 gives 100 and raw 0 gives -32768, so
            // the whole ushort range maps onto short without overflow.
            Freq = (short) (reader.ReadUInt16()-32768);
            UL1 = reader.ReadUInt16();
            UL2 = reader.ReadUInt16();
            UL3 = reader.ReadUInt16();
        }

        public byte[] GetFrequencyBytes()
        {
            // Adds the bias back, so a Freq of -100 becomes 32668. BitConverter lays out the two
            // bytes in the platform's byte order rather than through ByteWriter.
            return BitConverter.GetBytes((ushort) (Freq + 32768));
        }

       public byte[] GetULBytes()
        {
            using (ByteWriter writer = new ByteWriter())
            {
                // Same order as the last three reads in Read.
                writer.Write(UL1);
                writer.Write(UL2);
                writer.Write(UL3);
                return writer.GetBuffer();
            }
        }
    }
}
