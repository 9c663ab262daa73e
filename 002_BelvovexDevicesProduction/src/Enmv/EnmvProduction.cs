/*
 * Extends the ENMV Modbus device with production operations on special registers: reading and
 * writing the MAC address, a soft reset, a flash pre-write and writing the security code. The MAC
 * address occupies three 16-bit registers starting at MacAddressRegister, six bytes in all. The
 * secure read wraps the plain read in an AuthorizedSession scope. The secure write opens a session
 * with BeginSession, writes the address and then issues the reset.
 */
using System.Text;
using Belvovex.Common;
using Belvovex.Common.Extensions;
using Belvovex.Devices.Common.Providers;
using Belvovex.Devices.Enmv;

namespace Belvovex.Devices.Production.Enmv
{
    public class EnmvProduction : EnmvModbus
    {
        #region Private Members 

        /// <summary>
        /// Адрес регистра предзаписи (сброса)
        /// </summary>
        private const int FlushRegister  = 64016;
        /// <summary>
        /// Адрес регистра защиты
        /// </summary>
        private const int SecurityRegister  = 64017;
        /// <summary>
        /// Адрес регистра сброса
        /// </summary>
        private const int ResetRegister  = 64018;
        /// <summary>
        /// Адрес регистра('ов) значения МАС-адреса
        /// </summary>
        private const int MacAddressRegister  = 40510;

        /// <summary>
        /// Value written to the security, flush and reset registers by the operations below.
        /// </summary>
        private const ushort SecurityCode = 0x4553;
        #endregion

        public EnmvProduction(IProvider provider) : base(provider)
        {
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
            // Unlike the read, this does not use a using scope; the reset that follows the write
            // is the last step.
            BeginSession();
            WriteMacAddress(macAddress);
            Reset();
        }

        #region Public Methods 

        public MacAddress ReadMacAddress()
        {
            // Three registers give six bytes, which pass through Flip before becoming a
            // MacAddress. WriteMacAddress applies Flip in the same way before writing.
            return new MacAddress(ReadSpecialRegisters(MacAddressRegister, 3).Flip());
        }

        public void WriteMacAddress(MacAddress macAddress)
        {
            var bytes = macAddress.Value.Flip();
            WriteSpecialRegisters(MacAddressRegister, bytes);
        }


        #endregion

        #region Private Methods 
        /// <summary>
        /// Выполняет мягкий сброс устройства
        /// </summary>
        void Reset()
        {
            WriteSingleRegister(ResetRegister, SecurityCode);
        }
        /// <summary>
        /// Выполняет предварительную запись во флеш-память
        /// </summary>
        void FlushMemory()
        {
            // The security code goes to its own register before the flush request is sent.
            WriteSecurityCode();

            // Write-multiple-registers request carrying the custom command code 0x65, addressed to
            // the flush register, with the security code as its data.
            SendRequest(
                new Common.Protocols.Modbus.ModbusWriteMultipleRegistersRequest(
                Address,
                Common.Protocols.Modbus.Command.Modbus0x65,
                FlushRegister,
                Common.Protocols.Modbus.ModbusBitConverter.GetBytes(SecurityCode)));

            Wait(1000);
            ReadAndProcess(8);
        }
        /// <summary>
        /// Записывает код защиты
        /// </summary>
        void WriteSecurityCode()
        {
            WriteSpecialRegisters(SecurityRegister, Common.Protocols.Modbus.ModbusBitConverter.GetBytes(SecurityCode));
        }
        #endregion

    }
}
