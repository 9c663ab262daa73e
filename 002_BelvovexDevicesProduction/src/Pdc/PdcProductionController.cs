/*
 * Reads and writes production details on a PDC device through a WebSocket provider. The
 * constructor builds the provider, the PdcProduction client on it, an Ethernet selector and a
 * config node, then registers them with DeviceController. SetConnection must run before Connect,
 * because it points the provider at the selected IP on port 80 and copies the credentials to the
 * client. ReadConfiguration fills the config node from the device, and WriteConfiguration sends
 * the node's details back. Configuration exposes the same node data to callers.
 */
using System.Windows.Forms;

using Belvovex.Common;
using Belvovex.Devices.Configuration.Controls;
using Belvovex.Devices.Pdc;
using Belvovex.Devices.Common;

namespace Belvovex.Devices.Production.Pdc
{
    public class PdcProductionController : DeviceController
    {
        private TcpIPConnection _connection;
        private PdcEthernetConnectionSelector _connectionSelector;

        private PdcProduction _pdc;
        private PdcWebSocketProvider _provider;

        private PdcProductionConfigNode _configNode;

        public PdcProductionDetails Configuration
        {
            get { return _configNode.Configuration; }
            set { _configNode.Configuration = value; }
        }


        public PdcProductionController()
        {
            _provider = new PdcWebSocketProvider();
            _pdc = new PdcProduction(_provider);

            _connectionSelector = new PdcEthernetConnectionSelector();

            _configNode = new PdcProductionConfigNode();

            Initialize(_connectionSelector, _configNode, new Display());
        }

        public override void SetConnection()
        {
            _connection = new TcpIPConnection
            {
                IPAddress = _connectionSelector.IPAddress,
                Port = 80
            };

            _provider.SetConnection(_connection);

            _pdc.Username = _connectionSelector.Username;
            _pdc.Password = _connectionSelector.Password;
        }

        public override void Connect()
        {
            _pdc.Connect();
        }

        public override void Disconnect()
        {
            _pdc.Disconnect();
        }

        public override void ReadConfiguration()
        {
            _configNode.Configuration = _pdc.ReadProductionDetails();
        }

        public override void WriteConfiguration()
        {
            _pdc.WriteProductionDetails(_configNode.Configuration);
        }

        public override string GetConnectionDescription()
        {
            // _connection stays null until SetConnection runs, so calling this earlier throws
            // NullReferenceException.
            return _connection.ToString();
        }

        protected override DeviceDescription DoReadDescription()
        {
            return _pdc.ReadDescription().GetDescription();
        }
    }
}
