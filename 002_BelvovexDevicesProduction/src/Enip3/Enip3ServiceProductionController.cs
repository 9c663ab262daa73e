/*
 * Drives Enip3ServiceProduction over a serial port at 9600 baud, picked through its own
 * Enip3ServiceConnectionSelector. One config node holds both the service configuration and the
 * production settings. ReadConfiguration fills both from the device, and WriteConfiguration sends
 * both back. The public properties read and replace the node's data, which is how the production
 * selector saves and restores it.
 */
using Belvovex.Common.Selectors;
using Belvovex.Devices.Common;
using Belvovex.Devices.Configuration.Controls;
using Belvovex.Devices.Enip3;

namespace Belvovex.Devices.Production.Enip3
{
	public class Enip3ServiceProductionController : DeviceController
	{
		private Enip3ServiceProduction _enip3Service;
		private Enip3ServiceProductionConfigNode _configNode;
		private Enip3ServiceConnectionSelector _connectionSelector;
		private SerialConnection _connection;

		/// <summary>
		/// Pass-through to the config node, so values set here are what WriteConfiguration sends.
		/// </summary>
		public Enip3ProductionConfiguration Settings
		{
			get { return _configNode.Settings; }
			set { _configNode.Settings = value; }
		}

		public Enip3ServiceConfiguration Configuration
		{
			get { return _configNode.Configuration; }
			set { _configNode.Configuration = value; }
		}

		public Enip3ServiceProductionController()
		{
			_enip3Service = new Enip3ServiceProduction();

			_configNode = new Enip3ServiceProductionConfigNode();
			_connectionSelector = new Enip3ServiceConnectionSelector();

			Initialize(_connectionSelector, _configNode, new Display());
		}

		/// <summary>
		/// The port name is copied when this runs; the baud rate is fixed.
		/// </summary>
		public override void SetConnection()
		{
			_connection = new SerialConnection
			              	{
			              		PortName = _connectionSelector.PortName,
								BaudRate = 9600
			              	};

			_enip3Service.SetConnection(_connection);
		}

		public override void Connect()
		{
			_enip3Service.Connect();
		}

		public override void Disconnect()
		{
			_enip3Service.Disconnect();
		}

		/// <summary>
		/// Configuration is stored before settings are read, so if the second read throws, the node
		/// holds new configuration with old settings.
		/// </summary>
		public override void ReadConfiguration()
		{
			_configNode.Configuration = _enip3Service.ReadConfiguration();
			_configNode.Settings = _enip3Service.ReadProductionSettings();
		}

		/// <summary>
		/// Same order on write; a failure writing configuration skips the settings write.
		/// </summary>
		public override void WriteConfiguration()
		{
			_enip3Service.WriteConfiguration(_configNode.Configuration);
			_enip3Service.WriteProductionSettings(_configNode.Settings);
		}

		protected override DeviceDescription DoReadDescription()
		{
			return _enip3Service.ReadDescription();
		}

		/// <summary>
		/// Valid only after SetConnection has created _connection.
		/// </summary>
		public override string GetConnectionDescription()
		{
			return _connection.ToString();
		}
	}
}
