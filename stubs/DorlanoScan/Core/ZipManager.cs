// Stand-in for the maker's ZipManager: writes a zip archive with System.IO.Compression from
// in-memory streams and files on disk.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace DorlanoScan.Core
{
    public class ZipEntryInfo
    {
        public ZipEntryInfo(MemoryStream data, string entryName)
        {
            Data = data;
            EntryName = entryName;
        }

        /// <summary>With no entry name the file's own name is used.</summary>
        public ZipEntryInfo(string sourcePath, string entryName)
        {
            SourcePath = sourcePath;
            EntryName = entryName ?? Path.GetFileName(sourcePath);
        }

        public MemoryStream Data { get; }
        public string SourcePath { get; }
        public string EntryName { get; }
    }

    public static class ZipManager
    {
        /// <summary>Creates (or overwrites) the archive holding the given entries.</summary>
        public static void Compress(string archivePath, List<ZipEntryInfo> entries, CompressionLevel compression)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(archivePath)));
            using (FileStream file = new FileStream(archivePath, FileMode.Create))
            using (ZipArchive archive = new ZipArchive(file, ZipArchiveMode.Create))
            {
                foreach (ZipEntryInfo info in entries)
                {
                    using (Stream target = archive.CreateEntry(info.EntryName, compression).Open())
                    {
                        if (info.Data != null)
                        {
                            info.Data.Position = 0;
                            info.Data.CopyTo(target);
                        }
                        else
                        {
                            using (FileStream source = File.OpenRead(info.SourcePath))
                                source.CopyTo(target);
                        }
                    }
                }
            }
        }
    }
}
