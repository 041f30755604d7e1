using DorlanoScan.Core;

namespace BrileRa.Provider
{
    public static class DebugExtension
    {
        /// <summary>
        /// Writes the text to the debug log.
        /// </summary>
        public static void Debug(this string message)
        {
            DebugHelper.WriteLine(message);
        }
    }
}
