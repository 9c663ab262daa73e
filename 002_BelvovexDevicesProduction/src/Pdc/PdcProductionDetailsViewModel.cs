using System.Collections.Generic;
using System.Linq;
using Belvovex.Devices.Pdc.Model;
using Belvovex.Devices.Pdc.Model.Implementations;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Belvovex.Devices.Production.Pdc
{
    /// <summary>
    /// Bindable wrapper over PdcProductionDetails. Every property reads and writes Model directly,
    /// so Model must be set before a binding reads it.
    /// </summary>
    public class PdcProductionDetailsViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Key is the value written to Platform and Value is the text shown. A Platform absent here
        /// cannot be picked in the drop-down list.
        /// </summary>
        private List<KeyValuePair<Platform, string>> _platforms = (new Dictionary<Platform, string>
        {
            { Platform.DEV, "Dev" },
            { Platform.OBJECT, "MOXA DA-683" }
        }).ToList();

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets target production details model.
        /// </summary>
        [Browsable(false)]
        public PdcProductionDetails Model { get; set; }

        /// <summary>
        /// Gets or sets serial number.
        /// </summary>
        public int SerialNumber
        {
            get { return this.Model.serial_no; }
            set
            {
                if (this.Model.serial_no != value)
                {
                    this.Model.serial_no = value;
                    // The name must match the property name exactly, because bindings match it as
                    // text.
                    this.OnPropertyChanged("SerialNumber");
                }
            }
        }

        /// <summary>
        /// Gets or sets system platform.
        /// </summary>
        public Platform Platform
        {
            get { return this.Model.platform_type; }
            set
            {
                if (this.Model.platform_type != value)
                {
                    this.Model.platform_type = value;
                    this.OnPropertyChanged("Platform");
                }
            }
        }

        /// <summary>
        /// Gets platform data source.
        /// </summary>
        public List<KeyValuePair<Platform, string>> Platforms
        {
            // Returns the same list instance every time, and the view uses it directly as the
            // combo box DataSource.
            get { return this._platforms; }
        }

        private void OnPropertyChanged(string propertyName)
        {
            this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raises the PropertyChanged event.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // With no subscribers PropertyChanged is null, so it is checked before being invoked.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, e);
            }
        }
    }
}
