/*
 * Edits a Pdc production config node through its view model. The platform list shows each pair's
 * Value and stores its Key. Serial number and platform are bound to the view model. ResetView
 * rebinds the stored node.
 */
using System.Windows.Forms;
using Belvovex.Devices.Configuration;
using Belvovex.Devices.Configuration.Controls;
using Belvovex.Common.Extensions;
using Belvovex.Devices.Pdc.Model;
using Belvovex.Devices.Pdc.Model.Implementations;

namespace Belvovex.Devices.Production.Pdc
{
    public partial class PdcProductionConfigView : ConfigNodeEditor
    {
        private PdcProductionConfigNode _configNode;

        public PdcProductionConfigView()
        {
            this.InitializeComponent();
            // These members name the Value and Key properties of the KeyValuePair items in
            // Platforms.
            this.platformComboBox.DisplayMember = "Value";
            this.platformComboBox.ValueMember = "Key";
        }

        public override void SetConfigNode(ConfigNode node)
        {
            this._configNode = (PdcProductionConfigNode)node;
            // The list is filled before the view model is bound, so that its items exist when the
            // bound Platform is applied to SelectedValue.
            this.platformComboBox.DataSource = this._configNode.ViewModel.Platforms;
            this.bindingSource.ReplaceCurrentWith(this._configNode.ViewModel);
        }

        public override void ResetView()
        {
            this.SetConfigNode(this._configNode);
        }
    }
}
