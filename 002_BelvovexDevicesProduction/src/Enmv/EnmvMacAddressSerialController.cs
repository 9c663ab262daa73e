/*
 * Reads and writes an ENMV device's MAC address over a serial port. The constructor creates the
 * SerialProvider and hands it to the base Initialize. SetConnection then copies port, baud rate,
 * device address and password from the selector into the provider and device. ReadConfiguration
 * and WriteConfiguration move the MAC address between the device and the config node.
 */
using System.IO.Ports;

using Belvovex.Common;
using Belvovex.Devices.Common;
using Belvovex.Devices.Common.Providers;
using Belvovex.Devices.Enmv;
using Belvovex.Devices.Production.Enmv.ConfigView;
using Belvovex.Devices.Configuration.Controls;

namespace Belvovex.Devices.Production.Enmv
{
    public class EnmvMacAddressSerialController : EnmvControllerBase
    {
        private SerialProvider _provider;

        private EnmvMacAddressConfigNode _macAddressConfigNode;

        private EnmvSerialConnectionSelector _connectionSelector;

        private SerialConnection _connection;

        public EnmvMacAddressSerialController(EnmvSerialConnectionSelector connectionSelector, ConfigNode configNode)
        {
            _provider = new SerialProvider();

            // The cast throws InvalidCastException unless the caller passes an
            // EnmvMacAddressConfigNode.
            _macAddressConfigNode = (EnmvMacAddressConfigNode)configNode;

            _connectionSelector = connectionSelector;

            Initialize(_provider, connectionSelector, configNode);
        }

        public override void SetConnection()
        {
            _connection = new SerialConnection
            {
                PortName = _connectionSelector.PortName,
                BaudRate = _connectionSelector.BaudRate,
                Parity = Parity.None
            };

            _provider.SetConnection(_connection);

            _enmv.Address = _connectionSelector.Address;
            _enmv.Password = _connectionSelector.Password;
        }

        public override string GetConnectionDescription()
        {
            // Gives the connection text, a colon, then the device address; before SetConnection,
            // _connection is null and interpolation puts an empty string before the colon.
            return $"{_connection}:{_enmv.Address}";
        }

        public override void ReadConfiguration()
        {
            _macAddressConfigNode.MacAddress = _enmv.ReadMacAddressSecure();
        }

        public override void WriteConfiguration()
        {
            _enmv.WriteMacAddressSecure(_macAddressConfigNode.MacAddress);
        }
    }
}
