/*
 * Controller for the calibration page, built on Enmv3ControllerBase, which owns the device object
 * and its connection. ReadConfiguration reads the calibration, then a measurement, and hands both
 * to the node. WriteConfiguration sends the node's Calibration, taken from the view model's
 * CalibrationToWrite rather than from the last read result.
 */
namespace Belvovex.Devices.Production.Enmv3
{
    using Belvovex.Common.Selectors;
    using Belvovex.Devices.Common;
    using Belvovex.Devices.Configuration.Controls;
    using Belvovex.Devices.Enmv3;
    using Belvovex.Devices.Production.Enmv3.ConfigView;

    public class Enmv3CalibrationController : Enmv3ControllerBase
    {
        private Enmv3CalibrationConfigNode _configNode;

        public Enmv3Calibration Calibration
        {
            get { return _configNode.Calibration; }
        }

        public Enmv3CalibrationController(Enmv3Iec104ConnectionSelector connectionSelector)
            : base(connectionSelector)
        {
            _configNode = new Enmv3CalibrationConfigNode();

            // Initialize receives the same connection selector that was passed to the base
            // constructor.
            Initialize(connectionSelector, _configNode, new Display());
        }

        public override void ReadConfiguration()
        {
            var calibration = _enmv3.ReadCalibration();
            var measurement = _enmv3.ReadMeasurement();

            _configNode.Update(calibration, measurement);
        }

        public override void WriteConfiguration()
        {
            _enmv3.WriteCalibration(_configNode.Calibration);
        }
    }
}
