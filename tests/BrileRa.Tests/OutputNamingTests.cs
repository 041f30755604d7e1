/*
 * Checks how output file names are built from a capture's folder, prefix, naming format and output
 * format. It covers numbered names, bare names that get a number only on a clash, date names, the
 * OCR suffix, prefix validation, renaming onto an existing file, and extensions per format. Tests
 * write empty files into their own TempFolder to stand for earlier outputs.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using BrileRa.Enums;
using BrileRa.Helper;
using BrileRa.Models;
using Xunit;

namespace BrileRa.Tests
{
    public class OutputNamingTests : IDisposable
    {
        private readonly TempFolder folder = new TempFolder();

        /// <summary>
        /// Builds a capture that points at the test folder with the given naming format, output
        /// format and prefix.
        /// </summary>
        private CaptureModel Capture(NameFormat nameFormat, OutputFormat outputFormat, string prefix)
        {
            return new CaptureModel
            {
                CurrentModuleFolderPath = folder.Path,
                OutputInfo = new OutputImageModel { NameFormat = nameFormat, OutputFormat = outputFormat, Prefix = prefix }
            };
        }

        [Fact]
        public void NumberedNamesCountUpPastFilesOnDisk()
        {
            var capture = Capture(NameFormat.Number, OutputFormat.JPG, "scan");
            var first = PathHelper.CreateFileFullPath(capture, "jpg");
            Assert.Equal("scan1.jpg", TempFolder.Name(first));

            // An empty file under the first name is enough to push the next call on to 2, so the
            // counter follows what is on disk.
            File.WriteAllText(first, "");
            Assert.Equal("scan2.jpg", TempFolder.Name(PathHelper.CreateFileFullPath(capture, "jpg")));
        }

        [Fact]
        public void NoSuffixNamesTakeANumberOnlyWhenTaken()
        {
            var capture = Capture(NameFormat.NoSuffix, OutputFormat.PDF, "book");
            var first = PathHelper.CreateFileFullPath(capture, "pdf");
            Assert.Equal("book.pdf", TempFolder.Name(first));

            File.WriteAllText(first, "");
            // Once book.pdf exists, _1 is added before the extension.
            Assert.Equal("book_1.pdf", TempFolder.Name(PathHelper.CreateFileFullPath(capture, "pdf")));
        }

        [Fact]
        public void NoSuffixNamesInAFolderTakeANumberOnlyWhenTaken()
        {
            var first = PathHelper.CreateFileFullPath(folder.Path, "book", NameFormat.NoSuffix, OutputFormat.PDF, "pdf");
            Assert.Equal("book.pdf", TempFolder.Name(first));

            File.WriteAllText(first, "");
            // The second call runs on a thread-pool thread and the test waits at most five
            // seconds, so a call that never returns fails the test instead of hanging it.
            var next = Task.Run(() => PathHelper.CreateFileFullPath(folder.Path, "book", NameFormat.NoSuffix, OutputFormat.PDF, "pdf"));
            Assert.True(next.Wait(5000));
            Assert.Equal("book_1.pdf", TempFolder.Name(next.Result));
        }

        [Fact]
        public void ExcelOutputGetsASpreadsheetName()
        {
            var capture = Capture(NameFormat.Number, OutputFormat.Excel, "sheet");
            Assert.Equal("sheet1.xlsx", TempFolder.Name(PathHelper.GetFinalFilePath(capture)));
            // Excel output is not an image, so IsImage is false and the name ends in .xlsx.
            Assert.False(capture.IsImage);
        }

        [Fact]
        public void DateNamesAndOcrSuffix()
        {
            var name = TempFolder.Name(PathHelper.CreateFileFullPath(Capture(NameFormat.DateTime, OutputFormat.PDF_Searchable, "a_"), "pdf"));
            // DateTime naming gives 14 digits after the prefix, and PDF_Searchable adds _OCR
            // before the extension.
            Assert.Matches(@"^a_\d{14}_OCR\.pdf$", name);

            // A null prefix leaves only the digits.
            var empty = TempFolder.Name(PathHelper.CreateFileFullPath(Capture(NameFormat.DateTime, OutputFormat.JPG, null), "jpg"));
            Assert.Matches(@"^\d{14}\.jpg$", empty);
        }

        [Fact]
        public void PrefixRules()
        {
            // An empty prefix passes; 31 characters exceed the limit of 30; a slash or question
            // mark is refused.
            Assert.True(PathHelper.Valid("", 30));
            Assert.True(PathHelper.Valid("invoice-", 30));
            Assert.False(PathHelper.Valid(new string('a', 31), 30));
            Assert.False(PathHelper.Valid("a/b", 30));
            Assert.False(PathHelper.Valid("a?", 30));
        }

        [Fact]
        public void ExistingFileGetsANumberedName()
        {
            var path = folder.File("report.pdf");
            Assert.Equal(path, PathHelper.CreateNewNameIsExistSameFileName(path));

            File.WriteAllText(path, "");
            // This clash form is _0_ before the extension, unlike the _1 that CreateFileFullPath
            // uses.
            Assert.Equal(folder.File("report_0_.pdf"), PathHelper.CreateNewNameIsExistSameFileName(path));
        }

        [Fact]
        public void ExtensionsFollowTheOutputFormat()
        {
            var extension = new FileExtension();
            // With true, Excel_JPG gives its image's extension, jpg; without it, it gives the
            // workbook's xlsx.
            Assert.Equal("jpg", extension.GetExtensionNameFromType(OutputFormat.Excel_JPG, true));
            Assert.Equal("xlsx", extension.GetExtensionNameFromType(OutputFormat.Excel_JPG));
            Assert.Equal("pdf", extension.GetExtensionNameFromType(OutputFormat.PDF_Text));
            Assert.Equal(OutputFormat.TIF, extension.GetTypeFromExtensionName(".tif"));
            // An extension with no mapping, here ".PDF", comes back as None.
            Assert.Equal(OutputFormat.None, extension.GetTypeFromExtensionName(".PDF"));
        }

        public void Dispose() => folder.Dispose();
    }
}
