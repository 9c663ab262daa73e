/*
 * USB HID controller that reads the device MAC address into the shared Enip2MMacAddressConfigNode
 * and writes the node's address back through the Secure device calls. A read replaces the node's
 * MacAddress object instead of editing it.
 */
using Belvovex.Devices.Common;
using Belvovex.Devices.Common.Providers;
using Belvovex.Devices.Configuration.Controls;
using Belvovex.Devices.Enip2M;

namespace Belvovex.Devices.Production.Enip2M
{
    public class Enip2MMacAddressUsbController : Enip2MUsbControllerBase
    {
        #region Private Members
        Enip2MMacAddressConfigNode _macAddressConfigNode;
        #endregion

        public Enip2MMacAddressUsbController(Enip2MHidConnectionSelector connectionSelector, ConfigNode configNode)
            : base(connectionSelector, configNode)
        {
            // The cast throws InvalidCastException if the node passed in is of any other type.
            _macAddressConfigNode = (Enip2MMacAddressConfigNode)configNode;
        }

        public override void ReadConfiguration()
        {
            _macAddressConfigNode.MacAddress = _enip2M.ReadMacAddressSecure();
        }

        public override void WriteConfiguration()
        {
            _enip2M.WriteMacAddressSecure(_macAddressConfigNode.MacAddress);
        }
    }
}
