/*
 * Config tree node for the calibration page. It gives the node its title, names
 * Enmv3CalibrationConfigView as its editor and owns one view model created in the constructor.
 * Update pushes a calibration and measurement just read from the device into that view model.
 * Calibration returns the view model's CalibrationToWrite, which is what the controller sends to
 * the device.
 */
namespace Belvovex.Devices.Production.Enmv3
{
    using System.Windows.Forms;
    using Belvovex.Devices.Configuration.Controls;
    using Belvovex.Devices.Production.Enmv3.ConfigView;

    public class Enmv3CalibrationConfigNode : ConfigNode
    {
        public Enmv3Calibration Calibration
        {
            get { return ViewModel.CalibrationToWrite; }
        }

        public Enmv3CalibrationConfigViewModel ViewModel { get; private set; }

        public Enmv3CalibrationConfigNode()
            : base("Калибровочные коэффициенты ЭНМВ-3", typeof(Enmv3CalibrationConfigView))
        {
            ViewModel = new Enmv3CalibrationConfigViewModel();
        }

        public void Update(Enmv3Calibration calibration, Belvovex.Devices.Enmv3.Enmv3Measurement measurement)
        {
            ViewModel.Update(calibration, measurement);
        }
    }
}
