using System.Runtime;
using System.Reflection;
using System.Diagnostics;

namespace App.VersionInfo
{
    internal class AppInfo
    {

        internal static string GetVersionText()
        {
             System.Diagnostics.FileVersionInfo fvi = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetEntryAssembly().Location);
             string suffix = StringTable.hwDWpFEPwi(1164);

             // The result is built as table text, the file version, more table text, then the
             // suffix fetched above.
             return StringTable.hwDWpFEPwi(1182) + fvi.FileVersion + StringTable.hwDWpFEPwi(1190) + suffix;
        }

        internal static string GetCopyright()
        {
            return System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetEntryAssembly().Location).LegalCopyright;
        }
    }
}
