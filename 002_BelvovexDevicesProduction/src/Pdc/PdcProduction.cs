/*
 * Adds production data to the Pdc device client. Reading takes the serial number and platform from
 * the device description. Writing sends the details as a set-production-details request with 500
 * as the third argument.
 */
using Belvovex.Devices.Common;
using Belvovex.Devices.Pdc;
using Belvovex.Devices.Pdc.Model;

namespace Belvovex.Devices.Production.Pdc
{
    public class PdcProduction : Devices.Pdc.Pdc
    {
        public PdcProduction(PdcProvider provider)
            : base(provider)
        {

        }

        public PdcProductionDetails ReadProductionDetails()
        {
            // Fetches the whole description but keeps only two Info fields; everything else is
            // dropped.
            PdcDescription description = ReadDescription();

            return new PdcProductionDetails
            {
                serial_no = description.Info.serial_no,
                platform_type = description.Info.platform_type
            };
        }

        public void WriteProductionDetails(PdcProductionDetails details)
        {
            Request<bool>("set-production-details", details, 500);
        }
    }
}
