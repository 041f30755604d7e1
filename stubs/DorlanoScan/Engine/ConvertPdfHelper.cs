// Stands in for the engine's images-to-PDF converter; the PDF is written by PDFsharp (netstandard2.0
// build): one page per image, sized from the image's pixels and resolution, the image re-encoded as JPEG
// at the given quality by System.Drawing.
using System;
using System.Drawing.Imaging;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace DorlanoScan.Engine
{
    public static class ConvertPdfHelper
    {
        /// <summary>
        /// Writes the images into one PDF; progress receives the number of pages done. Returns
        /// false when any image or the PDF cannot be processed.
        /// </summary>
        public static bool Processing(string[] srcPaths, string dstPath, int quality, Action<int> progress)
        {
            try
            {
                var jpeg = ImageProcessMethods.GetEncoder(ImageFormat.Jpeg);
                using (var document = new PdfDocument())
                {
                    for (int i = 0; i < srcPaths.Length; i++)
                    {
                        using (var bmp = ImageProcessMethods.Load(srcPaths[i]))
                        using (var stream = new MemoryStream())
                        using (var parameters = new EncoderParameters(1))
                        {
                            parameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)quality);
                            bmp.Save(stream, jpeg, parameters);
                            stream.Position = 0;
                            using (var image = XImage.FromStream(stream))
                            {
                                double width = bmp.Width * 72.0 / (bmp.HorizontalResolution > 0 ? bmp.HorizontalResolution : 96);
                                double height = bmp.Height * 72.0 / (bmp.VerticalResolution > 0 ? bmp.VerticalResolution : 96);
                                var page = document.AddPage();
                                page.Width = XUnit.FromPoint(width);
                                page.Height = XUnit.FromPoint(height);
                                using (var graphics = XGraphics.FromPdfPage(page))
                                {
                                    graphics.DrawImage(image, 0, 0, width, height);
                                }
                            }
                        }
                        progress?.Invoke(i + 1);
                    }
                    document.Save(dstPath);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
