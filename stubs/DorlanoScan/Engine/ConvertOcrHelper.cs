// Stands in for the engine's OCR converter. No served package recognises text, so this is a plain
// stand-in: Processing writes no file and returns false (the export is reported as failed), and
// recognises nothing. GeometricTransformation does its image part for real with OpenCvSharp4: the
// page is straightened onto its largest quadrilateral outline, or returned as loaded when none is found.
using System;
using System.Drawing;
using System.Linq;

namespace DorlanoScan.Engine
{
    public static class ConvertOcrHelper
    {
        public static bool Processing(string[] srcPaths, string dstPath, string language, FileExportFormat format, PDFExportMode mode, Action<int> progress)
        {
            return false;
        }

        /// <summary>
        /// Straightens the page in the file (read into memory, so the file may be overwritten
        /// afterwards). The outline must cover half the image. Nothing is cached, so cacheDir is unused.
        /// </summary>
        public static Bitmap GeometricTransformation(string path, string cacheDir)
        {
            var bmp = ImageProcessMethods.Load(path);
            using (var src = OpenCvSharpMethods.ToMat(bmp))
            {
                var rect = OpenCvSharpMethods.MaxArea(src, 0, 0.5).FirstOrDefault();
                if (rect == null)
                {
                    return bmp;
                }
                using (var dst = OpenCvSharpMethods.Warp(src, rect.Points, 1f))
                {
                    var result = OpenCvSharpMethods.ToBitmap(dst, bmp);
                    bmp.Dispose();
                    return result;
                }
            }
        }
    }
}
