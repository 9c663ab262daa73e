// Stand-in for the maker's device library (Belvovex.Devices.dll): a Modbus exchange that failed.
using System.IO;

namespace Belvovex.Devices.Common.Protocols.Modbus
{
    /// <summary>
    /// The device answered with an exception reply (ExceptionCode 1..0x0B), or the reply was
    /// malformed (bad CRC, other unit or function; ExceptionCode 0).
    /// </summary>
    public class ModbusException : IOException
    {
        public ModbusException(string message)
            : base(message)
        {
        }

        public ModbusException(Command command, byte exceptionCode)
            : base(string.Format("Устройство отклонило запрос 0x{0:X2}: код исключения {1}", (byte)command, exceptionCode))
        {
            ExceptionCode = exceptionCode;
        }

        public byte ExceptionCode { get; private set; }
    }
}
