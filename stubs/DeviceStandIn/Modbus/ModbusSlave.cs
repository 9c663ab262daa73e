// Stand-in for the devices: a Modbus RTU slave (register banks and frame handling), reusable by any device played here.
using System;
using System.Collections.Generic;

namespace DeviceStandIn.Modbus
{
    /// <summary>
    /// One unit on a Modbus RTU link: holding registers (03, 06, 0x10), the ENIP-2 family's special
    /// registers (vendor 0x64 read, 0x65 write, laid out as 03 and 0x10), coils (05) and file
    /// records (0x14). By default the registers are plain storage; a device overrides the
    /// virtual members to compute values and act on writes, throwing ModbusSlaveException to
    /// answer with an exception reply. Process is thread-safe (one request at a time).
    /// To serve a slave on a serial pty: <c>SerialLine.Start(linkPath, new[] { slave })</c>; the client
    /// opens linkPath as its serial port (see SerialLine).
    /// </summary>
    public class ModbusSlave
    {
        public const byte IllegalFunction = 1;
        public const byte IllegalDataAddress = 2;
        public const byte IllegalDataValue = 3;
        public const byte SlaveDeviceFailure = 4;

        private readonly object _lock = new object();

        /// <summary>Bytes of requests this unit took and of its replies, per statistics port (ModbusLink.Port).</summary>
        protected readonly ulong[] BytesIn = new ulong[ModbusLink.PortCount], BytesOut = new ulong[ModbusLink.PortCount];

        public ModbusSlave(byte address)
        {
            Address = address;
            HoldingRegisters = new ushort[0x10000];
            SpecialRegisters = new ushort[0x10000];
        }

        /// <summary>Unit address; requests to other units are not answered.</summary>
        public byte Address { get; private set; }

        /// <summary>Storage behind 03/06/0x10 unless overridden.</summary>
        public ushort[] HoldingRegisters { get; private set; }

        /// <summary>Storage behind 0x64/0x65 unless overridden.</summary>
        public ushort[] SpecialRegisters { get; private set; }

        /// <summary>The link the request being handled came by (null when the caller named none).</summary>
        protected ModbusLink Link { get; private set; }

        /// <summary>Code of the last exception reply sent (0: none yet).</summary>
        protected byte LastError { get; set; }

        /// <summary>
        /// Handles one request frame (CRC included). Returns the reply frame; null when the frame
        /// is damaged, for another unit, or a broadcast (address 0, carried out without reply).
        /// </summary>
        public byte[] Process(byte[] request, ModbusLink link = null)
        {
            if (request.Length < 4 || Crc(request, request.Length) != 0)
                return null;
            if (request[0] != Address && request[0] != 0)
                return null;

            byte[] reply;
            lock (_lock)
            {
                Link = link;
                try
                {
                    OnRequest();
                    reply = Handle(request);
                }
                catch (ModbusSlaveException e)
                {
                    reply = new byte[] { Address, (byte)(request[1] | 0x80), e.Code };
                    LastError = e.Code;
                }

                if (link != null)
                {
                    BytesIn[link.Port] += (ulong)request.Length;
                    if (request[0] != 0)
                        BytesOut[link.Port] += (ulong)reply.Length + 2;
                }
            }

            if (request[0] == 0)
                return null;

            var frame = new byte[reply.Length + 2];
            reply.CopyTo(frame, 0);
            ushort crc = Crc(reply, reply.Length);
            frame[reply.Length] = (byte)crc;
            frame[reply.Length + 1] = (byte)(crc >> 8);
            return frame;
        }

        /// <summary>
        /// Process on a link with this unit alone (USB, the ENIP TCP connection): a request for any
        /// unit address is answered, under that address.
        /// </summary>
        public byte[] ProcessAnyUnit(byte[] request, ModbusLink link = null)
        {
            if (request.Length < 4 || Crc(request, request.Length) != 0 || request[0] == 0)
                return null;

            byte unit = request[0];
            var own = (byte[])request.Clone();
            own[0] = Address;
            SetCrc(own);
            byte[] reply = Process(own, link);
            if (reply != null)
            {
                reply[0] = unit;
                SetCrc(reply);
            }

            return reply;
        }

        /// <summary>
        /// Length of the request frame at the start of <paramref name="buffer"/> (CRC included),
        /// 0 while too few bytes are there to tell, -1 for a function no slave here knows.
        /// </summary>
        public static int RequestLength(byte[] buffer, int count)
        {
            if (count < 2)
                return 0;

            switch (buffer[1])
            {
                case 0x01: case 0x02: case 0x03: case 0x04: case 0x05: case 0x06: case 0x64:
                    return 8;
                case 0x0F: case 0x10: case 0x65:
                    return count < 7 ? 0 : 9 + buffer[6];
                case 0x14:
                    return count < 3 ? 0 : 5 + buffer[2];
                default:
                    return -1;
            }
        }

        public static ushort Crc(byte[] data, int count)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < count; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
            }

