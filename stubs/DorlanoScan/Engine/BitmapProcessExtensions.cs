// Stands in for the engine's bitmap extension methods (page detection and splitting, cropping, effects,
// edge repair, watermarks). Pixel work goes through OpenCvSharp4 (see OpenCvSharpMethods); watermarks are
// drawn with System.Drawing. Every method returns a new 24-bit bitmap and leaves the source unchanged.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using DorlanoScan.Core;
using OpenCvSharp;
using static DorlanoScan.Engine.OpenCvSharpMethods;
using Rect = OpenCvSharp.Rect;

namespace DorlanoScan.Engine
{
    public static class BitmapProcessExtensions
    {
        /// <summary>
        /// Crops away the dark (grey level at most threshold) area around the image. With inner set,
        /// the crop keeps shrinking until no border line is more than 1% dark.
        /// </summary>
        public static Bitmap AutoCropBlackAreas(this Bitmap bmp, int threshold, bool inner)
        {
            using (var src = ToMat(bmp))
            using (var crop = new Mat(src, PaperRect(src, threshold, inner)))
            {
                return ToBitmap(crop, bmp);
            }
        }

        /// <summary>
        /// The smallest axis-aligned rectangle inside which no border line is more than 1% dark
        /// (grey level at most threshold).
        /// </summary>
        public static Rectangle FindMinEdgeRectangle(this Bitmap bmp, int threshold)
        {
            using (var src = ToMat(bmp))
            {
                var r = PaperRect(src, threshold, true);
                return new Rectangle(r.X, r.Y, r.Width, r.Height);
            }
        }

        /// <summary>
        /// Repairs the edges: everything outside rectangle is filled by repeating the rectangle's
        /// border pixels outward. The size stays the same.
        /// </summary>
        public static Bitmap AutoEdgeRestore(this Bitmap bmp, Rectangle rectangle)
        {
            rectangle.Intersect(new Rectangle(0, 0, bmp.Width, bmp.Height));
            if (rectangle.Width == 0 || rectangle.Height == 0)
            {
                return (Bitmap)bmp.Clone();
            }
            using (var src = ToMat(bmp))
            using (var roi = new Mat(src, new Rect(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height)))
            using (var dst = new Mat())
            {
                Cv2.CopyMakeBorder(roi, dst, rectangle.Top, bmp.Height - rectangle.Bottom, rectangle.Left, bmp.Width - rectangle.Right, BorderTypes.Replicate | BorderTypes.Isolated);
                return ToBitmap(dst, bmp);
            }
        }

        /// <summary>
        /// Whitens everything outside the document found in this bitmap, grown by margin pixels.
        /// With gray set the result is grey.
        /// </summary>
        public static Bitmap AutoEdgeReplace(this Bitmap bmp, bool gray, int margin, int threshold)
        {
            return EdgeReplace(bmp, bmp, gray, margin, threshold);
        }

        /// <summary>
        /// As above, but the document is found in this bitmap and the whitening is applied to
        /// target (the same picture after an effect).
        /// </summary>
        public static Bitmap AutoEdgeReplace(this Bitmap bmp, Bitmap target, bool gray, int margin, int threshold)
        {
            return EdgeReplace(bmp, target, gray, margin, threshold);
        }

        public static Bitmap Grayscale(this Bitmap bmp)
        {
            using (var src = ToMat(bmp))
            using (var gray = Gray(src))
            {
                return ToBitmap(gray, bmp);
            }
        }

        /// <summary>
        /// Black and white with Otsu's threshold.
        /// </summary>
        public static Bitmap BlackAndWhite(this Bitmap bmp)
        {
            using (var src = ToMat(bmp))
            using (var bw = Binary(src))
            {
                return ToBitmap(bw, bmp);
            }
        }

