using System;
using System.IO;
using System.Linq;
using System.Net;
using Belvovex.Common;
using Belvovex.Devices.Common;
using Belvovex.Devices.Enip3;
using Belvovex.Devices.Production.Enip3;
using Xunit;

namespace Tests
{
    /// <summary>ЭНИП-2 (PMU) through 002's controllers, against the stand-in's IEC 104 station and service link.</summary>
    public class Enip3Tests
    {
        /// <summary>A loopback address of its own, so the fixed port 2404 is free even beside another run.</summary>
        private static readonly string Address = "127.0." + new Random().Next(1, 255) + "." + new Random().Next(2, 255);

        /// <summary>
        /// Selector() must use this same address, ASDU address 7 and password, or the controllers
        /// reach no station.
        /// </summary>
        private static readonly string Settings = "{ \"iec104\": { \"pmu\": { \"address\": \"" + Address + "\", \"port\": 2404, \"asduAddress\": 7, "
            + "\"password\": \"pmu-pass\", \"serialNumber\": 20001, \"firmware\": \"2.3\", \"mac\": \"02-00-00-00-00-01\" } } }";

        [Fact]
        public void WritesServiceSettingsSerialNumberAndMacAddressOverRs232AndReadsThemBack()
        {
            // The random Address is part of the link's file name, so runs side by side never share
            // one serial link.
            string link = Path.Combine(Path.GetTempPath(), "ttyEnip3Service" + Address);
            // This Replace relies on the exact text "\"pmu\": {" in Settings. If that spacing
            // changes, nothing is replaced and the PMU gets no service link.
            using (new StandIn(Settings.Replace("\"pmu\": {", "\"pmu\": { \"serviceLink\": \"" + link + "\",")))
            {
                var controller = new Enip3ServiceProductionController();
                ((Enip3ServiceConnectionSelector)controller.ConnectionSelector).PortName = link;
                // Every value differs from the station's own address and ASDU address 7, so the
                // read-back proves the write took effect.
                controller.Configuration = new Enip3ServiceConfiguration { IPAddress = "127.0.10.20", SubnetMask = "255.255.0.0", Gateway = "127.0.0.1", AsduAddress = 9 };
                // The serial number has four different bytes, so a byte-order slip shows up in the
                // read-back.
                controller.Settings = new Enip3ProductionConfiguration { SerialNumber = 0x01020304, MacAddress = MacAddress.Parse("02-AB-CD-EF-01-23") };
                StandIn.Run<WriteConfigurationCommand>(controller);
                // Cleared so the asserts see only what the read filled in, not what was left over
                // from the write.
                controller.Configuration = null;
                controller.Settings = null;

                DeviceDescription description = StandIn.Run<ReadConfigurationCommand>(controller);

                Assert.Equal(new object[] { "127.0.10.20", "255.255.0.0", "127.0.0.1", (ushort)9 },
                    new object[] { controller.Configuration.IPAddress, controller.Configuration.SubnetMask, controller.Configuration.Gateway, controller.Configuration.AsduAddress });
                Assert.Equal(0x01020304u, controller.Settings.SerialNumber);
                Assert.Equal("02-AB-CD-EF-01-23", controller.Settings.MacAddress.ToString());
                // The firmware version is never written: it comes from "2.3" in Settings.
                Assert.Contains(description, d => d.Key == "Версия ПО" && d.Value == "2.3");
            }
        }

        [Fact]
        public void WritesSerialNumberAndMacAddressOverIec104AndReadsThemBack()
        {
            using (new StandIn(Settings))
            {
                var controller = new Enip3SettingsController(Selector());
                controller.Settings = new Enip3ProductionConfiguration { SerialNumber = 4242, MacAddress = MacAddress.Parse("02-00-00-AA-BB-CC") };
                StandIn.Run<WriteConfigurationCommand>(controller);
                // Cleared so the asserts below see only what the read filled in.
                controller.Settings = null;

                DeviceDescription description = StandIn.Run<ReadConfigurationCommand>(controller);

                Assert.Equal(4242u, controller.Settings.SerialNumber);
                Assert.Equal("02-00-00-AA-BB-CC", controller.Settings.MacAddress.ToString());
                Assert.Contains(description, d => d.Key == "Серийный номер" && d.Value == "4242");
            }
        }

        [Fact]
        public void WritesAmplitudeAndPhaseCoefficientsAndReadsThemBack()
        {
            using (new StandIn(Settings))
            {
                var amplitude = new Enip3AmplitudeCalibrationController(Selector());
                amplitude.Calibration = Calibration(11000, 11001, 11002, 9000, 9001, 9002);
                StandIn.Run<WriteConfigurationCommand>(amplitude);
                var phase = new Enip3PhaseCalibrationController(Selector());
                // The last coefficient of 0 is the one that wraps to 65535 on the way out.
                phase.Calibration = Calibration(1000, 1001, 1002, 2000, 2001, 0);
                StandIn.Run<WriteConfigurationCommand>(phase);

                // Both reads come after both writes, so a phase write that overwrote the amplitude
                // coefficients would show.
                StandIn.Run<ReadConfigurationCommand>(amplitude);
                StandIn.Run<ReadConfigurationCommand>(phase);

                Assert.Equal(new ushort[] { 11000, 11001, 11002, 9000, 9001, 9002 }, Values(amplitude.Calibration));
                // Phase coefficients go out one lower (0 as 65535) and are read back as written.
                Assert.Equal(new ushort[] { 1000, 1001, 1002, 2000, 2001, 0 }, Values(phase.Calibration));
            }
        }

        [Fact]
        public void CalibrationWriteWithStaleSerialNumberIsRefusedAsUnexpectedCause()
        {
            using (new StandIn(Settings))
            {
                var amplitude = new Enip3AmplitudeCalibrationController(Selector()) { Calibration = Calibration(1, 2, 3, 4, 5, 6) };
                // Connecting and reading the description first makes the controller identify the
                // serial number 20001 from Settings.
                amplitude.SetConnection();
                amplitude.Connect(new Monitor());
                amplitude.ReadDescription(new Monitor());
                var settings = new Enip3SettingsController(Selector());
                // This differs from 20001, so the identification made above is now stale.
                settings.Settings = new Enip3ProductionConfiguration { SerialNumber = 30003, MacAddress = new MacAddress() };
                StandIn.Run<WriteConfigurationCommand>(settings);

                // The secret is keyed by the serial number identified before the change: the PMU
                // refuses with a negative activation confirmation instead of a termination.
                Assert.Throws<InvalidOperationException>(() => amplitude.WriteConfiguration());
                amplitude.Disconnect();
            }
        }

        private static Enip3Iec104ConnectionSelector Selector()
        {
            return new Enip3Iec104ConnectionSelector { IPAddress = IPAddress.Parse(Address), AsduAddress = 7, Password = "pmu-pass" };
        }

        private static Enip3Calibration Calibration(params ushort[] v)
        {
            return new Enip3Calibration { Ua = v[0], Ub = v[1], Uc = v[2], Ia = v[3], Ib = v[4], Ic = v[5] };
        }

        private static ushort[] Values(Enip3Calibration c)
        {
            return new[] { c.Ua, c.Ub, c.Uc, c.Ia, c.Ib, c.Ic };
        }
    }
}
