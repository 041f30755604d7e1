/*
 * Loads, saves, resets and exports the application settings and the history data that ConfigHelper
 * holds. Persistence goes through SettingsBase. In sandbox mode the file paths are null and are
 * passed to it as is. Each LoadSettings call replaces both objects, turns on regular and weekly
 * backups, and hooks SettingsSaveFailed, which shows at most three error dialogs per process.
 * Export writes either the two serialized configs or a folder's files into a zip archive and
 * reports success as a bool instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BrileRa.Properties.Languages;
using System.Threading;
using System.Windows;
using System.IO;
using System.Windows.Threading;
using DorlanoScan.Core;
using System.IO.Compression;
using GalaSoft.MvvmLight.Messaging;

namespace BrileRa
{
    static class SettingXmlAccesser
    {

        /// <summary>
        /// Starts unsignaled and is set from a background task once LoadStartup has finished
        /// loading.
        /// </summary>
        static readonly ManualResetEvent ExportEvent = new ManualResetEvent(false);

        /// <summary>
        /// Counts the save-failure dialogs shown, shared by both config objects. Once it reaches 3,
        /// later failures are silent.
        /// </summary>
        static int failedState = 0;

        /// <summary>
        /// Full path under the app data folder. Load receives it as its second argument for both
        /// the settings and the history file.
        /// </summary>
        public static string SettingsFileName
        {
            get { return Path.Combine(ConfigHelper.AppDataDirectory, AppConstant.SETTINGS_FILE_NAME); }
        }

        /// <summary>
        /// Null in sandbox mode.
        /// </summary>
        internal static string SettingsFilePath
        {
            get { return ConfigHelper.Sandbox ? null : Path.Combine(ConfigHelper.AppDataDirectory, AppConstant.SETTINGS_FILE); }
        }

        static ApplicationConfig Settings
        {
            get { return ConfigHelper.Settings; }
            set { ConfigHelper.Settings = value; }
        }

        static string HistoryFilePath
        {
            get { return ConfigHelper.Sandbox ? null : Path.Combine(ConfigHelper.AppDataDirectory, AppConstant.HISTORY_FILE); }
        }

        static HistoryDataConfig HistorySettings
        {
            get { return ConfigHelper.HistorySettings; }
            set { ConfigHelper.HistorySettings = value; }
        }

        public static void LoadStartup()
        {
            LoadSettings(true);

            Task.Run(() =>
            {
                ExportEvent.Set();
            });
        }

        public static void LoadSettings(bool keepOldBackup = true)
        {
            // Replaces the shared settings object. keepOldBackup is passed through to the loader.
            Settings = SettingsBase<ApplicationConfig>.Load(SettingsFilePath, SettingsFileName, keepOldBackup);

            Settings.CreateBackup = true;
            Settings.CreateWeeklyBackup = true;
            // Subscribed on the newly loaded instance, so each reload hooks the fresh object.
            Settings.SettingsSaveFailed += SettingsSaveFailed;

            // Loads the history file in the same way as the settings.
            HistorySettings = SettingsBase<HistoryDataConfig>.Load(HistoryFilePath, SettingsFileName, keepOldBackup);

            HistorySettings.CreateBackup = true;
            HistorySettings.CreateWeeklyBackup = true;
            HistorySettings.SettingsSaveFailed += SettingsSaveFailed;
            ApplySettings();
        }

        static void SettingsSaveFailed(Exception e)
        {
            // Failures one to three each show a dialog, and the fourth and later are ignored.
            if (failedState == 3)
                return;

            string message;

            // Access-denied and missing-file errors get a localized hint instead of the raw
            // exception text.
            if (e is UnauthorizedAccessException || e is FileNotFoundException)
            {
                message = LangProvider.Instance.YourAntiVirusSoftwareOrTheControlledFolderAccessFeatureInWindows10CouldBeBlockingSystem;
            }
            else
            {
                message = e.Message;
            }

            MessageBox.Show(message, LangProvider.Instance.FailedToSaveSettings);

            failedState++;            
        }

        public static void LoadSettingsNoBind()
        {
            LoadSettings(true);
        }

        static void ApplySettings()
        {
        }

        /// <summary>
        /// Deletes only the settings file, not the history file, then reloads without keeping the
        /// old backup. In sandbox the path is null, File.Exists returns false and nothing is
        /// deleted.
        /// </summary>
        public static void LoadDefault()
        {
            if (File.Exists(SettingsFilePath))
            {
                File.Delete(SettingsFilePath);
            }

            LoadSettings(false);
        }

        /// <summary>
        /// When settings is true, the zip gets two entries: "Settings.json" and the history file
        /// under its AppConstant name. When it is false, Compress receives an empty list. Any
        /// exception is logged and false is returned.
        /// </summary>
        public static bool Export(string archivePath, bool settings)
        {
            MemoryStream settingsStream = null;
            MemoryStream hotkeysStream = null;

            try
            {
                List<ZipEntryInfo> files = new List<ZipEntryInfo>();

                if (settings)
                {
                    settingsStream = Settings.SaveToMemoryStream(false);

                    files.Add(new ZipEntryInfo(settingsStream, "Settings.json"));

                    settingsStream = HistorySettings.SaveToMemoryStream(false);

                    files.Add(new ZipEntryInfo(settingsStream, AppConstant.HISTORY_FILE));
                }

                ZipManager.Compress(archivePath, files, CompressionLevel.Optimal);

                return true;
            }
            catch (Exception ex)
            {
                ex.WriteException("Settings export failed");
            }
            finally
            {
                settingsStream?.Dispose();
                hotkeysStream?.Dispose();
            }

            return false;
        }

        /// <summary>
        /// Zips only the files directly inside sourcePath, not its subfolders, with null entry
        /// names. Any exception, including a missing folder, is logged and gives false.
        /// </summary>
        public static bool Export(string sourcePath, string archivePath)
        {
            bool success = false;

            try
            {
                List<ZipEntryInfo> dirfiles = new List<ZipEntryInfo>();

                foreach (string filePath in Directory.GetFiles(sourcePath))
                {
                    dirfiles.Add(new ZipEntryInfo(filePath, null));
                }

                ZipManager.Compress(archivePath, dirfiles, CompressionLevel.Optimal);
                success = true;
            }
            catch (Exception ex)
            {
                ex.WriteException("Export zip error.(" + archivePath);
                success = false;
            }

            return success;
        }       

        /// <summary>
        /// Blocking saves of both objects. Either one is skipped if it has not been loaded.
        /// </summary>
        public static void SaveSettings()
        {
            Settings?.Save(SettingsFilePath);
            HistorySettings?.Save(HistoryFilePath);
        }

        public static void SaveSettingsAsync()
        {
            Settings?.SaveAsync(SettingsFilePath);
            HistorySettings?.SaveAsync(HistoryFilePath);
        }

        /// <summary>
        /// Closing only starts asynchronous saves and does not wait for them to finish.
        /// </summary>
        public static void Close()
        {
            SaveSettingsAsync();
        }

    }
}
