// Stand-in for the maker's device library (Belvovex.Devices.dll): the address of a USB HID device.
namespace Belvovex.Devices.Common
{
    /// <summary>The device path as enumeration gives it.</summary>
    public class UsbHidConnection
    {
        public string DevicePath { get; set; }

        public override string ToString()
        {
            return DevicePath;
        }
    }
}
