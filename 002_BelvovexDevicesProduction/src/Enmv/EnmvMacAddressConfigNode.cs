/*
 * Holds the MAC address that EnmvMacAddressConfigView edits; the constructor sets a new MacAddress
 * so the value is not null before the first device read.
 */
using System.Windows.Forms;

using Belvovex.Devices.Configuration.Controls;
using Belvovex.Common;


namespace Belvovex.Devices.Production.Enmv
{
    public class EnmvMacAddressConfigNode : ConfigNode
    {
        public EnmvMacAddressConfigNode()
            : base("-", typeof(Belvovex.Devices.Production.Enmv.ConfigView.EnmvMacAddressConfigView))
        {
            MacAddress = new MacAddress();
        }

        public MacAddress MacAddress { get; set; }
    }
}
