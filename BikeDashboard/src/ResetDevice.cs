/*
 * Wraps a single native KernelIoControl call from coredll that DoReset uses to reset the device.
 */
using System;
using System.Runtime.InteropServices;

namespace BikeDashboard
{
    public class ResetDevice
    {
        #region Unmanaged

        [DllImport("coredll.dll", SetLastError = true)]
        internal static extern Boolean KernelIoControl(UInt32 dwIoControlCode, IntPtr lpInBuf, Int32 nInBufSize, Byte[] lpOutBuf, Int32 nOutBufSize, ref Int32 lpBytesReturned);

        #endregion

        public static void DoReset()
        {
            int len = 0;
            // Passes no input or output buffers, and ignores both the returned flag and the byte
            // count.
            KernelIoControl((0x101 << 16) | (15 << 2), IntPtr.Zero, 0, null, 0, ref len);
        }
    }
}
