// Stand-in for the maker's device library (Belvovex.Devices.dll): a selector whose chosen path leads to a device controller.
using Es.Common.Selectors;

namespace Belvovex.Devices.Common
{
    /// <summary>
    /// A level of the device tree. Its controller is the one of the selected option, going down
    /// to the leaf that holds one; where the path ends without one, a controller with no
    /// connection, configuration or commands stands in, so the result is never null.
    /// </summary>
    public class DeviceControllerSelector : CascadingSelector, IContainController
    {
        public DeviceControllerSelector(string displayName)
            : base(displayName)
        {
        }

        public DeviceControllerSelector(string displayName, string caption)
            : base(displayName, caption)
        {
        }

        public virtual DeviceController DeviceController
        {
            get
            {
                var container = SelectedOption as IContainController;
                var controller = container != null ? container.DeviceController : null;
                return controller ?? EmptyDeviceController.Instance;
            }
        }

        private sealed class EmptyDeviceController : DeviceController
        {
            public static readonly EmptyDeviceController Instance = new EmptyDeviceController();

            private EmptyDeviceController()
            {
                Initialize(null, null, new Display());
            }

            public override System.Collections.Generic.IEnumerable<ApplicationCommand> ApplicationCommands
            {
                get { return new ApplicationCommand[0]; }
            }
        }
    }
}
