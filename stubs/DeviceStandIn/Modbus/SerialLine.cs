// Stand-in for the devices: Modbus RTU frames on a byte stream, and a serial line on a pty made with socat.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace DeviceStandIn.Modbus
{
    /// <summary>Serves slaves on a stream of RTU frames sent back to back (a serial line, the ENIP TCP link).</summary>
    public static class RtuStream
    {
        /// <summary>Bytes that stop coming for this long end an unfinished frame (it is dropped).</summary>
        private const int FrameGap = 100;

        /// <summary>
        /// Reads requests until the input ends; each goes to the slave of its address (a broadcast
        /// to all), and the reply is written to the output.
        /// </summary>
        public static void Serve(Stream input, Stream output, IList<ModbusSlave> slaves, string linkName)
        {
            var link = new ModbusLink(ModbusLink.Serial);
            Serve(input, output, request => slaves
                .Where(slave => request[0] == 0 || slave.Address == request[0])
                .Select(slave => slave.Process(request, link))
                .LastOrDefault(reply => reply != null), linkName);
        }

        /// <summary>Reads requests until the input ends; <paramref name="process"/> gives the reply (null: none).</summary>
        public static void Serve(Stream input, Stream output, Func<byte[], byte[]> process, string linkName)
        {
            var buffer = new byte[512];
            int count = 0;
            DateTime last = DateTime.UtcNow;
            while (true)
            {
                int read;
                try
                {
                    read = input.Read(buffer, count, buffer.Length - count);
                }
                catch (IOException)
                {
                    return;
                }
                if (read <= 0)
                    return;

                DateTime now = DateTime.UtcNow;
                if (count > 0 && (now - last).TotalMilliseconds > FrameGap)
                {
                    Array.Copy(buffer, count, buffer, 0, read);
                    count = 0;
                }
                last = now;
                count += read;

                while (count > 0)
                {
                    int length = ModbusSlave.RequestLength(buffer, count);
                    // A function of unknown length: all that came, if it checks out as one frame (answered "illegal function").
                    if (length < 0 && count >= 4 && ModbusSlave.Crc(buffer, count) == 0)
                        length = count;
                    if (length == 0 || length > count)
                        break;

                    if (length < 0 || ModbusSlave.Crc(buffer, length) != 0)
                    {
                        // Not a frame start: skip a byte and look again.
                        length = 1;
                    }
                    else
                    {
                        var request = new byte[length];
                        Array.Copy(buffer, request, length);
                        byte[] reply = process(request);
                        StandInLog.Write("{0}: {1} -> {2}", linkName, Hex(request), reply == null ? "-" : Hex(reply));
                        try
                        {
                            if (reply != null)
                            {
                                output.Write(reply, 0, reply.Length);
                                output.Flush();
                            }
                        }
                        catch (IOException)
                        {
                            return; // the other side went away (a connection closed mid-exchange)
                        }
                    }

                    count -= length;
                    Array.Copy(buffer, length, buffer, 0, count);
                }

                if (count == buffer.Length)
                    count = 0;
            }
        }

        public static string Hex(byte[] bytes)
        {
            return BitConverter.ToString(bytes).Replace("-", " ");
        }
    }

    /// <summary>
    /// A serial line on a pty: socat makes the pty with a symbolic link at the given path and
    /// joins it to its own stdin/stdout, which are served here. A client opens the link as its
    /// serial port (Mono's SerialPort needs LD_PRELOAD=libptyshim.so for that). socat ends with
    /// this process, since its stdin then closes.
    /// </summary>
    public static class SerialLine
    {
        /// <summary>Starts the pty at <paramref name="linkPath"/> and serves the slaves there; returns once the link exists.</summary>
        public static void Start(string linkPath, IList<ModbusSlave> slaves)
        {
            // A link left by an earlier run (dangling once its pty is gone) is replaced.
            File.Delete(linkPath);
            var socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=\"" + linkPath + "\" STDIO")
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
            });

            for (int i = 0; i < 100 && !File.Exists(linkPath); i++)
                Thread.Sleep(50);
            if (!File.Exists(linkPath))
                throw new IOException("socat did not make " + linkPath);

            Stream input = socat.StandardOutput.BaseStream;
            Stream output = socat.StandardInput.BaseStream;
            new Thread(() => RtuStream.Serve(input, output, slaves, linkPath)) { IsBackground = true }.Start();
        }
    }

    /// <summary>Frames and events on stderr when the settings ask for it ("modbus": { "log": true }).</summary>
    public static class StandInLog
    {
        public static bool Enabled { get; set; }

        public static void Write(string format, params object[] args)
        {
            if (Enabled)
                Console.Error.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + string.Format(format, args));
        }
    }
}
