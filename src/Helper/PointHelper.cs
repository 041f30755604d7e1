using System;
using BrileRa.Models;

namespace BrileRa.Helper
{
    public class PointHelper
    {
        /// <summary>
        ///     旋转角度坐标
        /// </summary>
        public static void RotatePoint(double angle, ref double x, ref double y, double w, double h)
        {
            // The angle is negated to give the rotation direction, then turned into radians.
            var q = (0 - angle) * Math.PI / 180;
            var cosq = Math.Cos(q);
            var sinq = Math.Sin(q);
            double JT = w * 0.5, BT = h * 0.5;
            // Size of the rotated image box; for a 90° turn of 400×300 this gives W=300 and H=400.
            var W = Math.Abs(w * cosq) + Math.Abs(h * sinq);
            var H = Math.Abs(h * cosq) + Math.Abs(w * sinq);

            // The point is moved relative to the old centre, rotated, then moved relative to the
            // new centre.
            double jt = (x - JT) * cosq + (y - BT) * sinq;
            double bt = (y - BT) * cosq - (x - JT) * sinq;
            double JT_2 = W * 0.5, BT_2 = H * 0.5;

            // The fraction is cut off, so the results are whole pixels.
            x = (int) (jt + JT_2);
            y = (int) (bt + BT_2);
        }

        public static void CopyPointFromImageInfoModel(BasePageModel page, ImageInfoModel imageInfo)
        {
            page.LeftTopPointX = imageInfo.LeftTopPointX;
            page.LeftTopPointY = imageInfo.LeftTopPointY;
            page.RightTopPointX = imageInfo.RightTopPointX;
            page.RightTopPointY = imageInfo.RightTopPointY;
            page.RightBottomPointX = imageInfo.RightBottomPointX;
            page.RightBottomPointY = imageInfo.RightBottomPointY;
            page.LeftBottomPointX = imageInfo.LeftBottomPointX;
            page.LeftBottomPointY = imageInfo.LeftBottomPointY;
        }
    }
}
