/*
 * Settings node holding an Enip3ServiceConfiguration, with Enip3ServiceProductionConfigView handed
 * to the base constructor as its editor type.
 */
using Belvovex.Devices.Production.Enip3.ConfigView;
using Belvovex.Devices.Enip3;

namespace Belvovex.Devices.Production.Enip3
{
    public class Enip3ServiceProductionConfigNode : Enip3SettingsConfigNode
    {
        public Enip3ServiceConfiguration Configuration { get; set; }

        public Enip3ServiceProductionConfigNode() :
            base(typeof(Enip3ServiceProductionConfigView)) { }
    }
}
