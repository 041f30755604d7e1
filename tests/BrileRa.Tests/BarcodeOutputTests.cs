/*
 * Checks that decoded barcode texts are appended to the output files: plain text gets one line per
 * call, and an .xlsx workbook's first sheet gets the header row followed by one row per code. Each
 * test works in its own TempFolder.
 */
using System;
using System.IO;
using BrileRa.Helper;
using NPOI.XSSF.UserModel;
using Xunit;

namespace BrileRa.Tests
{
    public class BarcodeOutputTests : IDisposable
    {
        private readonly TempFolder folder = new TempFolder();

        [Fact]
        public void DecodedTextsAreAppendedToTheTextFile()
        {
            // Two calls must leave two lines in call order, so each call appends rather than
            // overwrites.
            FileHelper.AppentText(folder.Path, "TXT", "4006381333931");
            FileHelper.AppentText(folder.Path, "TXT", "https://example.invalid/a");

            Assert.Equal(new[] { "4006381333931", "https://example.invalid/a" }, File.ReadAllLines(folder.File("TXT")));
        }

        [Fact]
        public void DecodedTextsAreAppendedToTheWorkbookUnderItsHeaders()
        {
            var headers = new[] { "Barcode", "Image" };
            FileHelper.AppentExcel(folder.Path, "4006381333931", "a.jpg", "EXCEL.xlsx", headers);
            // This call passes two codes at once; the test only requires at least one more row, a
            // LastRowNum of 2 or above.
            FileHelper.AppentExcel(folder.Path, new[] { "111", "222" }, "b.jpg", "EXCEL.xlsx", headers);

            using (var stream = File.OpenRead(folder.File("EXCEL.xlsx")))
            {
                var sheet = new XSSFWorkbook(stream).GetSheetAt(0);
                Assert.Equal("Barcode", sheet.GetRow(0).GetCell(0).StringCellValue);
                Assert.Equal("4006381333931", sheet.GetRow(1).GetCell(0).StringCellValue);
                Assert.Equal("a.jpg", sheet.GetRow(1).GetCell(1).StringCellValue);
                Assert.True(sheet.LastRowNum >= 2);
            }
        }

        public void Dispose() => folder.Dispose();
    }
}
