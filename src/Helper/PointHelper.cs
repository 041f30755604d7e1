/*
 * Converts a point between image coordinates before and after a rotation, and copies the four
 * corner points of an image into a page model.
 */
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
            // The angle is negated and turned into radians. W and H are the bounding box of the
            // rotated image, so a 200 by 100 image turned 90 degrees maps into a box about 100 by
            // 200.
            var q = (0 - angle) * Math.PI / 180;
            var cosq = Math.Cos(q);
            var sinq = Math.Sin(q);
            double centerX = w * 0.5, centerY = h * 0.5;
            var W = Math.Abs(w * cosq) + Math.Abs(h * sinq);
            var H = Math.Abs(h * cosq) + Math.Abs(w * sinq);

            // Rotates the offset from the old center, then shifts it by the new center so the
            // result lies inside the rotated box.
            double rotatedX = (x - centerX) * cosq + (y - centerY) * sinq;
            double rotatedY = (y - centerY) * cosq - (x - centerX) * sinq;
            double newCenterX = W * 0.5, newCenterY = H * 0.5;

            // The results are truncated to whole numbers, although they are stored back as
            // doubles.
            x = (int) (rotatedX + newCenterX);
            y = (int) (rotatedY + newCenterY);
        }

        public static void CopyPointFromImageInfoModel(BasePageModel page, ImageInfoModel imageInfo)
        {
            // Copies every corner coordinate from the image into the page; nothing is checked or
            // converted.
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
