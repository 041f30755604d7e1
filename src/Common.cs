using App.VersionInfo;
using BrileRa.Enums;
using BrileRa.Handler;
using BrileRa.Properties.Languages;
using System.Reflection;

namespace BrileRa
{
    /// <summary>
    /// Version and working mode for the title bar. The working mode is the one stored in the
    /// settings; nothing here is licensed or unlocked.
    /// </summary>
    public static class Common
    {
        public static string GetVersion() => typeof(Common).Assembly.GetCustomAttribute<AssemblyFileVersionAttribute>()?.Version;

        public static WorkingMode GetWorkingMode() => App.Settings.WorkingMode;
    }

    /// <summary>
    /// Version, copyright and working mode for the About box and the title-bar buttons, read from
    /// the assembly and the settings like Common.
    /// </summary>
    public class LicenseManager
    {
        public static LicenseManager Indexer { get; } = new LicenseManager();

        public WorkingMode WorkingMode => App.Settings.WorkingMode;

        public string GetVersion() => Common.GetVersion();

        public string GetCopyRight() => AppInfo.GetCopyright();
    }

    /// <summary>
    /// Program name and texts of the title-bar menus, following the interface language.
    /// </summary>
    public static class NsLang
    {
        public static string AppName => Constant.SoftwareName;

        /// <summary>
        /// The help address is the language text "WebsiteUrl".
        /// </summary>
        public static string WebsiteUrl => LangProvider.GetLang(nameof(WebsiteUrl));

        public static string MainWindow_ExportsCase => Language.Exports_Conf + " (*.NsCase)|*.NsCase";

        public static string MainWindow_ExportsLogs => Language.Exports_Logs + " (*.ns3d)|*.ns3d";
    }
}
