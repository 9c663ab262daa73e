/*
 * Configuration node holding the MAC address edited in Enip2MMacAddressConfigView. It starts with
 * a default-constructed MacAddress, so the property is not null before the first read.
 */
using Belvovex.Devices.Configuration.Controls;
using Belvovex.Devices.Production.Enip2M.ConfigView;
using Belvovex.Common;

namespace Belvovex.Devices.Production.Enip2M
{
    public class Enip2MMacAddressConfigNode : ConfigNode
    {
        public MacAddress MacAddress { get; set; }

        public Enip2MMacAddressConfigNode()
            : base("-", typeof(Enip2MMacAddressConfigView))
        {
            MacAddress = new MacAddress();
        }
    }
}
