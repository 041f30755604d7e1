// Stands in for the engine's image file methods, done with System.Drawing: encoder lookup and turning an
// image file by quarter turns, a positive angle counter-clockwise (read into memory first, so source and
// destination may be the same file).
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace DorlanoScan.Engine
{
    public static class ImageProcessMethods
    {
        public static ImageCodecInfo GetEncoder(ImageFormat format)
        {
            return ImageCodecInfo.GetImageEncoders().FirstOrDefault(c => c.FormatID == format.Guid);
        }

        /// <summary>
        /// Turns the image counter-clockwise by angle degrees (a multiple of 90) and saves it in its own format.
        /// </summary>
        public static void Rotate(string srcPath, string dstPath, int angle)
        {
            RotateFlipType turn;
            switch (((angle % 360) + 360) % 360)
            {
                case 0: turn = RotateFlipType.RotateNoneFlipNone; break;
                case 90: turn = RotateFlipType.Rotate270FlipNone; break;
                case 180: turn = RotateFlipType.Rotate180FlipNone; break;
                case 270: turn = RotateFlipType.Rotate90FlipNone; break;
                default: throw new ArgumentOutOfRangeException(nameof(angle));
            }
            using (var stream = new MemoryStream(File.ReadAllBytes(srcPath)))
            using (var image = Image.FromStream(stream))
            {
                var format = image.RawFormat;
                image.RotateFlip(turn);
                image.Save(dstPath, format);
            }
        }

        /// <summary>
        /// Loads an image file into a bitmap that does not keep the file open.
        /// </summary>
        internal static Bitmap Load(string path)
        {
            using (var stream = new MemoryStream(File.ReadAllBytes(path)))
            using (var image = Image.FromStream(stream))
            {
                var bmp = new Bitmap(image);
                OpenCvSharpMethods.KeepResolution(bmp, image);
                return bmp;
            }
        }
    }
}
