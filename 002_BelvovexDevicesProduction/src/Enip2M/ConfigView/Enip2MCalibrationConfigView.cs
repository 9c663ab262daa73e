/*
 * Edits an Enip2MCalibrationConfigNode's calibration through the designer's bound numeric fields;
 * SetConfigNode must run before ResetView, which reapplies the stored node.
 */
using Belvovex.Common.Extensions;
using Belvovex.Devices.Configuration.Controls;

namespace Belvovex.Devices.Production.Enip2M.ConfigView
{
	public partial class Enip2MCalibrationConfigView : ConfigNodeEditor
	{
		public Enip2MCalibrationConfigView ()
		{
			this.InitializeComponent ();
		}

		private Enip2MCalibrationConfigNode _configNode;

		public override void SetConfigNode (ConfigNode node)
		{
			this._configNode = (Enip2MCalibrationConfigNode)node;
			// Rebinding here makes every numeric field read and write this node's Calibration
			// object directly.
			this.bindingSource.ReplaceCurrentWith (this._configNode.Calibration);
			// The UL1–UL3 panel is shown only when KP is true.
			this.ulSettingsPanel.Visible = this._configNode.KP;
		}

		public override void ResetView ()
		{
			this.SetConfigNode (this._configNode);
		}
	}
}
