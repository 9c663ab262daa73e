/*
 * Moves the phase calibration between the device, reached through _enip3 from the base class, and
 * a calibration config node built in the constructor; ReadConfiguration fills the node and
 * WriteConfiguration sends its values back.
 */
using Belvovex.Devices.Enip3;
using Belvovex.Devices.Production.Enip3.ConfigView;

namespace Belvovex.Devices.Production.Enip3
{
    public class Enip3PhaseCalibrationController : Enip3ControllerBase
    {
        /// <summary>
        /// Typed view of the base node, which this class's constructor passes in as a calibration
        /// node.
        /// </summary>
        private Enip3CalibrationConfigNode CalibrationConfigNode
        {
            get { return (Enip3CalibrationConfigNode)base.ConfigNode; }
        }

        public Enip3Calibration Calibration
        {
            get { return CalibrationConfigNode.Calibration; }
            set { CalibrationConfigNode.Calibration = value; }
        }

        public Enip3PhaseCalibrationController(Enip3Iec104ConnectionSelector connectionSelector) : base(connectionSelector, new Enip3CalibrationConfigNode())
        {
        }

        public override void ReadConfiguration()
        {
            CalibrationConfigNode.Calibration = _enip3.ReadPhaseCalibration();
        }

        public override void WriteConfiguration()
        {
            _enip3.WritePhaseCalibration(CalibrationConfigNode.Calibration);
        }
    }
}
