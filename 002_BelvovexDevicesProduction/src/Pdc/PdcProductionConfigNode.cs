/*
 * Binds PDC production details to PdcProductionConfigView through a view model. Configuration
 * reads and writes the view model's Model directly. The constructor creates both objects, so
 * Configuration is usable at once.
 */
using Belvovex.Devices.Configuration.Controls;
using Belvovex.Devices.Pdc.Model;

namespace Belvovex.Devices.Production.Pdc
{
    public class PdcProductionConfigNode : ConfigNode
    {
        public PdcProductionDetailsViewModel ViewModel { get; private set; }

        public PdcProductionDetails Configuration
        {
            get { return ViewModel.Model; }
            set { ViewModel.Model = value; }
        }


        public PdcProductionConfigNode()
            : base("-", typeof(PdcProductionConfigView))
        {
            ViewModel = new PdcProductionDetailsViewModel
            {
                Model = new PdcProductionDetails()
            };
        }

    }
}
