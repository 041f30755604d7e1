using System.Reflection;

namespace BrileRa.Handler
{
    /// <summary>
    /// Program name from the assembly's product attribute, and the text put before the version.
    /// </summary>
    public static class Constant
    {
        public static string SoftwareName => typeof(Constant).Assembly.GetCustomAttribute<AssemblyProductAttribute>()?.Product;

        public const string VersionDesc = "V";
    }
}
