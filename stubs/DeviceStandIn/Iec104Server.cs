// Stand-in for the devices: the controlled-station side of IEC 60870-5-104 (APCI framing, sequence numbers, one thread per connection).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace DeviceStandIn
{
    /// <summary>One ASDU with a single information object (type, COT with P/N bit, common address, object address, elements).</summary>
    internal sealed class Iec104Asdu
    {
        public const byte NegativeBit = 0x40;

        public byte TypeId;
        public byte Cot;
        public bool Negative;
        public ushort CommonAddress;
        public uint ObjectAddress;
        public byte[] Data = new byte[0];

        public static Iec104Asdu Parse(byte[] frame, int offset)
        {
            if (frame.Length - offset < 9)
                throw new IOException("ASDU too short");
            // VSQ and originator address are ignored and all bytes after the object address become
            // one object's elements; the standard allows several objects per ASDU.
            var data = new byte[frame.Length - offset - 9];
            Array.Copy(frame, offset + 9, data, 0, data.Length);
            return new Iec104Asdu
            {
                TypeId = frame[offset],
                Cot = (byte)(frame[offset + 2] & 0x3F),
                Negative = (frame[offset + 2] & NegativeBit) != 0,
                CommonAddress = (ushort)(frame[offset + 4] | frame[offset + 5] << 8),
                ObjectAddress = (uint)(frame[offset + 6] | frame[offset + 7] << 8 | frame[offset + 8] << 16),
                Data = data
            };
        }

        public byte[] GetBytes()
        {
            var bytes = new byte[9 + Data.Length];
            bytes[0] = TypeId;
            // VSQ is always one object, and the originator address stays 0.
            bytes[1] = 1;
            bytes[2] = (byte)(Cot | (Negative ? NegativeBit : 0));
            bytes[4] = (byte)CommonAddress;
            bytes[5] = (byte)(CommonAddress >> 8);
            bytes[6] = (byte)ObjectAddress;
            bytes[7] = (byte)(ObjectAddress >> 8);
            bytes[8] = (byte)(ObjectAddress >> 16);
            Data.CopyTo(bytes, 9);
            return bytes;
        }

        /// <summary>A reply to this ASDU: same type, common and object address.</summary>
        public Iec104Asdu Reply(byte cot, bool negative, byte[] data = null)
        {
            return new Iec104Asdu { TypeId = TypeId, Cot = cot, Negative = negative, CommonAddress = CommonAddress, ObjectAddress = ObjectAddress, Data = data ?? new byte[0] };
        }
    }

    /// <summary>Per-connection state a station may keep (login).</summary>
    internal sealed class Iec104Session
    {
        public bool LoggedIn;
    }

    /// <summary>A station answers each received ASDU with zero or more ASDUs.</summary>
    internal interface IIec104Station
    {
        IEnumerable<Iec104Asdu> Handle(Iec104Asdu request, Iec104Session session);
    }

    /// <summary>Listens on one loopback endpoint and serves a station to every client.</summary>
    internal sealed class Iec104Server
    {
        private const byte StartDtAct = 0x07, StartDtCon = 0x0B, StopDtAct = 0x13, StopDtCon = 0x23, TestFrAct = 0x43, TestFrCon = 0x83;
        private const int AcknowledgeAfter = 8;

        private readonly TcpListener _listener;
        private readonly IIec104Station _station;

        public Iec104Server(IPEndPoint endPoint, IIec104Station station)
        {
            _listener = new TcpListener(endPoint);
            _station = station;
        }

        public void Start()
        {
            _listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client = _listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        private void Serve(TcpClient client)
        {
            var session = new Iec104Session();
            bool started = false;
            ushort sendNumber = 0, receiveNumber = 0;
            int unacknowledged = 0;

            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                try
                {
                    while (true)
                    {
                        byte[] frame = ReadFrame(stream);
                        // The client's receive numbers are never read, so, unlike the standard,
                        // there is no k limit on unacknowledged frames and no t1, t2 or t3 timer.
                        if ((frame[2] & 0x01) == 0)
                        {
                            ushort ns = (ushort)((frame[2] >> 1) | (frame[3] << 7));
                            if (!started || ns != receiveNumber)
                                return; // a sequence error or data before STARTDT closes the connection
                            receiveNumber = (ushort)((receiveNumber + 1) & 0x7FFF);
                            unacknowledged++;

                            foreach (Iec104Asdu reply in _station.Handle(Iec104Asdu.Parse(frame, 6), session))
                            {
                                byte[] body = reply.GetBytes();
                                var apdu = new byte[6 + body.Length];
                                apdu[0] = 0x68;
                                apdu[1] = (byte)(4 + body.Length);
                                apdu[2] = (byte)(sendNumber << 1);
                                apdu[3] = (byte)(sendNumber >> 7);
                                apdu[4] = (byte)(receiveNumber << 1);
                                apdu[5] = (byte)(receiveNumber >> 7);
                                body.CopyTo(apdu, 6);
                                stream.Write(apdu, 0, apdu.Length);
                                sendNumber = (ushort)((sendNumber + 1) & 0x7FFF);
                                unacknowledged = 0;
                            }
                            if (unacknowledged >= AcknowledgeAfter)
                            {
                                Write(stream, 0x01, receiveNumber);
                                unacknowledged = 0;
                            }
                        }
                        else if (frame[2] == StartDtAct)
                        {
                            started = true;
                            Write(stream, StartDtCon, 0);
                        }
                        else if (frame[2] == StopDtAct)
                        {
                            if (unacknowledged > 0)
                                Write(stream, 0x01, receiveNumber);
                            unacknowledged = 0;
                            started = false;
                            Write(stream, StopDtCon, 0);
                        }
                        else if (frame[2] == TestFrAct)
                        {
                            Write(stream, TestFrCon, 0);
                        }
                    }
                }
                catch (IOException)
                {
                    // the client went away
                }
            }
        }

        /// <summary>Writes a U-frame (function) or an S-frame (0x01 with the receive number).</summary>
        private static void Write(Stream stream, byte function, ushort receiveNumber)
        {
            var frame = new byte[] { 0x68, 4, function, 0, (byte)(receiveNumber << 1), (byte)(receiveNumber >> 7) };
            stream.Write(frame, 0, frame.Length);
        }

        private static byte[] ReadFrame(Stream stream)
        {
            var header = ReadExactly(stream, 2);
            // Lengths 254 and 255 pass, though the standard caps this at 253.
            if (header[0] != 0x68 || header[1] < 4)
                throw new IOException("bad APDU start");
            byte[] rest = ReadExactly(stream, header[1]);
            var frame = new byte[2 + rest.Length];
            header.CopyTo(frame, 0);
            rest.CopyTo(frame, 2);
            return frame;
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            var buffer = new byte[count];
            for (int offset = 0; offset < count;)
            {
                int read = stream.Read(buffer, offset, count - offset);
                if (read == 0)
                    throw new IOException("closed");
                offset += read;
            }
            return buffer;
        }
    }
}
