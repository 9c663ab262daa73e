/*
 * Holds a PDC serial number and platform type.
 */
using Belvovex.Devices.Pdc.Model;

namespace Belvovex.Devices.Production.Pdc
{
    public class PdcProductionDetails
    {
        public int serial_no { get; set; }

        public Platform platform_type { get; set; }
    }
}
