/*
 * Serial number and MAC pair, read and written both by Enip3Production over IEC 104 and by
 * Enip3ServiceProduction over Modbus.
 */
using Belvovex.Common;

namespace Belvovex.Devices.Production.Enip3
{
	public class Enip3ProductionConfiguration
	{
		public uint SerialNumber { get; set; }
		public MacAddress MacAddress { get; set; }
	}
}
