/*
 * Builds the top-level production menu for one device model, with three groups (modification, MAC
 * address, calibration coefficients), each offering a USB and an RS-485 controller. Each group has
 * one config node, and both transport controllers of that group receive the same node instance.
 * The Configuration property reads all three nodes into a new Enip2MPersistentConfiguration
 * snapshot and writes one back into them. The constructor seeds the nodes with defaults through
 * that setter before the controllers are created, and Dispose releases the nodes.
 */
using System;
using Belvovex.Common;
using Belvovex.Devices.Configuration;
using Belvovex.Common.Selectors;
using Belvovex.Devices.Common;
using Belvovex.Devices.Enip2M;

namespace Belvovex.Devices.Production.Enip2M
{
    public class Enip2MProductionControllerSelector : DeviceControllerSelector, IDisposable
    {
        private Enip2MProductionConfigNode _productionConfigNode;
        private Enip2MMacAddressConfigNode _macAddressConfigNode;
        private Enip2MCalibrationConfigNode _calibrationConfigNode;

        /// <summary>
        /// Each get builds a new snapshot from the three nodes.
        /// </summary>
        public Enip2MPersistentConfiguration Configuration
        {
            get
            {
                return new Enip2MPersistentConfiguration()
                {
                    MacAddress = _macAddressConfigNode.MacAddress.ToString(),
                    Production = _productionConfigNode.Configuration,
                    Calibration = _calibrationConfigNode.Calibration
                };
            }
            set
            {
                // The MAC is parsed before any node is assigned, so if Parse throws, none of the
                // three nodes change; a null value throws on the first line.
                _macAddressConfigNode.MacAddress = MacAddress.Parse(value.MacAddress);
                _productionConfigNode.Configuration = value.Production;
                _calibrationConfigNode.Calibration = value.Calibration;
            }
        }

        /// <summary>
        /// The defaults are 10 for voltage resolution and 1000 for current resolution, DeviceType 2
        /// and PowerType 1. Every voltage, current and UL coefficient starts at 0x8000 and Freq
        /// starts at 0. An empty MAC string goes through MacAddress.Parse in the setter.
        /// </summary>
        public Enip2MProductionControllerSelector() : base("ЭНИП-2 (2012)", "")
        {
            _productionConfigNode = new Enip2MProductionConfigNode();
            _calibrationConfigNode = new Enip2MCalibrationConfigNode();
            _macAddressConfigNode = new Enip2MMacAddressConfigNode();

            Configuration = new Enip2MPersistentConfiguration()
            {
                MacAddress = "",
                Production = new Enip2MProductionConfiguration()
                {
                    VoltageResolution =10,
                    CurrentResolution = 1000,
                    DeviceType = 2,
                    PowerType = 1
                },
                Calibration = new Enip2MCalibration()
                {
                    Ua = 0x8000,
                    Ub = 0x8000,
                    Uc = 0x8000,
                    
                    Ia1 = 0x8000,
                    Ib1 = 0x8000,
                    Ic1 = 0x8000,

                    Ia2 = 0x8000,
                    Ib2 = 0x8000,
                    Ic2 = 0x8000,

                    Freq = 0,

                    UL1 = 0x8000,
                    UL2 = 0x8000,
                    UL3 = 0x8000
                }
            };

            // One HID selector and one serial selector are shared by all three USB controllers and
            // all three RS-485 controllers.
            var hid = new Enip2MHidConnectionSelector();
            var serial = new Enip2MSerialConnectionSelector();

            var productionHid = new Enip2MProductionUsbController(hid, _productionConfigNode);
            var productionSerial = new Enip2MProductionSerialController(serial, _productionConfigNode);
            var macAddressHid = new Enip2MMacAddressUsbController(hid, _macAddressConfigNode);
            var macAddressSerial = new Enip2MMacAddressSerialController(serial, _macAddressConfigNode);
            var calibrationHid = new Enip2MCalibrationUsbController(hid, _calibrationConfigNode);
            var calibrationSerial = new Enip2MCalibrationSerialController(serial, _calibrationConfigNode);

            // The group labels and the "USB" and "RS-485" labels are display text, and each group
            // is added as one option.
            AddOption(new Selector("Модификация",
                new ProductionControllerSelector("USB", productionHid),
                new ProductionControllerSelector("RS-485", productionSerial)
                ));
            AddOption(new Selector("MAC-адрес",
                new ProductionControllerSelector("USB", macAddressHid),
                new ProductionControllerSelector("RS-485", macAddressSerial)
                ));
            AddOption(new Selector("Калибр. коэффициенты",
                new ProductionControllerSelector("USB", calibrationHid),
                new ProductionControllerSelector("RS-485", calibrationSerial)
                ));
                
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Only the three config nodes are disposed, and each call to Dispose disposes them again.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _calibrationConfigNode.Dispose();
                _productionConfigNode.Dispose();
                _macAddressConfigNode.Dispose();
            }
        }

        /// <summary>
        /// Wraps a list of ProductionControllerSelector options under one display name so that a
        /// single AddOption call in the outer selector adds a whole group.
        /// </summary>
        private class Selector : DeviceControllerSelector
        {
            public Selector(string displayName, params ProductionControllerSelector[] selectors)
                : base(displayName)
            {
                foreach (var selector in selectors)
                {
                    AddOption(selector);
                }
            }
        }
    }
}
