// Stand-in for the maker's general file and shell helpers (Helpers, URLHelpers, ClipboardHelpers,
// FileIsLockedHelper, WindowsFileManager), written from how the program calls them and doing the
// work with the framework: Process.Start for folders and links (explorer on Windows, xdg-open
// elsewhere), SoundPlayer on a task, the Windows Forms clipboard on an STA thread, and
// Microsoft.VisualBasic.FileIO for sending files to the recycle bin.
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Media;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.VisualBasic.FileIO;

namespace DorlanoScan.Core
{
    public static class Helpers
    {
        static readonly char[] invalidNameChars = Path.GetInvalidFileNameChars().Concat("\\/:*?\"<>|").ToArray();
        static readonly string[] reservedNames = { "CON", "PRN", "AUX", "NUL" };

        /// <summary>A relative path (either separator) is taken from the program's folder.</summary>
        public static string GetAbsolutePath(string path)
        {
            path = path.Replace('\\', Path.DirectorySeparatorChar);
            return Path.IsPathRooted(path) ? path : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path);
        }

        public static void PlaySoundAsync(string path)
        {
            Task.Run(() =>
            {
                try
                {
                    using (SoundPlayer player = new SoundPlayer(path))
                    {
                        player.PlaySync();
                    }
                }
                catch (Exception ex)
                {
                    DebugHelper.WriteException(ex, "PlaySoundAsync");
                }
            });
        }

        /// <summary>False for a name with a character Windows forbids, a trailing dot or space, or a device name.</summary>
        public static bool CheckFileNameValidity(string name)
        {
            if (string.IsNullOrWhiteSpace(name) || name.IndexOfAny(invalidNameChars) >= 0 || name.EndsWith(".") || name.EndsWith(" "))
                return false;
            string stem = Path.GetFileNameWithoutExtension(name).ToUpperInvariant();
            return !reservedNames.Contains(stem) && !((stem.StartsWith("COM") || stem.StartsWith("LPT")) && stem.Length == 4 && char.IsDigit(stem[3]));
        }

        public static void OpenFolder(string path) => Open(path);

        internal static void Open(string target)
        {
            try
            {
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                    Process.Start(Directory.Exists(target) ? new ProcessStartInfo("explorer.exe", "\"" + target + "\"") : new ProcessStartInfo(target) { UseShellExecute = true });
                else
                    Process.Start(new ProcessStartInfo("xdg-open", "\"" + target + "\"") { UseShellExecute = false });
            }
            catch (Exception ex)
            {
                DebugHelper.WriteException(ex, "Open " + target);
            }
        }
    }

    public static class URLHelpers
    {
        /// <summary>True for an absolute URI; with httpOnly, only for http and https ones.</summary>
        public static bool IsValidURL(string url, bool httpOnly)
        {
            return !string.IsNullOrWhiteSpace(url) && Uri.TryCreate(url.Trim(), UriKind.Absolute, out Uri uri)
                && (!httpOnly || uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        public static void OpenURL(string url)
        {
            if (!string.IsNullOrWhiteSpace(url))
                Helpers.Open(url.Trim());
        }
    }

    public static class ClipboardHelpers
    {
        /// <summary>Puts the paths on the clipboard as a file drop list; the clipboard needs an STA thread.</summary>
        public static void CopyFile(string[] paths)
        {
            StringCollection list = new StringCollection();
            list.AddRange(paths);
            if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
            {
                Clipboard.SetFileDropList(list);
                return;
            }
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                try { Clipboard.SetFileDropList(list); }
                catch (Exception ex) { error = ex; }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (error != null)
                throw error;
        }
    }

    public static class FileIsLockedHelper
    {
        /// <summary>True when the file can't be opened for exclusive read and write.</summary>
        public static bool IsFileOccupied(string path)
        {
            try
            {
                using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    return false;
                }
            }
            catch (IOException)
            {
                return true;
            }
            catch (UnauthorizedAccessException)
            {
                return true;
            }
        }
    }

    public static class WindowsFileManager
    {
        /// <summary>
        /// Deletes a file, or a folder (with its contents only when recursive). Returns 0 on success
        /// (a path that is already gone counts as deleted), else 1 with the reason in message.
        /// </summary>
        public static int DeleteFile(string path, bool toRecycleBin, bool showDialogs, bool recursive, ref string message)
        {
            try
            {
                UIOption ui = showDialogs ? UIOption.AllDialogs : UIOption.OnlyErrorDialogs;
                RecycleOption recycle = toRecycleBin ? RecycleOption.SendToRecycleBin : RecycleOption.DeletePermanently;
                if (File.Exists(path))
                {
                    if (toRecycleBin || showDialogs)
                        FileSystem.DeleteFile(path, ui, recycle);
                    else
                        File.Delete(path);
                }
                else if (Directory.Exists(path))
                {
                    if (!recursive && Directory.EnumerateFileSystemEntries(path).Any())
                        throw new IOException("The folder is not empty: " + path);
                    if (toRecycleBin || showDialogs)
                        FileSystem.DeleteDirectory(path, ui, recycle);
                    else
                        Directory.Delete(path, recursive);
                }
                return 0;
            }
            catch (Exception ex)
            {
                message = ex.Message;
                return 1;
            }
        }

        /// <summary>Returns the number of paths that could not be deleted; message holds the last reason.</summary>
        public static int DeleteFiles(string[] paths, bool toRecycleBin, bool showDialogs, bool recursive, ref string message)
        {
            int failed = 0;
            foreach (string path in paths)
                failed += DeleteFile(path, toRecycleBin, showDialogs, recursive, ref message);
            return failed;
        }
    }
}
