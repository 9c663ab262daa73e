using System;
using System.Net;
using Belvovex.Common;
using Belvovex.Devices.Common;
using Belvovex.Devices.Enmv3;
using Belvovex.Devices.Production.Enmv3;
using Xunit;

namespace Tests
{
    /// <summary>ЭНМВ-3 through 002's controllers, against the stand-in's IEC 104 station on the selector's port.</summary>
    public class Enmv3Tests
    {
        /// <summary>
        /// Each run takes its own loopback address, with octets in 1–254 and 2–254.
        /// </summary>
        private static readonly string Address = "127.0." + new Random().Next(1, 255) + "." + new Random().Next(2, 255);

        /// <summary>
        /// Port 2415, ASDU address 3 and the password must agree with Selector. The coefficients
        /// 10000 and 8000 are what the calibration test reads first.
        /// </summary>
        private static readonly string Settings = "{ \"iec104\": { \"enmv3\": { \"address\": \"" + Address + "\", \"port\": 2415, \"asduAddress\": 3, "
            + "\"password\": \"enmv-pass\", \"serialNumber\": 3001, \"firmware\": \"1.2\", \"mac\": \"02-00-00-00-00-03\", "
            + "\"calibration\": [10000, 8000], \"signals\": [12.0, 5.0] } } }";

        [Fact]
        public void WritesSerialNumberAndMacAddressAndReadsThemBack()
        {
            using (new StandIn(Settings))
            {
                var controller = new Enmv3SettingsController(Selector("enmv-pass"));
                controller.Settings = new Enmv3ProductionConfiguration { SerialNumber = 5005, MacAddress = MacAddress.Parse("02-11-22-33-44-55") };
                StandIn.Run<WriteConfigurationCommand>(controller);
                // Clearing Settings means the asserts below see only what the read brings back,
                // not the values just written.
                controller.Settings = null;

                DeviceDescription description = StandIn.Run<ReadConfigurationCommand>(controller);

                Assert.Equal(5005u, controller.Settings.SerialNumber);
                Assert.Equal("02-11-22-33-44-55", controller.Settings.MacAddress.ToString());
                Assert.Contains(description, d => d.Key == "Модель" && d.Value == "ЭНМВ-3");
            }
        }

        [Fact]
        public void WritesRecomputedCoefficientAndKeepsTheUntickedOne()
        {
            using (new StandIn(Settings))
            {
                var controller = new Enmv3CalibrationController(Selector("enmv-pass"));
                Enmv3CalibrationConfigViewModel model = ((Enmv3CalibrationConfigNode)controller.ConfigNode).ViewModel;
                // The model has to hold the current coefficient and measured value before the
                // recompute can use them.
                StandIn.Run<ReadConfigurationCommand>(controller);
                Assert.Equal(10000, model.Coefficient1);
                Assert.InRange(model.Value1, 11.8, 12.2);

                // "Пересчитать" for input 1 against a reference of 12.5; input 2 unticked goes out as 0.
                model.EtalonValue1 = 12.5;
                model.CalculateCoefficientToWrite1();
                // With a measured value of about 12.0: 10000 × 12.5 / 12.0 = 10416.67, which
                // rounds to 10417.
                ushort expected = (ushort)Math.Round(10000 * 12.5 / Math.Round(model.Value1, 5));
                Assert.Equal(expected, model.CoefficientToWrite1);
                model.ShouldWriteCoefficient2 = false;
                StandIn.Run<WriteConfigurationCommand>(controller);

                StandIn.Run<ReadConfigurationCommand>(controller);
                Assert.Equal(expected, model.Coefficient1);
                // The device still holds 8000 for the unticked input, so the zero sent for it is
                // not stored.
                Assert.Equal(8000, model.Coefficient2);
                // After the new coefficient, the measured value is within 2% of the reference:
                // 12.25 to 12.75.
                Assert.InRange(model.Value1, 12.5 * 0.98, 12.5 * 1.02);
            }
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            using (new StandIn(Settings))
            {
                var controller = new Enmv3SettingsController(Selector("wrong"));
                // Connect is called directly because the refusal has to come from the login
                // itself, not from a later step.
                controller.SetConnection();

                Assert.Throws<PasswordException>(() => controller.Connect(new Monitor()));
            }
        }

        private static Enmv3Iec104ConnectionSelector Selector(string password)
        {
            return new Enmv3Iec104ConnectionSelector { IPAddress = IPAddress.Parse(Address), Port = 2415, AsduAddress = 3, Password = password };
        }
    }
}
