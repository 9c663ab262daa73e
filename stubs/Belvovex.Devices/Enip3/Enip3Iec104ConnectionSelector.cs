// Stand-in for the maker's device library (Belvovex.Devices.dll): connection settings of ЭНИП-2 (PMU) over IEC 104.
using System.ComponentModel;
using System.Net;
using Belvovex.Common.Selectors;

namespace Belvovex.Devices.Enip3
{
    public class Enip3Iec104ConnectionSelector : JointSelector
    {
        [DisplayName("IP-адрес")]
        public IPAddress IPAddress { get; set; } = IPAddress.Loopback;

        [DisplayName("Адрес ASDU")]
        public ushort AsduAddress { get; set; } = 1;

        [DisplayName("Пароль")]
        [PasswordPropertyText(true)]
        public string Password { get; set; } = "";
    }
}
