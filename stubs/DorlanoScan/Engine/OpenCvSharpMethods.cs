// Stands in for the engine's OpenCV image methods. The work is done by OpenCvSharp4: a bitmap is copied
// into a 24-bit BGR Mat through LockBits, processed with OpenCV, and copied back into a new 24-bit bitmap
// that keeps the source's resolution. Outlines come from edge masks (Canny, thresholds from Otsu when
// none is given) and the largest external contour. Files are decoded with System.Drawing, never with
// OpenCV's codecs: under Mono the two bring different libjpeg builds into one process.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using OpenCvSharp;
using Point = OpenCvSharp.Point;
using Size = OpenCvSharp.Size;

namespace DorlanoScan.Engine
{
    public static class OpenCvSharpMethods
    {
        /// <summary>
        /// Sharpness: mean Sobel gradient magnitude of the grey image.
        /// </summary>
        public static double ArticulationSobel(Bitmap bmp)
        {
            using (var src = ToMat(bmp))
            using (var gray = Gray(src))
            using (var gx = new Mat())
            using (var gy = new Mat())
            using (var mag = new Mat())
            {
                Cv2.Sobel(gray, gx, MatType.CV_64F, 1, 0);
                Cv2.Sobel(gray, gy, MatType.CV_64F, 0, 1);
                Cv2.Magnitude(gx, gy, mag);
                return Cv2.Mean(mag).Val0;
            }
        }

        /// <summary>
        /// The largest document outline covering at least a tenth of the image (or of area, when
        /// given). With manual set, threshold is the lower Canny threshold; otherwise it is automatic.
        /// Returns an empty array when nothing is found.
        /// </summary>
        public static TransRect[] DetectionMaxAreaPoints(Bitmap bmp, Rectangle? area, int threshold, bool manual)
        {
            var r = area ?? new Rectangle(0, 0, bmp.Width, bmp.Height);
            using (var src = ToMat(bmp))
            using (var roi = new Mat(src, new Rect(r.X, r.Y, r.Width, r.Height)))
            {
                var found = MaxArea(roi, manual ? threshold : 0, 0.1);
                foreach (var t in found)
                {
                    t.Points = t.Points.Select(p => new Point2f(p.X + r.X, p.Y + r.Y)).ToArray();
                }
                return found;
            }
        }

        /// <summary>
        /// The largest object (external contour of at least minArea pixels) as its minimum-area
        /// rectangle; length is that rectangle's perimeter in pixels (0 when nothing is found).
        /// threshold is the lower Canny threshold, 0 for automatic.
        /// </summary>
        public static TransRect[] DetectionMaxObjectLength(Bitmap bmp, out double length, int threshold = 0, double minArea = 0d)
        {
            length = 0;
            using (var src = ToMat(bmp))
            using (var mask = EdgeMask(src, threshold))
            {
                Cv2.FindContours(mask, out Point[][] contours, out _, RetrievalModes.External, ContourApproximationModes.ApproxSimple);
                var best = contours.Where(c => c.Length > 2 && Cv2.ContourArea(c) >= minArea).OrderByDescending(c => Cv2.ContourArea(c)).FirstOrDefault();
                if (best == null)
                {
                    return new TransRect[0];
                }
                var box = Cv2.MinAreaRect(best);
                length = 2 * (box.Size.Width + box.Size.Height);
                return new[] { new TransRect { Angle = UprightAngle(box.Angle), Points = box.Points().SortRectanglePoint2f() } };
            }
        }

        /// <summary>
        /// Number of pixels whose grey level differs by more than threshold between the two frames.
        /// </summary>
        public static double MotionDetect(Bitmap first, Bitmap second, int threshold)
        {
            using (var a = ToMat(first))
            using (var b = ToMat(second))
            using (var diff = new Mat())
            {
                Cv2.Absdiff(a, b, diff);
                using (var gray = Gray(diff))
                {
                    Cv2.Threshold(gray, gray, threshold, 255, ThresholdTypes.Binary);
                    return Cv2.CountNonZero(gray);
                }
            }
        }

