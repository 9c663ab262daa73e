/*
 * Plain holder for the serial number and MAC address read from or written to the device.
 */
namespace Belvovex.Devices.Production.Enmv3
{
    using Belvovex.Common;

    public class Enmv3ProductionConfiguration
    {
        public uint SerialNumber { get; set; }
        public MacAddress MacAddress { get; set; }
    }
}