            return crc;
        }

        /// <summary>Writes the CRC of the rest into the last two bytes.</summary>
        public static void SetCrc(byte[] frame)
        {
            ushort crc = Crc(frame, frame.Length - 2);
            frame[frame.Length - 2] = (byte)crc;
            frame[frame.Length - 1] = (byte)(crc >> 8);
        }

        /// <summary>Called before each request is handled, under the lock (a device brings its state up to now).</summary>
        protected virtual void OnRequest()
        {
        }

        /// <summary><paramref name="count"/> registers from <paramref name="start"/>; special for 0x64.</summary>
        protected virtual ushort[] ReadRegisters(bool special, int start, int count)
        {
            var values = new ushort[count];
            Array.Copy(special ? SpecialRegisters : HoldingRegisters, start, values, 0, count);
            return values;
        }

        /// <summary>Registers from <paramref name="start"/>; special for 0x65; one register for 06.</summary>
        protected virtual void WriteRegisters(bool special, int start, ushort[] values)
        {
            values.CopyTo(special ? SpecialRegisters : HoldingRegisters, start);
        }

        protected virtual void WriteCoil(int coil, bool on)
        {
            throw new ModbusSlaveException(IllegalFunction);
        }

        /// <summary>The bytes of one record (an even number; <paramref name="length"/> words asked, 0 = as long as it is).</summary>
        protected virtual byte[] ReadFileRecord(int file, int record, int length)
        {
            throw new ModbusSlaveException(IllegalDataAddress);
        }

        private byte[] Handle(byte[] request)
        {
            byte function = request[1];
            int start = request.Length >= 6 ? Word(request, 2) : 0;
            switch (function)
            {
                case 0x03:
                case 0x64:
                {
                    int count = Word(request, 4);
                    if (count < 1 || count > 125 || start + count > 0x10000)
                        throw new ModbusSlaveException(IllegalDataAddress);

                    ushort[] values = ReadRegisters(function == 0x64, start, count);
                    var reply = new byte[3 + 2 * count];
                    reply[0] = Address;
                    reply[1] = function;
                    reply[2] = (byte)(2 * count);
                    for (int i = 0; i < count; i++)
                    {
                        reply[3 + 2 * i] = (byte)(values[i] >> 8);
                        reply[4 + 2 * i] = (byte)values[i];
                    }
                    return reply;
                }
                case 0x05:
                {
                    int value = Word(request, 4);
                    if (value != 0xFF00 && value != 0x0000)
                        throw new ModbusSlaveException(IllegalDataValue);

                    WriteCoil(start, value == 0xFF00);
                    return Echo(request, 6);
                }
                case 0x06:
                    WriteRegisters(false, start, new[] { Word(request, 4) });
                    return Echo(request, 6);
                case 0x10:
                case 0x65:
                {
                    int count = Word(request, 4);
                    if (count < 1 || request[6] != 2 * count || request.Length != 9 + 2 * count || start + count > 0x10000)
                        throw new ModbusSlaveException(IllegalDataValue);

                    var values = new ushort[count];
                    for (int i = 0; i < count; i++)
                        values[i] = Word(request, 7 + 2 * i);
                    WriteRegisters(function == 0x65, start, values);
                    return Echo(request, 6);
                }
                case 0x14:
                    return ReadFileRecords(request);
                default:
                    throw new ModbusSlaveException(IllegalFunction);
            }
        }

        /// <summary>Sub-requests of 7 bytes (6, file, record, length); each answered as (length, 6, data).</summary>
        private byte[] ReadFileRecords(byte[] request)
        {
            int end = 3 + request[2];
            var reply = new List<byte> { Address, 0x14, 0 };
            for (int i = 3; i + 7 <= end; i += 7)
            {
                if (request[i] != 6)
                    throw new ModbusSlaveException(IllegalDataAddress);

                byte[] data = ReadFileRecord(Word(request, i + 1), Word(request, i + 3), Word(request, i + 5));
                reply.Add((byte)(data.Length + 1));
                reply.Add(6);
                reply.AddRange(data);
            }

            if (reply.Count - 3 > 250)
                throw new ModbusSlaveException(IllegalDataValue);

            reply[2] = (byte)(reply.Count - 3);
            return reply.ToArray();
        }

        private static byte[] Echo(byte[] request, int length)
        {
            var reply = new byte[length];
            Array.Copy(request, reply, length);
            return reply;
        }

        private static ushort Word(byte[] bytes, int offset)
        {
            return (ushort)((bytes[offset] << 8) | bytes[offset + 1]);
        }
    }

    /// <summary>
    /// One way in to the slaves: a serial line, one TCP connection, one opening of a USB device.
    /// Port numbers the device's traffic statistics; a session (such as an authorisation) lasts
    /// as long as its link.
    /// </summary>
    public sealed class ModbusLink
    {
        public const int Serial = 0, Usb = 3, Ethernet = 4, PortCount = 5;

        public ModbusLink(int port)
        {
            Port = port;
        }

        public int Port { get; private set; }
    }

    /// <summary>Answered as a Modbus exception reply with Code.</summary>
    public class ModbusSlaveException : Exception
    {
        public ModbusSlaveException(byte code)
            : base("Modbus exception " + code)
        {
            Code = code;
        }

        public byte Code { get; private set; }
    }
}
