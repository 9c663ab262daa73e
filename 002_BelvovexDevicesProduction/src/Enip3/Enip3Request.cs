/*
 * Numeric request codes for Enip3 device commands.
 */
namespace Belvovex.Devices.Production.Enip3
{
    enum Enip3Request
    {
        WriteSerialNumber = 8,
        /// <summary>
        /// Unset members count up by one, so this is 9 and ReadMacAddress 10.
        /// </summary>
        WriteMacAddress,
        ReadMacAddress,
        ReadAmplitudeCalibration = 13,
        /// <summary>
        /// Continues from 13, giving 14 here and 16 for WritePhaseCalibration.
        /// </summary>
        WriteAmplitudeCalibration,
        ReadPhaseCalibration,
        WritePhaseCalibration,
    }
}
