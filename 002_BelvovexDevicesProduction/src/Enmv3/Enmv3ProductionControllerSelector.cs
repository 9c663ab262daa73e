/*
 * Top-level selector for the device, offering two pages: serial number with MAC, and calibration
 * coefficients. Both controllers share one connection selector, so they use the same address and
 * credentials. Configuration carries only the settings page's values, so calibration is not
 * persisted.
 */
namespace Belvovex.Devices.Production.Enmv3
{
    using System;
    using System.Linq;
    using Belvovex.Devices.Common;
    using Belvovex.Devices.Enmv3;

    public class Enmv3ProductionControllerSelector : DeviceControllerSelector, IDisposable
    {
        Enmv3SettingsController _settingsController;
        Enmv3CalibrationController _calibrationController;

        public Enmv3PersistentConfiguration Configuration
        {
            // Each call builds a new wrapper around the settings controller's current settings
            // object.
            get
            {
                return new Enmv3PersistentConfiguration
                {
                    WriteOnce = _settingsController.Settings
                };
            }
            set
            {
                // A null value throws NullReferenceException; a null WriteOnce is stored as is.
                _settingsController.Settings = value.WriteOnce;
            }
        }

        public Enmv3ProductionControllerSelector()
            : base("ЭНМВ-3", "")
        {
            var s = new Enmv3Iec104ConnectionSelector();

            _settingsController = new Enmv3SettingsController(s);
            _calibrationController = new Enmv3CalibrationController(s);
            // These defaults, serial 1 and a default MacAddress, stay in place until persisted
            // data is restored.
            Configuration = new Enmv3PersistentConfiguration
            {
                WriteOnce = new Enmv3ProductionConfiguration
                {
                    SerialNumber = 1,
                    MacAddress = new Belvovex.Common.MacAddress()
                }
            };

            AddOption(new ProductionControllerSelector("S/N и MAC-адрес", _settingsController));
            AddOption(new ProductionControllerSelector("Калибр. коэффициенты", _calibrationController));
        }

        public void Dispose()
        {
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposes only the options that implement IDisposable.
                foreach (var d in Options.OfType<IDisposable>())
                {
                    d.Dispose();
                }
            }
        }
    }
}
