// Stand-in for the maker's shared library (EsApplication.dll): notifications of USB HID devices being plugged in or out.
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Es.IO.Usb
{
    public static partial class Hid
    {
        private const int WM_DEVICECHANGE = 0x0219;
        private const int DBT_DEVICEARRIVAL = 0x8000;
        private const int DBT_DEVICEREMOVECOMPLETE = 0x8004;
        private const int DBT_DEVTYP_DEVICEINTERFACE = 5;
        private const int DEVICE_NOTIFY_WINDOW_HANDLE = 0;

        /// <summary>The device interface class of HID devices.</summary>
        private static readonly Guid HidClassGuid = new Guid("4d1e55b2-f16f-11cf-88cb-001111000030");

        /// <summary>Raised on the window's thread when a HID device was plugged in or removed.</summary>
        public static event EventHandler DevicesChanged;

        /// <summary>
        /// Asks Windows to send the control WM_DEVICECHANGE for HID devices, as soon as its window
        /// exists; the registration ends with the window.
        /// </summary>
        public static void RegisterDeviceNotification(Control control)
        {
            if (control.IsHandleCreated)
                Register(control);
            else
                control.HandleCreated += (s, e) => Register(control);
        }

        /// <summary>Receives every message of the registered window; raises DevicesChanged on plug and unplug.</summary>
        public static void WndProc(ref Message m)
        {
            if (m.Msg != WM_DEVICECHANGE)
                return;

            int eventType = m.WParam.ToInt32();
            if (eventType != DBT_DEVICEARRIVAL && eventType != DBT_DEVICEREMOVECOMPLETE)
                return;

            var handler = DevicesChanged;
            if (handler != null)
                handler(null, EventArgs.Empty);
        }

        private static void Register(Control control)
        {
            var filter = new DEV_BROADCAST_DEVICEINTERFACE
            {
                dbcc_size = Marshal.SizeOf(typeof(DEV_BROADCAST_DEVICEINTERFACE)),
                dbcc_devicetype = DBT_DEVTYP_DEVICEINTERFACE,
                dbcc_classguid = HidClassGuid
            };

            IntPtr notification = RegisterDeviceNotification(control.Handle, ref filter, DEVICE_NOTIFY_WINDOW_HANDLE);
            if (notification == IntPtr.Zero)
                return;

            control.HandleDestroyed += (s, e) => UnregisterDeviceNotification(notification);
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct DEV_BROADCAST_DEVICEINTERFACE
        {
            public int dbcc_size;
            public int dbcc_devicetype;
            public int dbcc_reserved;
            public Guid dbcc_classguid;
            public char dbcc_name;
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode, EntryPoint = "RegisterDeviceNotificationW", SetLastError = true)]
        private static extern IntPtr RegisterDeviceNotification(IntPtr recipient, ref DEV_BROADCAST_DEVICEINTERFACE filter, int flags);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool UnregisterDeviceNotification(IntPtr handle);
    }

    /// <summary>The USB device is held by another program.</summary>
    public class HidMutexAccessException : Exception
    {
        public HidMutexAccessException()
            : base("Устройство USB занято другой программой")
        {
        }

        public HidMutexAccessException(string message)
            : base(message)
        {
        }
    }
}
