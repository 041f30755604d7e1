// Stand-in for the maker's SettingsBase<T>: settings kept as a JSON file (Newtonsoft.Json).
// Load gives a new T when there is no path (sandbox), or when neither the file nor its ".bak"
// copy can be read. Save writes through a temporary file; before replacing the old file it copies
// it to "<file>.bak" (CreateBackup) and, once a week, into a "Backup" folder beside it
// (CreateWeeklyBackup). A failed save is logged and raised through SettingsSaveFailed.
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace DorlanoScan.Core
{
    public abstract class SettingsBase<T> where T : SettingsBase<T>, new()
    {
        static readonly object saveLock = new object();
        static readonly JsonSerializerSettings readSettings = new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace };

        string loadedPath;

        public event Action<Exception> SettingsSaveFailed;

        [JsonIgnore]
        public bool CreateBackup { get; set; }

        [JsonIgnore]
        public bool CreateWeeklyBackup { get; set; }

        /// <summary>
        /// settingsFileName names the settings in the log. Without keepOldBackup the ".bak" copy is
        /// deleted first, so a deleted settings file gives defaults.
        /// </summary>
        public static T Load(string filePath, string settingsFileName, bool keepOldBackup)
        {
            T settings = null;
            if (!string.IsNullOrEmpty(filePath))
            {
                string backupPath = filePath + ".bak";
                try
                {
                    if (!keepOldBackup && File.Exists(backupPath))
                        File.Delete(backupPath);
                }
                catch (Exception ex)
                {
                    DebugHelper.WriteException(ex, "Settings backup delete failed: " + settingsFileName);
                }
                settings = Read(filePath, settingsFileName) ?? Read(backupPath, settingsFileName);
            }
            settings = settings ?? new T();
            settings.loadedPath = filePath;
            return settings;
        }

        static T Read(string path, string settingsFileName)
        {
            try
            {
                return File.Exists(path) ? JsonConvert.DeserializeObject<T>(File.ReadAllText(path, Encoding.UTF8), readSettings) : null;
            }
            catch (Exception ex)
            {
                DebugHelper.WriteException(ex, $"Settings load failed: {settingsFileName} ({path})");
                return null;
            }
        }

        public bool Save() => Save(loadedPath);

        /// <summary>A null or empty path saves nothing and returns false.</summary>
        public bool Save(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
                return false;
            lock (saveLock)
            {
                try
                {
                    string json = JsonConvert.SerializeObject(this, Formatting.Indented);
                    string dir = Path.GetDirectoryName(Path.GetFullPath(filePath));
                    Directory.CreateDirectory(dir);
                    if (File.Exists(filePath))
                    {
                        if (CreateBackup)
                            File.Copy(filePath, filePath + ".bak", true);
                        if (CreateWeeklyBackup)
                        {
                            DateTime now = DateTime.Now;
                            int week = CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(now, CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
                            string weekly = Path.Combine(dir, "Backup", $"{Path.GetFileNameWithoutExtension(filePath)}-{now:yyyy}-W{week:00}{Path.GetExtension(filePath)}");
                            if (!File.Exists(weekly))
                            {
                                Directory.CreateDirectory(Path.GetDirectoryName(weekly));
                                File.Copy(filePath, weekly);
                            }
                        }
                    }
                    string temp = filePath + ".tmp";
                    File.WriteAllText(temp, json, Encoding.UTF8);
                    if (File.Exists(filePath))
                        File.Delete(filePath);
                    File.Move(temp, filePath);
                    loadedPath = filePath;
                    return true;
                }
                catch (Exception ex)
                {
                    DebugHelper.WriteException(ex, "Settings save failed: " + filePath);
                    SettingsSaveFailed?.Invoke(ex);
                    return false;
                }
            }
        }

        public Task<bool> SaveAsync() => SaveAsync(loadedPath);

        public Task<bool> SaveAsync(string filePath) => Task.Run(() => Save(filePath));

        /// <summary>The settings as UTF-8 JSON in a stream positioned at its start.</summary>
        public MemoryStream SaveToMemoryStream(bool indented)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(this, indented ? Formatting.Indented : Formatting.None)));
        }
    }

    public static class SettingsExtensions
    {
        /// <summary>Sets every writable property that has a [DefaultValue] attribute to that value.</summary>
        public static void ApplyDefaultPropertyValues(this object self)
        {
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(self))
            {
                if (!property.IsReadOnly && property.Attributes[typeof(DefaultValueAttribute)] is DefaultValueAttribute attribute)
                    property.SetValue(self, attribute.Value);
            }
        }
    }
}