        /// <summary>
        /// Black and white, except pixels whose red exceeds both green and blue by more than
        /// threshold, which keep their colour (red stamps and marks).
        /// </summary>
        public static Bitmap FilterColor(this Bitmap bmp, int threshold)
        {
            using (var src = ToMat(bmp))
            using (var bw = Binary(src))
            using (var dst = new Mat())
            using (var gb = new Mat())
            using (var redness = new Mat())
            using (var keep = new Mat())
            {
                var bgr = src.Split();
                Cv2.Max(bgr[0], bgr[1], gb);
                Cv2.Subtract(bgr[2], gb, redness);
                Cv2.Threshold(redness, keep, threshold, 255, ThresholdTypes.Binary);
                Cv2.CvtColor(bw, dst, ColorConversionCodes.GRAY2BGR);
                src.CopyTo(dst, keep);
                foreach (var c in bgr)
                {
                    c.Dispose();
                }
                return ToBitmap(dst, bmp);
            }
        }

        public static TransRect[] DetectionMaxAreaPoints(this Bitmap bmp)
        {
            using (var src = ToMat(bmp))
            {
                return MaxArea(src, 0, 0.1);
            }
        }

        /// <summary>
        /// The page outline; threshold is the lower Canny threshold (0 for automatic).
        /// </summary>
        public static TransRect[] AutoDetectionSinglePagePoints(this Bitmap bmp, int threshold)
        {
            using (var src = ToMat(bmp))
            {
                return MaxArea(src, threshold, 0.1);
            }
        }

        /// <summary>
        /// Left and right pages of an open book: the book outline (or the whole image) is split at
        /// the darkest column of its middle third, the gutter.
        /// </summary>
        public static TransRect[] AutoDetectionMultiplePagePoints(this Bitmap bmp, int threshold)
        {
            using (var src = ToMat(bmp))
            {
                var p = MaxArea(src, threshold, 0.1).FirstOrDefault()?.Points ?? Frame(bmp.Width, bmp.Height);
                p = p.SortRectanglePoint2f();
                double t;
                using (var book = Warp(src, p, 0.25f))
                using (var gray = Gray(book))
                using (var columns = new Mat())
                {
                    Cv2.Reduce(gray, columns, ReduceDimension.Row, ReduceTypes.Avg, MatType.CV_64F);
                    int from = columns.Cols / 3, to = Math.Max(from + 1, columns.Cols * 2 / 3);
                    using (var middle = new Mat(columns, new Rect(from, 0, to - from, 1)))
                    {
                        Cv2.MinMaxLoc(middle, out _, out _, out OpenCvSharp.Point min, out _);
                        t = (from + min.X) / (double)Math.Max(1, columns.Cols - 1);
                    }
                }
                Point2f top = Lerp(p[0], p[1], t), bottom = Lerp(p[3], p[2], t);
                return new[] { Quad(p[0], top, bottom, p[3]), Quad(top, p[1], p[2], bottom) };
            }
        }

        /// <summary>
        /// Left and right pages split along the line through the given gutter top and bottom points,
        /// carried to the image's top and bottom edges.
        /// </summary>
        public static TransRect[] ManualDetectionMultiplePagePoints(this Bitmap bmp, float topX, float topY, float bottomX, float bottomY)
        {
            float slope = bottomY == topY ? 0 : (bottomX - topX) / (bottomY - topY);
            float w = bmp.Width - 1, h = bmp.Height - 1;
            var top = new Point2f(topX - topY * slope, 0);
            var bottom = new Point2f(topX + (h - topY) * slope, h);
            return new[]
            {
                Quad(new Point2f(0, 0), top, bottom, new Point2f(0, h)),
                Quad(top, new Point2f(w, 0), new Point2f(w, h), bottom)
            };
        }

        /// <summary>
        /// Cuts out a page: the image is turned about the page's centre so the page stands upright
        /// (angle as in TransRect: 90 or 0 = upright), then the page's bounding
        /// box is cropped. No perspective change.
        /// </summary>
        public static Bitmap ExtractSinglePageImage(this Bitmap bmp, float angle, Point2f[] points)
        {
            double turn = angle > 45 ? angle - 90 : angle;
            var centre = new Point2f(points.Average(p => p.X), points.Average(p => p.Y));
            using (var src = ToMat(bmp))
            using (var m = Cv2.GetRotationMatrix2D(centre, turn, 1))
            using (var turned = new Mat())
            {
                Cv2.WarpAffine(src, turned, m, src.Size(), InterpolationFlags.Cubic, BorderTypes.Replicate);
                var box = Cv2.BoundingRect(points.Select(p => new Point2f(
                    (float)(m.At<double>(0, 0) * p.X + m.At<double>(0, 1) * p.Y + m.At<double>(0, 2)),
                    (float)(m.At<double>(1, 0) * p.X + m.At<double>(1, 1) * p.Y + m.At<double>(1, 2)))));
                box = box.Intersect(new Rect(0, 0, src.Width, src.Height));
                if (box.Width == 0 || box.Height == 0)
                {
                    return ToBitmap(turned, bmp);
                }
                using (var crop = new Mat(turned, box))
                {
                    return ToBitmap(crop, bmp);
                }
            }
        }

