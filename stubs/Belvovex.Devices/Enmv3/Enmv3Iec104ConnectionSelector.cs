// Stand-in for the maker's device library (Belvovex.Devices.dll): connection settings of ЭНМВ-3 over IEC 104.
using System.ComponentModel;
using System.Net;
using Belvovex.Common.Selectors;

namespace Belvovex.Devices.Enmv3
{
    public class Enmv3Iec104ConnectionSelector : JointSelector
    {
        [DisplayName("IP-адрес")]
        public IPAddress IPAddress { get; set; } = IPAddress.Loopback;

        [DisplayName("Порт")]
        public ushort Port { get; set; } = 2404;

        [DisplayName("Адрес ASDU")]
        public ushort AsduAddress { get; set; } = 1;

        [DisplayName("Пароль")]
        [PasswordPropertyText(true)]
        public string Password { get; set; } = "";
    }
}
