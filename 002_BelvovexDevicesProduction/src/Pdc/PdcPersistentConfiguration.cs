/*
 * Wraps PDC production details as one settable object.
 */
using Belvovex.Devices.Configuration;
using Belvovex.Devices.Common;

namespace Belvovex.Devices.Production.Pdc
{
    public class PdcPersistentConfiguration
    {
        public PdcProductionDetails Details { get; set; }
    }
}
