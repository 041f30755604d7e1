using System;
using System.Drawing;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BrileRa.Tests
{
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

        /// <summary>
        /// Reads an image without keeping its file open.
        /// </summary>
        public static Bitmap Load(string path) => new Bitmap(new MemoryStream(System.IO.File.ReadAllBytes(path)));

        /// <summary>
        /// The file name of a path that the program joined with a Windows separator.
        /// </summary>
        public static string Name(string path) => path.Substring(path.LastIndexOfAny(new[] { '/', '\\' }) + 1);

        public void Dispose()
        {
            Directory.Delete(Path, true);
        }
    }
}
