/*
 * Controller for the serial number and MAC page. ReadConfiguration replaces the node's Settings
 * with a new object read from the device, and WriteConfiguration sends whatever the node holds.
 * Settings reads and writes the node directly, so the parent selector's persisted Configuration
 * and this page share one object.
 */
namespace Belvovex.Devices.Production.Enmv3
{
    using Belvovex.Common.Selectors;
    using Belvovex.Devices.Common;
    using Belvovex.Devices.Common.Protocols.Iec101;
    using Belvovex.Devices.Configuration.Controls;
    using Belvovex.Devices.Enmv3;

    public class Enmv3SettingsController : Enmv3ControllerBase
    {
        private Enmv3SettingsConfigNode _configNode;

        public Enmv3ProductionConfiguration Settings
        {
            get { return _configNode.Settings; }

            set { _configNode.Settings = value; }
        }

        public Enmv3SettingsController(Enmv3Iec104ConnectionSelector connectionSelector)
            : base(connectionSelector)
        {
            _configNode = new Enmv3SettingsConfigNode();

            Initialize(connectionSelector, _configNode, new Display());
        }

        public override void ReadConfiguration()
        {
            _configNode.Settings = _enmv3.ReadProductionSettings();
        }

        public override void WriteConfiguration()
        {
            _enmv3.WriteProductionSettings(_configNode.Settings);
        }
    }
}
