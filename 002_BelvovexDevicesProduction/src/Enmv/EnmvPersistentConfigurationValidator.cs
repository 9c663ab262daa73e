/*
 * A null MacAddress throws ConfigurationException. Any other value, including an empty string,
 * returns a result with no notices.
 */
using Belvovex.Devices.Configuration;
using Belvovex.Devices.Common;

namespace Belvovex.Devices.Production.Enmv
{
    public class EnmvPersistentConfigurationValidator
    {
        public ValidationResult Validate(EnmvPersistentConfiguration configuration)
        {
            if (configuration.MacAddress == null) throw new ConfigurationException("MacAddress value can't be null");

            return new ValidationResult(new ValidationNotice[0]);
        }
    }
}
