// Stand-in for the maker's device library (Belvovex.Devices.dll): connection settings of an ENIP-2 (2012) on RS-485.
using System.ComponentModel;
using Belvovex.Common.Selectors;

namespace Belvovex.Devices.Enip2M
{
    public class Enip2MSerialConnectionSelector : JointSelector
    {
        public Enip2MSerialConnectionSelector()
        {
            BaudRate = 9600;
            Address = 1;
            Password = string.Empty;
        }

        [DisplayName("Порт")]
        public string PortName { get; set; }

        [DisplayName("Скорость, бит/с")]
        public int BaudRate { get; set; }

        [DisplayName("Адрес")]
        public byte Address { get; set; }

        [DisplayName("Пароль")]
        [PasswordPropertyText(true)]
        public string Password { get; set; }

        [DisplayName("Порт через TCP")]
        public bool UsesTcpConnection { get; set; }
    }
}
