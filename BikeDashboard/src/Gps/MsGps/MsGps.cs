/*
 * Wraps native local-heap allocation from coredll.dll, turning failed calls into exceptions;
 * blocks from Utils.LocalAlloc are meant to be released with Utils.LocalFree.
 */
using System;
using System.Runtime.InteropServices;

namespace BikeDashboard.Gps.MsGps
{
    public class Win32
    {
        [DllImport("coredll.dll", EntryPoint = "#33", SetLastError = true)]
        public static extern IntPtr LocalAlloc(int flags, int byteCount);

        [DllImport("coredll.dll", EntryPoint = "#36", SetLastError = true)]
        public static extern IntPtr LocalFree(IntPtr hMem);

        public const int LMEM_ZEROINIT = 0x0040;
    }

    public class Utils
    {
        public static IntPtr LocalAlloc(int byteCount)
        {
            // The memory comes back zero-filled, and a zero handle means allocation failed.
            IntPtr ret = Win32.LocalAlloc(Win32.LMEM_ZEROINIT, byteCount);
            if (ret == IntPtr.Zero)
            {
                throw new OutOfMemoryException();
            }
            return ret;
        }

        public static void LocalFree(IntPtr hMem)
        {
            IntPtr ret = Win32.LocalFree(hMem);
            // LocalFree returns null on success and the handle on failure, so any nonzero result
            // throws.
            if (ret != IntPtr.Zero)
            {
                throw new ArgumentException();
            }
        }
    }
}
