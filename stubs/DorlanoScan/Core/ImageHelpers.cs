// Stand-in for the maker's image helpers (ImageHelpers, ImageCombinerAlignment, GraphicsExtensions),
// written from the program's calls and done with System.Drawing: files are read into memory so
// they stay unlocked, images are joined side by side or stacked, scaled down to a limit, encoded as
// base64 JPEG, and text is drawn with an outline through a GraphicsPath.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace DorlanoScan.Core
{
    public enum ImageCombinerAlignment
    {
        LeftOrTop,
        Center,
        RightOrBottom
    }

    public static class ImageHelpers
    {
        static readonly string[] imageExtensions = { ".jpg", ".jpeg", ".jpe", ".png", ".bmp", ".gif", ".tif", ".tiff" };

        /// <summary>Loads the image from a copy in memory, so the file is not locked while the image lives.</summary>
        public static Image FileToImage(this string path)
        {
            return Image.FromStream(new MemoryStream(File.ReadAllBytes(path)));
        }

        public static Bitmap FileToBitmap(this string path)
        {
            Image image = FileToImage(path);
            if (image is Bitmap bitmap)
                return bitmap;
            using (image)
                return new Bitmap(image);
        }

        /// <summary>True when the path names an existing file with an image extension.</summary>
        public static bool IsImageFile(this string path)
        {
            return !string.IsNullOrEmpty(path) && path.IndexOfAny(Path.GetInvalidPathChars()) < 0
                && imageExtensions.Contains(Path.GetExtension(path).ToLowerInvariant()) && File.Exists(path);
        }

        /// <summary>Scales down, keeping the aspect ratio, so neither side exceeds limit; a smaller image is returned as it is.</summary>
        public static Bitmap ResizeImageLimit(this Image image, int limit) => ResizeImageLimit(image, new Size(limit, limit));

        /// <summary>Scales down, keeping the aspect ratio, to fit in size; a smaller image is returned as it is.</summary>
        public static Bitmap ResizeImageLimit(this Image image, Size size)
        {
            double scale = Math.Min((double)size.Width / image.Width, (double)size.Height / image.Height);
            if (scale >= 1 && image is Bitmap same)
                return same;
            scale = Math.Min(scale, 1);
            Bitmap result = new Bitmap(Math.Max(1, (int)Math.Round(image.Width * scale)), Math.Max(1, (int)Math.Round(image.Height * scale)));
            CopyResolution(image, result);
            using (Graphics g = Graphics.FromImage(result))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                g.DrawImage(image, 0, 0, result.Width, result.Height);
            }
            return result;
        }

        static void CopyResolution(Image from, Bitmap to)
        {
            if (from.HorizontalResolution > 0 && from.VerticalResolution > 0)
                to.SetResolution(from.HorizontalResolution, from.VerticalResolution);
        }

        public static string ToBase64String(this Image image)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Jpeg);
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        /// <summary>Puts the two sides of an ID card centred on one white picture, space pixels apart.</summary>
        public static Bitmap SyntheticIDcard(List<Image> images, int space, Orientation orientation)
        {
            return Combine(images, orientation, ImageCombinerAlignment.Center, space);
        }

        public static Bitmap CombineImages(List<Bitmap> images, Orientation orientation, ImageCombinerAlignment alignment)
        {
            return Combine(images.Cast<Image>().ToList(), orientation, alignment, 0);
        }

        /// <summary>Joins the images left to right (Horizontal) or top to bottom (Vertical) on white, aligned across the other axis.</summary>
        static Bitmap Combine(List<Image> images, Orientation orientation, ImageCombinerAlignment alignment, int space)
        {
            bool horizontal = orientation == Orientation.Horizontal;
            int along = images.Sum(i => horizontal ? i.Width : i.Height) + space * (images.Count - 1);
            int across = images.Max(i => horizontal ? i.Height : i.Width);
            Bitmap result = horizontal ? new Bitmap(along, across) : new Bitmap(across, along);
            CopyResolution(images[0], result);
            using (Graphics g = Graphics.FromImage(result))
            {
                g.Clear(Color.White);
                int position = 0;
                foreach (Image image in images)
                {
                    int size = horizontal ? image.Height : image.Width;
                    int offset = alignment == ImageCombinerAlignment.LeftOrTop ? 0 : alignment == ImageCombinerAlignment.Center ? (across - size) / 2 : across - size;
                    if (horizontal)
                        g.DrawImage(image, position, offset, image.Width, image.Height);
                    else
                        g.DrawImage(image, offset, position, image.Width, image.Height);
                    position += (horizontal ? image.Width : image.Height) + space;
                }
            }
            return result;
        }
    }

    public static class GraphicsExtensions
    {
        /// <summary>
        /// Draws text filled with textColor inside an outline of outlineColor; outlineWidth 0 picks a
        /// width from the font size.
        /// </summary>
        public static void DrawTextWithOutline(this Graphics g, string text, PointF position, Font font, Color textColor, Color outlineColor, int outlineWidth = 0)
        {
            if (string.IsNullOrEmpty(text))
                return;
            SmoothingMode smoothing = g.SmoothingMode;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            float emSize = g.DpiY * font.SizeInPoints / 72;
            using (GraphicsPath path = new GraphicsPath())
            using (Pen pen = new Pen(outlineColor, outlineWidth > 0 ? outlineWidth : Math.Max(2f, emSize / 12)) { LineJoin = LineJoin.Round })
            using (Brush brush = new SolidBrush(textColor))
            {
                path.AddString(text, font.FontFamily, (int)font.Style, emSize, position, StringFormat.GenericDefault);
                g.DrawPath(pen, path);
                g.FillPath(brush, path);
            }
            g.SmoothingMode = smoothing;
        }
    }
}
