/*
 * Reads and writes serial number and MAC through Modbus holding registers: MAC in three registers
 * from 3 (six bytes), serial number in two from 0x14 (four bytes).
 */
using System;
using Belvovex.Common;
using Belvovex.Common.IO;
using Belvovex.Devices.Common.Protocols.Modbus;
using Belvovex.Devices.Enip3;

namespace Belvovex.Devices.Production.Enip3
{
	public class Enip3ServiceProduction : Enip3Service
	{
		public Enip3ProductionConfiguration ReadProductionSettings()
		{
			// Register data passes through ModbusBitConverter.GetTransposed before decoding; the
			// serial is then decoded by BitConverter in host byte order.
			byte[] macBytes = ModbusBitConverter.GetTransposed(ReadHoldingRegisters(3, 3));
			byte[] serialBytes = ModbusBitConverter.GetTransposed(ReadHoldingRegisters(0x14, 2));

			return new Enip3ProductionConfiguration
			{
				MacAddress = new MacAddress(macBytes),
				SerialNumber = BitConverter.ToUInt32(serialBytes, 0)
			};
		}

		public void WriteProductionSettings(Enip3ProductionConfiguration settings)
		{
			byte[] macBytes = settings.MacAddress.Value;
			byte[] serialBytes = BitConverter.GetBytes(settings.SerialNumber);

			// Writes use the same start registers, with bytes straight from MacAddress.Value and
			// BitConverter and no GetTransposed step.
			WriteRegistersOneByOne(3, macBytes);
			WriteRegistersOneByOne(0x14, serialBytes);
		}
	}
}
