/*
 * Serial-line controller that moves calibration data between the device and the shared
 * Enip2MCalibrationConfigNode. ReadDescription runs the base read first, then derives KP from bit
 * 8 of _enip2M.Version, and ResetDescription clears KP again. ReadConfiguration replaces the
 * node's calibration object with one read from the device, and WriteConfiguration sends the node's
 * current object.
 */
using System;
using Belvovex.Devices.Common;
using Belvovex.Devices.Enip2M;
using Belvovex.Devices.Common.Providers;
using Belvovex.Common.Selectors;
using Belvovex.Common.IO;
using Belvovex.Devices.Configuration.Controls;

namespace Belvovex.Devices.Production.Enip2M
{
    public class Enip2MCalibrationSerialController : Enip2MSerialControllerBase
    {
        #region Private Members
        Enip2MCalibrationConfigNode _calibrationConfigNode;
        #endregion

        public Enip2MCalibrationSerialController(Enip2MSerialConnectionSelector connectionSelector, ConfigNode configNode)
            : base(connectionSelector, configNode)
        {
            // The cast throws InvalidCastException if the node passed in is of any other type.
            _calibrationConfigNode = (Enip2MCalibrationConfigNode)configNode;
        }

        public override DeviceDescription ReadDescription(Monitor monitor)
        {
            var description = base.ReadDescription(monitor);
            // Tests bit 0x100, so a version of 0x0105 sets KP and 0x0005 clears it.
            _calibrationConfigNode.KP = (_enip2M.Version & 0x100) > 0;
            return description;
        }

        public override void ResetDescription()
        {
            base.ResetDescription();
            _calibrationConfigNode.KP = false;
        }

        public override void ReadConfiguration()
        {
            _calibrationConfigNode.Calibration = _enip2M.ReadCalibrationSecure();
        }

        public override void WriteConfiguration()
        {
            _enip2M.WriteCalibrationSecure(_calibrationConfigNode.Calibration);
        }
    }
}
