// Stand-in for the maker's device library (Belvovex.Devices.dll): the connection settings of an ES PDC.
using System.ComponentModel;
using System.Net;
using Belvovex.Common.Selectors;

namespace Belvovex.Devices.Pdc
{
    /// <summary>
    /// Network address and login of an ES PDC, edited in the host's connection panel.
    /// </summary>
    public class PdcEthernetConnectionSelector : JointSelector
    {
        public PdcEthernetConnectionSelector()
        {
            IPAddress = IPAddress.Loopback;
            Username = "admin";
            Password = "";
        }

        [DisplayName("IP-адрес")]
        public IPAddress IPAddress { get; set; }

        [DisplayName("Пользователь")]
        public string Username { get; set; }

        [DisplayName("Пароль")]
        [PasswordPropertyText(true)]
        public string Password { get; set; }
    }
}
