using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The Win32 calls of 001's USB path (SetupApi.GetDevicePaths, Kernel32.CreateFile, UsbTransport's HID queries
    /// and report I/O), made as 001 makes them, against the native stand-in and a relay listener of the test's own.
    /// </summary>
    public class NativeTests
    {
        private const string PortVariable = "WIN32STANDIN_HID_PORT";

        [Fact]
        public async Task EnumeratesVirtualDeviceAndRelaysOneReport()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            byte[] received = new byte[64];
            Task relay = Task.Run(() => Relay(listener, received));
            try
            {
                Environment.SetEnvironmentVariable(PortVariable, ((IPEndPoint)listener.LocalEndpoint).Port.ToString());
                string[] paths = GetDevicePaths();
                Assert.Equal(new[] { @"\\?\hid#vid_265e&pid_e202#0#{4d1e55b2-f16f-11cf-88cb-001111000030}" }, paths);

                IntPtr handle = CreateFile(paths[0], 0x80000000 | 0x40000000, 0, IntPtr.Zero, 3, 0, IntPtr.Zero);
                Assert.NotEqual(new IntPtr(-1), handle);
                var attributes = new HidAttributes();
                Assert.True(HidD_GetAttributes(handle, ref attributes));
                Assert.Equal(0x265E, attributes.VendorId);
                Assert.Equal(0xE202, attributes.ProductId);
                IntPtr preparsed;
                HidCapabilitites caps;
                Assert.True(HidD_GetPreparsedData(handle, out preparsed));
                Assert.Equal(0x110000, HidP_GetCaps(preparsed, out caps));
                Assert.Equal(64, caps.InputReportByteLength);
                Assert.Equal(64, caps.OutputReportByteLength);
                Assert.True(HidD_FreePreparsedData(preparsed));
                byte[] name = new byte[256];
                Assert.True(HidD_GetProductString(handle, name, 256));
                Assert.Equal("ЭНИП-2 (V2)", Encoding.Unicode.GetString(name).Trim('\0'));

                byte[] report = new byte[64];
                report[0] = 0x01;
                report[1] = 0xFF;
                report[2] = 0x02;
                uint count;
                Assert.True(WriteFile(handle, report, 64, out count, IntPtr.Zero));
                Assert.True(ReadFile(handle, report, 64, out count, IntPtr.Zero));
                Assert.Equal(64u, count);
                Assert.Equal(new byte[] { 0x01, 0xFF, 0x02 }, new[] { received[0], received[1], received[2] });
                Assert.Equal(new byte[] { 0x02, 0xFF, 0x02, 0x55 }, new[] { report[0], report[1], report[2], report[3] });
                Assert.True(CancelIo(handle));
                Assert.True(CloseHandle(handle));
                Assert.Same(relay, await Task.WhenAny(relay, Task.Delay(5000)));
                await relay;
            }
            finally
            {
                Environment.SetEnvironmentVariable(PortVariable, null);
                listener.Stop();
            }
        }

        [Fact]
        public void NoListenerMeansNoDeviceAndClosingNoHandleIsRefusedQuietly()
        {
            Environment.SetEnvironmentVariable(PortVariable, StandIn.FreePort().ToString());
            try
            {
                Assert.Empty(GetDevicePaths());
                // 001's Stop in TCP mode: CancelIo and CloseHandle on a zero handle.
                Assert.False(CancelIo(IntPtr.Zero));
                Assert.False(CloseHandle(IntPtr.Zero));
                Assert.Equal(6, Marshal.GetLastWin32Error());
            }
            finally
            {
                Environment.SetEnvironmentVariable(PortVariable, null);
            }
        }

        /// <summary>Lists one ЭНИП-2 (V2); on OPEN answers each report with the device's boot-mode reply.</summary>
        private static void Relay(TcpListener listener, byte[] received)
        {
            for (;;)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    NetworkStream stream = client.GetStream();
                    string command = ReadLine(stream);
                    if (command == "LIST")
                    {
                        byte[] line = Encoding.UTF8.GetBytes("265E E202 0100 ЭНИП-2 (V2)\n");
                        stream.Write(line, 0, line.Length);
                        continue;
                    }
                    Assert.Equal("OPEN E202", command);
                    stream.Write(new[] { (byte)'O', (byte)'K', (byte)'\n' }, 0, 3);
                    for (int n = 0; n < 64; n += stream.Read(received, n, 64 - n)) { }
                    byte[] reply = new byte[64];
                    reply[0] = 0x02;
                    Array.Copy(received, 1, reply, 1, 2);
                    reply[3] = 0x55;
                    stream.Write(reply, 0, 64);
                    Assert.Equal(0, stream.Read(reply, 0, 1));
                    return;
                }
            }
        }

        private static string ReadLine(Stream stream)
        {
            var line = new List<byte>();
            for (int b = stream.ReadByte(); b >= 0 && b != '\n'; b = stream.ReadByte())
            {
                line.Add((byte)b);
            }
            return Encoding.UTF8.GetString(line.ToArray());
        }

        /// <summary>SetupApi.GetDevicePaths of 001.</summary>
        private static string[] GetDevicePaths()
        {
            Guid guid;
            HidD_GetHidGuid(out guid);
            var paths = new List<string>();
            uint index = 0, size = 0;
            IntPtr set = SetupDiGetClassDevsA(ref guid, IntPtr.Zero, IntPtr.Zero, 0x02 | 0x10);
            Assert.Equal(0, Marshal.GetLastWin32Error());
            var di = new DeviceInterface { cbSize = Marshal.SizeOf(typeof(DeviceInterface)) };
            var did = new DeviceInterfaceDetail { cbSize = IntPtr.Size == 8 ? 8 : 6 };
            while (SetupDiEnumDeviceInterfaces(set, IntPtr.Zero, ref guid, index++, ref di))
            {
                if (SetupDiGetDeviceInterfaceDetailW(set, ref di, ref did, 4100, ref size, IntPtr.Zero))
                {
                    paths.Add(did.Path);
                }
            }
            Assert.True(SetupDiDestroyDeviceInfoList(set));
            return paths.ToArray();
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct DeviceInterface
        {
            public int cbSize;
            public Guid InterfaceClassGuid;
            public int Flags;
            public IntPtr Reserved;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct DeviceInterfaceDetail
        {
            public int cbSize;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2048)]
            public string Path;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct HidAttributes
        {
            public int Size;
            public ushort VendorId;
            public ushort ProductId;
            public ushort VersionNumber;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct HidCapabilitites
        {
            public ushort Usage, UsagePage, InputReportByteLength, OutputReportByteLength, FeatureReportByteLength;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 17)]
            public ushort[] Reserved;
            public ushort NumberLinkCollectionNodes, NumberInputButtonCaps, NumberInputValueCaps, NumberInputDataIndices;
            public ushort NumberOutputButtonCaps, NumberOutputValueCaps, NumberOutputDataIndices;
            public ushort NumberFeatureButtonCaps, NumberFeatureValueCaps, NumberFeatureDataIndices;
        }

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern IntPtr CreateFile(string path, uint access, uint share, IntPtr sa, uint disposition, uint flags, IntPtr template);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool ReadFile(IntPtr handle, byte[] buffer, uint size, out uint read, IntPtr overlapped);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool WriteFile(IntPtr handle, byte[] buffer, uint size, out uint written, IntPtr overlapped);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr handle);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CancelIo(IntPtr handle);

        [DllImport("setupapi.dll", SetLastError = true)]
        private static extern IntPtr SetupDiGetClassDevsA(ref Guid guid, IntPtr enumerator, IntPtr parent, uint flags);

        [DllImport("setupapi.dll", SetLastError = true)]
        private static extern bool SetupDiEnumDeviceInterfaces(IntPtr set, IntPtr info, ref Guid guid, uint index, ref DeviceInterface data);

        [DllImport("setupapi.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool SetupDiGetDeviceInterfaceDetailW(IntPtr set, ref DeviceInterface data, ref DeviceInterfaceDetail detail, uint size, ref uint required, IntPtr info);

        [DllImport("setupapi.dll", SetLastError = true)]
        private static extern bool SetupDiDestroyDeviceInfoList(IntPtr set);

        [DllImport("hid.dll")]
        private static extern void HidD_GetHidGuid(out Guid guid);

        [DllImport("hid.dll")]
        private static extern bool HidD_GetAttributes(IntPtr handle, ref HidAttributes attributes);

        [DllImport("hid.dll")]
        private static extern bool HidD_GetPreparsedData(IntPtr handle, out IntPtr preparsed);

        [DllImport("hid.dll")]
        private static extern bool HidD_FreePreparsedData(IntPtr preparsed);

        [DllImport("hid.dll")]
        private static extern int HidP_GetCaps(IntPtr preparsed, out HidCapabilitites caps);

        [DllImport("hid.dll")]
        private static extern bool HidD_GetProductString(IntPtr handle, byte[] buffer, uint length);
    }
}
