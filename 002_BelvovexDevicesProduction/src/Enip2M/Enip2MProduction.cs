/*
 * Reads and writes a device's production configuration, calibration coefficients and MAC address
 * through special-register Modbus calls inherited from the Enip2M base class. Each value is read
 * as a fixed run of registers and passed through Flip before parsing, and its bytes are passed
 * through Flip before writing, so both directions use the same byte order. The Secure variants
 * wrap a plain read or write in a session: reads and calibration writes dispose the session
 * afterwards, while production and MAC writes end with a Reset. Calibration access first writes
 * SecurityCode to its own register, and calibration writes also flush device memory before the new
 * bytes go out.
 */
using System;
using Belvovex.Common;
using Belvovex.Common.Extensions;
using Belvovex.Devices.Common.Protocols.Modbus;
using Belvovex.Devices.Enip2M;

namespace Belvovex.Devices.Production.Enip2M
{
    public class Enip2MProduction : Devices.Enip2M.Enip2M
    {
        private const int FlushRegister = 0xFA30;
        private const int SecurityRegister = 0xFA31;
        private const int ResetRegister = 0xFA32;
        private const int ProductionRegister = 0xFDE8;
        private const int CalibrationRegister = 0xFA00;
        private const int FrequencyCalibrationRegister = 0xFA1A;
        private const int MacAddressRegister = 0x9DFE;

        /// <summary>
        /// The same code is the payload for SecurityRegister, FlushRegister and ResetRegister.
        /// </summary>
        private const ushort SecurityCode = 0x4553;

        public Enip2MProduction(Devices.Common.Providers.IProvider provider)
            : base(provider)
        {
        }

        public Enip2MProductionConfiguration ReadProductionConfigurationSecure()
        {
            using (AuthorizedSession())
            {
                return ReadProductionConfiguration();
            }
        }

        /// <summary>
        /// BeginSession opens the session, and Reset then writes SecurityCode to ResetRegister, so
        /// the device gets the new configuration before the reset command.
        /// </summary>
        public void WriteProductionConfigurationSecure(Enip2MProductionConfiguration configuration)
        {
            BeginSession();
            WriteProductionConfiguration(configuration);
            Reset();
        }

        public Enip2MCalibration ReadCalibrationSecure()
        {
            using (AuthorizedSession())
            {
                return ReadCalibration();
            }
        }

        public void WriteCalibrationSecure(Enip2MCalibration calibration)
        {
            using (AuthorizedSession())
            {
                WriteCalibration(calibration);
            }
        }

        public MacAddress ReadMacAddressSecure()
        {
            using (AuthorizedSession())
            {
                return ReadMacAddress();
            }
        }

        public void WriteMacAddressSecure(MacAddress macAddress)
        {
            BeginSession();
            WriteMacAddress(macAddress);
            Reset();
        }

        public Enip2MProductionConfiguration ReadProductionConfiguration()
        {
            // Four registers give 8 bytes, which Flip turns back into the order FromByteArray
            // expects; WriteProductionConfiguration does the reverse.
            return Enip2MProductionConfiguration.FromByteArray(ReadSpecialRegisters(ProductionRegister, 4).Flip());
        }

        public void WriteProductionConfiguration(Enip2MProductionConfiguration configuration)
        {
            var bytes = configuration.GetBytes().Flip();
            WriteSpecialRegisters(ProductionRegister, bytes);
        }

        public Enip2MCalibration ReadCalibration()
        {
            WriteSecurityCode();

            // The 26-byte buffer holds the nine coefficients (18 bytes at offset 0), Freq (2 bytes
            // at offset 18) and three UL values (6 bytes at offset 20).
            var bytes = new byte[9 * 2 + 2 + 3 * 2];
            ReadSpecialRegisters(CalibrationRegister, 9).Flip().CopyTo(bytes, 0);
            ReadSpecialRegisters(FrequencyCalibrationRegister, 1).Flip().CopyTo(bytes, 18);

            // Only when bit 0x100 of _version is set are the UL registers read; for _version
            // 0x0105 they are read, for 0x00FF the last 6 bytes stay zero.
            if ((_version & 0x100) > 0)
            {
                ReadSpecialRegisters(FrequencyCalibrationRegister+1, 3).Flip().CopyTo(bytes, 20);
            }

            return Enip2MCalibration.FromByteArray(bytes);
        }

        public void WriteCalibration(Enip2MCalibration calibration)
        {
            var currentBytes = calibration.GetBytes().Flip();
            var frequencyBytes = calibration.GetFrequencyBytes().Flip();
            var ulBytes = calibration.GetULBytes().Flip();


            // Memory is flushed before the coefficient registers are written, and FlushMemory also
            // writes the security code that these writes follow.
            FlushMemory();
                
            WriteSpecialRegisters(CalibrationRegister, currentBytes);
            WriteSpecialRegisters(FrequencyCalibrationRegister, frequencyBytes);

            if ((_version & 0x100) > 0)
            {
                // The UL block starts one register after the frequency register and is written
                // only under the same version bit that ReadCalibration checks.
                WriteSpecialRegisters(FrequencyCalibrationRegister + 1, ulBytes);
            }
        }

        public MacAddress ReadMacAddress()
        {
            return new MacAddress(ReadSpecialRegisters(MacAddressRegister, 3).Flip());
        }

        public void WriteMacAddress(MacAddress macAddress)
        {
            var bytes = macAddress.Value.Flip();

            WriteSpecialRegisters(MacAddressRegister, bytes);
        }

        private void Reset()
        {
            WriteSingleRegister(ResetRegister, SecurityCode);
        }

        private void FlushMemory()
        {
            WriteSecurityCode();

            // The flush is sent as a raw write-multiple-registers request with the
            // WriteSpecialRegisters command instead of going through WriteSpecialRegisters.
            SendRequest(new ModbusWriteMultipleRegistersRequest(Address, Command.WriteSpecialRegisters,
                FlushRegister, ModbusBitConverter.GetBytes(SecurityCode)));

            // After the wait, ReadAndProcess(8) is called before any further register access.
            Wait(1000);

            ReadAndProcess(8);
        }

        private void WriteSecurityCode()
        {
            WriteSpecialRegisters(SecurityRegister, ModbusBitConverter.GetBytes(SecurityCode));
        }
    }
}
