// Stand-in for the maker's device library (Belvovex.Devices.dll): the settings of a serial port.
using System.IO.Ports;

namespace Belvovex.Devices.Common
{
    /// <summary>Port name, speed and parity; 8 data bits and one stop bit.</summary>
    public class SerialConnection
    {
        public SerialConnection()
        {
            BaudRate = 9600;
            Parity = Parity.None;
        }

        public string PortName { get; set; }

        public int BaudRate { get; set; }

        public Parity Parity { get; set; }

        public override string ToString()
        {
            return PortName;
        }
    }
}
