using System;
using System.Collections.Generic;
using System.Data;

namespace EnipTest
{
    /// <summary>The device the window works with, through whichever transport is chosen.</summary>
    static class Device
    {
        /// <summary>USB product ids of the ENIP-2 devices, index-aligned with Names.</summary>
        public static List<ushort> Types = new List<ushort> { 0xE202, 0xE2E2, 0xE203 };

        /// <summary>USB product strings of the ENIP-2 devices.</summary>
        public static List<string> Names = new List<string> { "ЭНИП-2 (V2)", "ЭНИП-2 (V2) 2-Eth", "ЭНИП-2-КП" };

        public static string[] UpdateDeviceList(ITransport transport, out string[] paths, out int[] ids, out DataTable[] infos)
        {
            return transport.UpdateDeviceList(out paths, out ids, out infos);
        }

        public static bool Open(ITransport transport, string path)
        {
            return transport.Open(path);
        }

        public static void Close(ITransport transport)
        {
            transport.Close();
        }

        public static bool ReadModbus(ITransport transport, byte[] bytes, out int count)
        {
            return transport.ReadModbus(bytes, out count);
        }

        public static bool WriteModbus(ITransport transport, byte[] bytes, int count)
        {
            return transport.WriteModbus(bytes, count);
        }
    }

    /// <summary>The opened device: firmware version as a.b.c.d bytes, serial number, execution ("normal" or "kp").</summary>
    struct TDevice
    {
        public IntPtr handle;
        public uint softVer;
        public ulong serial;
        public string type;
        /// <summary>0 cos φ, 1 tg φ, 2 φ.</summary>
        public byte angle_type;
    }

    /// <summary>Rated values as the information block gives them.</summary>
    public struct Tconst_device
    {
        /// <summary>Rated voltage code: 10, 20 or 40.</summary>
        public ushort U_quant;
        /// <summary>Rated current code: 1000 (5 A) or 200 (1 A).</summary>
        public ushort I_quant;
        /// <summary>Power supply code 1..4.</summary>
        public ushort PowerType;
        /// <summary>Device type 0..6.</summary>
        public ushort DevType;
    }

    /// <summary>Ring buffer of the trend: per-phase values and their sum, times and network byte counts.</summary>
    class TPoints
    {
        public int Max = 100000;
        /// <summary>Slot of the next sample.</summary>
        public int Index;
        public int Count;
        /// <summary>Scale of the raw values to units.</summary>
        public float K = 1;
        public int[] A, B, C, S;
        public DateTime[] Time;
        public ulong[] rx, tx;

        public TPoints()
        {
            A = new int[Max];
            B = new int[Max];
            C = new int[Max];
            S = new int[Max];
            Time = new DateTime[Max];
            rx = new ulong[Max];
            tx = new ulong[Max];
        }
    }
}
