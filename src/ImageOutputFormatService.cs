/*
 * Converts an existing image file to a chosen output format and location. ImageOutputFormatByPath
 * checks that the source exists and builds the target path through CreateFileFullPath, which gets
 * the extension from FileExtension and the full path from PathHelper. It then picks a conversion
 * per format: BMP, PNG and the JPEG variants go through ImageProcessHelper.ConvertImage with a
 * quality value, while TIF loads a Bitmap and saves it through ImageOutputFormatWithNewPath.
 * GetJPGCompressionValue maps the compression setting to that quality value.
 */
using DorlanoScan.Core;
using BrileRa.Enums;
using BrileRa.Helper;
using System.Drawing;

namespace BrileRa
{
    public class ImageOutputFormatService
    {
        public static string ImageOutputFormatByPath(string oldPath, string navigationPath, string prefix, NameFormat nameFormat, Compression compressionType, OutputFormat output, float xDpi, float yDpi)
        {
            // A missing source is logged and gives an empty string, so callers can tell this case
            // apart from a produced path.
            if (!System.IO.File.Exists(oldPath))
            {
                DebugHelper.WriteException("2009", "SeaarchFileFailWarnninging");
                return string.Empty;
            }
            // The target name is built before conversion, so the path is returned even for formats
            // the switch does not convert.
            string newPath = CreateFileFullPath(navigationPath, prefix, nameFormat, output);
            switch (output)
            {
                case OutputFormat.BMP:
                    // BMP and PNG always pass the fixed quality 75, the same as the Standard
                    // mapping, whatever compressionType is.
                    ImageProcessHelper.ConvertImage(oldPath, newPath, xDpi, yDpi, 75);
                    break;
                case OutputFormat.PNG:
                    ImageProcessHelper.ConvertImage(oldPath, newPath, xDpi, yDpi, 75);
                    break;
                case OutputFormat.TIF:
                    // The using block disposes the Bitmap after the save, which releases its hold
                    // on the source file.
                    using (Bitmap bitmap = new Bitmap(oldPath))
                    {
                        ImageOutputFormatWithNewPath(bitmap, newPath, output, xDpi, yDpi);
                    }
                    break;
                case OutputFormat.JPG:
                case OutputFormat.JPEG:
                case OutputFormat.JPE:
                    {
                        // For example, Compression.Low gives 90, which is passed as the last
                        // ConvertImage argument.
                        int quality = GetJPGCompressionValue(compressionType);
                        ImageProcessHelper.ConvertImage(oldPath, newPath, xDpi, yDpi, quality);
                    }
                    break;
            }
            return newPath;
        }

        private static string CreateFileFullPath(string navigationPath, string prefix, NameFormat nameFormat, OutputFormat output)
        {
            FileExtension fileExtension = new FileExtension();
            string extension = fileExtension.GetExtensionNameFromType(output, false);
            return PathHelper.CreateFileFullPath(navigationPath, prefix, nameFormat, output, extension);
        }

        public static int GetJPGCompressionValue(Compression compressionType)
        {
            // Starts at 75, so any compressionType that no case matches gets the same value as
            // Standard.
            int result = 75;
            switch (compressionType)
            {
                case Compression.High:
                    result = 50;
                    break;
                case Compression.Standard:
                    result = 75;
                    break;
                case Compression.Low:
                    result = 90;
                    break;
                case Compression.Disable_IHQC:
                    result = 100;
                    break;
            }
            return result;
        }

        public static void ImageOutputFormatWithNewPath(Bitmap src, string newPath, OutputFormat output, float xDpi, float yDpi)
        {
            // The resolution is set on the passed bitmap itself before the save, so the caller's
            // object keeps the new DPI.
            src.SetResolution(xDpi, yDpi);
            switch (output)
            {
                case OutputFormat.BMP:
                    src.Save(newPath, System.Drawing.Imaging.ImageFormat.Bmp);
                    break;
                case OutputFormat.PNG:
                    src.Save(newPath, System.Drawing.Imaging.ImageFormat.Png);
                    break;
                case OutputFormat.TIF:
                    src.Save(newPath, System.Drawing.Imaging.ImageFormat.Tiff);
                    break;
                case OutputFormat.JPG:
                case OutputFormat.JPEG:
                case OutputFormat.JPE:
                // Excel_JPG and Text_JPG are also saved as JPEG, while an output value that no
                // case matches saves nothing.
                case OutputFormat.Excel_JPG:
                case OutputFormat.Text_JPG:
                    src.Save(newPath, System.Drawing.Imaging.ImageFormat.Jpeg);
                    break;
            }
        }
    }
}
