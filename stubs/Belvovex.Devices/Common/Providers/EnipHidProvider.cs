// Stand-in for the maker's device library (Belvovex.Devices.dll): the ENIP-2 family's Modbus link over USB HID.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Es.IO.Usb;

namespace Belvovex.Devices.Common.Providers
{
    /// <summary>
    /// RTU frames (CRC included) in 64-byte reports. Out: report id 0x01, byte 1 the report's
    /// number from 0, bytes 2-3 the frame length (low byte first, first report only), data from
    /// byte 4 of the first report and byte 2 of the next ones. In: the same with report id 0x02.
    /// </summary>
    public class EnipHidProvider : IProvider
    {
        /// <summary>USB vendor id of the maker's devices.</summary>
        public const ushort VendorId = 0x265E;

        private const int ReportLength = 64;
        private const byte OutReportId = 0x01;
        private const byte InReportId = 0x02;

        private UsbHidConnection _connection;
        private HidDevice _device;
        private byte[] _frame = new byte[0];
        private int _position;

        public bool IsOpen
        {
            get { return _device != null; }
        }

        /// <summary>Paths of the maker's HID devices with one of the product ids, for a selector to offer.</summary>
        public static IList<object> GetDevicePaths(IEnumerable<ushort> productIds)
        {
            return HidDevice.GetDevices(VendorId)
                .Where(device => productIds.Contains(device.ProductId))
                .Select(device => (object)device.DevicePath)
                .ToList();
        }

        /// <summary>Takes effect at the next Open.</summary>
        public void SetConnection(UsbHidConnection connection)
        {
            _connection = connection;
        }

        /// <summary>
        /// A device that cannot be opened gives IOException with the cause inside
        /// (HidMutexAccessException when another program holds it).
        /// </summary>
        public void Open()
        {
            Close();
            if (_connection == null || string.IsNullOrEmpty(_connection.DevicePath))
                throw new InvalidOperationException("Не выбрано устройство USB");

            try
            {
                _device = HidDevice.Open(_connection.DevicePath);
            }
            catch (Exception e)
            {
                throw new IOException("Не удалось открыть устройство USB", e);
            }
        }

        public void Close()
        {
            if (_device != null)
            {
                _device.Dispose();
                _device = null;
            }
            DiscardInput();
        }

        public void DiscardInput()
        {
            _frame = new byte[0];
            _position = 0;
        }

        public void Write(byte[] frame)
        {
            HidDevice device = Device;
            var report = new byte[ReportLength];
            report[0] = OutReportId;
            report[2] = (byte)frame.Length;
            report[3] = (byte)(frame.Length >> 8);
            int offset = 4, sent = 0;
            do
            {
                int chunk = Math.Min(ReportLength - offset, frame.Length - sent);
                Array.Clear(report, offset, ReportLength - offset);
                Array.Copy(frame, sent, report, offset, chunk);
                sent += chunk;
                device.Write(report);
                report[1]++;
                offset = 2;
            }
            while (sent < frame.Length);
        }

        /// <summary>Bytes of the current reply frame; the next frame is fetched when it is used up.</summary>
        public byte[] Read(int count, int timeout)
        {
            var result = new byte[count];
            for (int done = 0; done < count; )
            {
                if (_position == _frame.Length)
                    ReceiveFrame(timeout);

                int chunk = Math.Min(count - done, _frame.Length - _position);
                Array.Copy(_frame, _position, result, done, chunk);
                _position += chunk;
                done += chunk;
            }

            return result;
        }

        private void ReceiveFrame(int timeout)
        {
            HidDevice device = Device;
            byte[] report = device.Read(timeout);
            if (report[0] != InReportId || report[1] != 0)
                throw new IOException("Неожиданный отчёт устройства USB");

            int length = report[2] | (report[3] << 8);
            if (length < 4 || length > 256)
                throw new IOException("Неверная длина кадра от устройства USB: " + length);

            var frame = new byte[length];
            int received = Math.Min(length, ReportLength - 4);
            Array.Copy(report, 4, frame, 0, received);
            for (byte number = 1; received < length; number++)
            {
                report = device.Read(timeout);
                if (report[0] != InReportId || report[1] != number)
                    throw new IOException("Нарушен порядок отчётов устройства USB");

                int chunk = Math.Min(length - received, ReportLength - 2);
                Array.Copy(report, 2, frame, received, chunk);
                received += chunk;
            }

            _frame = frame;
            _position = 0;
        }

        private HidDevice Device
        {
            get
            {
                if (_device == null)
                    throw new InvalidOperationException("Устройство USB не открыто");
                return _device;
            }
        }
    }
}
