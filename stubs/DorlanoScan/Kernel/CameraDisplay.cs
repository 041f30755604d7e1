// Stands in for the camera SDK's frame display. It takes 24-bit BGR frames (top-down, rows padded
// to 4 bytes) from unmanaged memory and keeps a copy of the last one for ImageFrame, which any
// thread may read. CameraDisplayMedia also shows each frame in a WPF WriteableBitmap, written on
// that bitmap's dispatcher.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using PixelFormat = System.Drawing.Imaging.PixelFormat;

namespace DorlanoScan.Kernel
{
    public abstract class CameraDisplay
    {
        private readonly object sync = new object();
        private byte[] lastFrame;

        public System.Windows.Size Size { get; private set; }

        public int Stride { get; private set; }

        public int BufferSize { get; private set; }

        public abstract object VideoFrame { get; }

        /// <summary>
        /// A new bitmap of the last drawn frame, for the caller to dispose; null before the first.
        /// </summary>
        public Bitmap ImageFrame
        {
            get
            {
                lock (sync)
                {
                    if (lastFrame == null)
                        return null;
                    int width = (int)Size.Width, height = (int)Size.Height;
                    var bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb);
                    var data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
                    for (int y = 0; y < height; y++)
                        Marshal.Copy(lastFrame, y * Stride, data.Scan0 + y * data.Stride, width * 3);
                    bitmap.UnlockBits(data);
                    return bitmap;
                }
            }
        }

        public virtual void InitFrame(int width, int height)
        {
            lock (sync)
            {
                Size = new System.Windows.Size(width, height);
                Stride = (width * 3 + 3) & ~3;
                BufferSize = Stride * height;
                lastFrame = null;
            }
        }

        public virtual void DrawFrame(IntPtr buffer)
        {
            lock (sync)
            {
                if (lastFrame == null)
                    lastFrame = new byte[BufferSize];
                Marshal.Copy(buffer, lastFrame, 0, BufferSize);
            }
        }
    }

    public class CameraDisplayMedia : CameraDisplay
    {
        private WriteableBitmap videoFrame;

        public override object VideoFrame => videoFrame;

        /// <summary>
        /// The bitmap belongs to the calling thread's dispatcher, so call this on the UI thread.
        /// </summary>
        public override void InitFrame(int width, int height)
        {
            base.InitFrame(width, height);
            videoFrame = new WriteableBitmap(width, height, 96, 96, PixelFormats.Bgr24, null);
        }

        public override void DrawFrame(IntPtr buffer)
        {
            base.DrawFrame(buffer);
            var target = videoFrame;
            if (target == null)
                return;
            int size = BufferSize, stride = Stride;
            Action write = () => target.WritePixels(new Int32Rect(0, 0, target.PixelWidth, target.PixelHeight), buffer, size, stride);
            if (target.Dispatcher.CheckAccess())
                write();
            else
                target.Dispatcher.Invoke(write);
        }
    }
}
