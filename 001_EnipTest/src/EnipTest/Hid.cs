using System;
using System.Runtime.InteropServices;

namespace AT.Modbus.Libs
{
    /// <summary>The hid.dll queries the USB transport needs (routed by EnipTest.exe.config on Linux, as NativeMethods).</summary>
    public static class Hid
    {
        /// <summary>The interface class GUID of HID devices.</summary>
        public static Guid GetHidGuid()
        {
            Guid guid;
            HidD_GetHidGuid(out guid);
            return guid;
        }

        /// <summary>Vendor, product and version of an opened device; Size is 0 when the query fails.</summary>
        public static HidAttributes GetHidAttributes(IntPtr device)
        {
            var attributes = new HidAttributes { Size = Marshal.SizeOf(typeof(HidAttributes)) };
            if (!HidD_GetAttributes(device, ref attributes))
                attributes = new HidAttributes();
            return attributes;
        }

        [DllImport("hid.dll")]
        private static extern void HidD_GetHidGuid(out Guid guid);

        [DllImport("hid.dll", SetLastError = true)]
        private static extern bool HidD_GetAttributes(IntPtr device, ref HidAttributes attributes);
    }

    /// <summary>HIDD_ATTRIBUTES: the ids of a HID device.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct HidAttributes
    {
        public int Size;
        public ushort VendorId;
        public ushort ProductId;
        public ushort VersionNumber;
    }

    /// <summary>HIDP_CAPS: report lengths and usage of a HID device.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct HidCapabilitites
    {
        public ushort Usage;
        public ushort UsagePage;
        public ushort InputReportByteLength;
        public ushort OutputReportByteLength;
        public ushort FeatureReportByteLength;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 17)]
        public ushort[] Reserved;
        public ushort NumberLinkCollectionNodes;
        public ushort NumberInputButtonCaps;
        public ushort NumberInputValueCaps;
        public ushort NumberInputDataIndices;
        public ushort NumberOutputButtonCaps;
        public ushort NumberOutputValueCaps;
        public ushort NumberOutputDataIndices;
        public ushort NumberFeatureButtonCaps;
        public ushort NumberFeatureValueCaps;
        public ushort NumberFeatureDataIndices;
    }
}
