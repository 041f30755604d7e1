using System.Collections.Generic;
using DorlanoScan.Engine;
using BrileRa.Helper;

namespace BrileRa.Models
{
    /// <summary>
    /// 裁切详细数据
    /// </summary>
    public class CroppingNormalModel : CroppingBaseModel
    {
        /// <summary>
        /// Only MosaicRectList is created here. ListRect starts as null, so it must be assigned
        /// before Rotate is called.
        /// </summary>
        public CroppingNormalModel()
        {
            MosaicRectList = new List<MosaicModelRect>();
        }

        #region 显示区数据
        #region 旋转角度
        /// <summary>
        /// 旋转角度
        /// </summary>
        /// <value>The angle.</value>
        public double Angle;
        #endregion

        #region 2个坐标左上右下
        /// <summary>
        /// 左上角X
        /// </summary>
        /// <value>The left top point x.</value>
        public double LeftTopPointX;
        /// <summary>
        /// 左上角Y
        /// </summary>
        /// <value>The left top point y.</value>
        public double LeftTopPointY;
        /// <summary>
        /// 左下角X
        /// </summary>
        /// <value>The left bottom point x.</value>
        public double LeftBottomPointX;
        /// <summary>
        /// 左下角Y
        /// </summary>
        /// <value>The left bottom point y.</value>
        public double LeftBottomPointY;
        /// <summary>
        /// 右下角X
        /// </summary>
        /// <value>The right bottom point x.</value>
        public double RightBottomPointX;
        /// <summary>
        /// 右下角Y
        /// </summary>
        /// <value>The right bottom point y.</value>
        public double RightBottomPointY;
        /// <summary>
        /// 右上角X
        /// </summary>
        /// <value>The right top point x.</value>
        public double RightTopPointX;
        /// <summary>
        /// 右上角Y
        /// </summary>
        /// <value>The right top point y.</value>
        public double RightTopPointY;
        #endregion
        #region 4个坐标
        /// <summary>
        /// 左上端X坐标
        /// </summary>
        /// <value>The cropping left top point x.</value>
        public double CroppingLeftTopPointX;
        /// <summary>
        /// 左上端Y坐标
        /// </summary>
        /// <value>The cropping left top point y.</value>
        public double CroppingLeftTopPointY;
        /// <summary>
        /// 左下端X坐标
        /// </summary>
        /// <value>The cropping left bottom point x.</value>
        public double CroppingLeftBottomPointX;
        /// <summary>
        /// 左下端Y坐标
        /// </summary>
        /// <value>The cropping left bottom point y.</value>
        public double CroppingLeftBottomPointY;

        /// <summary>
        /// 右下端X坐标
        /// </summary>
        /// <value>The cropping right bottom point x.</value>
        public double CroppingRightBottomPointX;

        /// <summary>
        /// 右下端Y坐标
        /// </summary>
        /// <value>The cropping right bottom point y.</value>
        public double CroppingRightBottomPointY;

        /// <summary>
        /// 右上端X坐标
        /// </summary>
        /// <value>The cropping right top point x.</value>
        public double CroppingRightTopPointX;

        /// <summary>
        /// 右上端Y坐标
        /// </summary>
        /// <value>The cropping right top point y.</value>
        public double CroppingRightTopPointY;

        /// <summary>
        ///  条码的 X
        /// </summary>
        /// <value>The barcode left top point x.</value>
        public double BarcodeLeftTopPointX;

        /// <summary>
        /// 条码的 Y
        /// </summary>
        /// <value>The barcode left top point y.</value>
        public double BarcodeLeftTopPointY;

        /// <summary>
        /// 条码的 X
        /// </summary>
        /// <value>The barcode left bottom point x.</value>
        public double BarcodeLeftBottomPointX;

        /// <summary>
        /// 条码的 Y
        /// </summary>
        /// <value>The barcode left bottom point y.</value>
        public double BarcodeLeftBottomPointY;

        /// <summary>
        /// 条码的 X
        /// </summary>
        /// <value>The barcode right bottom point x.</value>
        public double BarcodeRightBottomPointX;

        /// <summary>
        /// 条码的 Y
        /// </summary>
        /// <value>The barcode right bottom point y.</value>
        public double BarcodeRightBottomPointY;

        /// <summary>
        /// 条码的 X
        /// </summary>
        /// <value>The barcode right top point x.</value>
        public double BarcodeRightTopPointX;

        /// <summary>
        /// 条码的 Y
        /// </summary>
        /// <value>The barcode right top point y.</value>
        public double BarcodeRightTopPointY;

