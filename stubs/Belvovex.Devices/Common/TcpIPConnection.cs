// Stand-in for the maker's device library (Belvovex.Devices.dll): the address of a device on the network.
using System.Net;

namespace Belvovex.Devices.Common
{
    public class TcpIPConnection
    {
        public IPAddress IPAddress { get; set; }

        public int Port { get; set; }

        public override string ToString()
        {
            return IPAddress + ":" + Port;
        }
    }
}
