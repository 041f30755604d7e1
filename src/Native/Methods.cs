using System;
using System.Runtime.InteropServices;

namespace BrileRa.Native
{
    /// <summary>
    /// Window calls of user32 that WPF has no wrapper for.
    /// </summary>
    internal static class Methods
    {
        /// <summary>
        /// SW_RESTORE: shows a minimized or hidden window at its former size and place.
        /// </summary>
        public const int SwRestore = 9;

        [DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
    }
}
