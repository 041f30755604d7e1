using BrileRa.Helper;
using DorlanoScan.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;
using System.Threading;

namespace BrileRa
{
    /// <summary>
    /// Start and exit duties of App: one running copy, loading the settings held on ConfigHelper,
    /// and clearing the capture cache.
    /// </summary>
    static class Config
    {
        /// <summary>
        /// Held for the whole run by the first copy only.
        /// </summary>
        static Mutex instanceMutex;

        static bool dontCheck;

        public static ApplicationConfig Settings
        {
            get { return ConfigHelper.Settings; }
            set { ConfigHelper.Settings = value; }
        }

        /// <summary>
        /// True after the user accepted resetting damaged settings, so the program starts again
        /// with the defaults.
        /// </summary>
        public static bool NeedReboot => Constants.IsParameterException;

        public static bool FirstInstance(string[] args)
        {
            var mutex = new Mutex(true, @"Local\BrileRa", out bool createdNew);
            if (createdNew)
            {
                instanceMutex = mutex;
            }
            return createdNew;
        }

        public static void DontCheck(bool value)
        {
            dontCheck = value;
        }

        /// <summary>
        /// Loads the settings, and writes the defaults when there was no settings file. Unless told
        /// not to, a settings file that is not valid JSON is first flagged, and MainWindow then
        /// offers to reset it.
        /// </summary>
        public static void Check()
        {
            var exists = File.Exists(SettingXmlAccesser.SettingsFilePath);
            if (exists && !dontCheck)
            {
                try
                {
                    JToken.Parse(File.ReadAllText(SettingXmlAccesser.SettingsFilePath));
                }
                catch (JsonException)
                {
                    Constants.SetIsParameterModified(true);
                }
            }

            SettingXmlAccesser.LoadStartup();
            if (!exists)
            {
                SettingXmlAccesser.SaveSettings();
            }
        }

        /// <summary>
        /// Only the first copy clears its cache; it also gives up the single-copy lock here so that
        /// a restart is not taken for a second copy.
        /// </summary>
        public static void DeleteTemp()
        {
            if (instanceMutex == null)
            {
                return;
            }

            PathHelper.DeleteTemplePath();
            instanceMutex.ReleaseMutex();
            instanceMutex.Close();
        }
    }
}