        /// <summary>
        /// 摄像机对焦坐标
        /// </summary>
        /// <value>The book top point x.</value>
        public double BookTopPointX;
        /// <summary>
        /// 摄像机对焦坐标
        /// </summary>
        /// <value>The book top point y.</value>
        public double BookTopPointY;

        /// <summary>
        /// 摄像机对焦坐标
        /// </summary>
        /// <value>The book bottom point x.</value>
        public double BookBottomPointX;

        /// <summary>
        /// 摄像机对焦坐标
        /// </summary>
        /// <value>The book bottom point y.</value>
        public double BookBottomPointY;

        /// <summary>
        /// 马赛克模式的断片坐标
        /// </summary>
        /// <value>The mosaic rect list.</value>
        public List<MosaicModelRect> MosaicRectList;

        /// <summary>
        /// 左上角X
        /// </summary>
        /// <value>The left top point x.</value>
        public double MosaicLeftTopPointX;
        /// <summary>
        /// 左上角Y
        /// </summary>
        /// <value>The left top point y.</value>
        public double MosaicLeftTopPointY;
        /// <summary>
        /// 左下角X
        /// </summary>
        /// <value>The left bottom point x.</value>
        public double MosaicLeftBottomPointX;
        /// <summary>
        /// 左下角Y
        /// </summary>
        /// <value>The left bottom point y.</value>
        public double MosaicLeftBottomPointY;
        /// <summary>
        /// 右下角X
        /// </summary>
        /// <value>The right bottom point x.</value>
        public double MosaicRightBottomPointX;
        /// <summary>
        /// 右下角Y
        /// </summary>
        /// <value>The right bottom point y.</value>
        public double MosaicRightBottomPointY;
        /// <summary>
        /// 右上角X
        /// </summary>
        /// <value>The right top point x.</value>
        public double MosaicRightTopPointX;
        /// <summary>
        /// 右上角Y
        /// </summary>
        /// <value>The right top point y.</value>
        public double MosaicRightTopPointY;
        /// <summary>
        /// 显示区的转成原始图像的缩小倍数
        /// </summary>
        public float CameraImageScale { get; set; }
        #endregion

        #endregion

        #region 条码扫描
        /// <summary>
        /// 裁切详情
        /// </summary>
        /// <value>The list rect.</value>
        public List<TransRect> ListRect { get; set; }
        #region 读数架扫描
        /// <summary>
        /// 读数架扫描坐标
        /// </summary>
        /// <value>The cropping URL access left top point x.</value>
        public double CroppingUrlAccessLeftTopPointX { get; set; }
        /// <summary>
        /// 读数架扫描坐标
        /// </summary>
        /// <value>The cropping URL access left top point y.</value>
        public double CroppingUrlAccessLeftTopPointY { get; set; }
        /// <summary>
        /// 读数架扫描坐标
        /// </summary>
        /// <value>The cropping URL access right bottom point x.</value>
        public double CroppingUrlAccessRightBottomPointX { get; set; }
        /// <summary>
        /// 读数架扫描坐标
        /// </summary>
        /// <value>The cropping URL access right bottom point y.</value>
        public double CroppingUrlAccessRightBottomPointY { get; set; }
        #endregion
        #endregion

        #region 副摄像头
        /// <summary>
        /// 副摄像头拍摄原图宽
        /// </summary>
        /// <value>The width of the sub camera image.</value>
        public double SubCameraImageWidth { get; set; }
        /// <summary>
        /// 副摄像头拍摄原图高
        /// </summary>
        /// <value>The height of the sub camera image.</value>
        public double SubCameraImageHeight { get; set; }
        /// <summary>
        /// 副摄像头显示区的转成原始图像的缩小倍数
        /// </summary>
        /// <value>The sub camera image scale.</value>
        public double SubCameraImageScale { get; set; }
        /// <summary>
        /// 副摄像头裁切偏移坐标
        /// </summary>
        /// <value>The sub camera image left.</value>
        public double SubCameraImageLeft;
        /// <summary>
        /// 副摄像头裁切偏移坐标
        /// </summary>
        /// <value>The sub camera image top.</value>
        public double SubCameraImageTop;
        /// <value>The sub camera image left top point x.</value>
        public double SubCameraImageLeftTopPointX;
        /// <value>The sub camera image left top point y.</value>
        public double SubCameraImageLeftTopPointY;
        #endregion

