using BrileRa;
using System;
using System.IO;

namespace DorlanoScan.Core
{
    /// <summary>
    /// Holds the loaded settings and the program's folders for SettingXmlAccesser and
    /// RecordManager. It sits in this namespace because those files import only
    /// DorlanoScan.Core, while App means HandyControl's ConfigHelper.
    /// </summary>
    public static class ConfigHelper
    {
        public static string AppDataDirectory { get; } = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "BrileRa")).FullName;

        /// <summary>
        /// When set, nothing is read from or written to AppDataDirectory.
        /// </summary>
        public static bool Sandbox { get; set; }

        public static ApplicationConfig Settings { get; set; }

        public static HistoryDataConfig HistorySettings { get; set; }

        public static string FFmpegPath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ffmpeg.exe");
    }
}
