/*
 * Builds the device's production options: a serial-line service controller and three controllers
 * sharing one Enip3Iec104ConnectionSelector, for settings, amplitude and phase calibration. Each
 * is registered as a selectable option. Configuration gathers or distributes their data as one
 * Enip3PersistentConfiguration for saving and loading. Dispose forwards to every option that
 * implements IDisposable.
 */
using System;
using System.Linq;
using Belvovex.Common.Selectors;
using Belvovex.Devices.Common;
using Belvovex.Devices.Enip3;

namespace Belvovex.Devices.Production.Enip3
{
	public class Enip3ProductionControllerSelector : DeviceControllerSelector, IDisposable
	{
		private Enip3ServiceProductionController _serviceController;
		private Enip3SettingsController _settingsController;
		private Enip3AmplitudeCalibrationController _amplitudeCalibrationController;
		private Enip3PhaseCalibrationController _phaseCalibrationController;

		/// <summary>
		/// The getter builds a fresh object from the controllers' current values on every read; the
		/// setter assigns each part straight through with no checks, so a null value throws
		/// NullReferenceException.
		/// </summary>
		public Enip3PersistentConfiguration Configuration
		{
			get
			{
				return new Enip3PersistentConfiguration
				       	{
				       		Service = _serviceController.Configuration,
							ServiceWriteOnce = _serviceController.Settings,
				       		WriteOnce = _settingsController.Settings,
				       		Amplitude = _amplitudeCalibrationController.Calibration,
				       		Phase = _phaseCalibrationController.Calibration
				       	};
			}
			set
			{
				_serviceController.Configuration = value.Service;
				_serviceController.Settings = value.ServiceWriteOnce;
				_settingsController.Settings = value.WriteOnce;
				_amplitudeCalibrationController.Calibration = value.Amplitude;
				_phaseCalibrationController.Calibration = value.Phase;
			}
		}

		/// <summary>
		/// The controllers must exist before Configuration is assigned, since the setter
		/// dereferences them. Defaults use serial number 1 and a new MacAddress.
		/// </summary>
		public Enip3ProductionControllerSelector() : base("ЭНИП-2 (PMU)", "")
		{
			var connectionSelector = new Enip3Iec104ConnectionSelector();
			_serviceController = new Enip3ServiceProductionController();
			_settingsController = new Enip3SettingsController(connectionSelector);
			_amplitudeCalibrationController = new Enip3AmplitudeCalibrationController(connectionSelector);
			_phaseCalibrationController = new Enip3PhaseCalibrationController(connectionSelector);

			Configuration = new Enip3PersistentConfiguration
				{
					Service = new Enip3ServiceConfiguration(),
					ServiceWriteOnce = new Enip3ProductionConfiguration{ SerialNumber = 1, MacAddress = new Belvovex.Common.MacAddress()},
					WriteOnce = new Enip3ProductionConfiguration{ SerialNumber = 1, MacAddress = new Belvovex.Common.MacAddress()},
					Amplitude = new Enip3Calibration(),
					Phase = new Enip3Calibration()
				};

			// Options are listed in this order: serial setup, serial number and MAC, amplitude,
			// phase.
			AddOption(new ProductionControllerSelector("Настройка по RS-232", _serviceController));
			AddOption(new ProductionControllerSelector("S/N и MAC-адрес", _settingsController));
			AddOption(new ProductionControllerSelector("Калибр. коэффициенты", _amplitudeCalibrationController));
			AddOption(new ProductionControllerSelector("Фазные коэффициенты", _phaseCalibrationController));
		}

		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Only options implementing IDisposable are disposed; the controller fields are not
		/// touched directly.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if(disposing)
				foreach (var disposable in Options.OfType<IDisposable>())
					disposable.Dispose();
		}
	}
}
