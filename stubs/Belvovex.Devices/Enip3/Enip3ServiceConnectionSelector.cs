// Stand-in for the maker's device library (Belvovex.Devices.dll): the serial port of the ЭНИП-2 (PMU) RS-232 service link.
using System.ComponentModel;
using Belvovex.Common.Selectors;

namespace Belvovex.Devices.Enip3
{
    /// <summary>Only the port: the service link always runs at 9600 baud.</summary>
    public class Enip3ServiceConnectionSelector : JointSelector
    {
        [DisplayName("Порт")]
        public string PortName { get; set; } = "COM1";
    }
}
