/*
 * Common base for the ENIP-2M production controllers. It owns the Enip2MProduction device object
 * that the derived controllers use for their reads and writes. A derived constructor must call
 * Initialize before anything touches _enip2M, because the field is null until then. Connect,
 * Disconnect and description reading pass straight through to that object.
 */
using Belvovex.Common.IO;
using Belvovex.Common.Selectors;
using Belvovex.Devices.Common;
using Belvovex.Devices.Common.Modbus;
using Belvovex.Devices.Common.Protocols.Modbus;
using Belvovex.Devices.Common.Providers;
using Belvovex.Devices.Configuration.Controls;
using Belvovex.Devices.Enip2M;

namespace Belvovex.Devices.Production.Enip2M
{
    public abstract class Enip2MControllerBase : DeviceController
    {
        #region Protected Members
        protected Enip2MProduction _enip2M;
        #endregion

        #region Protected Methods
        protected void Initialize(IProvider provider, JointSelector connectionSelector, ConfigNode configNode)
        {
            _enip2M = new Enip2MProduction(provider);
            base.Initialize(connectionSelector, configNode, new Display());
        }
        #endregion
        #region Overrides of DeviceController

        public override void Connect()
        {
            _enip2M.Connect();
        }

        public override void Disconnect()
        {
            _enip2M.Disconnect();
        }

        protected override DeviceDescription DoReadDescription()
        {
            // Uses the Secure variant of the description read, then converts its result to the
            // generic DeviceDescription.
            return _enip2M.ReadDescriptionSecure().GetDeviceDescription();
        }
        #endregion
    }
}