        #region 旋转更新坐标
        /// <summary>
        /// 旋转更新坐标.
        /// </summary>
        /// <param name="angle">Angle.</param>
        /// <param name="w">The width.</param>
        /// <param name="h">The height.</param>
        public void Rotate(double angle, double w, double h)
        {
            // Barcode rectangle points are rotated first and written back truncated to whole
            // numbers. For example, 12.9 is stored as 12, so repeated rotations can drift by a
            // pixel.
            for (int i = 0; i < ListRect.Count; i++)
            {
                for (int v = 0; v < ListRect[i].Points.Length; v++)
                {
                    double x = ListRect[i].Points[v].X, y = ListRect[i].Points[v].Y;
                    PointHelper.RotatePoint(angle, ref x, ref y, w, h);
                    ListRect[i].Points[v].X = (int)x;
                    ListRect[i].Points[v].Y = (int)y;
                }
            }
            //显示区数据
            PointHelper.RotatePoint(angle, ref LeftTopPointX, ref LeftTopPointY, w, h);
            PointHelper.RotatePoint(angle, ref LeftBottomPointX, ref LeftBottomPointY, w, h);
            PointHelper.RotatePoint(angle, ref RightTopPointX, ref RightTopPointY, w, h);
            PointHelper.RotatePoint(angle, ref RightBottomPointX, ref RightBottomPointY, w, h);

            // The crop corners and the book points go through the same angle and dimensions, so
            // every coordinate set stays aligned with the rotated image.
            RotatePoint(angle, w, h);

            RotateBookPoint(angle, w, h);

            // Each mosaic rectangle has all four corners rotated before any of them is reassigned.
            // The switch below then reads the already rotated values.
            foreach (var item in MosaicRectList)
            {
                PointHelper.RotatePoint(angle, ref item.LeftBottomX, ref item.LeftBottomY, w, h);
                PointHelper.RotatePoint(angle, ref item.TopLeftX, ref item.TopLeftY, w, h);
                PointHelper.RotatePoint(angle, ref item.TopRightX, ref item.TopRightY, w, h);
                PointHelper.RotatePoint(angle, ref item.BottomRightX, ref item.BottomRightY, w, h);
                // The angle is truncated to an int, so only exact multiples of 90 reassign
                // corners. Any other angle, and also 0 or 360, leaves the rotated corners as they
                // are.
                switch ((int)angle)
                {
                    // After a quarter turn, the rotated bottom-left corner becomes the new
                    // top-left and the rotated top-right becomes the new bottom-right. This keeps
                    // TopLeft and BottomRight as the opposite pair.
                    case 90:
                    case -270:
                        item.TopLeftX = item.LeftBottomX;
                        item.TopLeftY = item.LeftBottomY;

                        item.BottomRightX = item.TopRightX;
                        item.BottomRightY = item.TopRightY;

                        break;
                    // A half turn swaps the two corners, and the temporary values keep the old
                    // top-left from being lost. LeftBottom and TopRight are left exactly as
                    // rotated.
                    case 180:
                    case -180:
                        double oldTopLeftX = item.TopLeftX;
                        double oldTopLeftY = item.TopLeftY;
                        item.TopLeftX = item.BottomRightX;
                        item.TopLeftY = item.BottomRightY;
                        item.BottomRightX = oldTopLeftX;
                        item.BottomRightY = oldTopLeftY;
                        break;
                    // The opposite quarter turn takes top-left from the rotated top-right and
                    // bottom-right from the rotated bottom-left.
                    case 270:
                    case -90:
                        item.TopLeftX = item.TopRightX;
                        item.TopLeftY = item.TopRightY;
                        item.BottomRightX = item.LeftBottomX;
                        item.BottomRightY = item.LeftBottomY;
                        break;
                }
            }
        }
        #region 旋转内容
        /// <summary>
        /// 裁切坐标旋转
        /// </summary>
        /// <param name="angle">Angle.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        void RotatePoint(double angle, double width, double height)
        {
            // The order of the four corners does not matter, because each pair is rotated on its
            // own.
            PointHelper.RotatePoint(angle, ref CroppingLeftTopPointX, ref CroppingLeftTopPointY, width, height);
            PointHelper.RotatePoint(angle, ref CroppingLeftBottomPointX, ref CroppingLeftBottomPointY, width, height);
            PointHelper.RotatePoint(angle, ref CroppingRightTopPointX, ref CroppingRightTopPointY, width, height);
            PointHelper.RotatePoint(angle, ref CroppingRightBottomPointX, ref CroppingRightBottomPointY, width, height);
        }


        /// <summary>
        /// 书籍旋转
        /// </summary>
        /// <param name="angle">Angle.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        void RotateBookPoint(double angle, double width, double height)
        {
            // Only the top and bottom book points are stored, so two rotations cover them.
            PointHelper.RotatePoint(angle, ref BookTopPointX, ref BookTopPointY, width, height);
            PointHelper.RotatePoint(angle, ref BookBottomPointX, ref BookBottomPointY, width, height);
        }
        #endregion
        #endregion
    }
}
