/*
 * Menu option that pairs a display name with one fixed device controller, which DeviceController
 * returns unchanged.
 */
namespace Belvovex.Devices.Production
{
    using Belvovex.Devices.Common;

    public class ProductionControllerSelector : DeviceControllerSelector
    {
        private DeviceController _controller;

        public override DeviceController DeviceController
        {
            get { return _controller; }
        }

        public ProductionControllerSelector(string displayName, DeviceController controller)
            : base(displayName)
        {
            _controller = controller;
        }
    }
}
