using System.Linq;
using System.Net;
using Belvovex.Devices.Common;
using Belvovex.Devices.Pdc;
using Belvovex.Devices.Pdc.Model;
using Belvovex.Devices.Production.Pdc;
using Xunit;

namespace Tests
{
    /// <summary>ES PDC production details through 002's controller, against the stand-in's web socket.</summary>
    public class PdcTests
    {
        /// <summary>
        /// The address and password must match Controller. Controller sets no port.
        /// </summary>
        private const string Settings = "{ \"pdc\": { \"address\": \"127.0.0.2\", \"port\": 80, \"serial_no\": 4001, "
            + "\"platform_type\": \"OBJECT\", \"username\": \"admin\", \"password\": \"pdc-secret\" } }";

        [Fact]
        public void ReadsProductionDetails()
        {
            // The station starts before the controller and is disposed after it, because using
            // blocks dispose in reverse order.
            using (new StandIn(Settings))
            using (var controller = Controller("pdc-secret"))
            {
                DeviceDescription description = StandIn.Run<ReadConfigurationCommand>(controller);

                Assert.Contains(description, d => d.Key == "Серийный номер" && d.Value == "4001");
                Assert.Equal(4001, controller.Configuration.serial_no);
                Assert.Equal(Platform.OBJECT, controller.Configuration.platform_type);
            }
        }

        [Fact]
        public void WritesProductionDetailsAndReadsThemBack()
        {
            using (new StandIn(Settings))
            using (var writer = Controller("pdc-secret"))
            using (var reader = Controller("pdc-secret"))
            {
                // These values differ from the station's 4001 and OBJECT, so the read-back shows
                // that the write took effect.
                writer.Configuration = new PdcProductionDetails { serial_no = 123456, platform_type = Platform.DEV };
                StandIn.Run<WriteConfigurationCommand>(writer);

                StandIn.Run<ReadConfigurationCommand>(reader);

                Assert.Equal(123456, reader.Configuration.serial_no);
                Assert.Equal(Platform.DEV, reader.Configuration.platform_type);
            }
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            using (new StandIn(Settings))
            using (var controller = Controller("wrong"))
            {
                // Connect is called outside Run so the refusal comes straight from the login.
                controller.SetConnection();

                Assert.Throws<PasswordException>(() => controller.Connect(new Monitor()));
            }
        }

        private static PdcProductionController Controller(string password)
        {
            var controller = new PdcProductionController();
            var selector = (PdcEthernetConnectionSelector)controller.ConnectionSelector;
            selector.IPAddress = IPAddress.Parse("127.0.0.2");
            selector.Username = "admin";
            selector.Password = password;
            return controller;
        }

    }
}
