// Stand-in for the maker's DebugHelper logger: each line goes to Debug output and is appended,
// with a time stamp, to Logs/yyyy-MM-dd.log beside the program (AppDomain base directory).
// A log that can't be written is skipped, so logging never throws.
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace DorlanoScan.Core
{
    public static class DebugHelper
    {
        static readonly object fileLock = new object();

        public static void WriteLine(string message)
        {
            string line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} {message}";
            Debug.WriteLine(line);
            lock (fileLock)
            {
                try
                {
                    string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs");
                    Directory.CreateDirectory(dir);
                    File.AppendAllText(Path.Combine(dir, $"{DateTime.Now:yyyy-MM-dd}.log"), line + Environment.NewLine);
                }
                catch (Exception)
                {
                }
            }
        }

        public static void WriteLine(string format, params object[] args) => WriteLine(string.Format(format, args));

        public static void WriteException(string message) => WriteLine("Error: " + message);

        public static void WriteException(string exception, string message) => WriteLine($"{message}: {exception}");

        public static void WriteException(Exception exception) => WriteLine(exception?.ToString());

        public static void WriteException(Exception exception, string message) => WriteLine($"{message}: {exception}");

        public static void WriteException(Exception exception, MethodBase method) =>
            WriteException(exception, method == null ? null : method.DeclaringType?.Name + "." + method.Name);
    }

    public static class ExceptionExtensions
    {
        public static void WriteException(this Exception exception, string message) => DebugHelper.WriteException(exception, message);
    }
}
