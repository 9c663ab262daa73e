/*
 * Edits a MAC address config node: the designer binds the text box to the node's MacAddress
 * property through bindingSource, and SetConfigNode hands the node to it.
 */
using Belvovex.Common.Extensions;
using Belvovex.Devices.Configuration.Controls;

namespace Belvovex.Devices.Production.Enip2M.ConfigView
{
    public partial class Enip2MMacAddressConfigView : ConfigNodeEditor
    {
        public Enip2MMacAddressConfigView()
        {
            InitializeComponent();

            
        }

        private Enip2MMacAddressConfigNode _configNode;

        public override void SetConfigNode(ConfigNode node)
        {
            // An explicit cast, so a node of any other type throws InvalidCastException.
            _configNode = (Enip2MMacAddressConfigNode)node;
            bindingSource.ReplaceCurrentWith(_configNode);
        }

        public override void ResetView()
        {
            SetConfigNode(_configNode);
        }
    }
}
