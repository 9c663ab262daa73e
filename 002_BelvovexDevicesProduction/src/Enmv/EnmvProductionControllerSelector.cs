/*
 * Builds the ENMV production selector, which offers two ways to set the device MAC address: USB
 * and RS-485. Both are bound to one EnmvMacAddressConfigNode, so they share the address being
 * edited. Configuration converts between that node and its persisted form: the getter creates a
 * new EnmvPersistentConfiguration holding the address as text, and the setter parses the text back
 * into the node. Disposing the selector disposes the node.
 */
using System;
using Belvovex.Common;
using Belvovex.Common.Selectors;
using Belvovex.Devices.Common;
using Belvovex.Devices.Configuration.Controls;
using Belvovex.Devices.Enmv;
using Belvovex.Devices.Pdc;


namespace Belvovex.Devices.Production.Enmv
{
    public class EnmvProductionControllerSelector : DeviceControllerSelector, IDisposable
    {
        #region Private Members
        EnmvMacAddressConfigNode _macAddressConfigNode;
        #endregion

        public EnmvPersistentConfiguration Configuration
        {
            get
            {
                return new EnmvPersistentConfiguration()
                {
                    MacAddress = _macAddressConfigNode.MacAddress.ToString()
                };
            }
            set
            {
                // A null value throws NullReferenceException. The parse result replaces the node's
                // MacAddress object.
                _macAddressConfigNode.MacAddress = MacAddress.Parse(value.MacAddress);
            }
        }


        public EnmvProductionControllerSelector() : base("ЭНМВ", "") 
        {
            _macAddressConfigNode = new EnmvMacAddressConfigNode();
            // Assigning through the setter must come after the node is created, since the setter
            // writes into it.
            Configuration = new EnmvPersistentConfiguration()
                {
                    MacAddress =string.Empty
                };

            // The USB selector is limited to devices of type EnmvType.Modbus.
            EnmvHidConnectionSelector usbSelector = new EnmvHidConnectionSelector(new EnmvType[] { EnmvType.Modbus });
            EnmvSerialConnectionSelector serialSelector = new EnmvSerialConnectionSelector();

            EnmvMacAddressController macAddressController = new EnmvMacAddressController(usbSelector, _macAddressConfigNode);
            EnmvMacAddressSerialController macAddressSerialController = new EnmvMacAddressSerialController(serialSelector, _macAddressConfigNode);


            AddOption(new ProductionControllerSelector("USB", macAddressController));
            AddOption(new ProductionControllerSelector("RS-485", macAddressSerialController));
        }

        /// <summary>
        /// Nested selector that groups the given options under one display name, adding them in the
        /// order they are passed.
        /// </summary>
        private class Selector : DeviceControllerSelector
        {
            public Selector(string displayName,params ProductionControllerSelector[] selectors)
                : base(displayName)
            {
                foreach (ProductionControllerSelector selector in selectors)
                {
                    AddOption(selector);
                }
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Disposes the node only when called with true. Derived classes can override this to
        /// release more.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _macAddressConfigNode.Dispose();
            }
        }

        #endregion
    }
}
