// Stands in for the camera SDK's frame grabber. StartCapture runs a background loop that raises
// OnReceiveFrameEvent 15 times a second with a 24-bit BGR frame (top-down, rows padded to 4 bytes)
// in unmanaged memory that stays valid while the handlers run. The frame is the image file named
// by the environment variable BRILERA_CAMERA_IMAGE (BRILERA_SUBCAMERA_IMAGE for the second virtual
// camera), scaled to the frame size, or else a generated white page on a dark grey desk (turned the
// other way on a blue desk for the second camera). ConnectSuccess is raised when the first frame is
// ready, ConnectFailed when the device is not a virtual camera or the image cannot be read.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using DirectShowLib;

namespace DorlanoScan.Kernel
{
    public class CameraCapture
    {
        private const int FramesPerSecond = 15;
        private CancellationTokenSource running;

        public event EventHandler<ReceiveFrameEventArgs> OnReceiveFrameEvent;

        public event EventHandler<ChangeStatusEventArgs> OnChangeStatusEvent;

        public bool IsRunning => running != null;

        public string FrameRate { get; private set; }

        public void StartCapture(DsDevice device, int width, int height)
        {
            StopCapture();
            var session = new CancellationTokenSource();
            running = session;
            new Thread(() => Run(device, width, height, session)) { IsBackground = true, Name = "Virtual camera" }.Start();
        }

        /// <summary>
        /// Does not wait for the loop: a handler may be waiting on the calling (UI) thread. The
        /// loop raises no frame after this and frees its buffer itself.
        /// </summary>
        public void StopCapture()
        {
            running?.Cancel();
            running = null;
            FrameRate = null;
        }

        private void Run(DsDevice device, int width, int height, CancellationTokenSource session)
        {
            int stride = (width * 3 + 3) & ~3;
            byte[] frame;
            try
            {
                var camera = CameraDevice.Find(device);
                if (camera == null)
                    throw new ArgumentException("Not a virtual camera: " + device?.Name);
                frame = RenderFrame(width, height, stride, camera.Index);
            }
            catch (Exception ex)
            {
                Interlocked.CompareExchange(ref running, null, session);
                OnChangeStatusEvent?.Invoke(this, new ChangeStatusEventArgs(ChangeStatus.ConnectFailed, ex.Message));
                return;
            }

            IntPtr buffer = Marshal.AllocHGlobal(frame.Length);
            try
            {
                if (!session.IsCancellationRequested)
                    OnChangeStatusEvent?.Invoke(this, new ChangeStatusEventArgs(ChangeStatus.ConnectSuccess, device.Name));
                var clock = Stopwatch.StartNew();
                double next = 0;
                long countStart = 0;
                int count = 0;
                while (!session.IsCancellationRequested)
                {
                    Marshal.Copy(frame, 0, buffer, frame.Length);
                    try
                    {
                        OnReceiveFrameEvent?.Invoke(this, new ReceiveFrameEventArgs(buffer, width, height, stride));
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine("Virtual camera frame handler: " + ex);
                    }

                    count++;
                    long now = clock.ElapsedMilliseconds;
                    if (now - countStart >= 1000)
                    {
                        if (running == session)
                            FrameRate = string.Format("{0:0} fps", count * 1000.0 / (now - countStart));
                        countStart = now;
                        count = 0;
                    }
                    next = Math.Max(next + 1000.0 / FramesPerSecond, now);
                    session.Token.WaitHandle.WaitOne((int)(next - now));
                }
            }
            finally
            {
                Marshal.FreeHGlobal(buffer);
            }
        }

        private static byte[] RenderFrame(int width, int height, int stride, int index)
        {
            string variable = index == 0 ? "BRILERA_CAMERA_IMAGE" : "BRILERA_SUBCAMERA_IMAGE";
            string path = Environment.GetEnvironmentVariable(variable);
            using (var bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb))
            {
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    if (!string.IsNullOrEmpty(path))
                    {
                        Image source;
                        try
                        {
                            source = Image.FromFile(path);
                        }
                        catch (Exception ex)
                        {
                            throw new IOException("Cannot read " + variable + " " + path + ": " + ex.Message, ex);
                        }
                        using (source)
                        using (var edges = new ImageAttributes())
                        {
                            edges.SetWrapMode(WrapMode.TileFlipXY);
                            graphics.DrawImage(source, new Rectangle(0, 0, width, height), 0, 0, source.Width, source.Height, GraphicsUnit.Pixel, edges);
                        }
                    }
                    else
                    {
                        DrawPage(graphics, width, height, index);
                    }
                }

                var frame = new byte[stride * height];
                var data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
                for (int y = 0; y < height; y++)
                    Marshal.Copy(data.Scan0 + y * data.Stride, frame, y * stride, width * 3);
                bitmap.UnlockBits(data);
                return frame;
            }
        }

        /// <summary>
        /// A slightly turned A4-shaped white page with grey text lines, on a dark desk; the second
        /// camera's page is turned the other way on a blue desk.
        /// </summary>
        private static void DrawPage(Graphics graphics, int width, int height, int index)
        {
            graphics.Clear(index == 0 ? Color.FromArgb(45, 45, 48) : Color.FromArgb(30, 50, 90));
            float pageHeight = height * 0.8f, pageWidth = Math.Min(pageHeight / 1.414f, width * 0.8f);
            graphics.TranslateTransform(width / 2f, height / 2f);
            graphics.RotateTransform(index == 0 ? 3 : -3);
            graphics.FillRectangle(Brushes.White, -pageWidth / 2, -pageHeight / 2, pageWidth, pageHeight);
            using (var pen = new Pen(Color.FromArgb(90, 90, 90), Math.Max(1f, pageHeight / 120)))
            {
                for (float y = -pageHeight * 0.4f; y < pageHeight * 0.4f; y += pageHeight / 30)
                    graphics.DrawLine(pen, -pageWidth * 0.4f, y, pageWidth * 0.4f, y);
            }
        }
    }
}
