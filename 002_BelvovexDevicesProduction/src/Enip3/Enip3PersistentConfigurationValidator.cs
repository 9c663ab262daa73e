/*
 * Checks that every part of an Enip3PersistentConfiguration, and the WriteOnce MAC address, is
 * non-null. It throws ConfigurationException for the first missing part in the order tested, then
 * runs Enip3ServiceConfigurationValidator on the service part and returns a new ValidationResult.
 */
using Belvovex.Devices.Common;
using Belvovex.Devices.Configuration;
using Belvovex.Devices.Enip3;

namespace Belvovex.Devices.Production.Enip3
{
	public class Enip3PersistentConfigurationValidator
	{
		public ValidationResult Validate(Enip3PersistentConfiguration configuration)
		{
			if (configuration.Service == null)
				throw new ConfigurationException("Service value can't be null");

			if (configuration.ServiceWriteOnce == null)
				throw new ConfigurationException("ServiceWriteOnce value can't be null");

			if (configuration.WriteOnce == null)
				throw new ConfigurationException("WriteOnce value can't be null");

			if (configuration.WriteOnce.MacAddress == null)
				throw new ConfigurationException("MacAddress value can't be null");

			if (configuration.Amplitude == null)
				throw new ConfigurationException("Amplitude value can't be null");

			if (configuration.Phase == null)
				throw new ConfigurationException("Phase value can't be null");

			// Only an exception from this validator stops the method; its returned result is not
			// used.
			new Enip3ServiceConfigurationValidator().Validate(configuration.Service);

			return new ValidationResult();
		}
	}
}
