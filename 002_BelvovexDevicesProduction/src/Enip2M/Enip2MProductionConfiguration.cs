using Belvovex.Common.IO;
using Belvovex.Devices.Enip2M;

namespace Belvovex.Devices.Production.Enip2M
{
    /// <summary>
    /// Factory settings stored as four 16-bit words.
    /// </summary>
    public class Enip2MProductionConfiguration
    {
        /// <summary>
        /// Тип устройства
        /// </summary>
        public ushort DeviceType {get; set;}
        /// <summary>
        /// Номинальное напряжение
        /// </summary>
        public ushort VoltageResolution {get; set;}
        /// <summary>
        /// Номинальный ток
        /// </summary>
        public ushort CurrentResolution {get; set;}
        /// <summary>
        /// Тип тока измерений
        /// </summary>
        public ushort PowerType {get; set;}
        /// <summary>
        /// Создает конфигурацию производства из байтового массива.
        /// </summary>
        /// <param name="bytes">Байтовый массив.</param>
        /// <returns>Объект конфигурации.</returns>
        public static Enip2MProductionConfiguration FromByteArray(byte[] bytes)
        {
            Enip2MProductionConfiguration config = new Enip2MProductionConfiguration();
            config.Read(bytes);
            return config;
        }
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
        /// Считывает данные конфигурации из байтового массива.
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
        /// Считывает данные конфигурации из потока ввода.
        /// </summary>
        /// <param name="reader">Поток ввода.</param>
        private void Read(ByteReader reader)
        {
            // The wire order is voltage, current, power type and device type, which differs from
            // the declaration order; Write follows the same order.
            VoltageResolution = reader.ReadUInt16();
            CurrentResolution = reader.ReadUInt16();
            PowerType = reader.ReadUInt16();
            DeviceType = reader.ReadUInt16();
        }
        /// <summary>
        /// Записывает данные конфигурации в поток вывода.
        /// </summary>
        /// <param name="writer">Поток для записи</param>
        private void Write(ByteWriter writer)
        {
            writer.Write(VoltageResolution);
            writer.Write(CurrentResolution);
            writer.Write(PowerType);
            writer.Write(DeviceType);
        }
    }
}