        /// <summary>
        /// Warps the quadrilateral onto an upright rectangle, scaled by scale. The four points alone
        /// fix the warp, so the angle is not needed.
        /// </summary>
        public static Bitmap PerspectiveTransformation(Bitmap bmp, float angle, Point2f[] points, float scale)
        {
            using (var src = ToMat(bmp))
            using (var dst = Warp(src, points, scale))
            {
                return ToBitmap(dst, bmp);
            }
        }

        /// <summary>
        /// True when any corner of inner lies on or outside the outline of outer.
        /// </summary>
        public static bool PointPolygonTest(TransRect outer, TransRect inner)
        {
            return inner.Points.Any(p => Cv2.PointPolygonTest(outer.Points, p, false) <= 0);
        }

        public static Bitmap ResizeImage(Bitmap bmp, int width, int height)
        {
            using (var src = ToMat(bmp))
            using (var dst = new Mat())
            {
                var flags = width * height < bmp.Width * bmp.Height ? InterpolationFlags.Area : InterpolationFlags.Cubic;
                Cv2.Resize(src, dst, new Size(width, height), 0, 0, flags);
                return ToBitmap(dst, bmp);
            }
        }

        public static Bitmap ResizeImage(Bitmap bmp, float scale)
        {
            return ResizeImage(bmp, Math.Max(1, (int)Math.Round(bmp.Width * scale)), Math.Max(1, (int)Math.Round(bmp.Height * scale)));
        }

        /// <summary>
        /// Replaces everything outside the largest outline (grown by 10 pixels) with white.
        /// </summary>
        public static Bitmap AutoEdgeReplace(Bitmap bmp, int threshold)
        {
            return EdgeReplace(bmp, bmp, false, 10, threshold);
        }

        internal static Bitmap EdgeReplace(Bitmap source, Bitmap target, bool gray, int margin, int threshold)
        {
            using (var src = ToMat(source))
            using (var dst = ToMat(target))
            using (var outside = new Mat(src.Size(), MatType.CV_8UC1, Scalar.All(255)))
            {
                if (gray)
                {
                    using (var g = Gray(dst))
                    {
                        Cv2.CvtColor(g, dst, ColorConversionCodes.GRAY2BGR);
                    }
                }
                var rect = MaxArea(src, threshold, 0.1).FirstOrDefault();
                if (rect != null)
                {
                    Cv2.FillConvexPoly(outside, rect.Points.Select(p => new Point(p.X, p.Y)), Scalar.All(0));
                    if (margin > 0)
                    {
                        using (var kernel = Cv2.GetStructuringElement(MorphShapes.Rect, new Size(2 * margin + 1, 2 * margin + 1)))
                        {
                            Cv2.Erode(outside, outside, kernel);
                        }
                    }
                    dst.SetTo(Scalar.All(255), outside);
                }
                return ToBitmap(dst, target);
            }
        }

        internal static TransRect[] MaxArea(Mat src, int threshold, double minAreaRatio)
        {
            using (var mask = EdgeMask(src, threshold))
            {
                Cv2.FindContours(mask, out Point[][] contours, out _, RetrievalModes.External, ContourApproximationModes.ApproxSimple);
                double minArea = src.Width * src.Height * minAreaRatio;
                var best = contours.Where(c => c.Length > 2).Select(c => Cv2.ConvexHull(c)).Where(h => Cv2.ContourArea(h) >= minArea)
                    .OrderByDescending(h => Cv2.ContourArea(h)).FirstOrDefault();
                if (best == null)
                {
                    return new TransRect[0];
                }
                var approx = Cv2.ApproxPolyDP(best, 0.02 * Cv2.ArcLength(best, true), true);
                var box = Cv2.MinAreaRect(best);
                var points = approx.Length == 4 ? approx.Select(p => new Point2f(p.X, p.Y)).ToArray() : box.Points();
                return new[] { new TransRect { Angle = UprightAngle(box.Angle), Points = points.SortRectanglePoint2f() } };
            }
        }

