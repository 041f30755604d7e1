/*
 * Checks the image output path: saving a capture in each image format, skipping document formats,
 * merging two pages into one, converting exported files under the naming rule, rotating a point,
 * and mapping a compression level to a JPEG quality. Sizes and formats are read back from the
 * written files through TempFolder.Load.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using BrileRa.Enums;
using BrileRa.Helper;
using BrileRa.Models;
using Xunit;

namespace BrileRa.Tests
{
    public class CaptureProcessingTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets a fresh TempFolder and
        /// disposes of it in Dispose.
        /// </summary>
        private readonly TempFolder folder = new TempFolder();

        [Theory]
        [InlineData(OutputFormat.JPG, "jpg")]
        [InlineData(OutputFormat.PNG, "png")]
        [InlineData(OutputFormat.BMP, "bmp")]
        [InlineData(OutputFormat.TIF, "tif")]
        public void CaptureIsWrittenInTheChosenImageFormat(OutputFormat format, string extension)
        {
            var path = folder.File("page." + extension);
            using (var bmp = new Bitmap(folder.Page("src.jpg")))
            {
                // In each of the four image formats, the written file must measure 400 by 300.
                ImageProcessHelper.ImageOutput(bmp, path, format, 300, 300);
            }

            using (var written = TempFolder.Load(path))
            {
                Assert.Equal(new Size(400, 300), written.Size);
            }
        }

        [Fact]
        public void DocumentFormatsWriteNoImage()
        {
            using (var bmp = new Bitmap(folder.Page("src.jpg")))
            {
                // PDF goes through the same call, but the test expects no file at that path, so
                // this call writes only image formats.
                ImageProcessHelper.ImageOutput(bmp, folder.File("page.pdf"), OutputFormat.PDF, 300, 300);
            }

            Assert.False(File.Exists(folder.File("page.pdf")));
        }

        [Fact]
        public void TwoPagesMergeSideBySideOrStacked()
        {
            var left = folder.Page("left.jpg");
            var right = folder.Page("right.jpg");

            // Side by side doubles the width (800 by 300) and stacking doubles the height (400 by
            // 600), as the size checks below require.
            Assert.True(ImageProcessHelper.ToolBar_Merge(left, right, folder.File("h.jpg"), MergeMode.DoubleHorizontal));
            Assert.True(ImageProcessHelper.ToolBar_Merge(left, right, folder.File("v.jpg"), MergeMode.DoubleVertical));
            using (var h = TempFolder.Load(folder.File("h.jpg")))
            using (var v = TempFolder.Load(folder.File("v.jpg")))
            {
                Assert.Equal(new Size(800, 300), h.Size);
                Assert.Equal(new Size(400, 600), v.Size);
            }

            // With one page missing, the merge reports false and leaves no output file behind.
            Assert.False(ImageProcessHelper.ToolBar_Merge(left, folder.File("missing.jpg"), folder.File("x.jpg"), MergeMode.DoubleHorizontal));
            Assert.False(File.Exists(folder.File("x.jpg")));
        }

        [Fact]
        public void ExportedImagesAreConvertedUnderTheNamingRule()
        {
            var src = folder.Page("src.jpg");
            var output = Path.Combine(folder.Path, "out");

            // Number naming with the prefix "p" in an empty folder yields p1.png, and the returned
            // value is the path that was written.
            var path = ImageOutputFormatService.ImageOutputFormatByPath(src, output, "p", NameFormat.Number, Compression.Standard, OutputFormat.PNG, 200, 200);

            Assert.Equal("p1.png", TempFolder.Name(path));
            using (var written = TempFolder.Load(path))
            {
                Assert.Equal(ImageFormat.Png, written.RawFormat);
            }

            // A missing source file gives an empty string rather than an exception.
            Assert.Equal(string.Empty, ImageOutputFormatService.ImageOutputFormatByPath(folder.File("missing.jpg"), output, "p", NameFormat.Number, Compression.Standard, OutputFormat.PNG, 200, 200));

            // A separate folder is used, so the numbering starts again at 1.
            var jpg = ImageOutputFormatService.ImageOutputFormatByPath(src, Path.Combine(folder.Path, "jpg"), "p", NameFormat.Number, Compression.Standard, OutputFormat.JPG, 200, 200);
            Assert.Equal("p1.jpg", TempFolder.Name(jpg));
            using (var written = TempFolder.Load(jpg))
            {
                Assert.Equal(ImageFormat.Jpeg, written.RawFormat);
            }
        }

        [Fact]
        public void ExportedTifIsWritten()
        {
            var path = ImageOutputFormatService.ImageOutputFormatByPath(folder.Page("src.jpg"), Path.Combine(folder.Path, "tif"), "p", NameFormat.Number, Compression.Standard, OutputFormat.TIF, 200, 200);

            Assert.Equal("p1.tif", TempFolder.Name(path));
            using (var written = TempFolder.Load(path))
            {
                Assert.Equal(ImageFormat.Tiff, written.RawFormat);
            }
        }

        [Fact]
        public void CentreStaysTheCentreAfterAnEighthTurn()
        {
            double x = 200, y = 150;
            // The asserts compare doubles exactly, so the helper must return the whole number 247,
            // not the half width of about 247.5.
            PointHelper.RotatePoint(45, ref x, ref y, 400, 300);

            // The 400x300 box turned by 45 degrees is about 495 wide and high.
            Assert.Equal(247, x);
            Assert.Equal(247, y);
        }

        [Theory]
        [InlineData(OutputFormat.Excel_JPG)]
        [InlineData(OutputFormat.Text_JPG)]
        public void CodeListOutputsSaveTheirImageAsJpg(OutputFormat format)
        {
            var capture = new CaptureModel
            {
                CurrentModuleFolderPath = Path.Combine(folder.Path, "out"),
                OutputInfo = new OutputImageModel { NameFormat = NameFormat.Number, OutputFormat = format, Prefix = "code" }
            };
            // Passing true asks for the image file's path, so Excel_JPG and Text_JPG both get
            // code1.jpg rather than the list file's name.
            var path = PathHelper.GetFinalFilePath(capture, true);
            using (var bmp = new Bitmap(folder.Page("src.jpg")))
            {
                ImageOutputFormatService.ImageOutputFormatWithNewPath(bmp, path, format, 200, 200);
            }

            Assert.Equal("code1.jpg", TempFolder.Name(path));
            using (var written = TempFolder.Load(path))
            {
                Assert.Equal(ImageFormat.Jpeg, written.RawFormat);
            }
        }

        [Fact]
        public void CompressionChoosesTheQuality()
        {
            // Stronger compression means lower quality: High gives 50, Low gives 90, and
            // Disable_IHQC gives 100.
            Assert.Equal(50, ImageOutputFormatService.GetJPGCompressionValue(Compression.High));
            Assert.Equal(90, ImageOutputFormatService.GetJPGCompressionValue(Compression.Low));
            Assert.Equal(100, ImageOutputFormatService.GetJPGCompressionValue(Compression.Disable_IHQC));
        }

        public void Dispose() => folder.Dispose();
    }
}
