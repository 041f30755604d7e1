/*
 * Builds a scan's output pages from a capture and then processes them one page at a time. Cropping
 * resets captureModel.DstList from the source bitmap Src, adds one bitmap per page, and returns
 * each page's corner coordinates. ImageProcess then takes a page index into DstList and runs edge
 * restore, watermark and colour effect in that order, replacing the entry with a clone after each
 * step. The other methods save or convert bitmaps to files with a set DPI and JPEG quality, join
 * two image files into one JPEG, or draw a sub-camera image onto Src. The thresholds come from
 * App.Settings.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using DorlanoScan.Core;
using Mouse = System.Windows.Input.Mouse;
using DorlanoScan.Engine;
using BrileRa.Enums;
using BrileRa.Models;
using HandyControl.Controls;
using HandyControl.Data;
using GalaSoft.MvvmLight.Messaging;
using MsgBox = HandyControl.Controls.MessageBox;
using Point = System.Windows.Point;
using Point2f = OpenCvSharp.Point2f;
using BrileRa.Properties;
using System.Text;

using System.Windows.Forms;

namespace BrileRa
{
    /// <summary>
    /// (ImageProcessHelper) 圖片處理小幫手
    /// </summary>
    public class ImageProcessHelper
    {
        /// <summary>
        /// 圖片處理
        /// </summary>
        /// <param name="captureModel"></param>
        /// <param name="index"></param>
        public static void ImageProcess(CaptureModel captureModel, int index)
        {
            //圖片邊框修復 (如果有的話)
            ImageEdgeRestore(captureModel, index);
            //圖片浮水印 (如果有的話)
            ImageProcessWaterMark(captureModel, index);
            //圖片校正處理
            ImageProcessEffect(captureModel, index);
        }

        /// <summary>
        /// 圖片輸出
        /// </summary>
        /// <param name="bmp"></param>
        /// <param name="newPath"></param>
        /// <param name="output"></param>
        public static void ImageOutput(Bitmap bmp, string newPath, OutputFormat output, float xDpi, float yDpi, int quanlity = 100)
        {
            // A null bitmap is skipped without an exception and nothing is written.
            if (bmp != null)
            {
                // SetResolution changes only the DPI metadata, not the pixels. The change stays on
                // the caller's bitmap after the call returns.
                bmp.SetResolution(xDpi, yDpi);
                // Only JPG, BMP, PNG and TIF write a file here. Every other format, including all
                // the PDF, document and video values, falls through and saves nothing.
                switch (output)
                {
                    // None means no output, so no file is created.
                    case OutputFormat.None:
                        break;
                    case OutputFormat.JPG:
                        // JPEG is the only case that goes through an explicit codec. The other
                        // three cases use the format's default encoder and ignore quanlity.
                        ImageCodecInfo ici = ImageProcessMethods.GetEncoder(ImageFormat.Jpeg);
                        EncoderParameters eps = new EncoderParameters(1);
                        // quanlity is widened to long for the JPEG quality parameter, whose scale
                        // runs from 0 to 100. The default of 100 gives the least compression.
                        eps.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quanlity);
                        bmp.Save(newPath, ici, eps);
                        break;
                    case OutputFormat.BMP:
                        bmp.Save(newPath, ImageFormat.Bmp);
                        break;
                    case OutputFormat.PNG:
                        bmp.Save(newPath, ImageFormat.Png);
                        break;
                    case OutputFormat.TIF:
                        bmp.Save(newPath, ImageFormat.Tiff);
                        break;
                    case OutputFormat.PDF:
                        break;
                    case OutputFormat.PDF_Searchable:
                        break;
                    case OutputFormat.PDF_Text:
                        break;
                    case OutputFormat.Text:
                        break;
                    case OutputFormat.Word:
                        break;
                    case OutputFormat.Excel:
                        break;
                    case OutputFormat.AVI:
                        break;
                    case OutputFormat.WMV:
                        break;
                    case OutputFormat.FLV:
                        break;
                    case OutputFormat.MP4:
                        break;
                    case OutputFormat.Excel_JPG:
                        break;
                    case OutputFormat.Text_JPG:
                        break;
                    case OutputFormat.Epub:
                        break;
                    case OutputFormat.Epub_Text:
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// 儲存圖片
        /// </summary>
        /// <param name="bmp"></param>
        /// <param name="newPath"></param>
        /// <param name="xDpi"></param>
        /// <param name="yDpi"></param>
        /// <param name="quanlity"></param>
        public static void SaveImage(Bitmap bmp, string newPath, float xDpi, float yDpi, int quanlity = 100)
        {
            // Every image is written as JPEG whatever extension newPath has, because the codec is
            // fixed. A null bitmap writes nothing.
            if (bmp != null)
            {
                // The DPI is stamped on the caller's bitmap before encoding, so the saved file
                // carries xDpi and yDpi.
                bmp.SetResolution(xDpi, yDpi);
                ImageCodecInfo ici = ImageProcessMethods.GetEncoder(ImageFormat.Jpeg);
                EncoderParameters eps = new EncoderParameters(1);
                eps.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quanlity);
                bmp.Save(newPath, ici, eps);
            }
        }

        /// <summary>
        /// 邊框修復
        /// </summary>
        /// <param name="captureModel"></param>
        /// <param name="index"></param>
        public static void ImageEdgeRestore(CaptureModel captureModel, int index)
        {
            // When edge restore is off, the page at index is left untouched.
            if (captureModel.IsEdgeRestore)
            {
                Bitmap bmp = captureModel.DstList[index];
                // The rectangle found with the AdvancedThreshold setting is what tells
                // AutoEdgeRestore which area to rebuild.
                Rectangle rectangle = bmp.FindMinEdgeRectangle(App.Settings.AdvancedThreshold);
                bmp = bmp.AutoEdgeRestore(rectangle);
                // A clone of the result replaces the list entry. The bitmap that was there before
                // is not disposed here.
                captureModel.DstList[index] = (Bitmap)bmp.Clone();
            }
        }

        /// <summary>
        /// 邊框替換
        /// </summary>
        /// <param name="captureModel"></param>
        /// <param name="index"></param>
        public static void ImageEdgeReplace(CaptureModel captureModel, int index)
        {
            // When edge replace is off, the page keeps its current bitmap.
            if (captureModel.IsEdgeReplace)
            {
                Bitmap bmp = captureModel.DstList[index];
                // The first argument is true only for the GrayColor setting. It is passed along
                // with a fixed 10 and the AreplaceThreshold setting.
                bmp = bmp.AutoEdgeReplace(captureModel.OutputInfo.ImageSetting == ImageEffect.GrayColor,10, App.Settings.AreplaceThreshold);
                captureModel.DstList[index] = (Bitmap)bmp.Clone();
            }
        }

        /// <summary>
        /// 把參考底圖融合到掃描圖像
        /// </summary>
        /// <param name="captureModel"></param>
        public static void ImageMergeImages(CaptureModel captureModel)
        {
            //剪裁區域
            float x = (float)((captureModel.CroppingModel.SubCameraImageLeftTopPointX
                        - captureModel.CroppingModel.SubCameraImageLeft)
                        / captureModel.CroppingModel.SubCameraImageScale);
            // Both offsets turn display coordinates into Src pixels. The frame's on-screen offset
            // is subtracted and the result divided by the display scale. For example,
            // LeftTopPointX 250, Left 50 and scale 0.5 give x = 400.
            float y = (float)((captureModel.CroppingModel.SubCameraImageLeftTopPointY
                        - captureModel.CroppingModel.SubCameraImageTop)
                        / captureModel.CroppingModel.SubCameraImageScale);

            // The sub-camera frame size is scaled the same way, so 300 display units at scale 0.5
            // become 600 pixels. The cast to int drops any fraction.
            int width = (int)(captureModel.CroppingModel.SubCameraImageWidth / captureModel.CroppingModel.SubCameraImageScale);
            int height = (int)(captureModel.CroppingModel.SubCameraImageHeight / captureModel.CroppingModel.SubCameraImageScale);

            // A frame that starts left of or above the image is moved to the edge.
            if (x < 0)
            {
                x = 0;
            }
            if (y < 0)
            {
                y = 0;
            }

            // An overflowing frame is moved left so that it ends at Src's right edge. With
            // Src.Width 1000, x 500 and width 600, x becomes 400. This runs after the zero clamp,
            // so a frame wider than Src ends up with a negative x.
            if ((x + width) > captureModel.Src.Width)
            {
                x = captureModel.Src.Width - width;
            }

            // The bottom edge is clamped the same way, using Src.Height.
            if ((y + height) > captureModel.Src.Height)
            {
                y = captureModel.Src.Height - height;
            }

            // The Graphics object draws straight onto Src, so the merge changes the capture's
            // source bitmap in place rather than a copy.
            using (Graphics graphics = Graphics.FromImage(captureModel.Src))
            {
                //只融合輔助相機看得部分的底圖
                using (Image subCameraImage = captureModel.SubCameraSrcPath.FileToBitmap().ResizeImageLimit(new Size(width, height)))
                {
                    // The sub-camera file is loaded and resized to the computed width and height,
                    // then drawn with its top-left at the clamped (x, y).
                    graphics.DrawImage(subCameraImage, new PointF(x, y));
                }
            }
        }

        /// <summary>
        /// 圖片校正處理
        /// </summary>
        /// <param name="captureModel"></param>
        /// <param name="index"></param>
        public static void ImageProcessEffect(CaptureModel captureModel, int index)
        {
            // bmp starts as the list entry itself. bmpTemp keeps an untouched copy for the
            // edge-replace step, which needs both the original and the processed image.
            Bitmap bmp = captureModel.DstList[index];
            Bitmap bmpTemp = (Bitmap)captureModel.DstList[index].Clone();
            // Only GrayColor, BlackAndWhite and FilterColor change the image. FilterColor uses the
            // RetainColorThreshold setting, and any other setting leaves bmp as the original
            // entry.
            switch (captureModel.OutputInfo.ImageSetting)
            {
                case ImageEffect.GrayColor:
                    bmp = bmp.Grayscale();
                    break;
                case ImageEffect.BlackAndWhite:
                    bmp = bmp.BlackAndWhite();
                    break;
                case ImageEffect.FilterColor:
                    bmp = bmp.FilterColor(App.Settings.RetainColorThreshold);
                    break;
                default:
                    break;
            }

            //邊框替換
            if (captureModel.IsEdgeReplace)
            {
                // AutoEdgeReplace is called on the pre-effect copy with the effect result as its
                // argument. Its grayscale flag is true only for GrayColor, and it also gets 10 and
                // the AreplaceThreshold setting.
                bmp = bmpTemp.AutoEdgeReplace(bmp, captureModel.OutputInfo.ImageSetting == ImageEffect.GrayColor,10, App.Settings.AreplaceThreshold);
                captureModel.DstList[index] = (Bitmap)bmp.Clone();
            }
            else
            {
                // Without edge replace, the effect result is stored as a clone. With no effect
                // selected, that is a clone of the original entry.
                captureModel.DstList[index] = (Bitmap)bmp.Clone();
            }

            // Only the temporary copy is disposed. The earlier list entry and the effect result
            // are not released here.
            bmpTemp.Dispose();
        }

        /// <summary>
        /// 圖片浮水印
        /// </summary>
        /// <param name="captureModel"></param>
        /// <param name="index"></param>
        public static void ImageProcessWaterMark(CaptureModel captureModel, int index)
        {
            // The page is read by index, so DstList must already hold an entry at index, as filled
            // by Cropping.
            Bitmap bmp = captureModel.DstList[index];
            //浮水印處理
            WatermarkParameterModel wpm = captureModel.WatermarkParameter;
            // A disabled watermark leaves the page exactly as it was, and the colour effect below
            // is not applied either.
            if (wpm.IsEnable)
            {
                // Content is run through NameParser first. If the resulting string names an image
                // file, that image becomes the watermark; otherwise the parsed string is drawn as
                // text.
                string content = new NameParser(NameParserType.FilePath).Parse(wpm.Content);
                if (content.IsImageFile())
                {
                    System.Drawing.Image watermarkImg = content.FileToImage();
                    bmp = (Bitmap)bmp.InsertImageWatermark(watermarkImg, wpm.Position);
                }
                else
                {
                    // When no colour is set the text is red. Otherwise the stored A, R, G and B
                    // values are copied into a System.Drawing colour.
                    System.Drawing.Color color = wpm.Color != null ? Color.FromArgb(wpm.Color.Value.A, wpm.Color.Value.R, wpm.Color.Value.G, wpm.Color.Value.B) : Color.Red;
                    // The text watermark uses the stored font family, size, style, position and
                    // opacity. The size is cast to float for the drawing call.
                    bmp = (Bitmap)bmp.InsertTextWatermark(content, wpm.FontFamily, (float)wpm.FontSize, color, wpm.Style, wpm.Position, wpm.Opacity);
                }

                //重新灰階
                switch (captureModel.OutputInfo.ImageSetting)
                {
                    // The colour effect is applied again after the watermark so the mark matches
                    // the page's colour mode. ImageProcess then calls ImageProcessEffect, so a
                    // watermarked page goes through the effect twice.
                    case ImageEffect.GrayColor:
                        bmp = bmp.Grayscale();
                        break;
                    case ImageEffect.BlackAndWhite:
                        bmp = bmp.BlackAndWhite();
                        break;
                    case ImageEffect.FilterColor:
                        bmp = bmp.FilterColor(App.Settings.RetainColorThreshold);
                        break;
                    default:
                        break;
                }
                // A clone of the watermarked, re-effected bitmap replaces the page.
                captureModel.DstList[index] = (Bitmap)bmp.Clone();
            }
        }

        /// <summary>
        /// 效果預覽時，先做底圖的旋轉處理
        /// </summary>
        /// <param name="captureModel"></param>
        /// <returns></returns>
        public static void ImageProcessRotatePrview(CaptureModel captureModel)
        {
            // bmp is Src itself, so RotateFlip turns the capture's source image in place. A null
            // Src is skipped.
            Bitmap bmp = captureModel.Src;
            if (bmp != null)
            {
                // An angle of 0 changes nothing. Otherwise the cropping model is rotated first,
                // while bmp still has its pre-rotation width and height, so the crop shapes follow
                // the image.
                if (captureModel.VideoAngle != 0)
                {
                    //剪裁設定需要同步旋轉
                    captureModel.CroppingModel.Rotate(captureModel.VideoAngle, bmp.Width, bmp.Height);

                    // Only 90, 180 and 270 turn the bitmap. The GDI+ RotateFlip values turn it
                    // clockwise.
                    if (captureModel.VideoAngle == 90)
                    {
                        bmp.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    }

                    if (captureModel.VideoAngle == 180)
                    {
                        bmp.RotateFlip(RotateFlipType.Rotate180FlipNone);
                    }

                    if (captureModel.VideoAngle == 270)
                    {
                        bmp.RotateFlip(RotateFlipType.Rotate270FlipNone);
                    }
                }
            }
        }

        /// <summary>
        /// 多種類型裁剪方式
        /// </summary>
        /// <param name="captureModel"></param>
        /// <returns></returns>
        public static List<ImageInfoModel> Cropping(CaptureModel captureModel)
        {
            // One ImageInfoModel is added per output page. Each records the page's path and its
            // four corners.
            List<ImageInfoModel> list = new List<ImageInfoModel>();
            // bmp is the source bitmap itself, not a copy, and every page below is cut from it.
            Bitmap bmp = captureModel.Src;
            //先把BitmapList處理掉
            captureModel.DstList = new List<Bitmap>();
            // detectionPoints stays null when no detection runs or nothing is found. The saved
            // rectangles in ListRect are then used.
            TransRect[] detectionPoints = null;
            // The cast yields null when CroppingModel is not a CroppingNormalModel. In that case
            // only the else branch below is reached.
            CroppingNormalModel normalParameter = captureModel.CroppingModel as CroppingNormalModel;
            // Page separation takes priority. The Cropping type is only checked on its own when
            // Separate is None.
            if (normalParameter != null && normalParameter.Separate != SeparateType.None)
            {
                SeparateType separate = normalParameter.Separate;
                switch (separate)
                {
                    case SeparateType.SinglePage:
                        // Single-page detection uses the ManualThreshold setting, and only the
                        // first detected rectangle is used.
                        detectionPoints = bmp.AutoDetectionSinglePagePoints(App.Settings.ManualThreshold);
                        // With no saved rectangle, SinglePage adds nothing, so both DstList and
                        // the returned list stay empty.
                        if(normalParameter.ListRect.Count > 0)
                        {
                            TransRect rect = normalParameter.ListRect[0];
                            // A detected rectangle replaces the saved one. The saved one only
                            // serves as a fallback when detection returns nothing.
                            if (detectionPoints != null && detectionPoints.Length > 0)
                            {
                                rect = detectionPoints[0];
                            }
                            // The corners are sorted so that index 0 is left-top, 1 right-top, 2
                            // right-bottom and 3 left-bottom, as the assignments below read them.
                            Point2f[] point2fs = rect.Points.SortRectanglePoint2f();
                            // The page is cut from the full source using the chosen rectangle's
                            // angle and points.
                            Bitmap newBmp = bmp.ExtractSinglePageImage(rect.Angle, rect.Points);
                           ImageInfoModel imi;

                            switch (normalParameter.Cropping)
                            {
                                case CroppingType.Automatic:
                                    // Automatic cropping searches the extracted page for its
                                    // largest area. If one is found, the page is warped at scale 1
                                    // and the recorded corners switch to that area's points, which
                                    // are in the extracted page's coordinates rather than Src's.
                                    var rectList = newBmp.DetectionMaxAreaPoints();
                                    if ((rectList != null) && (rectList.Length > 0))
                                    {
                                        newBmp = newBmp.PerspectiveTransformation(rectList[0].Angle, rectList[0].Points,1f);
                                        point2fs = rectList[0].Points.SortRectanglePoint2f();
                                    }
                                    break;
                                // Page flattening goes through disk. The page is saved as JPEG to
                                // DstPathList[0] and GeometricTransformation reads it from there
                                // using the Caches folder. Black areas are then cropped with 20
                                // and true, and the result is saved and reloaded from the same
                                // path. DstPathList[0] must therefore be writable, and it ends up
                                // holding the flattened page.
                                case CroppingType.PageFlattening:
                                    newBmp.Save(captureModel.DstPathList[0], System.Drawing.Imaging.ImageFormat.Jpeg);
                                    newBmp = ConvertOcrHelper.GeometricTransformation(captureModel.DstPathList[0], $"{App.StartupPath}\\Caches\\");
                                    newBmp = newBmp.AutoCropBlackAreas(20, true);
                                    newBmp.Save(captureModel.DstPathList[0], System.Drawing.Imaging.ImageFormat.Jpeg);
                                    newBmp = captureModel.DstPathList[0].FileToBitmap();
                                    break;
                                default:
                                    break;
                            }

                            captureModel.DstList.Add(newBmp);
                            imi = new ImageInfoModel();
                            // The page's path is always the first destination path, because
                            // single-page mode has only one output.
                            imi.Path = captureModel.DstPathList[0];
                            imi.LeftTopPointX = point2fs[0].X;
                            imi.LeftTopPointY = point2fs[0].Y;
                            imi.RightTopPointX = point2fs[1].X;
                            imi.RightTopPointY = point2fs[1].Y;
                            imi.LeftBottomPointX = point2fs[3].X;
                            imi.LeftBottomPointY = point2fs[3].Y;
                            imi.RightBottomPointX = point2fs[2].X;
                            imi.RightBottomPointY = point2fs[2].Y;
                            list.Add(imi);
                        }
                        break;
                    case SeparateType.DoublePageLeftToRight:
                        //自動手動判斷
                        if (captureModel.IsManualPaging)
                        {
                            // Manual paging splits the page using the book's stored top and bottom
                            // points, cast to float. Without manual paging, automatic detection is
                            // used with the ManualThreshold setting.
                            detectionPoints = bmp.ManualDetectionMultiplePagePoints((float)normalParameter.BookTopPointX, (float)normalParameter.BookTopPointY, (float)normalParameter.BookBottomPointX, (float)normalParameter.BookBottomPointY);
                        }
                        else
                        {
                            detectionPoints = bmp.AutoDetectionMultiplePagePoints(App.Settings.ManualThreshold);
                        }


                        if (normalParameter.ListRect.Count > 0)
                        {
                            // The number of pages comes from ListRect, not from detection.
                            // Detected rectangle i replaces saved rectangle i only when detection
                            // found more than i rectangles.
                            for (int i = 0; i < normalParameter.ListRect.Count; i++)
                            {
                                //底圖
                                TransRect rect = normalParameter.ListRect[i];
                                if (detectionPoints != null && detectionPoints.Length > i)
                                {
                                    //如果有切割的線，依據線切割結果回傳
                                    rect = detectionPoints[i];
                                }
                                // Corner indexes follow the same left-top, right-top,
                                // right-bottom, left-bottom order as in single-page mode.
                                Point2f[] point2fs = rect.Points.SortRectanglePoint2f();
                                //變型校正
                                Bitmap newBmp = bmp.ExtractSinglePageImage(rect.Angle, rect.Points);

                                ImageInfoModel imi;
                                switch( normalParameter.Cropping)
                                {
                                    // Same Automatic step as single page: a page is warped only
                                    // when a largest area is found inside it.
                                    case CroppingType.Automatic:
                                        var rectList = newBmp.DetectionMaxAreaPoints();
                                        if ((rectList != null) && (rectList.Length > 0))
                                        {
                                            newBmp = newBmp.PerspectiveTransformation(rectList[0].Angle, rectList[0].Points,1f);
                                            point2fs = rectList[0].Points.SortRectanglePoint2f();
                                        }
                                        break;
                                    case CroppingType.PageFlattening:
                                        // Each page round-trips through its own DstPathList[i].
                                        // DstPathList needs at least as many entries as ListRect.
                                        newBmp.Save(captureModel.DstPathList[i], System.Drawing.Imaging.ImageFormat.Jpeg);
                                        newBmp = ConvertOcrHelper.GeometricTransformation(captureModel.DstPathList[i], $"{App.StartupPath}\\Caches\\");
                                        newBmp = newBmp.AutoCropBlackAreas(20, true);
                                        newBmp.Save(captureModel.DstPathList[i], System.Drawing.Imaging.ImageFormat.Jpeg);
                                        newBmp = captureModel.DstPathList[i].FileToBitmap();
                                        break;
                                    default:
                                        break;
                                }

                                // Left-to-right pages are appended, so DstList keeps the ListRect
                                // order.
                                captureModel.DstList.Add(newBmp);

                                imi = new ImageInfoModel();
                                imi.Path = captureModel.DstPathList[i];
                                imi.LeftTopPointX = point2fs[0].X;
                                imi.LeftTopPointY = point2fs[0].Y;
                                imi.RightTopPointX = point2fs[1].X;
                                imi.RightTopPointY = point2fs[1].Y;
                                imi.LeftBottomPointX = point2fs[3].X;
                                imi.LeftBottomPointY = point2fs[3].Y;
                                imi.RightBottomPointX = point2fs[2].X;
                                imi.RightBottomPointY = point2fs[2].Y;
                                list.Add(imi);
                            }
                        }
                        break;
                    case SeparateType.DoublePageRightToLeft:
                        // Splitting works the same way as left-to-right: manual points when paging
                        // is manual, automatic detection otherwise.
                        if (captureModel.IsManualPaging)
                        {
                            detectionPoints = bmp.ManualDetectionMultiplePagePoints((float)normalParameter.BookTopPointX, (float)normalParameter.BookTopPointY, (float)normalParameter.BookBottomPointX, (float)normalParameter.BookBottomPointY);
                        }
                        else
                        {
                            detectionPoints = bmp.AutoDetectionMultiplePagePoints(App.Settings.ManualThreshold);
                        }
                        if (normalParameter.ListRect.Count > 0)
                        {
                            for (int i = 0; i < normalParameter.ListRect.Count; i++)
                            {
                                TransRect rect = normalParameter.ListRect[i];
                                if (detectionPoints != null && detectionPoints.Length > i)
                                {
                                    rect = detectionPoints[i];
                                }
                                Point2f[] point2fs = rect.Points.SortRectanglePoint2f();
                                Bitmap newBmp = bmp.ExtractSinglePageImage(rect.Angle, rect.Points);
                                
                                ImageInfoModel imi;
                                switch (normalParameter.Cropping)
                                {
                                    case CroppingType.Automatic:
                                        var rectList = newBmp.DetectionMaxAreaPoints();
                                        if ((rectList != null) && (rectList.Length > 0))
                                        {
                                            newBmp = newBmp.PerspectiveTransformation(rectList[0].Angle, rectList[0].Points,1f);
                                            point2fs = rectList[0].Points.SortRectanglePoint2f();
                                        }
                                        break;
                                    case CroppingType.PageFlattening:
                                        newBmp.Save(captureModel.DstPathList[i], System.Drawing.Imaging.ImageFormat.Jpeg);
                                        newBmp = ConvertOcrHelper.GeometricTransformation(captureModel.DstPathList[i], $"{App.StartupPath}\\Caches\\");
                                        newBmp = newBmp.AutoCropBlackAreas(20, true);
                                        newBmp.Save(captureModel.DstPathList[i], System.Drawing.Imaging.ImageFormat.Jpeg);
                                        newBmp = captureModel.DstPathList[i].FileToBitmap();
                                        break;
                                    default:
                                        break;
                                }


                                // Inserting at 0 stores the pages in reverse. The info list is
                                // still added in loop order with DstPathList[i]. With two
                                // rectangles, DstList holds [page 1, page 0] while the returned
                                // list holds [info 0, info 1].
                                captureModel.DstList.Insert(0, newBmp);
                                imi = new ImageInfoModel();
                                imi.Path = captureModel.DstPathList[i];
                                imi.LeftTopPointX = point2fs[0].X;
                                imi.LeftTopPointY = point2fs[0].Y;
                                imi.RightTopPointX = point2fs[1].X;
                                imi.RightTopPointY = point2fs[1].Y;
                                imi.LeftBottomPointX = point2fs[3].X;
                                imi.LeftBottomPointY = point2fs[3].Y;
                                imi.RightBottomPointX = point2fs[2].X;
                                imi.RightBottomPointY = point2fs[2].Y;
                                list.Add(imi);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // With no separation, the Cropping type alone decides the output.
                switch (normalParameter.Cropping)
                {
                    case CroppingType.Automatic:
                         if(normalParameter.ListRect.Count > 0)
                        {
                            TransRect rect = normalParameter.ListRect[0];
                            // Only the first saved rectangle is warped, using CameraImageScale.
                            // The recorded corners are that rectangle's saved points.
                            captureModel.DstList.Add(bmp.PerspectiveTransformation(rect.Angle, rect.Points, normalParameter.CameraImageScale));
                            ImageInfoModel imi = new ImageInfoModel();
                            imi.Path = captureModel.DstPathList[0];
                            Point2f[] point2fs = rect.Points.SortRectanglePoint2f();
                            imi.LeftTopPointX = point2fs[0].X;
                            imi.LeftTopPointY = point2fs[0].Y;
                            imi.RightTopPointX = point2fs[1].X;
                            imi.RightTopPointY = point2fs[1].Y;
                            imi.LeftBottomPointX = point2fs[3].X;
                            imi.LeftBottomPointY = point2fs[3].Y;
                            imi.RightBottomPointX = point2fs[2].X;
                            imi.RightBottomPointY = point2fs[2].Y;
                            list.Add(imi);
                        }
                        break;
                    case CroppingType.AutomaticMulti:
                        if (normalParameter.ListRect.Count > 0)
                        {
                            // Each saved rectangle is warped from Src in order and gets its own
                            // info entry.
                            for (int i = 0; i < normalParameter.ListRect.Count; i++)
                            {
                                TransRect rect = normalParameter.ListRect[i];
                                captureModel.DstList.Add(bmp.PerspectiveTransformation(rect.Angle, rect.Points, normalParameter.CameraImageScale));
                                ImageInfoModel imi = new ImageInfoModel();
                                imi.Path = captureModel.DstPathList[0];
                                Point2f[] point2fs = rect.Points.SortRectanglePoint2f();
                                imi.LeftTopPointX = point2fs[0].X;
                                imi.LeftTopPointY = point2fs[0].Y;
                                imi.RightTopPointX = point2fs[1].X;
                                imi.RightTopPointY = point2fs[1].Y;
                                imi.LeftBottomPointX = point2fs[3].X;
                                imi.LeftBottomPointY = point2fs[3].Y;
                                imi.RightBottomPointX = point2fs[2].X;
                                imi.RightBottomPointY = point2fs[2].Y;
                                list.Add(imi);
                            }
                        }
                        break;
                    // Both self-defined types are handled like Automatic: only the first saved
                    // rectangle is warped at CameraImageScale.
                    case CroppingType.SelfDefined:
                    case CroppingType.SelfDefinedRectangle:
                        if (normalParameter.ListRect.Count > 0)
                        {
                            TransRect rect = normalParameter.ListRect[0];
                            captureModel.DstList.Add(bmp.PerspectiveTransformation(rect.Angle, rect.Points, normalParameter.CameraImageScale));
                            ImageInfoModel imi = new ImageInfoModel();
                            imi.Path = captureModel.DstPathList[0];
                            Point2f[] point2fs = rect.Points.SortRectanglePoint2f();
                            imi.LeftTopPointX = point2fs[0].X;
                            imi.LeftTopPointY = point2fs[0].Y;
                            imi.RightTopPointX = point2fs[1].X;
                            imi.RightTopPointY = point2fs[1].Y;
                            imi.LeftBottomPointX = point2fs[3].X;
                            imi.LeftBottomPointY = point2fs[3].Y;
                            imi.RightBottomPointX = point2fs[2].X;
                            imi.RightBottomPointY = point2fs[2].Y;
                            list.Add(imi);
                        }
                        break;
                    case CroppingType.None:
                    default:
                        // With no cropping, the source bitmap itself becomes the single page, not
                        // a copy.
                        captureModel.DstList.Add(bmp);
                        // The corners come from ListRect[0] without a count check. An empty
                        // ListRect throws ArgumentOutOfRangeException here.
                        TransRect rectF = normalParameter.ListRect[0];
                        ImageInfoModel imif = new ImageInfoModel();
                        imif.Path = captureModel.DstPathList[0];
                        Point2f[] point2fsf = rectF.Points.SortRectanglePoint2f();
                        imif.LeftTopPointX = point2fsf[0].X;
                        imif.LeftTopPointY = point2fsf[0].Y;
                        imif.RightTopPointX = point2fsf[1].X;
                        imif.RightTopPointY = point2fsf[1].Y;
                        imif.LeftBottomPointX = point2fsf[3].X;
                        imif.LeftBottomPointY = point2fsf[3].Y;
                        imif.RightBottomPointX = point2fsf[2].X;
                        imif.RightBottomPointY = point2fsf[2].Y;
                        list.Add(imif);
                        break;
                }
            }

            // The returned list pairs with DstList by position, except in right-to-left mode,
            // where the two run in opposite orders.
            return list;
        }
        /// <summary>
        /// 圖片轉換
        /// </summary>
        /// <param name="srcPath"></param>
        /// <param name="dstPath"></param>
        /// <param name="jpgQuanlity"></param>
        public static void ConvertImage(string srcPath, string dstPath, float xDpi,float yDpi, int jpgQuanlity = 75)
        {
            // A missing source file makes the call return silently with nothing written.
            if (File.Exists(srcPath))
            {
                // The DPI is set on the loaded bitmap before it is encoded.
                System.Drawing.Bitmap bmp = srcPath.FileToBitmap();
                bmp.SetResolution(xDpi, yDpi);
                // JPEG is the default. It is kept when the destination extension maps to none of
                // the four image formats below.
                System.Drawing.Imaging.ImageFormat format = ImageFormat.Jpeg;
                ImageCodecInfo ici = ImageProcessMethods.GetEncoder(ImageFormat.Jpeg);
                EncoderParameters eps = new EncoderParameters(1);
                eps.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, jpgQuanlity);
                FileExtension fileExtension = new FileExtension();
                // The output format is chosen from dstPath's extension, so a ".png" destination
                // selects the PNG format and encoder.
                switch (fileExtension.GetTypeFromExtensionName(Path.GetExtension(dstPath)))
                {
                    case OutputFormat.JPG:
                        format = ImageFormat.Jpeg;
                        ici = ImageProcessMethods.GetEncoder(ImageFormat.Jpeg);
                        break;
                    case OutputFormat.BMP:
                        format = ImageFormat.Bmp;
                        ici = ImageProcessMethods.GetEncoder(ImageFormat.Bmp);
                        break;
                    case OutputFormat.PNG:
                        format = ImageFormat.Png;
                        ici = ImageProcessMethods.GetEncoder(ImageFormat.Png);
                        break;
                    case OutputFormat.TIF:
                        format = ImageFormat.Tiff;
                        ici = ImageProcessMethods.GetEncoder(ImageFormat.Tiff);
                        break;
                    default:
                        break;
                }

                // A quality of exactly 100 saves with the plain format and no encoder parameters.
                // Any other value saves through the selected codec with the quality parameter. The
                // default of 75 takes that second path.
                if (jpgQuanlity == 100)
                {
                    bmp.Save(dstPath, format);
                }
                else
                {
                    bmp.Save(dstPath, ici, eps);
                }

                // The loaded bitmap is disposed once saved, so the source file is free again.
                bmp.Dispose();
                bmp = null;
            }
        }
        /// <summary>
        /// 自動化合併身分證功能
        /// </summary>
        public static bool MergeIdCard(string leftPath, string rightPath, string dstPath)
        {
            // False is returned, and nothing is written, when either input file is missing or no
            // destination is given.
            if (!File.Exists(leftPath) || !File.Exists(rightPath) || string.IsNullOrEmpty(dstPath))
            {
                return false;
            }

            // Each side gets edge replacement with the AreplaceThreshold setting before the two
            // are joined. The using blocks dispose these results.
            using (Bitmap bmp1 = DorlanoScan.Engine.OpenCvSharpMethods.AutoEdgeReplace(leftPath.FileToBitmap(), App.Settings.AreplaceThreshold))
            using (Bitmap bmp2 = DorlanoScan.Engine.OpenCvSharpMethods.AutoEdgeReplace(rightPath.FileToBitmap(), App.Settings.AreplaceThreshold))
            {
                // The left image comes first in the list, and the two are joined vertically with
                // the argument 1.
                Bitmap pasteImage = DorlanoScan.Core.ImageHelpers.SyntheticIDcard(new List<System.Drawing.Image>() { bmp1, bmp2 },1, System.Windows.Forms.Orientation.Vertical);
                // The merged image is always written as JPEG, whatever extension dstPath has.
                pasteImage.Save(dstPath, System.Drawing.Imaging.ImageFormat.Jpeg);
                pasteImage.Dispose();
            }

            // True only after the file is saved. Errors while loading or saving propagate as
            // exceptions instead of returning false.
            return true;
        }


        /// <summary>
        /// Joins two image files into one JPEG at dstPath, side by side or stacked depending on
        /// mergeType. It returns false without writing when an input is missing or dstPath is
        /// empty.
        /// </summary>
        public static bool ToolBar_Merge(string leftPath, string rightPath, string dstPath, MergeMode mergeType)
        {
            if (!File.Exists(leftPath) || !File.Exists(rightPath) || string.IsNullOrEmpty(dstPath))
            {
                return false;
            }

            // Horizontal is the starting value, so any mode other than DoubleVertical joins the
            // images side by side.
            System.Windows.Forms.Orientation orientation = System.Windows.Forms.Orientation.Horizontal;
            switch (mergeType)
            {
                case MergeMode.DoubleHorizontal:
                    orientation = System.Windows.Forms.Orientation.Horizontal;
                    break;
                case MergeMode.DoubleVertical:
                    orientation = System.Windows.Forms.Orientation.Vertical;
                    break;
                default:
                    break;
            }
            // default gives the alignment enum's zero value.
            var alignment = default(DorlanoScan.Core.ImageCombinerAlignment);
            using (Image image1 = DorlanoScan.Core.ImageHelpers.FileToImage(leftPath))
            using (Image image2 = DorlanoScan.Core.ImageHelpers.FileToImage(rightPath))
            {
                // The loaded images are cast to Bitmap, which throws InvalidCastException if
                // either file loads as another Image type. The left image is placed first.
                Bitmap pasteImage = DorlanoScan.Core.ImageHelpers.CombineImages(new List<System.Drawing.Bitmap>() { (Bitmap)image1, (Bitmap)image2 }, orientation, alignment);
                pasteImage.Save(dstPath, System.Drawing.Imaging.ImageFormat.Jpeg);
                // The combined image is disposed after saving. The two source images are disposed
                // when the using blocks end.
                pasteImage.Dispose();
            }

            return true;
        }
        /// <summary>
        /// 浮水印
        /// </summary>
        /// <param name="src"></param>
        /// <param name="para"></param>
        public static Bitmap WaterMark(Bitmap src, WatermarkParameterModel para)
        {
            // The result stays null when the watermark is disabled, so callers get null back
            // rather than src.
            Bitmap bmp = null;
            if (para.IsEnable)
            {
                // The same NameParser rule as ImageProcessWaterMark applies: a parsed image-file
                // path gives an image mark, and anything else is drawn as text.
                string content = new NameParser(NameParserType.FilePath).Parse(para.Content);
                if (content.IsImageFile())
                {
                    System.Drawing.Image watermarkImg = content.FileToImage();
                    bmp = (Bitmap)src.InsertImageWatermark(watermarkImg, para.Position);
                }
                else
                {
                    // With no colour set, the text is red, matching ImageProcessWaterMark. Unlike
                    // that method, no colour effect is re-applied here.
                    System.Drawing.Color color = para.Color != null ? Color.FromArgb(para.Color.Value.A, para.Color.Value.R, para.Color.Value.G, para.Color.Value.B) : Color.Red;
                    bmp = (Bitmap)src.InsertTextWatermark(content, para.FontFamily, (float)para.FontSize, color, para.Style, para.Position, para.Opacity);
                }
            }

            // The returned bitmap is whatever the insert call produced, and src itself is left for
            // the caller to manage.
            return bmp;
        }
    }
}
