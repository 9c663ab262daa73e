/*
 * Shared base for the Enmv3 production controllers. It holds one Enmv3Production per controller
 * and maps the DeviceController lifecycle onto it. SetConnection must run before Connect and
 * GetConnectionDescription. It builds the TCP connection and copies the IP address, port, ASDU
 * address and password from the selector at that moment. A later change in the selector takes
 * effect only on the next SetConnection.
 */
namespace Belvovex.Devices.Production.Enmv3
{
    using Belvovex.Devices.Common;
    using Belvovex.Devices.Common.Protocols.Iec101;
    using Belvovex.Devices.Configuration.Controls;
    using Belvovex.Devices.Enmv3;
    using Belvovex.Common.Selectors;

    public abstract class Enmv3ControllerBase : DeviceController
    {
        private TcpIPConnection _connection;
        private Enmv3Iec104ConnectionSelector _connectionSelector;

        protected Enmv3Production _enmv3;

        protected Enmv3ControllerBase(Enmv3Iec104ConnectionSelector connectionSelector)
        {
            _connectionSelector = connectionSelector;

            _enmv3 = new Enmv3Production();
        }

        public override void SetConnection()
        {
            _connection = new TcpIPConnection
            {
                IPAddress = _connectionSelector.IPAddress,
                Port = _connectionSelector.Port
            };

            _enmv3.SetConnection(_connection);
            _enmv3.AsduAddress = _connectionSelector.AsduAddress;
            _enmv3.Password = _connectionSelector.Password;
        }

        public override void Connect()
        {
            _enmv3.Connect();
        }

        public override void Disconnect()
        {
            _enmv3.Disconnect();
        }

        public override string GetConnectionDescription()
        {
            // _connection is null until SetConnection runs, so calling this earlier throws
            // NullReferenceException.
            return _connection.ToString();
        }

        protected override DeviceDescription DoReadDescription()
        {
            return _enmv3.ReadDescription().GetDescription();
        }
    }
}
