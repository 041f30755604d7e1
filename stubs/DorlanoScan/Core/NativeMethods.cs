// Stand-in for the maker's NativeMethods: CopyMemory copies unmanaged memory with
// Buffer.MemoryCopy (no kernel32 call, so it runs anywhere), and TrimMemoryUse collects garbage
// and, where kernel32 exists, asks Windows to trim the working set; a failure there is ignored.
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace DorlanoScan.Core
{
    public static class NativeMethods
    {
        [DllImport("kernel32.dll")]
        static extern bool SetProcessWorkingSetSize(IntPtr process, IntPtr minimumWorkingSetSize, IntPtr maximumWorkingSetSize);

        public static unsafe void CopyMemory(IntPtr destination, IntPtr source, int length)
        {
            Buffer.MemoryCopy(source.ToPointer(), destination.ToPointer(), length, length);
        }

        public static void TrimMemoryUse()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
            try
            {
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                    SetProcessWorkingSetSize(Process.GetCurrentProcess().Handle, (IntPtr)(-1), (IntPtr)(-1));
            }
            catch (Exception)
            {
            }
        }
    }
}
