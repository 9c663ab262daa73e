using System;
using System.IO;
using System.Linq;
using Belvovex.Common;
using Belvovex.Common.Selectors;
using Belvovex.Devices.Common;
using Belvovex.Devices.Enip2M;
using Belvovex.Devices.Production.Enip2M;
using Es.Common.Selectors;
using Xunit;

namespace Tests
{
    /// <summary>ЭНИП-2 (2012) production jobs through 002's controllers, over RS-485 (a socat pty) and USB (the virtual HID device).</summary>
    public class Enip2MTests
    {
        [Theory]
        [InlineData("RS-485")]
        [InlineData("USB")]
        public void ProductionSettingsAreWrittenAndReadBack(string transport)
        {
            using (var standIn = new ModbusStandIn())
            {
                var writer = new Enip2MProductionControllerSelector();
                DeviceController controller = standIn.Leaf(writer, ModbusStandIn.Enip2M, "Модификация", transport);
                StandIn.Run<ReadConfigurationCommand>(controller);
                var node = (Enip2MProductionConfigNode)controller.ConfigNode;
                Assert.Equal(Enip2MRatedVoltage.V220, node.RatedVoltage);
                Assert.Equal("ЭНИП-2-45/220-220-A3E4-11", node.FullName);

                node.RatedVoltage = Enip2MRatedVoltage.V380;
                node.RatedCurrent = Enip2MRatedCurrent.A1;
                node.PowerType = Enip2MPowerType.Dc24;
                node.DeviceType = Enip2MDeviceType.A2E0;
                StandIn.Run<WriteConfigurationCommand>(controller);

                // A fresh selector and controller, so the values read come from the device and not
                // from the writer's node.
                DeviceController reader = standIn.Leaf(new Enip2MProductionControllerSelector(), ModbusStandIn.Enip2M, "Модификация", transport);
                DeviceDescription description = StandIn.Run<ReadConfigurationCommand>(reader);
                // The description entry and the node's FullName must agree.
                Assert.Contains(description, d => d.Key == "Условное обозначение" && d.Value == "ЭНИП-2-41/380-24-A2E0-11");
                Assert.Equal("ЭНИП-2-41/380-24-A2E0-11", ((Enip2MProductionConfigNode)reader.ConfigNode).FullName);
            }
        }

        [Theory]
        [InlineData("RS-485")]
        [InlineData("USB")]
        public void MacAddressIsWrittenAndReadBack(string transport)
        {
            using (var standIn = new ModbusStandIn())
            {
                DeviceController controller = standIn.Leaf(new Enip2MProductionControllerSelector(), ModbusStandIn.Enip2M, "MAC-адрес", transport);
                StandIn.Run<ReadConfigurationCommand>(controller);
                var node = (Enip2MMacAddressConfigNode)controller.ConfigNode;
                Assert.Equal("00-1A-2B-3C-4D-5E", node.MacAddress.ToString());

                node.MacAddress = MacAddress.Parse("02-00-5E-10-20-30");
                StandIn.Run<WriteConfigurationCommand>(controller);

                // A new controller, so the MAC is read from the device and not from the node just
                // written.
                DeviceController reader = standIn.Leaf(new Enip2MProductionControllerSelector(), ModbusStandIn.Enip2M, "MAC-адрес", transport);
                StandIn.Run<ReadConfigurationCommand>(reader);
                Assert.Equal("02-00-5E-10-20-30", ((Enip2MMacAddressConfigNode)reader.ConfigNode).MacAddress.ToString());
            }
        }

        /// <summary>The line voltage coefficients go both ways only on firmware with bit 0x100 of the version (the КП device).</summary>
        [Theory]
        [InlineData("RS-485", false)]
        [InlineData("USB", false)]
        [InlineData("RS-485", true)]
        [InlineData("USB", true)]
        public void CalibrationIsWrittenAndReadBack(string transport, bool kp)
        {
            using (var standIn = new ModbusStandIn())
            {
                string device = kp ? ModbusStandIn.Enip2MKp : ModbusStandIn.Enip2M;
                DeviceController controller = standIn.Leaf(new Enip2MProductionControllerSelector(), device, "Калибр. коэффициенты", transport);
                StandIn.Run<ReadConfigurationCommand>(controller);
                var node = (Enip2MCalibrationConfigNode)controller.ConfigNode;
                // KP is taken from the device's reply and must match the device chosen.
                Assert.Equal(kp, node.KP);
                Assert.Equal(0x8100, node.Calibration.Ua);
                // Only the КП device reports UL3; the other reads zero.
                Assert.Equal(kp ? 0x8000 : 0, node.Calibration.UL3);

                node.Calibration = new Enip2MCalibration
                {
                    Ua = 0x8011, Ub = 0x8012, Uc = 0x8013, Ia1 = 0x7F01, Ib1 = 0x7F02, Ic1 = 0x7F03,
                    Ia2 = 0x7E01, Ib2 = 0x7E02, Ic2 = 0x7E03, Freq = -5, UL1 = 0x8021, UL2 = 0x8022, UL3 = 0x8023
                };
                StandIn.Run<WriteConfigurationCommand>(controller);

                DeviceController reader = standIn.Leaf(new Enip2MProductionControllerSelector(), device, "Калибр. коэффициенты", transport);
                StandIn.Run<ReadConfigurationCommand>(reader);
                Enip2MCalibration read = ((Enip2MCalibrationConfigNode)reader.ConfigNode).Calibration;
                Assert.Equal(new ushort[] { 0x8011, 0x8012, 0x8013, 0x7F01, 0x7F02, 0x7F03, 0x7E01, 0x7E02, 0x7E03 },
                    new[] { read.Ua, read.Ub, read.Uc, read.Ia1, read.Ib1, read.Ic1, read.Ia2, read.Ib2, read.Ic2 });
                // Freq is signed, and -5 must survive the round trip.
                Assert.Equal(-5, read.Freq);
                // On the non-КП device the written UL values do not come back, and it reads zeros.
                Assert.Equal(kp ? new ushort[] { 0x8021, 0x8022, 0x8023 } : new ushort[3], new[] { read.UL1, read.UL2, read.UL3 });
            }
        }

