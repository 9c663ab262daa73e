// Stand-in for the devices: how the ENIP-2 family's devices are reached (TCP with discovery, virtual USB HID).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DeviceStandIn.Modbus
{
    /// <summary>
    /// TCP port 80 of the device's loopback address: the client sends "POST modbus", gets
    /// "POST modbus OK", then RTU frames go both ways on the connection.
    /// </summary>
    public static class EnipTcpLink
    {
        public static void Start(EnipDevice device)
        {
            var listener = new TcpListener(IPAddress.Parse(device.TcpAddress), 80);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client, device)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        private static void Serve(TcpClient client, EnipDevice device)
        {
            using (client)
            {
                IPAddress remote = ((IPEndPoint)client.Client.RemoteEndPoint).Address;
                if (!IPAddress.IsLoopback(remote) && remote.ToString() != device.TcpAddress)
                    return; // this machine only
                client.NoDelay = true;
                NetworkStream stream = client.GetStream();
                var request = new byte[64];
                int read;
                try
                {
                    read = stream.Read(request, 0, request.Length);
                }
                catch (IOException)
                {
                    return;
                }

                if (Encoding.ASCII.GetString(request, 0, Math.Max(read, 0)).Trim('\0', '\r', '\n') != "POST modbus")
                    return;

                byte[] ok = Encoding.ASCII.GetBytes("POST modbus OK");
                stream.Write(ok, 0, ok.Length);
                var link = new ModbusLink(ModbusLink.Ethernet);
                RtuStream.Serve(stream, stream, frame => device.ProcessAnyUnit(frame, link), device.TcpAddress + ":80");
            }
        }
    }

    /// <summary>
    /// Answers the discovery broadcast ("ES" 06 00 00 00 to 255.255.255.255:4553) sent from this
    /// machine only: from loopback, or from a device's own address (a device may be given this
    /// machine's adapter address, since Enip Test broadcasts from a non-loopback adapter and keeps
    /// the devices of its subnet); one 50-byte reply per device with a TCP side, sent from its address.
    /// </summary>
    public static class EnipDiscovery
    {
        public const int Port = 4553;

        public static void Start(IList<EnipDevice> devices)
        {
            var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            // Bound to the broadcast address: it gets broadcasts only.
            socket.Bind(new IPEndPoint(IPAddress.Broadcast, Port));
            new Thread(() =>
            {
                var buffer = new byte[256];
                while (true)
                {
                    EndPoint sender = new IPEndPoint(IPAddress.Any, 0);
                    int read = socket.ReceiveFrom(buffer, ref sender);
                    var from = (IPEndPoint)sender;
                    if (read != 6 || buffer[0] != 'E' || buffer[1] != 'S' || buffer[2] != 6 || !(IPAddress.IsLoopback(from.Address) || devices.Any(d => d.TcpAddress == from.Address.ToString())))
                        continue;

                    foreach (EnipDevice device in devices)
                    {
                        IPAddress address = IPAddress.Parse(device.TcpAddress);
                        try
                        {
                            using (var reply = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp))
                            {
                                reply.Bind(new IPEndPoint(address, 0));
                                reply.SendTo(device.GetDiscoveryReply(address.GetAddressBytes()), from);
                            }
                        }
                        catch (SocketException)
                        {
                            continue; // the asker is gone
                        }
                        StandInLog.Write("discovery from {0}: {1}", from, device.Name);
                    }
                }
            }) { IsBackground = true }.Start();
        }
    }

    /// <summary>
    /// The listener of the Win32 stand-in's virtual HID devices (127.0.0.1, the port that
    /// WIN32STANDIN_HID_PORT names for the program): "LIST" gets one line per device
    /// "265E PPPP RRRR product"; "OPEN PPPP" gets "OK" (or "NO" when unknown; like a HID device on
    /// Windows it may be opened more than once, the host's mutex keeps programs apart)
    /// and then 64-byte reports. Out reports (id 0x01) carry RTU frames as EnipTest frames them
    /// (counter in byte 1, length in bytes 2-3 of the first, data from byte 4, then from byte 2);
    /// replies go back the same way with id 0x02. 01 FF 01 asks the serial number, 01 FF 02 the
    /// boot mode (answered "not in boot mode").
    /// </summary>
    public static class EnipHidLink
    {
        private const int ReportLength = 64;
        private const string VendorId = "265E";

        public static void Start(int port, IList<EnipDevice> devices)
        {
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client, devices)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        private static void Serve(TcpClient client, IList<EnipDevice> devices)
        {
            using (client)
            {
                client.NoDelay = true;
                NetworkStream stream = client.GetStream();
                string command = ReadLine(stream);
                if (command == "LIST")
                {
                    var list = new StringBuilder();
                    foreach (EnipDevice d in devices)
                        list.AppendFormat("{0} {1:X4} {2:X4} {3}\n", VendorId, d.UsbProductId, d.UsbVersion, d.UsbProduct);
                    byte[] bytes = Encoding.UTF8.GetBytes(list.ToString());
                    stream.Write(bytes, 0, bytes.Length);
                    return;
                }

                if (command == null || !command.StartsWith("OPEN "))
                    return;

                EnipDevice device = devices.FirstOrDefault(d => d.UsbProductId.ToString("X4") == command.Substring(5).Trim().ToUpperInvariant());
                byte[] answer = Encoding.ASCII.GetBytes(device != null ? "OK\n" : "NO\n");
                stream.Write(answer, 0, answer.Length);
                if (device == null)
                    return;

                try
                {
                    StandInLog.Write("USB {0} opened", device.Name);
                    ServeReports(stream, device);
                }
                catch (IOException)
                {
                }
                finally
                {
                    StandInLog.Write("USB {0} closed", device.Name);
                }
            }
        }

        private static void ServeReports(Stream stream, EnipDevice device)
        {
            var report = new byte[ReportLength];
            var link = new ModbusLink(ModbusLink.Usb);
            while (ReadReport(stream, report))
            {
                if (report[0] != 0x01)
                    continue;

                if (report[1] == 0xFF)
                {
                    AnswerCommand(stream, device, report);
                    continue;
                }

                if (report[1] != 0)
                    continue;

                int length = report[2] | (report[3] << 8);
                if (length < 4 || length > 256)
                    continue;

                var frame = new byte[length];
                int received = Math.Min(length, ReportLength - 4);
                Array.Copy(report, 4, frame, 0, received);
                bool complete = true;
                for (int number = 1; received < length; number++)
                {
                    if (!ReadReport(stream, report))
                        return;
                    if (report[0] != 0x01 || report[1] != number)
                    {
                        complete = false;
                        break;
                    }
                    int chunk = Math.Min(length - received, ReportLength - 2);
                    Array.Copy(report, 2, frame, received, chunk);
                    received += chunk;
                }

                if (!complete)
                    continue;

                byte[] reply = device.ProcessAnyUnit(frame, link);
                StandInLog.Write("USB {0}: {1} -> {2}", device.Name, RtuStream.Hex(frame), reply == null ? "-" : RtuStream.Hex(reply));
                if (reply == null)
                    continue;

                WriteFrame(stream, reply);
            }
        }

        private static void AnswerCommand(Stream stream, EnipDevice device, byte[] request)
        {
            var reply = new byte[ReportLength];
            reply[0] = 0x02;
            reply[1] = 0xFF;
            reply[2] = request[2];
            if (request[2] == 0x01)
                device.GetSerialReport().CopyTo(reply, 3);
            else if (request[2] != 0x02)
                return;

            stream.Write(reply, 0, reply.Length);
        }

        private static void WriteFrame(Stream stream, byte[] frame)
        {
            var report = new byte[ReportLength];
            report[0] = 0x02;
            report[2] = (byte)frame.Length;
            report[3] = (byte)(frame.Length >> 8);
            int offset = 4, sent = 0;
            do
            {
                int chunk = Math.Min(ReportLength - offset, frame.Length - sent);
                Array.Clear(report, offset, ReportLength - offset);
                Array.Copy(frame, sent, report, offset, chunk);
                sent += chunk;
                stream.Write(report, 0, report.Length);
                report[1]++;
                offset = 2;
            }
            while (sent < frame.Length);
        }

        private static bool ReadReport(Stream stream, byte[] report)
        {
            for (int done = 0; done < report.Length; )
            {
                int read = stream.Read(report, done, report.Length - done);
                if (read <= 0)
                    return false;
                done += read;
            }
            return true;
        }

        private static string ReadLine(Stream stream)
        {
            var line = new List<byte>();
            int b;
            while ((b = stream.ReadByte()) >= 0 && b != '\n')
                line.Add((byte)b);
            return b < 0 && line.Count == 0 ? null : Encoding.ASCII.GetString(line.ToArray()).TrimEnd('\r');
        }
    }
}
