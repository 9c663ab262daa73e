/*
 * Configuration node that exposes the raw production words of Enip2MProductionConfiguration as
 * typed enum properties for Enip2MProductionConfigView. Each typed property is a cast view onto
 * the matching ushort: it stores nothing itself and works on whichever Configuration object is
 * current. FullName copies the current values into Description and asks it for the name, so
 * reading FullName changes Description.
 */
using Belvovex.Devices.Configuration.Controls;
using Belvovex.Devices.Production.Enip2M.ConfigView;
using Belvovex.Devices.Enip2M;

namespace Belvovex.Devices.Production.Enip2M
{
    public class Enip2MProductionConfigNode: ConfigNode
    {
        public Enip2MProductionConfiguration Configuration { get; set; }
       
        public Enip2MDescription Description { get; set; }

        public Enip2MRatedVoltage    RatedVoltage
        {
            // The cast accepts any ushort, including values that have no named enum member, in
            // which case the getter returns an unnamed enum value.
            get { return (Enip2MRatedVoltage)Configuration.VoltageResolution; }
            set { Configuration.VoltageResolution = (ushort)value; }
        }

        public Enip2MRatedCurrent RatedCurrent
        {
            get { return (Enip2MRatedCurrent)Configuration.CurrentResolution; }
            set { Configuration.CurrentResolution = (ushort)value; }
        }

        public Enip2MPowerType PowerType
        {
            get { return (Enip2MPowerType)Configuration.PowerType; }
            set { Configuration.PowerType = (ushort)value; }
        }

        public Enip2MDeviceType DeviceType
        {
            get { return (Enip2MDeviceType)Configuration.DeviceType; }
            set { Configuration.DeviceType = (ushort) value; }
        }

        public string FullName
        {
            get
            {
                // Description is refreshed on every get, so the name reflects edits made since the
                // last read from the device.
                Description.CurrentResolution = Configuration.CurrentResolution;
                Description.VoltageResolution = Configuration.VoltageResolution;
                Description.DeviceType = DeviceType;
                Description.PowerType = PowerType;
                return Description.GetName();
            }
        }

        public Enip2MProductionConfigNode()
            : base("-", typeof(Enip2MProductionConfigView))
        {
            Configuration = new Enip2MProductionConfiguration();
            Description = new Enip2MDescription();          
        }
    }
}
