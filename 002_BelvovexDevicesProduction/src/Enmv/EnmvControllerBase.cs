/*
 * Shared base for ENMV controllers: a derived constructor passes its provider to Initialize, which
 * wraps it in an EnmvProduction and registers the selector, config node and a new Display with
 * DeviceController. Connect, Disconnect and description reads go to that EnmvProduction.
 */
using System;

using Belvovex.Devices.Common;
using Belvovex.Devices.Common.Providers;
using Belvovex.Devices.Configuration.Controls;
using Belvovex.Common.Selectors;

namespace Belvovex.Devices.Production.Enmv
{
    public abstract class EnmvControllerBase : DeviceController
    {
        protected EnmvControllerBase()
        {

        }

        /// <summary>
        /// Assigned only in Initialize, so it stays null if a derived constructor skips that call,
        /// and Connect, Disconnect and DoReadDescription would then throw NullReferenceException.
        /// </summary>
        protected EnmvProduction _enmv;

        protected void Initialize(IProvider provider, JointSelector connectionSelector, ConfigNode configNode)
        {
            _enmv = new EnmvProduction(provider);

            base.Initialize(connectionSelector, configNode, new Display());
        }

        public override void Connect()
        {
            _enmv.Connect();
        }

        public override void Disconnect()
        {
            _enmv.Disconnect();
        }

        protected override DeviceDescription DoReadDescription()
        {
            var description = _enmv.ReadDescriptionSecure().GetDeviceDescription();
            description.Replace("Модель", "ЭНМВ-1");

            return description;
        }

    }
}
