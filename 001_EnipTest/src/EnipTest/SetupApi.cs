/*
 * Lists the device paths of every present device that exposes an interface of the given class
 * GUID. GetDevicePaths opens a device information set and walks it by index until enumeration
 * returns false. It asks for each interface's detail record, collects its path, and then destroys
 * the set.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;


namespace EnipTest
{
    class SetupApi
    {
    	private const uint DIGCF_ALLCLASSES = 0x00000004;
    	private const uint DIGCF_DEFAULT = 0x00000001;
    	private const uint DIGCF_DEVICEINTERFACE = 0x00000010;
    	private const uint DIGCF_PRESENT = 0x00000002;
    	private const uint DIGCF_PROFILE = 0x00000008;

        static private IntPtr GetDeviceInformationSet(Guid guid) 
        {
            // DIGCF_PRESENT limits the set to devices currently attached, and
            // DIGCF_DEVICEINTERFACE makes the GUID an interface class.
            uint flags = DIGCF_PRESENT | DIGCF_DEVICEINTERFACE;
            IntPtr result = NativeMethods.SetupDiGetClassDevsA(ref guid, IntPtr.Zero, IntPtr.Zero, flags);
            Win32.ThrowLastErrorException();
            
            return result;
        }

        static private void DestroyDeviceInformationSet(IntPtr handle)
        {
            NativeMethods.SetupDiDestroyDeviceInfoList(handle);
            Win32.ThrowLastErrorException();
        }

        public static String[] GetDevicePaths(Guid guid)
        {
            List<String> paths = new List<string>();
            uint index = 0;
            uint size = 0;

			IntPtr ptr = GetDeviceInformationSet(guid);

			DeviceInterface di = new DeviceInterface();
			DeviceInterfaceDetail did = new DeviceInterfaceDetail();

			di.ResetSize();
			did.ResetSize();

			// index is post-incremented, so the calls use 0, 1, 2 and so on. The loop ends at the
			// first index where enumeration returns false.
			while (NativeMethods.SetupDiEnumDeviceInterfaces(ptr, IntPtr.Zero, ref guid, index++, ref di))
			{
				// An interface whose detail call fails is skipped without error, so the result can
				// be shorter than the number of interfaces.
				if (NativeMethods.SetupDiGetDeviceInterfaceDetailW(ptr, ref di, ref did, 4100, ref size, IntPtr.Zero))
				{
					paths.Add(did.Path);                     
				}
			}

            // The set is destroyed only after enumeration has finished, because ptr is used on
            // every loop pass.
            DestroyDeviceInformationSet(ptr);

			return paths.ToArray();
        }
    }
}