        public static Bitmap PerspectiveTransformation(this Bitmap bmp, float angle, Point2f[] points, float scale)
        {
            return OpenCvSharpMethods.PerspectiveTransformation(bmp, angle, points, scale);
        }

        /// <summary>
        /// Draws the picture at position, shrunk to fit half the image if larger; WPSH tiles it.
        /// </summary>
        public static Image InsertImageWatermark(this Bitmap bmp, Image watermark, WatermarkPosition position)
        {
            var result = Copy(bmp);
            float fit = Math.Min(1f, Math.Min(bmp.Width / 2f / watermark.Width, bmp.Height / 2f / watermark.Height));
            var size = new SizeF(watermark.Width * fit, watermark.Height * fit);
            using (var g = Graphics.FromImage(result))
            {
                foreach (var at in Places(bmp.Size, size, position))
                {
                    g.DrawImage(watermark, at.X, at.Y, size.Width, size.Height);
                }
            }
            return result;
        }

        /// <summary>
        /// Draws text (font family, size in points, colour, opacity). Opacity is read as the watermark
        /// settings store it: 0 half transparent, 1 opaque, any other value a percentage. Single
        /// places one copy at position (WPSH tiles); WSHorzontal, -Double and -Triple stack 1, 2 or 3
        /// lines there; WSOblique tiles the whole image at 45 degrees.
        /// </summary>
        public static Image InsertTextWatermark(this Bitmap bmp, string text, string fontFamily, float fontSize, Color color, WatermarkStyle style, WatermarkPosition position, int opacity)
        {
            var result = Copy(bmp);
            int percent = opacity == 0 ? 50 : opacity == 1 ? 100 : opacity;
            int alpha = color.A * Math.Max(0, Math.Min(100, percent)) / 100;
            using (var g = Graphics.FromImage(result))
            using (var font = new Font(fontFamily, fontSize))
            using (var brush = new SolidBrush(Color.FromArgb(alpha, color)))
            {
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                var size = g.MeasureString(text, font);
                if (style == WatermarkStyle.WSOblique)
                {
                    float diagonal = (float)Math.Sqrt(bmp.Width * (double)bmp.Width + bmp.Height * (double)bmp.Height);
                    g.TranslateTransform(bmp.Width / 2f, bmp.Height / 2f);
                    g.RotateTransform(-45);
                    for (float y = -diagonal / 2; y < diagonal / 2; y += size.Height * 3)
                    {
                        for (float x = -diagonal / 2; x < diagonal / 2; x += size.Width * 1.5f)
                        {
                            g.DrawString(text, font, brush, x, y);
                        }
                    }
                    return result;
                }
                int lines = style == WatermarkStyle.WSHorzontalTriple ? 3 : style == WatermarkStyle.WSHorzontalDouble ? 2 : 1;
                var block = new SizeF(size.Width, size.Height * lines);
                foreach (var at in Places(bmp.Size, block, position))
                {
                    for (int i = 0; i < lines; i++)
                    {
                        g.DrawString(text, font, brush, at.X, at.Y + i * size.Height);
                    }
                }
            }
            return result;
        }

