// Stand-in for the maker's screen capture (Screenshot, CaptureHelpers), written from the
// program's calls: a rectangle of the screen is copied with Graphics.CopyFromScreen, the mouse
// cursor drawn on it when asked. The window-capture options (client area, shadow, taskbar) are
// kept as set; capturing a rectangle does not use them.
using System.Drawing;
using System.Windows.Forms;

namespace DorlanoScan.Core
{
    public class Screenshot
    {
        public bool CaptureCursor { get; set; }
        public bool CaptureClientArea { get; set; }
        public bool RemoveOutsideScreenArea { get; set; } = true;
        public bool CaptureShadow { get; set; }
        public int ShadowOffset { get; set; }
        public bool AutoHideTaskbar { get; set; }

        public Bitmap CaptureRectangle(Rectangle rectangle)
        {
            if (RemoveOutsideScreenArea)
                rectangle = Rectangle.Intersect(rectangle, SystemInformation.VirtualScreen);
            Bitmap bitmap = new Bitmap(rectangle.Width, rectangle.Height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.CopyFromScreen(rectangle.Location, Point.Empty, rectangle.Size, CopyPixelOperation.SourceCopy);
                if (CaptureCursor && Cursor.Current != null)
                {
                    Point cursor = CaptureHelpers.GetCursorPosition();
                    Cursor.Current.Draw(g, new Rectangle(cursor.X - rectangle.X, cursor.Y - rectangle.Y, Cursor.Current.Size.Width, Cursor.Current.Size.Height));
                }
            }
            return bitmap;
        }
    }

    public static class CaptureHelpers
    {
        /// <summary>Shrinks width and height to even numbers, as video encoders need.</summary>
        public static Rectangle EvenRectangleSize(Rectangle rectangle)
        {
            return new Rectangle(rectangle.X, rectangle.Y, rectangle.Width - rectangle.Width % 2, rectangle.Height - rectangle.Height % 2);
        }

        public static Point GetCursorPosition() => Cursor.Position;
    }
}
