// Stands in for the engine's images-to-TIFF converter: a multi-page LZW TIFF written with System.Drawing
// (Save with MultiFrame, SaveAdd per further page, then Flush). libgdiplus (Mono) has no SaveAdd, so
// there Processing returns false.
using System;
using System.Drawing.Imaging;
using Encoder = System.Drawing.Imaging.Encoder;

namespace DorlanoScan.Engine
{
    public static class ConvertTiffHelper
    {
        /// <summary>
        /// Writes the images as pages of one TIFF; progress receives the number of pages done.
        /// Returns false when there is no image or any step fails.
        /// </summary>
        public static bool Processing(string[] srcPaths, string dstPath, Action<int> progress)
        {
            if (srcPaths.Length == 0)
            {
                return false;
            }
            try
            {
                var tiff = ImageProcessMethods.GetEncoder(ImageFormat.Tiff);
                using (var first = ImageProcessMethods.Load(srcPaths[0]))
                {
                    using (var parameters = Parameters(EncoderValue.MultiFrame))
                    {
                        first.Save(dstPath, tiff, parameters);
                    }
                    progress?.Invoke(1);
                    for (int i = 1; i < srcPaths.Length; i++)
                    {
                        using (var page = ImageProcessMethods.Load(srcPaths[i]))
                        using (var parameters = Parameters(EncoderValue.FrameDimensionPage))
                        {
                            first.SaveAdd(page, parameters);
                        }
                        progress?.Invoke(i + 1);
                    }
                    using (var parameters = Parameters(EncoderValue.Flush))
                    {
                        first.SaveAdd(parameters);
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static EncoderParameters Parameters(EncoderValue flag)
        {
            var parameters = new EncoderParameters(2);
            parameters.Param[0] = new EncoderParameter(Encoder.SaveFlag, (long)flag);
            parameters.Param[1] = new EncoderParameter(Encoder.Compression, (long)EncoderValue.CompressionLZW);
            return parameters;
        }
    }
}
