/*
 * Thin wrappers over native handle calls. CreateFile opens an existing path for read and write
 * access with no sharing, and calls Win32.ThrowLastErrorException after the native call.
 * TryCreateFile turns any exception from that path into a false result with a zero handle.
 */
using System;

namespace EnipTest
{
    class Kernel32
    {
    	private const uint CREATE_NEW = 1;
    	private const uint CREATE_ALWAYS = 2;
    	private const uint OPEN_EXISTING = 3;
    	private const Int16 FILE_ATTRIBUTE_NORMAL = 128;
    	private const Int32 FILE_SHARE_DELETE = 0x4;
    	private const Int32 FILE_SHARE_READ = 0x1;
    	private const Int32 FILE_SHARE_WRITE = 0x2;
    	private const uint FILE_FLAG_OVERLAPPED = 0x40000000;
    	private const uint GENERIC_WRITE = 0x40000000;
    	private const uint GENERIC_READ = 0x80000000;

        public static void CloseHandle(IntPtr handle)
        {
            NativeMethods.CloseHandle(handle);
        }

        public static IntPtr CreateFile(String path)
        {
			uint desiredAccess = GENERIC_READ | GENERIC_WRITE;
			// A share mode of 0 means any other attempt to open the same path fails while this
			// handle stays open.
			uint shareMode = 0; // Not shared.
			uint creationDisposition = OPEN_EXISTING;

			IntPtr result = NativeMethods.CreateFile(path,
			desiredAccess, shareMode, IntPtr.Zero, creationDisposition, 0, IntPtr.Zero);
			Win32.ThrowLastErrorException();
            return result;
        }

        public static bool TryCreateFile(String path, out IntPtr handle)
        {
            bool result = true;
            
            try 
            {
                handle = CreateFile(path);
            }
            catch (Exception)
            {
                // On failure the out handle is IntPtr.Zero, so callers must check the bool before
                // using it.
                handle = IntPtr.Zero;
                result = false;
            }

            return result;
        }
    }
}
