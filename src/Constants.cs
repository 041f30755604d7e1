using BrileRa.Enums;

namespace BrileRa
{
    /// <summary>
    /// Flags for settings found damaged at start: Config.Check sets IsParameterModified, MainWindow
    /// offers the reset and marks it accepted, Config.NeedReboot reads that mark.
    /// </summary>
    public static class Constants
    {
        static bool isParameterModified;

        internal static bool IsParameterException { get; private set; }

        public static bool GetIsParameterModified() => isParameterModified;

        public static void SetIsParameterModified(bool value) => isParameterModified = value;

        public static void SetIsParameterException(bool value) => IsParameterException = value;

        public static WorkingMode GetWorkingMode() => App.Settings.WorkingMode;
    }
}