        internal static Mat EdgeMask(Mat src, int threshold)
        {
            var mask = new Mat();
            using (var gray = Gray(src))
            {
                Cv2.GaussianBlur(gray, gray, new Size(5, 5), 0);
                double low = threshold;
                if (threshold <= 0)
                {
                    using (var tmp = new Mat())
                    {
                        low = Cv2.Threshold(gray, tmp, 0, 255, ThresholdTypes.Binary | ThresholdTypes.Otsu) / 2;
                    }
                }
                Cv2.Canny(gray, mask, low, low * 3);
                using (var kernel = Cv2.GetStructuringElement(MorphShapes.Rect, new Size(3, 3)))
                {
                    Cv2.Dilate(mask, mask, kernel, null, 2);
                }
            }
            return mask;
        }

        internal static Mat Warp(Mat src, Point2f[] points, float scale)
        {
            var p = points.SortRectanglePoint2f();
            double w = Math.Max(p[0].DistanceTo(p[1]), p[3].DistanceTo(p[2])) + 1;
            double h = Math.Max(p[0].DistanceTo(p[3]), p[1].DistanceTo(p[2])) + 1;
            int width = Math.Max(1, (int)Math.Round(w * scale)), height = Math.Max(1, (int)Math.Round(h * scale));
            var corners = new[] { new Point2f(0, 0), new Point2f(width - 1, 0), new Point2f(width - 1, height - 1), new Point2f(0, height - 1) };
            var dst = new Mat();
            using (var m = Cv2.GetPerspectiveTransform(p, corners))
            {
                Cv2.WarpPerspective(src, dst, m, new Size(width, height), InterpolationFlags.Cubic, BorderTypes.Replicate);
            }
            return dst;
        }

        internal static Mat Gray(Mat src)
        {
            var gray = new Mat();
            Cv2.CvtColor(src, gray, ColorConversionCodes.BGR2GRAY);
            return gray;
        }

        internal static Mat ToMat(Bitmap bmp)
        {
            var data = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            try
            {
                using (var view = Mat.FromPixelData(bmp.Height, bmp.Width, MatType.CV_8UC3, data.Scan0, data.Stride))
                {
                    return view.Clone();
                }
            }
            finally
            {
                bmp.UnlockBits(data);
            }
        }

        internal static Bitmap ToBitmap(Mat mat, Image like = null)
        {
            using (var bgr = new Mat())
            {
                if (mat.Channels() == 1)
                {
                    Cv2.CvtColor(mat, bgr, ColorConversionCodes.GRAY2BGR);
                }
                else
                {
                    mat.CopyTo(bgr);
                }
                var bmp = new Bitmap(bgr.Width, bgr.Height, PixelFormat.Format24bppRgb);
                var data = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
                try
                {
                    using (var view = Mat.FromPixelData(bgr.Rows, bgr.Cols, MatType.CV_8UC3, data.Scan0, data.Stride))
                    {
                        bgr.CopyTo(view);
                    }
                }
                finally
                {
                    bmp.UnlockBits(data);
                }
                KeepResolution(bmp, like);
                return bmp;
            }
        }

        internal static void KeepResolution(Bitmap bmp, Image like)
        {
            if (like != null && like.HorizontalResolution > 0 && like.VerticalResolution > 0)
            {
                bmp.SetResolution(like.HorizontalResolution, like.VerticalResolution);
            }
        }

        /// <summary>
        /// minAreaRect's angle brought into (0, 90]: 90 for an upright rectangle.
        /// </summary>
        internal static float UprightAngle(float angle)
        {
            angle %= 90;
            return angle <= 0 ? angle + 90 : angle;
        }
    }
}
