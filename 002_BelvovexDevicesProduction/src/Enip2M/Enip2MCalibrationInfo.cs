/*
 * Rated voltage and current choices, each keeping its display text in a Description attribute and
 * its ushort code as the value.
 */
using System.ComponentModel;

namespace Belvovex.Devices.Production.Enip2M
{
	public enum Enip2MRatedVoltage : ushort
	{
		[Description("100")]
		V100 = 10,
		[Description("220")]
		V220 = 20,
		[Description("380")]
		V380 = 40,
	}

	public enum Enip2MRatedCurrent : ushort
	{
		[Description("1")]
		A1 = 200,
		[Description("5")]
		A5 = 1000,
	}
}
