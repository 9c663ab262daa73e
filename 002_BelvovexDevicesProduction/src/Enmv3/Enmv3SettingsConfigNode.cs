/*
 * Config tree node for the serial number and MAC page. It only carries the Settings object, which
 * stays null until assigned. The protected constructor lets a subclass supply its own editor type.
 */
namespace Belvovex.Devices.Production.Enmv3
{
    using System.Windows.Forms;
    using Belvovex.Devices.Configuration.Controls;
    using Belvovex.Devices.Production.Enmv3.ConfigView;

    public class Enmv3SettingsConfigNode : ConfigNode
    {
        public Enmv3ProductionConfiguration Settings { get; set; }

        public Enmv3SettingsConfigNode()
            : base("-", typeof(Enmv3SettingsConfigView))
        {
        }

        protected Enmv3SettingsConfigNode(System.Type editorType)
            : base("-", editorType)
        {
        }
    }
}
