/*
 * USB HID controller that reads and writes the MAC address of an ENMV device through the shared
 * EnmvMacAddressConfigNode. The constructor stores the provider, node and selector before calling
 * Initialize. SetConnection points the provider at the selected device path and copies the
 * password onto _enmv. A read replaces the node's MacAddress object, and a write sends the node's
 * current one.
 */
using Belvovex.Devices.Common;
using Belvovex.Devices.Common.Providers;
using Belvovex.Devices.Configuration.Controls;
using Belvovex.Devices.Enmv;

namespace Belvovex.Devices.Production.Enmv
{
    public class EnmvMacAddressController : EnmvControllerBase
    {
        #region Private Members
        EnipHidProvider _provider;
        EnmvMacAddressConfigNode _macAddressConfigNode;
        EnmvHidConnectionSelector _connectionSelector;
        #endregion

        public EnmvMacAddressController(EnmvHidConnectionSelector connectionSelector, ConfigNode configNode)
            : base()
        {
            _provider = new EnipHidProvider();
            // The cast throws InvalidCastException if a different node type is passed.
            _macAddressConfigNode = (EnmvMacAddressConfigNode)configNode;
            _connectionSelector = connectionSelector;
            Initialize(_provider, connectionSelector, configNode);
        }

        public override void SetConnection()
        {
            // A new connection object is built on each call, so a device path changed in the
            // selector is used the next time this runs.
            UsbHidConnection connection = new UsbHidConnection
            {
                DevicePath = _connectionSelector.DevicePath
            };
            _provider.SetConnection(connection);
            _enmv.Password = _connectionSelector.Password;
        }

        public override string GetConnectionDescription()
        {
            return "USB";
        }

        public override void ReadConfiguration()
        {
            _macAddressConfigNode.MacAddress =  _enmv.ReadMacAddressSecure();
        }

        public override void WriteConfiguration()
        {
            _enmv.WriteMacAddressSecure(_macAddressConfigNode.MacAddress);
        }
    }

}
