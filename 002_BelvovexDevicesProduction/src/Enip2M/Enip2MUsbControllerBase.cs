/*
 * Base for ENIP-2M controllers that talk over USB HID through an EnipHidProvider. SetConnection
 * points the provider at the device path chosen in the selector and copies only the password onto
 * the device object. No address is set on this route, and the connection description is the fixed
 * text "USB".
 */
using Belvovex.Devices.Common;
using Belvovex.Devices.Common.Providers;
using Belvovex.Devices.Configuration.Controls;
using Belvovex.Devices.Enip2M;

namespace Belvovex.Devices.Production.Enip2M
{
    public abstract class Enip2MUsbControllerBase : Enip2MControllerBase
    {
        #region Private Members
        Enip2MHidConnectionSelector _connectionSelector;
        EnipHidProvider _provider;
        #endregion
        
        public Enip2MUsbControllerBase(Enip2MHidConnectionSelector connectionSelector, ConfigNode configNode)
            : base()
        {
            _provider = new EnipHidProvider();
            _connectionSelector = connectionSelector;
            Initialize(_provider, connectionSelector, configNode);
        }

        #region Overrides of DeviceController
        public override void SetConnection()
        {
            // A new connection object is built on each call, so a changed device path in the
            // selector takes effect the next time SetConnection runs.
            UsbHidConnection connection = new UsbHidConnection
            {
                DevicePath = _connectionSelector.DevicePath
            };
            _provider.SetConnection(connection);
            _enip2M.Password = _connectionSelector.Password;
        }

        public override string GetConnectionDescription()
        {
            return "USB";
        }
        #endregion
    }
}