        [Fact]
        public void WrongPasswordGivesPasswordException()
        {
            using (var standIn = new ModbusStandIn())
            {
                DeviceController controller = standIn.Leaf(new Enip2MProductionControllerSelector(), ModbusStandIn.Enip2M, "Модификация", "RS-485");
                ((Enip2MSerialConnectionSelector)controller.ConnectionSelector).Password = "4321";
                // The password is now one the device rejects. Connecting must still succeed, and
                // the rejection comes at the first read.
                controller.SetConnection();
                controller.Connect(new Monitor());
                try
                {
                    Assert.Throws<PasswordException>(() => controller.ReadDescription(new Monitor()));
                }
                finally
                {
                    controller.Disconnect();
                }
            }
        }
    }

    /// <summary>
    /// DeviceStandIn with the ENIP-2 family's Modbus devices on a pty of their own and on a
    /// virtual USB listener of their own (WIN32STANDIN_HID_PORT points there while it runs).
    /// </summary>
    internal sealed class ModbusStandIn : IDisposable
    {
        public const string Password = "1234";

        /// <summary>Unit address and USB product id of each device.</summary>
        public const string Enip2M = "1 e202", Enip2MKp = "2 e203", Enmv = "3 e301";

        private readonly StandIn _standIn;
        private readonly string _serialPort = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public ModbusStandIn()
        {
            int hidPort = StandIn.FreePort();

            // Both ЭНИП-2 devices share this array; 33024 is 0x8100, the Ua the calibration test
            // expects.
            const string calibration = "\"calibration\": [33024]";
            _standIn = new StandIn("{ \"modbus\": { \"serial\": \"" + _serialPort + "\", \"hidPort\": " + hidPort + ", \"devices\": ["
                + "{ \"name\": \"ЭНИП-2 (2012)\", \"map\": \"2012\", \"address\": 1, \"password\": \"" + Password + "\", \"serial\": 120001, "
                + "\"firmware\": \"1.0.0.5\", \"deviceType\": 2, \"powerType\": 1, \"voltage\": 20, \"current\": 1000, \"mac\": \"00-1A-2B-3C-4D-5E\", "
                + calibration + ", \"usb\": { \"productId\": \"E202\", \"product\": \"ЭНИП-2 (V2)\" } },"
                + "{ \"name\": \"ЭНИП-2-КП (2012)\", \"map\": \"2012\", \"address\": 2, \"password\": \"" + Password + "\", \"serial\": 120002, "
                + "\"firmware\": \"1.0.1.5\", \"deviceType\": 5, " + calibration + ", \"usb\": { \"productId\": \"E203\", \"product\": \"ЭНИП-2-КП\" } },"
                + "{ \"name\": \"ЭНМВ-1\", \"map\": \"v2\", \"address\": 3, \"password\": \"" + Password + "\", \"serial\": 130001, "
                + "\"firmware\": \"2.0.0.6\", \"mac\": \"00-1A-2B-00-00-03\", \"usb\": { \"productId\": \"E301\", \"product\": \"ЭНМВ-1\" } } ] } }");
            Environment.SetEnvironmentVariable("WIN32STANDIN_HID_PORT", hidPort.ToString());
        }

        /// <summary>
        /// The controller the host gets for module selector → function → transport, its connection
        /// set as the user would in the connection panel (device "address productId").
        /// </summary>
        public DeviceController Leaf(CascadingSelector root, string device, params string[] path)
        {
            CascadingSelector selector = root;
            foreach (string name in path)
            {
                // Each name must match exactly one option's display name; Single throws otherwise.
                selector.SelectedOption = selector.Options.Single(option => option.DisplayName == name);
                selector = selector.SelectedOption;
            }

            // Taken from the root after the walk, as the controller for the chosen path.
            DeviceController controller = ((DeviceControllerSelector)root).DeviceController;
            JointSelector connection = controller.ConnectionSelector;
            // For example, "2 e203" gives address 2 and product id e203.
            string[] parts = device.Split(' ');
            // The transport is chosen by its name appearing in the path.
            if (path.Contains("USB"))
            {
                // Contains is case-sensitive, so the device path must spell "pid_" and the id in
                // lower case. Exactly one choice may match.
                Set(connection, "DevicePath", connection.GetChoices("DevicePath").Cast<string>().Single(choice => choice.Contains("pid_" + parts[1])));
            }
            else
            {
                Set(connection, "PortName", _serialPort);
                // Parsed as a byte, so an address over 255 throws.
                Set(connection, "Address", byte.Parse(parts[0]));
            }
            // The password is set for both transports.
            Set(connection, "Password", Password);
            return controller;
        }

        public void Dispose()
        {
            // Cleared first, so the variable never names a port whose listener is gone.
            Environment.SetEnvironmentVariable("WIN32STANDIN_HID_PORT", null);
            _standIn.Dispose();
        }

        private static void Set(JointSelector selector, string name, object value)
        {
            // Looked up on the runtime type, so a name that type lacks gives a
            // NullReferenceException.
            selector.GetType().GetProperty(name).SetValue(selector, value);
        }
    }
}
