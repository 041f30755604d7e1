using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BrileRa.Tests
{
    /// <summary>
    /// A test that needs OpenCV's native library, which is served for x64 Linux only.
    /// </summary>
    public sealed class OpenCvFactAttribute : FactAttribute
    {
        public OpenCvFactAttribute()
        {
            if (RuntimeInformation.OSArchitecture != Architecture.X64)
            {
                Skip = "OpenCV's native library is served for x64 only";
            }
        }
    }

    /// <summary>
    /// A fresh folder for one test, deleted afterwards.
    /// </summary>
    public class TempFolder : IDisposable
    {
        public string Path { get; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "brilera-tests", Guid.NewGuid().ToString("N"));

        public TempFolder()
        {
            Directory.CreateDirectory(Path);
        }

        public string File(string name) => System.IO.Path.Combine(Path, name);

        /// <summary>
        /// A white page with a black frame on a grey desk, saved as JPEG.
        /// </summary>
        public string Page(string name, int width = 400, int height = 300)
        {
            using (var bmp = new Bitmap(width, height))
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.Gray);
                g.FillRectangle(Brushes.White, width / 8, height / 8, width * 3 / 4, height * 3 / 4);
                bmp.Save(File(name), System.Drawing.Imaging.ImageFormat.Jpeg);
            }

            return File(name);
        }

        public void Dispose()
        {
            Directory.Delete(Path, true);
        }
    }
}
