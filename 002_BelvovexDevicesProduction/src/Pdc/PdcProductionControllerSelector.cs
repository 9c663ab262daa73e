/*
 * Exposes one PdcProductionController as its DeviceController and maps that controller's details
 * to and from a PdcPersistentConfiguration. Each read of Configuration builds a new wrapper around
 * the controller's live details object, so changing the wrapper's Details changes the node.
 * Setting Configuration with a null value throws. The constructor seeds serial number 1 and
 * platform ENMV as defaults.
 */
using System;

using Belvovex.Devices.Common;
using Belvovex.Devices.Pdc;
using Belvovex.Devices.Pdc.Model;

namespace Belvovex.Devices.Production.Pdc
{
    public class PdcProductionControllerSelector : DeviceControllerSelector, IDisposable
    {
        private PdcProductionController _controller;

        public PdcPersistentConfiguration Configuration
        {
            get
            {
                return new PdcPersistentConfiguration
                {
                    Details = _controller.Configuration
                };
            }
            set
            {
                _controller.Configuration = value.Details;
            }
        }

        public override DeviceController DeviceController
        {
            get
            {
                return _controller;
            }
        }

        public PdcProductionControllerSelector()
            : base("ES PDC", "")
        {
            _controller = new PdcProductionController();

            this.Configuration = new PdcPersistentConfiguration
            {
                Details = new PdcProductionDetails
                {
                    serial_no = 1,
                    platform_type = Platform.ENMV
                }
            };
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Disposes the controller only when disposing is true; a false argument does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _controller.Dispose();
            }
        }
    }
}
