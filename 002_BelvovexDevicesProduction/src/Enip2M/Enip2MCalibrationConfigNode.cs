/*
 * Configuration node holding the calibration record shown by Enip2MCalibrationConfigView, plus a
 * KP flag that the calibration controllers set from the device version.
 */
using Belvovex.Devices.Configuration.Controls;
using Belvovex.Devices.Production.Enip2M.ConfigView;

namespace Belvovex.Devices.Production.Enip2M
{
    public class Enip2MCalibrationConfigNode : ConfigNode
    {
        public Enip2MCalibration Calibration { get; set; }
        public bool KP { get; set; }

        public Enip2MCalibrationConfigNode()
            : base("-", typeof(Enip2MCalibrationConfigView))
        {
            Calibration = new Enip2MCalibration();
        }
    }
}
