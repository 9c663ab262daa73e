// Stand-in for the maker's device library (Belvovex.Devices.dll): connection settings of an ENMV on USB and RS-485.
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Belvovex.Common.Selectors;
using Belvovex.Devices.Common.Providers;

namespace Belvovex.Devices.Enmv
{
    /// <summary>Offers the ENMV devices of the allowed types present on USB.</summary>
    public class EnmvHidConnectionSelector : JointSelector
    {
        /// <summary>
        /// USB product id per type. No caller names it; 0xE301 ("ЭНМВ-1") is the number the
        /// device stand-in gives its ЭНМВ.
        /// </summary>
        private static readonly Dictionary<EnmvType, ushort> ProductIds = new Dictionary<EnmvType, ushort>
        {
            { EnmvType.Modbus, 0xE301 },
        };

        private readonly EnmvType[] _allowedTypes;

        public EnmvHidConnectionSelector(EnmvType[] allowedTypes)
        {
            _allowedTypes = allowedTypes;
            Password = string.Empty;
        }

        [DisplayName("Устройство")]
        public string DevicePath { get; set; }

        [DisplayName("Пароль")]
        [PasswordPropertyText(true)]
        public string Password { get; set; }

        public override IList<object> GetChoices(string settingName)
        {
            if (settingName == "DevicePath")
                return EnipHidProvider.GetDevicePaths(_allowedTypes.Select(type => ProductIds[type]));

            return base.GetChoices(settingName);
        }
    }

    public class EnmvSerialConnectionSelector : JointSelector
    {
        public EnmvSerialConnectionSelector()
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
    }
}
