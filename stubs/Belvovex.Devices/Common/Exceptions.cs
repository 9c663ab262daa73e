// Stand-in for the maker's device library (Belvovex.Devices.dll): the errors the host tells apart.
using System;

namespace Belvovex.Devices.Common
{
    /// <summary>The device refused the password.</summary>
    public class PasswordException : Exception
    {
        public PasswordException()
            : base("Неверный пароль")
        {
        }

        public PasswordException(string message)
            : base(message)
        {
        }
    }

    /// <summary>Settings or a configuration that cannot be used; the host shows its message.</summary>
    public class ConfigurationException : Exception
    {
        public ConfigurationException(string message)
            : base(message)
        {
        }
    }
}
