// Stand-in for the maker's device library (Belvovex.Devices.dll): Modbus RTU requests.
using System;

namespace Belvovex.Devices.Common.Protocols.Modbus
{
    /// <summary>A request to one unit; ToFrame gives the RTU frame with its CRC.</summary>
    public abstract class ModbusRequest
    {
        protected ModbusRequest(byte address, Command command, int startRegister)
        {
            if (startRegister < 0 || startRegister > 0xFFFF)
                throw new ArgumentOutOfRangeException("startRegister");

            Address = address;
            Command = command;
            StartRegister = startRegister;
        }

        public byte Address { get; private set; }

        public Command Command { get; private set; }

        public int StartRegister { get; private set; }

        /// <summary>Length of a normal reply, CRC included (an exception reply is 5 bytes).</summary>
        public abstract int ReplyLength { get; }

        /// <summary>What follows the register address in the request.</summary>
        protected abstract byte[] GetArguments();

        public byte[] ToFrame()
        {
            byte[] arguments = GetArguments();
            var frame = new byte[4 + arguments.Length];
            frame[0] = Address;
            frame[1] = (byte)Command;
            frame[2] = (byte)(StartRegister >> 8);
            frame[3] = (byte)StartRegister;
            arguments.CopyTo(frame, 4);
            return ModbusCrc.Append(frame);
        }
    }

    /// <summary>0x03 or 0x64: <c>count</c> registers from the start register.</summary>
    public class ModbusReadRegistersRequest : ModbusRequest
    {
        public ModbusReadRegistersRequest(byte address, Command command, int startRegister, int count)
            : base(address, command, startRegister)
        {
            if (count < 1 || count > 125)
                throw new ArgumentOutOfRangeException("count");

            Count = count;
        }

        public int Count { get; private set; }

        public override int ReplyLength
        {
            get { return 5 + 2 * Count; }
        }

        protected override byte[] GetArguments()
        {
            return ModbusBitConverter.GetBytes((ushort)Count);
        }
    }

    /// <summary>0x06: one register; the reply echoes the request.</summary>
    public class ModbusWriteSingleRegisterRequest : ModbusRequest
    {
        private readonly ushort _value;

        public ModbusWriteSingleRegisterRequest(byte address, int register, ushort value)
            : base(address, Command.WriteSingleRegister, register)
        {
            _value = value;
        }

        public override int ReplyLength
        {
            get { return 8; }
        }

        protected override byte[] GetArguments()
        {
            return ModbusBitConverter.GetBytes(_value);
        }
    }

    /// <summary>
    /// 0x65 (or 0x10 layout): register count, byte count, then the data as given (register bytes,
    /// high byte first). The reply echoes the start register and count.
    /// </summary>
    public class ModbusWriteMultipleRegistersRequest : ModbusRequest
    {
        private readonly byte[] _data;

        public ModbusWriteMultipleRegistersRequest(byte address, Command command, int startRegister, byte[] data)
            : base(address, command, startRegister)
        {
            if (data == null || data.Length == 0 || data.Length % 2 != 0 || data.Length > 246)
                throw new ArgumentException("Данные записи должны содержать целое число регистров", "data");

            _data = (byte[])data.Clone();
        }

        public override int ReplyLength
        {
            get { return 8; }
        }

        protected override byte[] GetArguments()
        {
            var arguments = new byte[3 + _data.Length];
            arguments[0] = 0;
            arguments[1] = (byte)(_data.Length / 2);
            arguments[2] = (byte)_data.Length;
            _data.CopyTo(arguments, 3);
            return arguments;
        }
    }
}