        // Grid places: WPTL/WPNW/WPTR top row, WPML/WPNH(Center)/WPMR middle, WPBL/WPSW/WPBR bottom
        // (left, centre, right); WPSH fills the image with copies.
        private static PointF[] Places(System.Drawing.Size image, SizeF item, WatermarkPosition position)
        {
            float margin = Math.Min(image.Width, image.Height) / 50f;
            float left = margin, centre = (image.Width - item.Width) / 2, right = image.Width - item.Width - margin;
            float top = margin, middle = (image.Height - item.Height) / 2, bottom = image.Height - item.Height - margin;
            switch (position)
            {
                case WatermarkPosition.WPTL: return new[] { new PointF(left, top) };
                case WatermarkPosition.WPNW: return new[] { new PointF(centre, top) };
                case WatermarkPosition.WPTR: return new[] { new PointF(right, top) };
                case WatermarkPosition.WPML: return new[] { new PointF(left, middle) };
                case WatermarkPosition.WPMR: return new[] { new PointF(right, middle) };
                case WatermarkPosition.WPBL: return new[] { new PointF(left, bottom) };
                case WatermarkPosition.WPSW: return new[] { new PointF(centre, bottom) };
                case WatermarkPosition.WPBR: return new[] { new PointF(right, bottom) };
                case WatermarkPosition.WPSH:
                    float stepX = item.Width + 2 * margin, stepY = item.Height + 2 * margin;
                    return Enumerable.Range(0, (int)(image.Height / stepY) + 1).SelectMany(r =>
                        Enumerable.Range(0, (int)(image.Width / stepX) + 1).Select(c => new PointF(margin + c * stepX, margin + r * stepY))).ToArray();
                default: return new[] { new PointF(centre, middle) };
            }
        }

        private static Bitmap Copy(Bitmap bmp)
        {
            var copy = new Bitmap(bmp.Width, bmp.Height, PixelFormat.Format24bppRgb);
            KeepResolution(copy, bmp);
            using (var g = Graphics.FromImage(copy))
            {
                g.DrawImage(bmp, 0, 0, bmp.Width, bmp.Height);
            }
            return copy;
        }

        private static Mat Binary(Mat src)
        {
            var gray = Gray(src);
            Cv2.Threshold(gray, gray, 0, 255, ThresholdTypes.Binary | ThresholdTypes.Otsu);
            return gray;
        }

        private static Rect PaperRect(Mat src, int threshold, bool inner)
        {
            using (var gray = Gray(src))
            using (var dark = new Mat())
            using (var light = new Mat())
            {
                Cv2.Threshold(gray, dark, threshold, 255, ThresholdTypes.BinaryInv);
                Cv2.BitwiseNot(dark, light);
                var r = Cv2.BoundingRect(light);
                if (r.Width == 0 || r.Height == 0)
                {
                    return new Rect(0, 0, src.Width, src.Height);
                }
                while (inner && r.Width > 2 && r.Height > 2)
                {
                    double top = Dark(dark, new Rect(r.X, r.Y, r.Width, 1)), bottom = Dark(dark, new Rect(r.X, r.Bottom - 1, r.Width, 1));
                    double left = Dark(dark, new Rect(r.X, r.Y, 1, r.Height)), right = Dark(dark, new Rect(r.Right - 1, r.Y, 1, r.Height));
                    double worst = Math.Max(Math.Max(top, bottom), Math.Max(left, right));
                    if (worst <= 0.01)
                    {
                        break;
                    }
                    if (worst == top) { r.Y++; r.Height--; }
                    else if (worst == bottom) { r.Height--; }
                    else if (worst == left) { r.X++; r.Width--; }
                    else { r.Width--; }
                }
                return r;
            }
        }

        private static double Dark(Mat dark, Rect line)
        {
            using (var part = new Mat(dark, line))
            {
                return Cv2.CountNonZero(part) / (double)(line.Width * line.Height);
            }
        }

        private static TransRect Quad(params Point2f[] points)
        {
            return new TransRect { Angle = UprightAngle(Cv2.MinAreaRect(points).Angle), Points = points };
        }

        private static Point2f Lerp(Point2f a, Point2f b, double t)
        {
            return new Point2f((float)(a.X + (b.X - a.X) * t), (float)(a.Y + (b.Y - a.Y) * t));
        }

        private static Point2f[] Frame(int width, int height)
        {
            return new[] { new Point2f(0, 0), new Point2f(width - 1, 0), new Point2f(width - 1, height - 1), new Point2f(0, height - 1) };
        }
    }
}
