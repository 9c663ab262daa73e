/*
 * Persistent settings for the device, and their validator. Validate throws ConfigurationException
 * when WriteOnce or its MacAddress is null, instead of returning a failed result; otherwise it
 * returns a new ValidationResult. A null configuration throws NullReferenceException at the first
 * check.
 */
namespace Belvovex.Devices.Production.Enmv3
{
    using Belvovex.Common;

    public class Enmv3PersistentConfiguration
    {
        public Enmv3ProductionConfiguration WriteOnce { get; set; }
    }

    public class Enmv3PersistentConfigurationValidator
    {
        public Belvovex.Devices.Configuration.ValidationResult Validate(Enmv3PersistentConfiguration configuration)
        {
            if (configuration.WriteOnce == null)
            {
                throw new Belvovex.Devices.Common.ConfigurationException("WriteOnce value can't be null");
            }

            if (configuration.WriteOnce.MacAddress == null)
            {
                throw new Belvovex.Devices.Common.ConfigurationException("MacAddress value can't be null");
            }

            return new Belvovex.Devices.Configuration.ValidationResult();
        }
    }
}
