// Stand-in for the maker's device library (Belvovex.Devices.dll): the description an ES PDC reports.
using Belvovex.Devices.Common;
using Belvovex.Devices.Pdc.Model.Implementations;
using Newtonsoft.Json;

namespace Belvovex.Devices.Pdc.Model
{
    /// <summary>The result of "get-description".</summary>
    public class PdcDescription
    {
        [JsonProperty("info")]
        public PdcInfo Info { get; set; }

        /// <summary>The description shown by the host after the device is identified.</summary>
        public DeviceDescription GetDescription()
        {
            return new DeviceDescription
            {
                { "Модель", "ES PDC" },
                { "Серийный номер", Info.serial_no.ToString() },
                { "Платформа", Info.platform_type.ToString() }
            };
        }
    }
}
