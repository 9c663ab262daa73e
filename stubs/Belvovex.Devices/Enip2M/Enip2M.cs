// Stand-in for the maker's device library (Belvovex.Devices.dll): driver of the ENIP-2 (2012) meter over Modbus RTU.
using Belvovex.Devices.Common.Modbus;
using Belvovex.Devices.Common.Providers;

namespace Belvovex.Devices.Enip2M
{
    /// <summary>The ENIP-2 (2012) meter: identification from the information block (special registers 0..11).</summary>
    public class Enip2M : ModbusDevice
    {
        private const int InformationRegister = 0x0000;
        private const int InformationLength = 12;

        /// <summary>Version of the last identified device (see Enip2MDescription.Version).</summary>
        protected int _version;

        public Enip2M(IProvider provider)
            : base(provider)
        {
        }

        public int Version
        {
            get { return _version; }
        }

        /// <summary>Identifies the device inside an authorised session.</summary>
        public Enip2MDescription ReadDescriptionSecure()
        {
            using (AuthorizedSession())
            {
                return ReadDescription();
            }
        }

        public Enip2MDescription ReadDescription()
        {
            var description = Enip2MDescription.FromInformationBlock(ReadSpecialRegisters(InformationRegister, InformationLength));
            _version = description.Version;
            return description;
        }
    }
}
