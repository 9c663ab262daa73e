/*
 * USB HID controller for the production settings node. ReadConfiguration reads the description
 * first and then the production words, and replaces both objects on the node. WriteConfiguration
 * sends only the production words, so changes to Description are not sent to the device.
 */
using Belvovex.Devices.Common;
using Belvovex.Devices.Common.Providers;
using Belvovex.Devices.Common.Protocols.Modbus;
using Belvovex.Devices.Enip2M;
using Belvovex.Devices.Configuration.Controls;

namespace Belvovex.Devices.Production.Enip2M
{
    public class Enip2MProductionUsbController : Enip2MUsbControllerBase
    {
        #region Private Members
        Enip2MProductionConfigNode _productionConfigNode;
        #endregion

        public Enip2MProductionUsbController(Enip2MHidConnectionSelector connectionSelector, ConfigNode configNode)
            : base(connectionSelector, configNode)
        {
            _productionConfigNode = (Enip2MProductionConfigNode)configNode;
        }

        public override void ReadConfiguration()
        {
            // Replacing whole objects means the next FullName call uses the newly read description
            // with the newly read words.
            _productionConfigNode.Description = _enip2M.ReadDescriptionSecure();
            _productionConfigNode.Configuration = _enip2M.ReadProductionConfigurationSecure();
        }

        public override void WriteConfiguration()
        {
            _enip2M.WriteProductionConfigurationSecure(_productionConfigNode.Configuration);
        }
    }
}
