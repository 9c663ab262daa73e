// Stand-in for the maker's device library (Belvovex.Devices.dll): a device link over a serial port (RS-485, RS-232).
using System;
using System.IO;
using System.IO.Ports;

namespace Belvovex.Devices.Common.Providers
{
    /// <summary>
    /// RTU frames over System.IO.Ports.SerialPort, 8 data bits, one stop bit. Under Mono on a
    /// pty (socat) the port opens only with libptyshim.so preloaded (see README).
    /// </summary>
    public class SerialProvider : IProvider
    {
        private SerialConnection _connection;
        private SerialPort _port;

        public bool IsOpen
        {
            get { return _port != null && _port.IsOpen; }
        }

        /// <summary>Takes effect at the next Open.</summary>
        public void SetConnection(SerialConnection connection)
        {
            _connection = connection;
        }

        /// <summary>A port that cannot be opened gives IOException with the cause (e.g. UnauthorizedAccessException) inside.</summary>
        public void Open()
        {
            Close();
            if (_connection == null || string.IsNullOrEmpty(_connection.PortName))
                throw new InvalidOperationException("Не задан последовательный порт");

            var port = new SerialPort(_connection.PortName, _connection.BaudRate, _connection.Parity, 8, StopBits.One);
            try
            {
                port.Open();
            }
            catch (Exception e)
            {
                port.Dispose();
                throw new IOException("Не удалось открыть порт " + _connection.PortName, e);
            }

            _port = port;
        }

        public void Close()
        {
            if (_port != null)
            {
                _port.Dispose();
                _port = null;
            }
        }

        public void DiscardInput()
        {
            Port.DiscardInBuffer();
        }

        public void Write(byte[] frame)
        {
            Port.Write(frame, 0, frame.Length);
        }

        public byte[] Read(int count, int timeout)
        {
            SerialPort port = Port;
            var result = new byte[count];
            DateTime deadline = DateTime.UtcNow.AddMilliseconds(timeout);
            for (int done = 0; done < count; )
            {
                int left = (int)(deadline - DateTime.UtcNow).TotalMilliseconds;
                if (left <= 0)
                    throw new TimeoutException("Устройство не ответило на " + _connection.PortName);

                port.ReadTimeout = left;
                done += port.Read(result, done, count - done);
            }

            return result;
        }

        private SerialPort Port
        {
            get
            {
                if (!IsOpen)
                    throw new InvalidOperationException("Порт не открыт");
                return _port;
            }
        }
    }
}
