/*
 * Extends the production settings view with an embedded service configuration editor, filling both
 * from one node; ResetView replays SetConfigNode with the stored node, so SetConfigNode must run
 * first.
 */
using Belvovex.Devices.Configuration.Controls;
using Belvovex.Devices.Enip3;
using Belvovex.Devices.Enip3.ConfigView;

namespace Belvovex.Devices.Production.Enip3.ConfigView
{
    public partial class Enip3ServiceProductionConfigView : Enip3SettingsConfigView
    {
        Enip3ServiceProductionConfigNode _configNode;

        public Enip3ServiceProductionConfigView()
        {
            InitializeComponent();
        }

        public override void SetConfigNode(ConfigNode node)
        {
            _configNode = (Enip3ServiceProductionConfigNode)node;
            // The base view casts this same node again, to its settings node type.
            base.SetConfigNode(node);

            this.enip3ServiceConfigView.SetConfigNode(new Enip3ServiceConfigNode
                {
                    Configuration = _configNode.Configuration
                });
        }

        public override void ResetView()
        {
            SetConfigNode(_configNode);
        }
    }
}
