/*
 * Checks that a persistent ENIP-2M configuration has both its production and calibration parts. It
 * throws ConfigurationException on the first part that is null instead of returning a notice. When
 * both parts are present it returns a result with an empty notice list. The MAC address string is
 * not examined, and a null configuration argument fails with NullReferenceException.
 */
using Belvovex.Devices.Common;
using Belvovex.Devices.Configuration;

namespace Belvovex.Devices.Production.Enip2M
{
    public class Enip2MPersistentConfigurationValidator
    {
        public ValidationResult Validate(Enip2MPersistentConfiguration configuration)
        {
            // Проверка производственной конфигурации
            if (configuration.Production == null)
            {
                throw new ConfigurationException("Production value can't be null");
            }
            // Проверка калибровки
            if (configuration.Calibration == null)
            {
                throw new ConfigurationException("Calibration value can't be null");
            }

            return new ValidationResult(new ValidationNotice[] { });
        }
    }
}
