// Stand-in for the maker's device library (Belvovex.Devices.dll): the config node of the ЭНИП-2 (PMU) network settings.
using Belvovex.Devices.Configuration.Controls;
using Belvovex.Devices.Enip3.ConfigView;

namespace Belvovex.Devices.Enip3
{
    public class Enip3ServiceConfigNode : ConfigNode
    {
        public Enip3ServiceConfigNode() : base("Настройки сети", typeof(Enip3ServiceConfigView))
        {
        }

        public Enip3ServiceConfiguration Configuration { get; set; }
    }
}
