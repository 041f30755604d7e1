// Stands in for the engine's detected-outline type: an angle (OpenCV minAreaRect convention, 90 = upright)
// and the corner points of a quadrilateral in image pixels. Plain data, sorted with SortRectanglePoint2f.
using System;
using System.Drawing;
using System.Linq;
using OpenCvSharp;

namespace DorlanoScan.Engine
{
    public class TransRect
    {
        public float Angle { get; set; }

        public Point2f[] Points { get; set; }

        public TransRect()
        {
        }

        /// <summary>
        /// Corners in the order top-left, top-right, bottom-right, bottom-left.
        /// </summary>
        public TransRect(float angle, float x1, float y1, float x2, float y2, float x3, float y3, float x4, float y4)
        {
            Angle = angle;
            Points = new[] { new Point2f(x1, y1), new Point2f(x2, y2), new Point2f(x3, y3), new Point2f(x4, y4) };
        }

        public static PointF[] ToPointF(Point2f[] points)
        {
            return points.Select(p => new PointF(p.X, p.Y)).ToArray();
        }
    }

    public static class Point2fExtensions
    {
        /// <summary>
        /// Orders the points clockwise around their centre, starting with the top-left one:
        /// top-left, top-right, bottom-right, bottom-left for a quadrilateral.
        /// </summary>
        public static Point2f[] SortRectanglePoint2f(this Point2f[] points)
        {
            float cx = points.Average(p => p.X), cy = points.Average(p => p.Y);
            return points.OrderBy(p => Math.Atan2(p.Y - cy, p.X - cx)).ToArray();
        }
    }
}
