/*
 * Throws ConfigurationException when Details is null; otherwise returns an empty result without
 * checking serial number or platform.
 */
using Belvovex.Devices.Configuration;
using Belvovex.Devices.Common;

namespace Belvovex.Devices.Production.Pdc
{
    public class PdcPersistentConfigurationValidator
    {
        public ValidationResult Validate(PdcPersistentConfiguration configuration)
        {
            if (configuration.Details == null) throw new ConfigurationException("WriteOnce value can't be null");

            return new ValidationResult(new ValidationNotice[0]);
        }
    }
}
