/*
 * Edits an Enip3 calibration config node by handing its Calibration object to the designer's
 * binding source through ReplaceCurrentWith, so that each of the six numeric fields (0 to 65535)
 * writes back on property change. ResetView rebinds the stored node.
 */
using System.Windows.Forms;
using Belvovex.Common.Extensions;
using Belvovex.Devices.Configuration.Controls;

namespace Belvovex.Devices.Production.Enip3.ConfigView
{
    public partial class Enip3CalibrationConfigView : ConfigNodeEditor
    {
        private Enip3CalibrationConfigNode _configNode;

        public Enip3CalibrationConfigView()
        {
            InitializeComponent();
        }

        public override void SetConfigNode(ConfigNode node)
        {
            // A node of another type throws InvalidCastException here, and a null node fails on
            // the next line.
            _configNode = (Enip3CalibrationConfigNode)node;
            bindingSource.ReplaceCurrentWith(_configNode.Calibration);
        }

        public override void ResetView()
        {
            SetConfigNode(_configNode);
        }
    }
}
