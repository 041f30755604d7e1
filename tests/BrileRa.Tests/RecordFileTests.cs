/*
 * Checks the file helpers: choosing a free name when renaming, matching extensions, validating
 * names, deleting files, and zipping an output folder for data export.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using BrileRa.Helper;
using Xunit;

namespace BrileRa.Tests
{
    public class RecordFileTests : IDisposable
    {
        private readonly TempFolder folder = new TempFolder();

        [Fact]
        public void RenameRulesKeepNamesUniqueAndValid()
        {
            Assert.Equal("scan.pdf", FileHelper.CheckRenameRule(folder.Path, "scan.pdf"));
            File.WriteAllText(folder.File("scan.pdf"), "");
            File.WriteAllText(folder.File("scan(1).pdf"), "");
            // With scan.pdf and scan(1).pdf both taken, the next free number in brackets is 2.
            Assert.Equal("scan(2).pdf", FileHelper.CheckRenameRule(folder.Path, "scan.pdf"));

            Assert.True(FileHelper.MatchExtentName("a.jpg", "b.jpg"));
            // Extensions must match exactly, including their case.
            Assert.False(FileHelper.MatchExtentName("a.jpg", "b.JPG"));
            Assert.True(FileHelper.Valid("", 10));
            Assert.False(FileHelper.Valid("a:b", 10));
            // A colon is refused, and 11 characters exceed the limit of 10.
            Assert.False(FileHelper.Valid("abcdefghijk", 10));
        }

        [Fact]
        public void DeletingAMissingFileIsHarmless()
        {
            File.WriteAllText(folder.File("a.jpg"), "");
            FileHelper.DeleteFile(folder.File("a.jpg"));
            // Deleting the same file a second time, or passing a null path, must not throw.
            FileHelper.DeleteFile(folder.File("a.jpg"));
            FileHelper.DeleteFile(null);
            Assert.False(File.Exists(folder.File("a.jpg")));
        }

        [Fact]
        public void DataExportZipsTheOutputFolder()
        {
            var output = Directory.CreateDirectory(folder.File("output")).FullName;
            File.WriteAllText(Path.Combine(output, "1.jpg"), "one");
            File.WriteAllText(Path.Combine(output, "2.pdf"), "two");
            Directory.CreateDirectory(Path.Combine(output, "sub"));

            Assert.True(SettingXmlAccesser.Export(output, folder.File("data.ns3d")));
            using (var zip = ZipFile.OpenRead(folder.File("data.ns3d")))
            {
                // Only the two top-level files become entries; the empty subfolder adds none.
                Assert.Equal(new[] { "1.jpg", "2.pdf" }, zip.Entries.Select(e => e.FullName).OrderBy(n => n));
            }

            // A missing source folder makes Export return false.
            Assert.False(SettingXmlAccesser.Export(folder.File("missing"), folder.File("none.ns3d")));
        }

        public void Dispose() => folder.Dispose();
    }
}
