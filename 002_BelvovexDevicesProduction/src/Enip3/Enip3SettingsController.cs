/*
 * Moves production settings such as serial number and MAC address between the device, reached
 * through _enip3, and a settings config node built in the constructor; ReadConfiguration replaces
 * the node's Settings and WriteConfiguration sends them back.
 */
using Belvovex.Devices.Enip3;
using Belvovex.Devices.Production.Enip3.ConfigView;

namespace Belvovex.Devices.Production.Enip3
{
    public class Enip3SettingsController : Enip3ControllerBase
    {
        /// <summary>
        /// Typed view of the base node, which this class's constructor passes in as a settings
        /// node.
        /// </summary>
        private Enip3SettingsConfigNode SettingsConfigNode
        {
            get { return (Enip3SettingsConfigNode)base.ConfigNode; }
        }

        public Enip3ProductionConfiguration Settings
        {
            get { return SettingsConfigNode.Settings; }
            set { SettingsConfigNode.Settings = value; }
        }

        public Enip3SettingsController(Enip3Iec104ConnectionSelector connectionSelector) : base(connectionSelector, new Enip3SettingsConfigNode())
        {
        }

        public override void ReadConfiguration()
        {
            SettingsConfigNode.Settings = _enip3.ReadProductionSettings();
        }

        public override void WriteConfiguration()
        {
            _enip3.WriteProductionSettings(SettingsConfigNode.Settings);
        }
    }
}
