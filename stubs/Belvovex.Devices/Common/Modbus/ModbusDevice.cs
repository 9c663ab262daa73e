// Stand-in for the maker's device library (Belvovex.Devices.dll): the driver base of the ENIP-2 family's Modbus RTU devices.
using System;
using System.Threading;
using Belvovex.Devices.Common.Protocols.Modbus;
using Belvovex.Devices.Common.Providers;

namespace Belvovex.Devices.Common.Modbus
{
    /// <summary>
    /// Requests to one unit through a provider (serial line or USB HID), replies checked (CRC,
    /// unit, function; an exception reply throws ModbusException). Holds the family's
    /// authorisation: special register 0x9E28 reads 1 while changes are allowed, and takes
    /// 17 registers (0, password length, 32 password bytes) to allow them.
    /// </summary>
    public abstract class ModbusDevice
    {
        private const int AuthorizationRegister = 0x9E28;
        private const int PasswordLength = 32;

        private readonly IProvider _provider;
        private Command _lastCommand;

        protected ModbusDevice(IProvider provider)
        {
            _provider = provider;
            Address = 1;
        }

        /// <summary>Unit address on the line; 1 over USB.</summary>
        public byte Address { get; set; }

        /// <summary>Sent when a session begins.</summary>
        public string Password { get; set; }

        /// <summary>
        /// The serial port is bridged over a network (a TCP serial server): replies are allowed
        /// three times as long.
        /// </summary>
        public bool UsesTcpConnection { get; set; }

        private int ReplyTimeout
        {
            get { return UsesTcpConnection ? 3000 : 1000; }
        }

        public void Connect()
        {
            _provider.Open();
        }

        public void Disconnect()
        {
            _provider.Close();
        }

        /// <summary>
        /// Allows changes: sends the password unless the device already allows them; a password
        /// the device does not take throws PasswordException. A device without authorisation
        /// (exception reply to the status read) is taken as allowing them.
        /// </summary>
        public void BeginSession()
        {
            BeginSessionCore();
        }

        /// <summary>BeginSession; disposing it withdraws the permission the session gave.</summary>
        public IDisposable AuthorizedSession()
        {
            return new Session(this, BeginSessionCore());
        }

        protected byte[] ReadHoldingRegisters(int register, int count)
        {
            return ReadRegisters(Command.ReadHoldingRegisters, register, count);
        }

        /// <summary>2 × count bytes, each register high byte first.</summary>
        protected byte[] ReadSpecialRegisters(int register, int count)
        {
            return ReadRegisters(Command.ReadSpecialRegisters, register, count);
        }

        /// <summary>Writes data.Length / 2 registers, data given high byte first.</summary>
        protected void WriteSpecialRegisters(int register, byte[] data)
        {
            SendRequest(new ModbusWriteMultipleRegistersRequest(Address, Command.WriteSpecialRegisters, register, data));
            CheckEcho(ReadAndProcess(8), register, data.Length / 2);
        }

        protected void WriteSingleRegister(int register, ushort value)
        {
            SendRequest(new ModbusWriteSingleRegisterRequest(Address, register, value));
            CheckEcho(ReadAndProcess(8), register, value);
        }

        /// <summary>Sends the request; its reply is then read with ReadAndProcess.</summary>
        protected void SendRequest(ModbusRequest request)
        {
            _provider.DiscardInput();
            _provider.Write(request.ToFrame());
            _lastCommand = request.Command;
        }

        protected void Wait(int milliseconds)
        {
            Thread.Sleep(milliseconds);
        }

        /// <summary>
        /// Reads the reply to the last request, <paramref name="replyLength"/> bytes with CRC, and
        /// returns it checked. An exception reply throws ModbusException with its code.
        /// </summary>
        protected byte[] ReadAndProcess(int replyLength)
        {
            byte[] head = _provider.Read(2, ReplyTimeout);
            bool exception = head[1] == ((byte)_lastCommand | 0x80);
            byte[] rest = _provider.Read(exception ? 3 : replyLength - 2, ReplyTimeout);
            var frame = new byte[head.Length + rest.Length];
            head.CopyTo(frame, 0);
            rest.CopyTo(frame, head.Length);

            if (!ModbusCrc.Check(frame))
                throw new ModbusException("Ошибка контрольной суммы в ответе устройства");
            if (frame[0] != Address)
                throw new ModbusException("Ответ от другого устройства: адрес " + frame[0]);
            if (exception)
                throw new ModbusException(_lastCommand, frame[2]);
            if (frame[1] != (byte)_lastCommand)
                throw new ModbusException("Ответ на другую функцию: 0x" + frame[1].ToString("X2"));

            return frame;
        }

        private byte[] ReadRegisters(Command command, int register, int count)
        {
            var request = new ModbusReadRegistersRequest(Address, command, register, count);
            SendRequest(request);
            byte[] frame = ReadAndProcess(request.ReplyLength);
            if (frame[2] != 2 * count)
                throw new ModbusException("Неверное число байт в ответе: " + frame[2]);

            var data = new byte[2 * count];
            Array.Copy(frame, 3, data, 0, data.Length);
            return data;
        }

        private static void CheckEcho(byte[] frame, int register, int value)
        {
            if (ModbusBitConverter.ToUInt16(frame, 2) != register || ModbusBitConverter.ToUInt16(frame, 4) != value)
                throw new ModbusException("Ответ не повторяет запрос записи");
        }

        /// <summary>True when this call sent the password.</summary>
        private bool BeginSessionCore()
        {
            try
            {
                if (ReadAuthorizationStatus() == 1)
                    return false;
            }
            catch (ModbusException e)
            {
                if (e.ExceptionCode != 0)
                    return false;
                throw;
            }

            WritePassword(Password ?? string.Empty);
            if (ReadAuthorizationStatus() != 1)
                throw new PasswordException();

            return true;
        }

        private ushort ReadAuthorizationStatus()
        {
            return ModbusBitConverter.ToUInt16(ReadSpecialRegisters(AuthorizationRegister, 1), 0);
        }

        /// <summary>0, length, then the low byte of each character, zero-filled to 32 bytes.</summary>
        private void WritePassword(string password)
        {
            var data = new byte[2 + PasswordLength];
            data[1] = (byte)Math.Min(password.Length, PasswordLength);
            for (int i = 0; i < data[1]; i++)
                data[2 + i] = (byte)password[i];

            WriteSpecialRegisters(AuthorizationRegister, data);
        }

        /// <summary>Ends what BeginSession started: an empty password withdraws the permission.</summary>
        private sealed class Session : IDisposable
        {
            private ModbusDevice _device;

            public Session(ModbusDevice device, bool loggedIn)
            {
                _device = loggedIn ? device : null;
            }

            /// <summary>
            /// Best effort: a link that already failed must not hide the error that ended the
            /// session; the device also withdraws the permission when it is reset.
            /// </summary>
            public void Dispose()
            {
                ModbusDevice device = _device;
                _device = null;
                if (device == null || !device._provider.IsOpen)
                    return;

                try
                {
                    device.WritePassword(string.Empty);
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
