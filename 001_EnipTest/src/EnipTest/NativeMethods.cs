using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using AT.Modbus.Libs;

namespace EnipTest
{
    /// <summary>
    /// Windows entry points used by the USB transport (kernel32, setupapi, hid). On Linux, Mono sends
    /// them to libwin32standin.so through the dllmaps in EnipTest.exe.config.
    /// </summary>
    static class NativeMethods
    {
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool CloseHandle(IntPtr handle);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, EntryPoint = "CreateFileW", SetLastError = true)]
        public static extern IntPtr CreateFile(string fileName, uint desiredAccess, uint shareMode, IntPtr securityAttributes,
            uint creationDisposition, uint flagsAndAttributes, IntPtr templateFile);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool CancelIo(IntPtr handle);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool ReadFile(IntPtr handle, byte[] buffer, uint numberOfBytesToRead, out uint numberOfBytesRead, IntPtr overlapped);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool WriteFile(IntPtr handle, byte[] buffer, uint numberOfBytesToWrite, out uint numberOfBytesWritten, IntPtr overlapped);

        [DllImport("setupapi.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern IntPtr SetupDiGetClassDevsA(ref Guid classGuid, IntPtr enumerator, IntPtr parent, uint flags);

        [DllImport("setupapi.dll", SetLastError = true)]
        public static extern bool SetupDiDestroyDeviceInfoList(IntPtr deviceInfoSet);

        [DllImport("setupapi.dll", SetLastError = true)]
        public static extern bool SetupDiEnumDeviceInterfaces(IntPtr deviceInfoSet, IntPtr deviceInfoData, ref Guid interfaceClassGuid,
            uint memberIndex, ref DeviceInterface deviceInterfaceData);

        [DllImport("setupapi.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool SetupDiGetDeviceInterfaceDetailW(IntPtr deviceInfoSet, ref DeviceInterface deviceInterfaceData,
            ref DeviceInterfaceDetail deviceInterfaceDetailData, uint deviceInterfaceDetailDataSize, ref uint requiredSize, IntPtr deviceInfoData);

        [DllImport("hid.dll", SetLastError = true)]
        public static extern bool HidD_GetPreparsedData(IntPtr handle, out IntPtr preparsedData);

        [DllImport("hid.dll", SetLastError = true)]
        public static extern bool HidD_FreePreparsedData(IntPtr preparsedData);

        /// <summary>
        /// The NTSTATUS read as a BOOL, as Windows marshals it: any non-zero status (HIDP_STATUS_SUCCESS is
        /// 0x00110000) is true. Mono would look at its low byte only, so the status is taken as a number here.
        /// </summary>
        public static bool HidP_GetCaps(IntPtr preparsedData, out HidCapabilitites capabilities)
        {
            return HidP_GetCapsStatus(preparsedData, out capabilities) != 0;
        }

        [DllImport("hid.dll", EntryPoint = "HidP_GetCaps", SetLastError = true)]
        private static extern uint HidP_GetCapsStatus(IntPtr preparsedData, out HidCapabilitites capabilities);

        [DllImport("hid.dll", SetLastError = true)]
        public static extern bool HidD_GetProductString(IntPtr handle, byte[] buffer, uint bufferLength);
    }

    static class Win32
    {
        /// <summary>Throws the error of the preceding Windows call, if it left one; after a successful call it returns.</summary>
        public static void ThrowLastErrorException()
        {
            int error = Marshal.GetLastWin32Error();
            if (error != 0)
                throw new Win32Exception(error);
        }
    }

    /// <summary>SP_DEVICE_INTERFACE_DATA.</summary>
    [StructLayout(LayoutKind.Sequential)]
    struct DeviceInterface
    {
        public int cbSize;
        public Guid InterfaceClassGuid;
        public int Flags;
        public IntPtr Reserved;

        public void ResetSize()
        {
            cbSize = Marshal.SizeOf(typeof(DeviceInterface));
        }
    }

    /// <summary>SP_DEVICE_INTERFACE_DETAIL_DATA_W with room for a path of 2048 characters (4100 bytes in all).</summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    struct DeviceInterfaceDetail
    {
        public int cbSize;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2048)]
        public string Path;

        /// <summary>cbSize is the size of the fixed part Windows expects: 8 on 64-bit, 6 on 32-bit.</summary>
        public void ResetSize()
        {
            cbSize = IntPtr.Size == 8 ? 8 : 6;
        }
    }
}
