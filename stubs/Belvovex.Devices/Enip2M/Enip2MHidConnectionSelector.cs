// Stand-in for the maker's device library (Belvovex.Devices.dll): connection settings of an ENIP-2 on USB.
using System.Collections.Generic;
using System.ComponentModel;
using Belvovex.Common.Selectors;
using Belvovex.Devices.Common.Providers;

namespace Belvovex.Devices.Enip2M
{
    /// <summary>Offers the ENIP-2 devices present on USB.</summary>
    public class Enip2MHidConnectionSelector : JointSelector
    {
        /// <summary>ЭНИП-2 (V2), ЭНИП-2-КП, ЭНИП-2 (V2) 2-Eth, as EnipTest knows them.</summary>
        private static readonly ushort[] ProductIds = { 0xE202, 0xE203, 0xE2E2 };

        public Enip2MHidConnectionSelector()
        {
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
                return EnipHidProvider.GetDevicePaths(ProductIds);

            return base.GetChoices(settingName);
        }
    }
}
