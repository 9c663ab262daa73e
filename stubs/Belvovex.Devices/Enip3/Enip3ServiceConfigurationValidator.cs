// Stand-in for the maker's device library (Belvovex.Devices.dll): checks the ЭНИП-2 (PMU) network settings.
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Belvovex.Devices.Configuration;

namespace Belvovex.Devices.Enip3
{
    /// <summary>
    /// Errors: an address that is not IPv4, IP address 0.0.0.0, a subnet mask whose ones are not
    /// contiguous, a gateway (other than 0.0.0.0, none) outside the IP address's subnet, ASDU address
    /// 0 or 65535 (not a station address in IEC 104).
    /// </summary>
    public class Enip3ServiceConfigurationValidator
    {
        public ValidationResult Validate(Enip3ServiceConfiguration configuration)
        {
            var notices = new List<ValidationNotice>();
            uint? ip = Parse(configuration.IPAddress, "IP-адрес", notices);
            uint? mask = Parse(configuration.SubnetMask, "Маска подсети", notices);
            uint? gateway = Parse(configuration.Gateway, "Шлюз", notices);

            if (ip == 0)
                notices.Add(new ValidationNotice("IP-адрес не задан", true));
            if (mask.HasValue && (~mask.Value & (~mask.Value + 1)) != 0)
                notices.Add(new ValidationNotice("Неверная маска подсети: " + configuration.SubnetMask, true));
            else if (ip.HasValue && mask.HasValue && gateway.HasValue && gateway != 0 && (gateway & mask) != (ip & mask))
                notices.Add(new ValidationNotice("Шлюз вне подсети устройства: " + configuration.Gateway, true));
            if (configuration.AsduAddress == 0 || configuration.AsduAddress == ushort.MaxValue)
                notices.Add(new ValidationNotice("Адрес ASDU должен быть от 1 до 65534", true));

            return new ValidationResult(notices.ToArray());
        }

        /// <summary>The address as a number, most significant octet first; null (and a notice) when it is not IPv4.</summary>
        private static uint? Parse(string text, string name, List<ValidationNotice> notices)
        {
            IPAddress address;
            if (text == null || text.Count(c => c == '.') != 3 || !IPAddress.TryParse(text, out address) || address.AddressFamily != AddressFamily.InterNetwork)
            {
                notices.Add(new ValidationNotice(name + ": неверный адрес «" + text + "»", true));
                return null;
            }
            byte[] b = address.GetAddressBytes();
            return (uint)(b[0] << 24 | b[1] << 16 | b[2] << 8 | b[3]);
        }
    }
}
