/*
 * Base for ENIP-2M controllers that talk over a serial line. The constructor creates a
 * SerialProvider and passes it to Initialize. SetConnection later builds the port settings from
 * the selector and copies the device address, password and TCP flag onto the device object.
 * SetConnection must run before GetConnectionDescription can include the port in its text.
 */
using Belvovex.Common.IO;
using Belvovex.Devices.Common;
using Belvovex.Devices.Common.Modbus;
using Belvovex.Devices.Common.Protocols.Modbus;
using Belvovex.Devices.Common.Providers;
using Belvovex.Devices.Enip2M;
using Belvovex.Devices.Pdc;
using Belvovex.Devices.Configuration.Controls;

namespace Belvovex.Devices.Production.Enip2M
{
    public abstract class Enip2MSerialControllerBase : Enip2MControllerBase
    {
        #region Private Members
        SerialConnection _connection;
        Enip2MSerialConnectionSelector _connectionSelector;
        SerialProvider _provider;
        #endregion

        public Enip2MSerialControllerBase(Enip2MSerialConnectionSelector connectionSelector, ConfigNode configNode)
            : base()
        {
            _provider = new SerialProvider();
            _connectionSelector = connectionSelector;
            Initialize(_provider, connectionSelector, configNode);
        }
        #region Overrides of DeviceController

        public override void SetConnection()
        {
            _connection = new SerialConnection
                              {
                                  PortName = _connectionSelector.PortName,
                                  BaudRate = _connectionSelector.BaudRate,
                                  Parity = System.IO.Ports.Parity.Even
                              };
            _provider.SetConnection(_connection);
            // Address, password and TCP flag are read from the selector on each call, so changes
            // made in the selector take effect the next time SetConnection runs.
            _enip2M.Address = _connectionSelector.Address;
            _enip2M.Password = _connectionSelector.Password;
            _enip2M.UsesTcpConnection = _connectionSelector.UsesTcpConnection;
        }

        public override string GetConnectionDescription()
        {
            // Joins the connection's text and the device address with a colon. Before
            // SetConnection the connection is null, which string.Format renders as empty, giving
            // text such as ":5".
            return string.Format("{0}:{1}", _connection, _enip2M.Address);
        }
        #endregion
    }
}
