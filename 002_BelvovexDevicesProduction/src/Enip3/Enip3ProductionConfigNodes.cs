/*
 * Config nodes pairing a data object with the editor view opened for it: production settings
 * (serial number and MAC) and a calibration table.
 */
using Belvovex.Devices.Configuration.Controls;
using Belvovex.Devices.Enip3;
using Belvovex.Devices.Production.Enip3.ConfigView;

namespace Belvovex.Devices.Production.Enip3
{
	public class Enip3SettingsConfigNode : ConfigNode
	{
		public Enip3ProductionConfiguration Settings { get; set; }

		public Enip3SettingsConfigNode(): base("-", typeof(Enip3SettingsConfigView))
		{}

		/// <summary>
		/// Lets a subclass keep the Settings property but open a different editor view.
		/// </summary>
		protected Enip3SettingsConfigNode(System.Type editorType) : base("-", editorType)
        {}
	}

	public class Enip3CalibrationConfigNode : ConfigNode
	{
		public Enip3Calibration Calibration { get; set; }

		public Enip3CalibrationConfigNode()
			: base("Калибровочные коэффициенты ЭНИП-2 (PMU)", 
			typeof(Enip3CalibrationConfigView))
		{
		}
	}
}
