using System;
using System.Data;

namespace EnipTest
{
    /// <summary>
    /// A link to ENIP-2 devices: USB HID (UsbTransport) or Ethernet (TCPTransport). Frames are Modbus RTU
    /// of unit 1; WriteModbus appends the CRC in place, so the buffer needs count + 2 bytes.
    /// </summary>
    public interface ITransport
    {
        bool Open(string devicePath);

        void Close();

        bool ReadModbus(byte[] bytes, out int count);

        bool WriteModbus(byte[] bytes, int count);

        bool WriteRAW(byte[] bytes, int count);

        /// <summary>Finds the devices: their names for the list, paths to open, type ids and info tables.</summary>
        string[] UpdateDeviceList(out string[] paths, out int[] ids, out DataTable[] infos);
    }
}
