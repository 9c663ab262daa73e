using Belvovex.Common;
using Belvovex.Devices.Common;
using Belvovex.Devices.Production.Enmv;
using Xunit;

namespace Tests
{
    /// <summary>ЭНМВ MAC address through 002's controllers, over RS-485 (a socat pty) and USB (the virtual HID device).</summary>
    public class EnmvTests
    {
        [Theory]
        [InlineData("RS-485")]
        [InlineData("USB")]
        public void MacAddressIsWrittenAndReadBack(string transport)
        {
            using (var standIn = new ModbusStandIn())
            {
                // Each leaf opens its own connection over the chosen transport.
                DeviceController controller = standIn.Leaf(new EnmvProductionControllerSelector(), ModbusStandIn.Enmv, transport);
                DeviceDescription description = StandIn.Run<ReadConfigurationCommand>(controller);
                Assert.Contains(description, d => d.Key == "Модель" && d.Value == "ЭНМВ-1");
                var node = (EnmvMacAddressConfigNode)controller.ConfigNode;
                Assert.Equal("00-1A-2B-00-00-03", node.MacAddress.ToString());

                node.MacAddress = MacAddress.Parse("02-00-5E-00-00-33");
                StandIn.Run<WriteConfigurationCommand>(controller);

                // A second controller does the read, so the asserted MAC comes from the device and
                // not from the first controller's node.
                DeviceController reader = standIn.Leaf(new EnmvProductionControllerSelector(), ModbusStandIn.Enmv, transport);
                StandIn.Run<ReadConfigurationCommand>(reader);
                Assert.Equal("02-00-5E-00-00-33", ((EnmvMacAddressConfigNode)reader.ConfigNode).MacAddress.ToString());
            }
        }
    }
}
