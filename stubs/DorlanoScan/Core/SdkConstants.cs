// Stand-in for small types of the maker's SDK that the program names: hotkey modifier flags,
// file-name and text constants, the scan output kind, and the shared capture action lock.
// GlobalResources.M stands for a hidden message table and returns a neutral placeholder (the id).
namespace DorlanoScan.Core
{
    [System.Flags]
    public enum Modifiers
    {
        ALT = 1,
        CTRL = 2,
        SHIFT = 4
    }

    public static class AppConstant
    {
        public const string SETTINGS_FILE_NAME = "Settings.json";
        public const string SETTINGS_FILE = "Settings.json";
        public const string HISTORY_FILE = "History.json";
    }

    public static class ExtensionNames
    {
        public const string StandardPdfExtension = ".pdf";
    }

    public static class Strings
    {
        public const string EnableStartupLog = "EnableStartupLog";
        public const string StopTiming = "StopTiming";
    }

    public static class GlobalResources
    {
        public static string M(string id) => id;
    }

    /// <summary>
    /// Batch is compared with the program's scan mode enum, whose single-page mode (one file per
    /// capture, the batch output) is its first value: a constant zero converts to any enum type.
    /// </summary>
    public static class ScanOutputType
    {
        public const int Batch = 0;
    }

    public static class HandlerExtension
    {
        /// <summary>
        /// The capture action flag: IsLocked() true means a capture may start; FreeLock(value) sets
        /// it. It starts true.
        /// </summary>
        public static class ActionLock
        {
            static volatile bool locked = true;

            public static bool IsLocked() => locked;

            public static void FreeLock(bool value) => locked = value;
        }
    }
}
