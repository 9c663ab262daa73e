/*
 * Numeric request codes for Enmv3 device commands; WriteCalibration is 14, one past
 * ReadCalibration.
 */
namespace Belvovex.Devices.Production.Enmv3
{
    enum Enmv3Request
    {
        WriteSerialNumber = 8,
        WriteMacAddress,
        ReadMacAddress,
        ReadCalibration = 13,
        WriteCalibration,
    }
}
