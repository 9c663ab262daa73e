/*
 * Bundles what the production selector saves and restores: serial number and MAC settings from the
 * network and serial-line controllers, amplitude and phase calibration, and the service
 * configuration.
 */
using Belvovex.Devices.Enip3;

namespace Belvovex.Devices.Production.Enip3
{
	public class Enip3PersistentConfiguration
	{
		public Enip3ProductionConfiguration WriteOnce { get; set; }
		public Enip3Calibration Amplitude { get; set; }
		public Enip3Calibration Phase { get; set; }
		public Enip3ServiceConfiguration Service { get; set; }
		public Enip3ProductionConfiguration ServiceWriteOnce { get; set; }
	}
}
