/*
 * Checks that files are classified by extension regardless of its case, and that unrecognised
 * extensions come back as Unknown.
 */
using BrileRa.Enums;
using BrileRa.Helper;
using Xunit;

namespace BrileRa.Tests
{
    public class FileTypeHelperTests
    {
        [Fact]
        public void RecordListClassifiesFilesByExtension()
        {
            Assert.Equal(FileType.Picture, FileTypeHelper.CheckFileType("scan.jpg"));
            Assert.Equal(FileType.PDF, FileTypeHelper.CheckFileType("book.PDF"));
            Assert.Equal(FileType.Unknown, FileTypeHelper.CheckFileType("notes.xyz"));
        }
    }
}
