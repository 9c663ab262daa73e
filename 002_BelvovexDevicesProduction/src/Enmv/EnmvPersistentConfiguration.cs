/*
 * Stores an ENMV MAC address as a plain string.
 */
using Belvovex.Devices.Configuration;
using Belvovex.Devices.Common;

namespace Belvovex.Devices.Production.Enmv
{
    public class EnmvPersistentConfiguration
    {
        public string MacAddress { get; set; }
    }
}
