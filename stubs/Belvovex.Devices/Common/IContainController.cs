// Stand-in for the maker's device library (Belvovex.Devices.dll): something that leads to a device controller.
namespace Belvovex.Devices.Common
{
    public interface IContainController
    {
        DeviceController DeviceController { get; }
    }
}
