/*
 * Edits a production config node: the designer shows FullName read-only, the constructor binds
 * four drop-down lists to enum properties through the same bindingSource, and SetConfigNode hands
 * the node to it.
 */
using Belvovex.Common.Extensions;
using Belvovex.Devices.Configuration.Controls;

namespace Belvovex.Devices.Production.Enip2M.ConfigView
{
    using Belvovex.Devices.Enip2M;
    public partial class Enip2MProductionConfigView : ConfigNodeEditor
    {
        public Enip2MProductionConfigView()
        {
            InitializeComponent();

            // Must come after InitializeComponent, which creates these combo boxes and
            // bindingSource.
            ratedVoltageComboBox.BindToEnum<Enip2MRatedVoltage>(bindingSource, "RatedVoltage");
            ratedCurrentComboBox.BindToEnum<Enip2MRatedCurrent>(bindingSource, "RatedCurrent");
            powerTypeComboBox.BindToEnum<Enip2MPowerType>(bindingSource, "PowerType");
            deviceTypeComboBox.BindToEnum<Enip2MDeviceType>(bindingSource, "DeviceType");
        }

        private Enip2MProductionConfigNode _configNode;

        public override void SetConfigNode(ConfigNode node)
        {
            _configNode = (Enip2MProductionConfigNode)node;
            bindingSource.ReplaceCurrentWith(_configNode);
        }

        public override void ResetView()
        {
            // Re-runs SetConfigNode with the node already held, passing it to bindingSource again.
            SetConfigNode(_configNode);
        }
    }
}
