/*
 * Binds the serial number and MAC address controls to the Settings object of a config node through
 * the binding source; ResetView rebinds the last node, so SetConfigNode must be called first.
 */
using System.Windows.Forms;
using Belvovex.Common.Extensions;
using Belvovex.Devices.Configuration.Controls;
using Belvovex.Devices.Enip3;

namespace Belvovex.Devices.Production.Enip3.ConfigView
{
    public partial class Enip3SettingsConfigView : ConfigNodeEditor
    {
        private Enip3SettingsConfigNode _configNode;

        public Enip3SettingsConfigView()
        {
            InitializeComponent();
        }

        public override void SetConfigNode(ConfigNode node)
        {
            _configNode = (Enip3SettingsConfigNode)node;
            bindingSource.ReplaceCurrentWith(_configNode.Settings);
        }

        public override void ResetView()
        {
            SetConfigNode(_configNode);
        }
    }
}
