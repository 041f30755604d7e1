/*
 * Holds the bindable display state of a scan preview: which overlays are visible, sizes of lines,
 * handles and fonts, and the corner coordinates of the cropping, barcode, magazine, book, spine
 * and mosaic areas, all in absolute preview pixels. Each notifying setter stores its value and
 * raises PropertyChanged through the MvvmLight base so bound views redraw. On a resize,
 * CalculationAllBorderSize turns PreviewWidth/PreviewHeight divided by
 * OldPreviewWidth/OldPreviewHeight into per-axis ratios, multiplies the stored corners by them and
 * builds any area whose setup was put off while the preview had no size. The new size must be set
 * in the Preview properties, and the previous size in the Old properties, before that call.
 */
using GalaSoft.MvvmLight;
using BrileRa.Enums;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using BrileRa.ViewModel;

namespace BrileRa.Models
{
    /// <summary>
    /// Coordinates here are absolute preview pixels, not fractions, which is why every area must be
    /// multiplied by the resize ratios whenever the preview changes size. No setter compares the
    /// old and new values, so assigning an equal value still raises PropertyChanged.
    /// OldPreviewWidth, OldPreviewHeight, LastSettingWidth and LastSettingHeight are plain stores
    /// that notify nobody.
    /// </summary>
    public class DisplayParameterModel : ObservableObject
    {
        #region 绘制与显示属性
        /// <summary>
        /// 书本提示图片可见性
        /// </summary>
        private Visibility _bookTeachingImageVisibility;
        /// <summary>
        /// The backing field has no initialiser and the constructor does not set it, so it starts
        /// as Visibility.Visible, the enum's default value. The same holds for
        /// NonsupportVisibility, FullSreenUCVisibility, CustomInkcanvasVisibility and
        /// MagnifierVisibility.
        /// </summary>
        public Visibility BookTeachingImageVisibility
        {
            get { return _bookTeachingImageVisibility; }
            set
            {
                _bookTeachingImageVisibility = value;
                // The lambda lets MvvmLight take the property name from the expression, so
                // renaming the property also renames the event's property name. Every notifying
                // property below uses the same store-then-raise pattern.
                this.RaisePropertyChanged(() => BookTeachingImageVisibility);
            }
        }
        /// <summary>
        /// 分隔条的宽度和高
        /// </summary>
        private double _splitterWidth;
        /// <summary>
        /// CalculationAllBorderSize sets this to 10 when it is still 0 and otherwise multiplies it
        /// by the height ratio only. For example, a splitter of 10 becomes 15 when the preview
        /// grows from 600 to 900 pixels high, whatever happens to the width.
        /// </summary>
        public double SplitterWidth
        {
            get { return _splitterWidth; }
            set
            {
                _splitterWidth = value;
                this.RaisePropertyChanged(() => SplitterWidth);
            }
        }
        /// <summary>
        /// 是否开启自动调节辅相机画布
        /// </summary>
        private bool _isDeviceScale;
        public bool IsDeviceScale
        {
            get { return _isDeviceScale; }
            set
            {
                _isDeviceScale = value;
                this.RaisePropertyChanged(() => IsDeviceScale);
            }
        }

        /// <summary>
        /// 辅相机的缩放比例
        /// </summary>
        private double _subCameraScaleWidth;
        /// <summary>
        /// In this class only CalculationAllBorderSize writes it. It receives the width ratio of
        /// the latest resize, or the height ratio when the display is turned by 90 or 270 degrees,
        /// so it holds a per-resize factor rather than a running product.
        /// </summary>
        public double SubCameraScaleWidth
        {
            get { return _subCameraScaleWidth; }
            set
            {
                _subCameraScaleWidth = value;
                this.RaisePropertyChanged(() => SubCameraScaleWidth);
            }
        }
        private double _subCameraScaleHeight;
        /// <summary>
        /// Mirror of SubCameraScaleWidth. It receives the height ratio, or the width ratio when the
        /// display is on its side.
        /// </summary>
        public double SubCameraScaleHeight
        {
            get { return _subCameraScaleHeight; }
            set
            {
                _subCameraScaleHeight = value;
                this.RaisePropertyChanged(() => SubCameraScaleHeight);
            }
        }

        /// <summary>
        /// 扫描警告文本
        /// </summary>
        private string _warnText;
        public string WarnText
        {
            get { return _warnText; }
            set
            {
                _warnText = value;
                this.RaisePropertyChanged(() => WarnText);
            }
        }
        /// <summary>
        /// 拖动块的(直径)宽
        /// </summary>
        private double _thumbWidth = 5;
        /// <summary>
        /// Starts at 5 from both the field initialiser and the constructor. ShowManualFree sets it
        /// to 15, and each resize multiplies it by the height ratio, or sets it to 20 times that
        /// ratio when it is 0. For example, 15 becomes 7.5 when the preview height drops from 800
        /// to 400.
        /// </summary>
        public double ThumbWidth
        {
            get { return _thumbWidth; }
            set
            {
                _thumbWidth = value;
                this.RaisePropertyChanged(() => ThumbWidth);
            }
        }
        /// <summary>
        /// 裁剪线条的宽
        /// </summary>
        private double _croppLineWidth = 1;
        /// <summary>
        /// Starts at 1 and ShowManualFree raises it to 3. Each resize multiplies it by the height
        /// ratio, and a width of 0 is replaced by the ratio itself (1 × scaleH), so the line gets a
        /// non-zero width again unless the ratio is zero.
        /// </summary>
        public double CroppLineWidth
        {
            get { return _croppLineWidth; }
            set
            {
                _croppLineWidth = value;
                this.RaisePropertyChanged(() => CroppLineWidth);
            }
        }
        /// <summary>
        /// 杂志裁剪的书脊线条宽
        /// </summary>
        private double _bookLineWidth = 1;
        /// <summary>
        /// Starts at 1 and is set to 3 by ShowManualBook. Unlike the thumb and crop line widths, no
        /// resize step in this class scales it.
        /// </summary>
        public double BookLineWidth
        {
            get { return _bookLineWidth; }
            set
            {
                _bookLineWidth = value;
                this.RaisePropertyChanged(() => BookLineWidth);
            }
        }
        /// <summary>
        /// 杂志裁剪的书脊线条起始点X
        /// </summary>
        private double _bookTopPointX;
        /// <summary>
        /// Together with BookBottomPointX and BookBottomPointY this gives the two ends of the spine
        /// line. ShowManualBook places both X values at PreviewWidth / 2, for example 500 in a
        /// 1000-pixel preview, and the resize path keeps the X values proportional to the new
        /// width.
        /// </summary>
        public double BookTopPointX
        {
            get { return _bookTopPointX; }
            set
            {
                _bookTopPointX = value;
                this.RaisePropertyChanged(() => BookTopPointX);
            }
        }
        /// <summary>
        /// 杂志裁剪的书脊线条起始点Y
        /// </summary>
        private double _bookTopPointY;
        /// <summary>
        /// Both ShowManualBook and CalculationManualCroppingRectSize reset this to 0, so the line
        /// always starts at the preview's top edge.
        /// </summary>
        public double BookTopPointY
        {
            get { return _bookTopPointY; }
            set
            {
                _bookTopPointY = value;
                this.RaisePropertyChanged(() => BookTopPointY);
            }
        }
        /// <summary>
        /// 杂志裁剪的书脊线条终止点X
        /// </summary>
        private double _bookBottomPointX;
        public double BookBottomPointX
        {
            get { return _bookBottomPointX; }
            set
            {
                _bookBottomPointX = value;
                this.RaisePropertyChanged(() => BookBottomPointX);
            }
        }
        /// <summary>
        /// 杂志裁剪的书脊线条终止点Y
        /// </summary>
        private double _bookBottomPointY;
        /// <summary>
        /// Both writers in this class set it to _previewHeight - 1, for example 799 for an
        /// 800-pixel preview. With a preview height of 0 it becomes -1.
        /// </summary>
        public double BookBottomPointY
        {
            get { return _bookBottomPointY; }
            set
            {
                _bookBottomPointY = value;
                this.RaisePropertyChanged(() => BookBottomPointY);
            }
        }
        /// <summary>
        /// 文本的字体大小
        /// </summary>
        private double _textFontSize;
        /// <summary>
        /// Nothing here gives it a starting value, so it stays 0 until a caller sets it.
        /// CalculationAllBorderSize multiplies it by the height ratio with no zero check: 0 stays
        /// 0, and 12 becomes 18 at a ratio of 1.5.
        /// </summary>
        public double TextFontSize
        {
            get { return _textFontSize; }
            set
            {
                _textFontSize = value;
                this.RaisePropertyChanged(() => TextFontSize);
            }
        }
        /// <summary>
        /// CroppingUrlAccessRect左上角的相对坐标X
        /// </summary>
        private double _croppingUrlAccessLeftTopPointX;
        /// <summary>
        /// No method of this class writes these four coordinates, so resizes leave them exactly as
        /// the caller set them, unlike the other areas.
        /// </summary>
        public double CroppingUrlAccessLeftTopPointX
        {
            get { return _croppingUrlAccessLeftTopPointX; }
            set
            {
                _croppingUrlAccessLeftTopPointX = value;
                this.RaisePropertyChanged(() => CroppingUrlAccessLeftTopPointX);
            }
        }
        /// <summary>
        /// CroppingUrlAccessRect左上角的相对坐标Y
        /// </summary>
        private double _croppingUrlAccessLeftTopPointY;
        public double CroppingUrlAccessLeftTopPointY
        {
            get { return _croppingUrlAccessLeftTopPointY; }
            set
            {
                _croppingUrlAccessLeftTopPointY = value;
                this.RaisePropertyChanged(() => CroppingUrlAccessLeftTopPointY);
            }
        }
        /// <summary>
        /// CroppingUrlAccessRect右下角的相对坐标X
        /// </summary>
        private double _croppingUrlAccessRightBottomPointX;
        public double CroppingUrlAccessRightBottomPointX
        {
            get { return _croppingUrlAccessRightBottomPointX; }
            set
            {
                _croppingUrlAccessRightBottomPointX = value;
                this.RaisePropertyChanged(() => CroppingUrlAccessRightBottomPointX);
            }
        }
        /// <summary>
        /// CroppingUrlAccessRect右下角的相对坐标Y
        /// </summary>
        private double _croppingUrlAccessRightBottomPointY;
        public double CroppingUrlAccessRightBottomPointY
        {
            get { return _croppingUrlAccessRightBottomPointY; }
            set
            {
                _croppingUrlAccessRightBottomPointY = value;
                this.RaisePropertyChanged(() => CroppingUrlAccessRightBottomPointY);
            }
        }
        /// <summary>
        /// 手指姿势框可见性
        /// </summary>
        private Visibility _removeFingerVisibility = Visibility.Collapsed;
        /// <summary>
        /// Starts Collapsed. No Show or Hidden method here changes it, so it changes only through
        /// its setter.
        /// </summary>
        public Visibility RemoveFingerVisibility
        {
            get { return _removeFingerVisibility; }
            set
            {
                _removeFingerVisibility = value;
                this.RaisePropertyChanged(() => RemoveFingerVisibility);
            }
        }
        /// <summary>
        /// 手动框是否同步
        /// </summary>
        private bool _manualFreeSynchro;
        /// <summary>
        /// Within this class only ShowManualFree's argument sets it. The class stores the flag for
        /// bound consumers and never acts on it itself.
        /// </summary>
        public bool ManualFreeSynchro
        {
            get { return _manualFreeSynchro; }
            set
            {
                _manualFreeSynchro = value;
                this.RaisePropertyChanged(() => ManualFreeSynchro);
            }
        }
        /// <summary>
        /// 手动裁切Free的可见性
        /// </summary>
        private Visibility _manualFreeVisibility = Visibility.Collapsed;
        /// <summary>
        /// Starts Collapsed, but every method here that hides it uses Hidden, which in WPF keeps
        /// the element's layout space. Only ShowManualFree makes it Visible.
        /// </summary>
        public Visibility ManualFreeVisibility
        {
            get { return _manualFreeVisibility; }
            set
            {
                _manualFreeVisibility = value;
                this.RaisePropertyChanged(() => ManualFreeVisibility);
            }
        }
        /// <summary>
        /// 手动裁切书脊的可见性
        /// </summary>
        private Visibility _manualBookVisibility = Visibility.Collapsed;
        /// <summary>
        /// Made Visible only by ShowManualBook, and hidden by HiddenBook with Hidden rather than
        /// Collapsed.
        /// </summary>
        public Visibility ManualBookVisibility
        {
            get { return _manualBookVisibility; }
            set
            {
                _manualBookVisibility = value;
                this.RaisePropertyChanged(() => ManualBookVisibility);
            }
        }
        /// <summary>
        /// URL识别获取框的可见性
        /// </summary>
        private Visibility _uRLRectVisibility = Visibility.Collapsed;
        /// <summary>
        /// ShowURLRect shows it and hides the two manual crop overlays. ShowBarcodeCroppingRect
        /// collapses it, while ShowURLRect leaves the barcode box as it is.
        /// </summary>
        public Visibility URLRectVisibility
        {
            get { return _uRLRectVisibility; }
            set
            {
                _uRLRectVisibility = value;
                this.RaisePropertyChanged(() => URLRectVisibility);
            }
        }
        /// <summary>
        /// 手动裁切边缘的可见性
        /// </summary>
        private Visibility _manualVisibility = Visibility.Collapsed;
        /// <summary>
        /// ShowManual makes it Visible and also fills any unset cropping corners. ShowURLRect,
        /// ShowManualFree, ShowManualBook and HiddenAll set it to Hidden.
        /// </summary>
        public Visibility ManualVisibility
        {
            get { return _manualVisibility; }
            set
            {
                _manualVisibility = value;
                this.RaisePropertyChanged(() => ManualVisibility);
            }
        }
        /// <summary>
        /// 插页杂志裁切书脊的可见性
        /// </summary>
        private Visibility _bookManualVisibility = Visibility.Collapsed;
        public Visibility BookManualVisibility
        {
            get { return _bookManualVisibility; }
            set
            {
                _bookManualVisibility = value;
                this.RaisePropertyChanged(() => BookManualVisibility);
            }
        }
        /// <summary>
        /// 杂志裁切滑块
        /// </summary>
        private Visibility _magazineManualCropingVisibility;
        /// <summary>
        /// The field has no initialiser, so it would default to Visible. The constructor sets it to
        /// Collapsed, and afterwards only HiddenMagazineCroppingRect writes it in this class.
        /// </summary>
        public Visibility MagazineManualCropingVisibility
        {
            get { return _magazineManualCropingVisibility; }
            set
            {
                _magazineManualCropingVisibility = value;
                this.RaisePropertyChanged(() => MagazineManualCropingVisibility);
            }
        }
        /// <summary>
        /// 条码裁切区域的显示
        /// </summary>
        private Visibility _barcodeCroppingVisibility = Visibility.Collapsed;
        /// <summary>
        /// Shown by ShowBarcodeCroppingRect and collapsed by HiddenAll. The Barcode* coordinates
        /// stay in the model while it is hidden and are still rescaled on each resize.
        /// </summary>
        public Visibility BarcodeCroppingVisibility
        {
            get { return _barcodeCroppingVisibility; }
            set
            {
                _barcodeCroppingVisibility = value;
                this.RaisePropertyChanged(() => BarcodeCroppingVisibility);
            }
        }
        /// <summary>
        /// 辅相机显示
        /// </summary>
        private Visibility _subCameraVisibility = Visibility.Collapsed;
        /// <summary>
        /// ShowSubCamera makes it Visible and resets the sub camera's position and size.
        /// HiddenSubCamera collapses it without touching that geometry.
        /// </summary>
        public Visibility SubCameraVisibility
        {
            get { return _subCameraVisibility; }
            set
            {
                _subCameraVisibility = value;
                this.RaisePropertyChanged(() => SubCameraVisibility);
            }
        }
        /// <summary>
        /// 自扫描马赛克
        /// </summary>
        private Visibility _mosaicVisibility = Visibility.Collapsed;
        /// <summary>
        /// Switch for the whole mosaic layer, set Visible by ShowMosaio. Each of the five
        /// MosaicModel objects also carries its own MosaicVisibility for its area.
        /// </summary>
        public Visibility MosaicVisibility
        {
            get { return _mosaicVisibility; }
            set
            {
                _mosaicVisibility = value;
                this.RaisePropertyChanged(() => MosaicVisibility);
            }
        }
        /// <summary>
        /// 矩形裁切的左上角X坐标
        /// </summary>
        private double _croppingLeftTopPointX;
        /// <summary>
        /// The eight Cropping* values are the four corners of the manual edge crop in preview
        /// pixels. InitilizationCroppingRectSize gives unset corners a rectangle covering the
        /// preview minus 5 pixels at the right and bottom. On each resize CalculationCroppingPoints
        /// scales X by the width ratio and Y by the height ratio.
        /// </summary>
        public double CroppingLeftTopPointX
        {
            get { return _croppingLeftTopPointX; }
            set
            {
                _croppingLeftTopPointX = value;
                this.RaisePropertyChanged(() => CroppingLeftTopPointX);
            }
        }
        /// <summary>
        /// 矩形裁切的左上角Y坐标
        /// </summary>
        private double _croppingLeftTopPointY;
        public double CroppingLeftTopPointY
        {
            get { return _croppingLeftTopPointY; }
            set
            {
                _croppingLeftTopPointY = value;
                this.RaisePropertyChanged(() => CroppingLeftTopPointY);
            }
        }
        /// <summary>
        /// 矩形裁切的左下角X坐标
        /// </summary>
        private double _croppingLeftBottomPointX;
        public double CroppingLeftBottomPointX
        {
            get { return _croppingLeftBottomPointX; }
            set
            {
                _croppingLeftBottomPointX = value;
                this.RaisePropertyChanged(() => CroppingLeftBottomPointX);
            }
        }
        /// <summary>
        /// 矩形裁切的左下角Y坐标
        /// </summary>
        private double _croppingLeftBottomPointY;
        public double CroppingLeftBottomPointY
        {
            get { return _croppingLeftBottomPointY; }
            set
            {
                _croppingLeftBottomPointY = value;
                this.RaisePropertyChanged(() => CroppingLeftBottomPointY);
            }
        }
        /// <summary>
        /// 矩形裁切的右下角X坐标
        /// </summary>
        private double _croppingRightBottomPointX;
        public double CroppingRightBottomPointX
        {
            get { return _croppingRightBottomPointX; }
            set
            {
                _croppingRightBottomPointX = value;
                this.RaisePropertyChanged(() => CroppingRightBottomPointX);
            }
        }
        /// <summary>
        /// 矩形裁切的右下角Y坐标
        /// </summary>
        private double _croppingRightBottomPointY;
        public double CroppingRightBottomPointY
        {
            get { return _croppingRightBottomPointY; }
            set
            {
                _croppingRightBottomPointY = value;
                this.RaisePropertyChanged(() => CroppingRightBottomPointY);
            }
        }
        /// <summary>
        /// 矩形裁切的右上角X坐标
        /// </summary>
        private double _croppingRightTopPointX;
        public double CroppingRightTopPointX
        {
            get { return _croppingRightTopPointX; }
            set
            {
                _croppingRightTopPointX = value;
                this.RaisePropertyChanged(() => CroppingRightTopPointX);
            }
        }
        /// <summary>
        /// 矩形裁切的右上角Y坐标
        /// </summary>
        private double _croppingRightTopPointY;
        public double CroppingRightTopPointY
        {
            get { return _croppingRightTopPointY; }
            set
            {
                _croppingRightTopPointY = value;
                this.RaisePropertyChanged(() => CroppingRightTopPointY);
            }
        }
        /// <summary>
        /// 杂志手动矩形裁切的旋转角度
        /// </summary>
        private double _manualFreeAngle;
        /// <summary>
        /// Stored and notified only. No method in this class reads it or changes it on resize.
        /// </summary>
        public double ManualFreeAngle
        {
            get { return _manualFreeAngle; }
            set
            {
                _manualFreeAngle = value;
                this.RaisePropertyChanged(() => ManualFreeAngle);
            }
        }
        /// <summary>
        /// 杂志手动矩形裁切的左上角X坐标
        /// </summary>
        private double _manualFreeLeftTopPointX;
        /// <summary>
        /// The eight ManualFree* values are the corners of the free crop shape, which need not stay
        /// rectangular. CalculationManualCroppingRectSize replaces any corner at or below 0 with
        /// the 1/5 or 4/5 mark of the current preview and multiplies the rest by the resize ratios;
        /// for example, 200 becomes 300 at a width ratio of 1.5.
        /// </summary>
        public double ManualFreeLeftTopPointX
        {
            get { return _manualFreeLeftTopPointX; }
            set
            {
                _manualFreeLeftTopPointX = value;
                this.RaisePropertyChanged(() => ManualFreeLeftTopPointX);
            }
        }
        /// <summary>
        ///  杂志手动矩形裁切的左上角Y坐标
        /// </summary>
        private double _manualFreeLeftTopPointY;
        public double ManualFreeLeftTopPointY
        {
            get { return _manualFreeLeftTopPointY; }
            set
            {
                _manualFreeLeftTopPointY = value;
                this.RaisePropertyChanged(() => ManualFreeLeftTopPointY);
            }
        }
        /// <summary>
        ///  杂志手动矩形裁切的左下角X坐标
        /// </summary>
        private double _manualFreeLeftBottomPointX;
        public double ManualFreeLeftBottomPointX
        {
            get { return _manualFreeLeftBottomPointX; }
            set
            {
                _manualFreeLeftBottomPointX = value;
                this.RaisePropertyChanged(() => ManualFreeLeftBottomPointX);
            }
        }
        /// <summary>
        /// 杂志手动矩形裁切的左下角Y坐标
        /// </summary>
        private double _manualFreeLeftBottomPointY;
        public double ManualFreeLeftBottomPointY
        {
            get { return _manualFreeLeftBottomPointY; }
            set
            {
                _manualFreeLeftBottomPointY = value;
                this.RaisePropertyChanged(() => ManualFreeLeftBottomPointY);
            }
        }
        /// <summary>
        /// 杂志手动矩形裁切的右下角X坐标
        /// </summary>
        private double _manualFreeRightBottomPointX;
        public double ManualFreeRightBottomPointX
        {
            get { return _manualFreeRightBottomPointX; }
            set
            {
                _manualFreeRightBottomPointX = value;
                this.RaisePropertyChanged(() => ManualFreeRightBottomPointX);
            }
        }
        /// <summary>
        /// 杂志手动矩形裁切的右下角Y坐标
        /// </summary>
        private double _manualFreeRightBottomPointY;
        public double ManualFreeRightBottomPointY
        {
            get { return _manualFreeRightBottomPointY; }
            set
            {
                _manualFreeRightBottomPointY = value;
                this.RaisePropertyChanged(() => ManualFreeRightBottomPointY);
            }
        }
        /// <summary>
        ///  杂志手动矩形裁切的右上角X坐标
        /// </summary>
        private double _manualFreeRightTopPointX;
        public double ManualFreeRightTopPointX
        {
            get { return _manualFreeRightTopPointX; }
            set
            {
                _manualFreeRightTopPointX = value;
                this.RaisePropertyChanged(() => ManualFreeRightTopPointX);
            }
        }
        /// <summary>
        ///  杂志手动矩形裁切的右上角Y坐标
        /// </summary>
        private double _manualFreeRightTopPointY;
        public double ManualFreeRightTopPointY
        {
            get { return _manualFreeRightTopPointY; }
            set
            {
                _manualFreeRightTopPointY = value;
                this.RaisePropertyChanged(() => ManualFreeRightTopPointY);
            }
        }
        /// <summary>
        /// 杂志等比模式裁切的左上角X坐标
        /// </summary>
        private double _magazineLeftTopPointX;
        /// <summary>
        /// The Magazine* corners start from InitilizationMagazineCroppingRectSize, which puts them
        /// in the left half of the preview: for 1000×800, X runs from 100 to 400 and Y from 160 to
        /// 640. Resizes scale them through CalculationMagazinePoints.
        /// </summary>
        public double MagazineLeftTopPointX
        {
            get { return _magazineLeftTopPointX; }
            set
            {
                _magazineLeftTopPointX = value;
                this.RaisePropertyChanged(() => MagazineLeftTopPointX);
            }
        }
        /// <summary>
        /// 杂志等比模式裁切的左上角Y坐标
        /// </summary>
        private double _magazineLeftTopPointY;
        public double MagazineLeftTopPointY
        {
            get { return _magazineLeftTopPointY; }
            set
            {
                _magazineLeftTopPointY = value;
                this.RaisePropertyChanged(() => MagazineLeftTopPointY);
            }
        }
        /// <summary>
        ///  杂志等比模式裁切的左下角X坐标
        /// </summary>
        private double _magazineLeftBottomPointX;
        public double MagazineLeftBottomPointX
        {
            get { return _magazineLeftBottomPointX; }
            set
            {
                _magazineLeftBottomPointX = value;
                this.RaisePropertyChanged(() => MagazineLeftBottomPointX);
            }
        }
        /// <summary>
        /// 杂志等比模式裁切的左下角Y坐标
        /// </summary>
        private double _magazineLeftBottomPointY;
        public double MagazineLeftBottomPointY
        {
            get { return _magazineLeftBottomPointY; }
            set
            {
                _magazineLeftBottomPointY = value;
                this.RaisePropertyChanged(() => MagazineLeftBottomPointY);
            }
        }
        /// <summary>
        /// 杂志等比模式裁切的右下角X坐标
        /// </summary>
        private double _magazineRightBottomPointX;
        public double MagazineRightBottomPointX
        {
            get { return _magazineRightBottomPointX; }
            set
            {
                _magazineRightBottomPointX = value;
                this.RaisePropertyChanged(() => MagazineRightBottomPointX);
            }
        }
        /// <summary>
        /// 杂志等比模式裁切的右下角Y坐标
        /// </summary>
        private double _magazineRightBottomPointY;
        public double MagazineRightBottomPointY
        {
            get { return _magazineRightBottomPointY; }
            set
            {
                _magazineRightBottomPointY = value;
                this.RaisePropertyChanged(() => MagazineRightBottomPointY);
            }
        }
        /// <summary>
        ///  杂志等比模式裁切的右上角X坐标
        /// </summary>
        private double _magazineRightTopPointX;
        public double MagazineRightTopPointX
        {
            get { return _magazineRightTopPointX; }
            set
            {
                _magazineRightTopPointX = value;
                this.RaisePropertyChanged(() => MagazineRightTopPointX);
            }
        }
        /// <summary>
        /// 杂志等比模式裁切的右上角Y坐标
        /// </summary>
        private double _magazineRightTopPointY;
        public double MagazineRightTopPointY
        {
            get { return _magazineRightTopPointY; }
            set
            {
                _magazineRightTopPointY = value;
                this.RaisePropertyChanged(() => MagazineRightTopPointY);
            }
        }
        /// <summary>
        /// 杂志右侧手动裁切的左上角X坐标
        /// </summary>
        private double _magazineRightFreeLeftTopPointX;
        /// <summary>
        /// InitilizationMagazineManualCroppingRectSize gives these corners the same default numbers
        /// as the Magazine* corners. They are scaled alongside them in CalculationMagazinePoints
        /// and rebuilt only while MagazineRightFreeRightBottomPointX is at or below 0.
        /// </summary>
        public double MagazineRightFreeLeftTopPointX
        {
            get { return _magazineRightFreeLeftTopPointX; }
            set
            {
                _magazineRightFreeLeftTopPointX = value;
                this.RaisePropertyChanged(() => MagazineRightFreeLeftTopPointX);
            }
        }
        /// <summary>
        /// 杂志右侧手动裁切的左上角Y坐标
        /// </summary>
        private double _magazineRightFreeLeftTopPointY;
        public double MagazineRightFreeLeftTopPointY
        {
            get { return _magazineRightFreeLeftTopPointY; }
            set
            {
                _magazineRightFreeLeftTopPointY = value;
                this.RaisePropertyChanged(() => MagazineRightFreeLeftTopPointY);
            }
        }
        /// <summary>
        ///  杂志右侧手动裁切的左下角X坐标
        /// </summary>
        private double _magazineRightFreeLeftBottomPointX;
        public double MagazineRightFreeLeftBottomPointX
        {
            get { return _magazineRightFreeLeftBottomPointX; }
            set
            {
                _magazineRightFreeLeftBottomPointX = value;
                this.RaisePropertyChanged(() => MagazineRightFreeLeftBottomPointX);
            }
        }
        /// <summary>
        /// 杂志右侧手动裁切的左下角Y坐标
        /// </summary>
        private double _magazineRightFreeLeftBottomPointY;
        public double MagazineRightFreeLeftBottomPointY
        {
            get { return _magazineRightFreeLeftBottomPointY; }
            set
            {
                _magazineRightFreeLeftBottomPointY = value;
                this.RaisePropertyChanged(() => MagazineRightFreeLeftBottomPointY);
            }
        }
        /// <summary>
        /// 杂志右侧手动裁切的右下角X坐标
        /// </summary>
        private double _magazineRightFreeRightBottomPointX;
        public double MagazineRightFreeRightBottomPointX
        {
            get { return _magazineRightFreeRightBottomPointX; }
            set
            {
                _magazineRightFreeRightBottomPointX = value;
                this.RaisePropertyChanged(() => MagazineRightFreeRightBottomPointX);
            }
        }
        /// <summary>
        /// 杂志右侧手动裁切的右下角Y坐标
        /// </summary>
        private double _magazineRightFreeRightBottomPointY;
        public double MagazineRightFreeRightBottomPointY
        {
            get { return _magazineRightFreeRightBottomPointY; }
            set
            {
                _magazineRightFreeRightBottomPointY = value;
                this.RaisePropertyChanged(() => MagazineRightFreeRightBottomPointY);
            }
        }
        /// <summary>
        ///  杂志右侧手动裁切的右上角X坐标
        /// </summary>
        private double _magazineRightFreeRightTopPointX;
        public double MagazineRightFreeRightTopPointX
        {
            get { return _magazineRightFreeRightTopPointX; }
            set
            {
                _magazineRightFreeRightTopPointX = value;
                this.RaisePropertyChanged(() => MagazineRightFreeRightTopPointX);
            }
        }
        /// <summary>
        /// 杂志右侧手动裁切的右上角Y坐标
        /// </summary>
        private double _magazineRightFreeRightTopPointY;
        public double MagazineRightFreeRightTopPointY
        {
            get { return _magazineRightFreeRightTopPointY; }
            set
            {
                _magazineRightFreeRightTopPointY = value;
                this.RaisePropertyChanged(() => MagazineRightFreeRightTopPointY);
            }
        }
        /// <summary>
        /// 马赛克模型1
        /// </summary>
        private MosaicModel _mosaicModel1;
        /// <summary>
        /// The five mosaic areas are separate MosaicModel instances created in the constructor,
        /// each with its own GUID string and corner coordinates. Every method here handles them one
        /// after another with the same per-corner rules.
        /// </summary>
        public MosaicModel MosaicModel1
        {
            get { return _mosaicModel1; }
            set
            {
                _mosaicModel1 = value;
                this.RaisePropertyChanged(() => MosaicModel1);
            }
        }
        /// <summary>
        /// 马赛克模型2
        /// </summary>
        private MosaicModel _mosaicModel2;
        public MosaicModel MosaicModel2
        {
            get { return _mosaicModel2; }
            set
            {
                _mosaicModel2 = value;
                this.RaisePropertyChanged(() => MosaicModel2);
            }
        }
        /// <summary>
        /// 马赛克模型3
        /// </summary>
        private MosaicModel _mosaicModel3;
        public MosaicModel MosaicModel3
        {
            get { return _mosaicModel3; }
            set
            {
                _mosaicModel3 = value;
                this.RaisePropertyChanged(() => MosaicModel3);
            }
        }
        /// <summary>
        /// 马赛克模型4
        /// </summary>
        private MosaicModel _mosaicModel4;
        public MosaicModel MosaicModel4
        {
            get { return _mosaicModel4; }
            set
            {
                _mosaicModel4 = value;
                this.RaisePropertyChanged(() => MosaicModel4);
            }
        }
        /// <summary>
        /// 马赛克模型5
        /// </summary>
        private MosaicModel _mosaicModel5;
        public MosaicModel MosaicModel5
        {
            get { return _mosaicModel5; }
            set
            {
                _mosaicModel5 = value;
                this.RaisePropertyChanged(() => MosaicModel5);
            }
        }

        #region 边框外高度宽属性
        /// <summary>
        /// 左边框宽
        /// </summary>
        private double _leftBorderWidth;
        /// <summary>
        /// No method of this class computes or rescales the left and right border values, so they
        /// change only through their setters.
        /// </summary>
        public double LeftBorderWidth
        {
            get { return _leftBorderWidth; }
            set
            {
                _leftBorderWidth = value;
                this.RaisePropertyChanged(() => LeftBorderWidth);
            }
        }
        /// <summary>
        /// 左边框高
        /// </summary>
        private double _leftBorderHeight;
        public double LeftBorderHeight
        {
            get { return _leftBorderHeight; }
            set
            {
                _leftBorderHeight = value;
                this.RaisePropertyChanged(() => LeftBorderHeight);
            }
        }
        /// <summary>
        /// 左边框起始Y相对于预览界面的相对坐标
        /// </summary>
        private double _leftBorderY;
        public double LeftBorderY
        {
            get { return _leftBorderY; }
            set
            {
                _leftBorderY = value;
                this.RaisePropertyChanged(() => LeftBorderY);
            }
        }
        /// <summary>
        /// 右边框宽
        /// </summary>
        private double _rightBorderWidth;
        public double RightBorderWidth
        {
            get { return _rightBorderWidth; }
            set
            {
                _rightBorderWidth = value;
                this.RaisePropertyChanged(() => RightBorderWidth);
            }
        }
        /// <summary>
        /// 右边框高
        /// </summary>
        private double _rightBorderHeight;
        public double RightBorderHeight
        {
            get { return _rightBorderHeight; }
            set
            {
                _rightBorderHeight = value;
                this.RaisePropertyChanged(() => RightBorderHeight);
            }
        }
        /// <summary>
        /// 右边框起始Y相对于预览界面的相对坐标
        /// </summary>
        private double _rightBorderY;
        public double RightBorderY
        {
            get { return _rightBorderY; }
            set
            {
                _rightBorderY = value;
                this.RaisePropertyChanged(() => RightBorderY);
            }
        }
        /// <summary>
        /// 右边框起始X相对于预览界面的相对坐标
        /// </summary>
        private double _rightBorderX;
        public double RightBorderX
        {
            get { return _rightBorderX; }
            set
            {
                _rightBorderX = value;
                this.RaisePropertyChanged(() => RightBorderX);
            }
        }
        #endregion
        /// <summary>
        /// 器械书本裁切左上角X
        /// </summary>
        private double _bookCroppingLeftTopPointX;
        /// <summary>
        /// The BookCropping* corners differ from the Cropping* ones.
        /// InitilizationBookCroppingRectSize overwrites all eight unconditionally with a
        /// full-preview rectangle inset 5 pixels at the right and bottom, for example (0,0) to
        /// (995,795) for a 1000×800 preview.
        /// </summary>
        public double BookCroppingLeftTopPointX
        {
            get { return _bookCroppingLeftTopPointX; }
            set
            {
                _bookCroppingLeftTopPointX = value;
                this.RaisePropertyChanged(() => BookCroppingLeftTopPointX);
            }
        }
        /// <summary>
        /// 器械书本裁切左上角Y
        /// </summary>
        private double _bookCroppingLeftTopPointY;
        public double BookCroppingLeftTopPointY
        {
            get { return _bookCroppingLeftTopPointY; }
            set
            {
                _bookCroppingLeftTopPointY = value;
                this.RaisePropertyChanged(() => BookCroppingLeftTopPointY);
            }
        }
        /// <summary>
        /// 器械书本裁切左下角X
        /// </summary>
        private double _bookCroppingLeftBottomPointX;
        public double BookCroppingLeftBottomPointX
        {
            get { return _bookCroppingLeftBottomPointX; }
            set
            {
                _bookCroppingLeftBottomPointX = value;
                this.RaisePropertyChanged(() => BookCroppingLeftBottomPointX);
            }
        }
        /// <summary>
        /// 器械书本裁切左下角Y
        /// </summary>
        private double _bookCroppingLeftBottomPointY;
        public double BookCroppingLeftBottomPointY
        {
            get { return _bookCroppingLeftBottomPointY; }
            set
            {
                _bookCroppingLeftBottomPointY = value;
                this.RaisePropertyChanged(() => BookCroppingLeftBottomPointY);
            }
        }
        /// <summary>
        /// 器械书本裁切右下角X
        /// </summary>
        private double _bookCroppingRightBottomPointX;
        public double BookCroppingRightBottomPointX
        {
            get { return _bookCroppingRightBottomPointX; }
            set
            {
                _bookCroppingRightBottomPointX = value;
                this.RaisePropertyChanged(() => BookCroppingRightBottomPointX);
            }
        }
        /// <summary>
        /// 器械书本裁切右下角Y
        /// </summary>
        private double _bookCroppingRightBottomPointY;
        public double BookCroppingRightBottomPointY
        {
            get { return _bookCroppingRightBottomPointY; }
            set
            {
                _bookCroppingRightBottomPointY = value;
                this.RaisePropertyChanged(() => BookCroppingRightBottomPointY);
            }
        }
        /// <summary>
        /// 器械书本裁切右上角X
        /// </summary>
        private double _bookCroppingRightTopPointX;
        public double BookCroppingRightTopPointX
        {
            get { return _bookCroppingRightTopPointX; }
            set
            {
                _bookCroppingRightTopPointX = value;
                this.RaisePropertyChanged(() => BookCroppingRightTopPointX);
            }
        }
        /// <summary>
        /// 器械书本裁切右上角Y
        /// </summary>
        private double _bookCroppingRightTopPointY;
        public double BookCroppingRightTopPointY
        {
            get { return _bookCroppingRightTopPointY; }
            set
            {
                _bookCroppingRightTopPointY = value;
                this.RaisePropertyChanged(() => BookCroppingRightTopPointY);
            }
        }
        /// <summary>
        /// 条码裁切左上角X
        /// </summary>
        private double _barcodeLeftTopPointX;
        /// <summary>
        /// The Barcode* corners default to an 800×400 box centred on the preview, placed by
        /// InitilizationBarcodeRect; for 1000×800 that is X 100 to 900 and Y 200 to 600. The same
        /// method also rescales corners that are already stored.
        /// </summary>
        public double BarcodeLeftTopPointX
        {
            get { return _barcodeLeftTopPointX; }
            set
            {
                _barcodeLeftTopPointX = value;
                this.RaisePropertyChanged(() => BarcodeLeftTopPointX);
            }
        }
        /// <summary>
        /// 条码裁切左上角Y
        /// </summary>
        private double _barcodeLeftTopPointY;
        public double BarcodeLeftTopPointY
        {
            get { return _barcodeLeftTopPointY; }
            set
            {
                _barcodeLeftTopPointY = value;
                this.RaisePropertyChanged(() => BarcodeLeftTopPointY);
            }
        }
        /// <summary>
        /// 条码裁切左下角X
        /// </summary>
        private double _barcodeLeftBottomPointX;
        public double BarcodeLeftBottomPointX
        {
            get { return _barcodeLeftBottomPointX; }
            set
            {
                _barcodeLeftBottomPointX = value;
                this.RaisePropertyChanged(() => BarcodeLeftBottomPointX);
            }
        }
        /// <summary>
        /// 条码裁切左下角Y
        /// </summary>
        private double _barcodeLeftBottomPointY;
        public double BarcodeLeftBottomPointY
        {
            get { return _barcodeLeftBottomPointY; }
            set
            {
                _barcodeLeftBottomPointY = value;
                this.RaisePropertyChanged(() => BarcodeLeftBottomPointY);
            }
        }
        /// <summary>
        /// 条码裁切右下角X
        /// </summary>
        private double _barcodeRightBottomPointX;
        public double BarcodeRightBottomPointX
        {
            get { return _barcodeRightBottomPointX; }
            set
            {
                _barcodeRightBottomPointX = value;
                this.RaisePropertyChanged(() => BarcodeRightBottomPointX);
            }
        }
        /// <summary>
        /// 条码裁切右下角Y
        /// </summary>
        private double _barcodeRightBottomPointY;
        public double BarcodeRightBottomPointY
        {
            get { return _barcodeRightBottomPointY; }
            set
            {
                _barcodeRightBottomPointY = value;
                this.RaisePropertyChanged(() => BarcodeRightBottomPointY);
            }
        }
        /// <summary>
        /// 条码裁切右上角X
        /// </summary>
        private double _barcodeRightTopPointX;
        public double BarcodeRightTopPointX
        {
            get { return _barcodeRightTopPointX; }
            set
            {
                _barcodeRightTopPointX = value;
                this.RaisePropertyChanged(() => BarcodeRightTopPointX);
            }
        }
        /// <summary>
        /// 条码裁切右上角Y
        /// </summary>
        private double _barcodeRightTopPointY;
        public double BarcodeRightTopPointY
        {
            get { return _barcodeRightTopPointY; }
            set
            {
                _barcodeRightTopPointY = value;
                this.RaisePropertyChanged(() => BarcodeRightTopPointY);
            }
        }
        /// <summary>
        /// 不支持的Label
        /// </summary>
        private Visibility _nonsupportVisibility;
        public Visibility NonsupportVisibility
        {
            get { return _nonsupportVisibility; }
            set
            {
                _nonsupportVisibility = value;
                this.RaisePropertyChanged(() => NonsupportVisibility);
            }
        }
        /// <summary>
        /// 辅相机是否可以
        /// </summary>
        private bool _subCameraIsEnabled;
        public bool SubCameraIsEnabled
        {
            get { return _subCameraIsEnabled; }
            set
            {
                _subCameraIsEnabled = value;
                this.RaisePropertyChanged(() => SubCameraIsEnabled);
            }
        }
        /// <summary>
        /// 辅相机宽
        /// </summary>
        private double _subCameraWidth;
        /// <summary>
        /// ShowSubCamera resets the width to 100 and the height to 80. Each resize multiplies the
        /// width by the width ratio through CalculateSubCamera, so showing the sub camera again
        /// discards any earlier scaling.
        /// </summary>
        public double SubCameraWidth
        {
            get { return _subCameraWidth; }
            set
            {
                _subCameraWidth = value;
                this.RaisePropertyChanged(() => SubCameraWidth);
            }
        }
        /// <summary>
        /// 辅相机高
        /// </summary>
        private double _subCameraHeight;
        public double SubCameraHeight
        {
            get { return _subCameraHeight; }
            set
            {
                _subCameraHeight = value;
                this.RaisePropertyChanged(() => SubCameraHeight);
            }
        }
        /// <summary>
        /// 辅相机大小
        /// </summary>
        private double _subCameraScale;
        public double SubCameraScale
        {
            get { return _subCameraScale; }
            set
            {
                _subCameraScale = value;
                this.RaisePropertyChanged(() => SubCameraScale);
            }
        }
        /// <summary>
        /// 辅相机左边距
        /// </summary>
        private double _subCameraLeft;
        /// <summary>
        /// No method here writes SubCameraLeft or SubCameraTop. ShowSubCamera sets SubCameraX and
        /// SubCameraY to 50, and resizes move neither pair.
        /// </summary>
        public double SubCameraLeft
        {
            get { return _subCameraLeft; }
            set
            {
                _subCameraLeft = value;
                this.RaisePropertyChanged(() => SubCameraLeft);
            }
        }
        /// <summary>
        /// 辅相机顶边距
        /// </summary>
        private double _subCameraTop;
        public double SubCameraTop
        {
            get { return _subCameraTop; }
            set
            {
                _subCameraTop = value;
                this.RaisePropertyChanged(() => SubCameraTop);
            }
        }
        /// <summary>
        /// 辅相机位置X
        /// </summary>
        private double _subCameraX;
        public double SubCameraX
        {
            get { return _subCameraX; }
            set
            {
                _subCameraX = value;
                this.RaisePropertyChanged(() => SubCameraX);
            }
        }
        /// <summary>
        /// 辅相机位置Y
        /// </summary>
        private double _subCameraY;
        public double SubCameraY
        {
            get { return _subCameraY; }
            set
            {
                _subCameraY = value;
                this.RaisePropertyChanged(() => SubCameraY);
            }
        }
        /// <summary>
        /// 初始化数据记载的容纳组件的宽
        /// </summary>
        private double _oldPreviewWidth;
        /// <summary>
        /// Raises no PropertyChanged. Every ratio on the resize path is _previewWidth /
        /// OldPreviewWidth, so this must hold the width the stored coordinates were made for. With
        /// a value of 0, double division gives infinity, or NaN when the new width is also 0;
        /// CalculationAllBorderSize turns away only NaN old sizes.
        /// </summary>
        public double OldPreviewWidth
        {
            get { return _oldPreviewWidth; }
            set { _oldPreviewWidth = value; }
        }

        /// <summary>
        ///  初始化数据记载的容纳组件的高
        /// </summary>
        private double _oldPreviewHeight;
        /// <summary>
        /// Paired with OldPreviewWidth. The height ratio it produces scales splitter, thumb, line
        /// and font sizes as well as every Y coordinate.
        /// </summary>
        public double OldPreviewHeight
        {
            get { return _oldPreviewHeight; }
            set { _oldPreviewHeight = value; }
        }

        /// <summary>
        /// 上次设置宽
        /// </summary>
        private double _lastSettingWidth;

        /// <summary>
        /// 上次设置宽
        /// </summary>
        public double LastSettingWidth
        {
            // In this class only InitilizationBarcodeRect reads it, and only on its first sized
            // run while _isUseLastSetting is true. A stored 800 with a current width of 1200
            // scales barcode X values by 1.5, and a stored 0 means a ratio of 1.
            get { return _lastSettingWidth; }
            set { _lastSettingWidth = value; }
        }
        /// <summary>
        /// 上次设置高
        /// </summary>
        private double _lastSettingHeight;

        /// <summary>
        /// 上次设置高
        /// </summary>
        public double LastSettingHeight
        {
            // Height counterpart of LastSettingWidth, used by the same first barcode run for the Y
            // ratio.
            get { return _lastSettingHeight; }
            set { _lastSettingHeight = value; }
        }
        /// <summary>
        /// 扫描区域的预览宽
        /// </summary>
        private double _previewWidth;
        /// <summary>
        /// Current preview width in pixels. It is the source of every default coordinate here and
        /// the numerator of every resize ratio. Methods read it through either the property or the
        /// _previewWidth field, and both give the same value.
        /// </summary>
        public double PreviewWidth
        {
            get { return _previewWidth; }
            set
            {
                _previewWidth = value;
                this.RaisePropertyChanged(() => PreviewWidth);
            }
        }
        /// <summary>
        /// 扫描区域预览的高
        /// </summary>
        private double _previewHeight;
        /// <summary>
        /// When the Initilization methods run with a height of 0 or less, InitilizationBarcodeRect
        /// postpones itself, and the cropping and book rects are marked as pending for the next
        /// resize.
        /// </summary>
        public double PreviewHeight
        {
            get { return _previewHeight; }
            set
            {
                _previewHeight = value;
                this.RaisePropertyChanged(() => PreviewHeight);
            }
        }
        /// <summary>
        /// 辅相机旋转时用的宽
        /// </summary>
        private double _subCameraRotateWidth;
        /// <summary>
        /// Holds PreviewHeight when the display is turned by 90 or 270 degrees and PreviewWidth
        /// otherwise, so a rotated sub camera area gets its sides swapped.
        /// </summary>
        public double SubCameraRotateWidth
        {
            get { return _subCameraRotateWidth; }
            set
            {
                _subCameraRotateWidth = value;
                this.RaisePropertyChanged(() => SubCameraRotateWidth);
            }
        }
        /// <summary>
        /// 辅相机旋转时用的高
        /// </summary>
        private double _subCameraRotateHeight;
        public double SubCameraRotateHeight
        {
            get { return _subCameraRotateHeight; }
            set
            {
                _subCameraRotateHeight = value;
                this.RaisePropertyChanged(() => SubCameraRotateHeight);
            }
        }
        /// <summary>
        /// 扫描区域鼠标指针
        /// </summary>
        private Cursor _videoCursor;
        public Cursor VideoCursor
        {
            get { return _videoCursor; }
            set
            {
                _videoCursor = value;
                this.RaisePropertyChanged(() => VideoCursor);
            }
        }
        /// <summary>
        /// 墨迹画布的分辨率
        /// </summary>
        private double _inkCanvasResolution;
        public double InkCanvasResolution
        {
            get { return _inkCanvasResolution; }
            set
            {
                _inkCanvasResolution = value;
                this.RaisePropertyChanged(() => InkCanvasResolution);
            }
        }
        /// <summary>
        /// 橡皮的大小三档
        /// </summary>
        private ThreeStatusScale _eraserWidth;
        public ThreeStatusScale EraserWidth
        {
            get { return _eraserWidth; }
            set
            {
                _eraserWidth = value;
                this.RaisePropertyChanged(() => EraserWidth);
            }
        }
        /// <summary>
        /// 矩形裁切是否可以编辑
        /// </summary>
        private bool _isCanvasEdit;
        public bool IsCanvasEdit
        {
            get { return _isCanvasEdit; }
            set
            {
                _isCanvasEdit = value;
                this.RaisePropertyChanged(() => IsCanvasEdit);
            }
        }
        /// <summary>
        /// （扩增）小窗口出现的可见属性
        /// </summary>
        private Visibility _fullSreenUCVisibility;
        public Visibility FullSreenUCVisibility
        {
            get { return _fullSreenUCVisibility; }
            set
            {
                _fullSreenUCVisibility = value;
                this.RaisePropertyChanged(() => FullSreenUCVisibility);
            }
        }
        /// <summary>
        /// 绘制画布的可见性
        /// </summary>
        private Visibility _customInkcanvasVisibility;
        public Visibility CustomInkcanvasVisibility
        {
            get { return _customInkcanvasVisibility; }
            set
            {
                _customInkcanvasVisibility = value;
                this.RaisePropertyChanged(() => CustomInkcanvasVisibility);
            }
        }
        /// <summary>
        /// 绘制方式
        /// </summary>
        private DrawType _drawType;
        public DrawType DrawType
        {
            get { return _drawType; }
            set
            {
                _drawType = value;
                this.RaisePropertyChanged(() => DrawType);
            }
        }
        /// <summary>
        /// 绘制线条粗细
        /// </summary>
        private double _drawWidth;
        public double DrawWidth
        {
            get { return _drawWidth; }
            set
            {
                _drawWidth = value;
                this.RaisePropertyChanged(() => DrawWidth);
            }
        }
        /// <summary>
        /// 记录当前存在的元素数量
        /// </summary>
        private int _drawCount;
        public int DrawCount
        {
            get { return _drawCount; }
            set
            {
                _drawCount = value;
                this.RaisePropertyChanged(() => DrawCount);
            }
        }
        /// <summary>
        /// 放大镜的显示
        /// </summary>
        private Visibility _magnifierVisibility;
        public Visibility MagnifierVisibility
        {
            get { return _magnifierVisibility; }
            set
            {
                _magnifierVisibility = value;
                this.RaisePropertyChanged(() => MagnifierVisibility);
            }
        }
        /// <summary>
        /// 绘制颜色
        /// </summary>
        private SolidColorBrush _drawColor;
        /// <summary>
        /// Starts null. Nothing in this class assigns a brush.
        /// </summary>
        public SolidColorBrush DrawColor
        {
            get { return _drawColor; }
            set
            {
                _drawColor = value;
                this.RaisePropertyChanged(() => DrawColor);
            }
        }
        /// <summary>
        /// 放大镜的缩放倍数
        /// </summary>
        private int _magnifierScale;
        public int MagnifierScale
        {
            get { return _magnifierScale; }
            set
            {
                _magnifierScale = value;
                this.RaisePropertyChanged(() => MagnifierScale);
            }
        }
        /// <summary>
        /// 放大镜相对距左边的距离
        /// </summary>
        private double _magnifierLeft;
        /// <summary>
        /// Scaled by the width ratio in CalculationMagnifierPosition on each resize, while
        /// MagnifierTop is scaled by the height ratio, so the magnifier keeps its relative place.
        /// MagnifierScale is not changed.
        /// </summary>
        public double MagnifierLeft
        {
            get { return _magnifierLeft; }
            set
            {
                _magnifierLeft = value;
                this.RaisePropertyChanged(() => MagnifierLeft);
            }
        }
        /// <summary>
        /// 放大镜相对距上边的距离
        /// </summary>
        private double _magnifierTop;
        public double MagnifierTop
        {
            get { return _magnifierTop; }
            set
            {
                _magnifierTop = value;
                this.RaisePropertyChanged(() => MagnifierTop);
            }
        }
        #endregion

        /// <summary>
        /// 是否需要重新初始化条码裁切框
        /// </summary>
        private bool _isInitilizationBarCodeCroppingRect;
        /// <summary>
        /// 是否需要初始化马赛克矩形
        /// </summary>
        private bool _isInitilizationMosaioRect;
        /// <summary>
        /// 条码裁切框是否按上次设置的尺寸换算
        /// </summary>
        private bool _isUseLastSetting;
        public bool isNeedInitilizationSubCamera;
        /// <summary>
        /// 是否需要重新初始化裁切矩形
        /// </summary>
        private bool _isInitilizationCroppingRect;
        /// <summary>
        /// 是否需要重新初始化器械书本矩形
        /// </summary>
        private bool _isInitilizationBookCroppingRect;

        /// <summary>
        /// Re-applies the field defaults through the setters, so each of them raises
        /// PropertyChanged. It also sets MagazineManualCropingVisibility, whose field has no
        /// initialiser, to Collapsed. The barcode, cropping and book pending flags start false and
        /// become true only when an Initilization method meets a sizeless preview.
        /// </summary>
        public DisplayParameterModel()
        {
            ThumbWidth = 5;
            CroppLineWidth = 1;
            BookLineWidth = 1;
            RemoveFingerVisibility = Visibility.Collapsed;
            ManualFreeVisibility = Visibility.Collapsed;
            ManualBookVisibility = Visibility.Collapsed;
            URLRectVisibility = Visibility.Collapsed;
            ManualVisibility = Visibility.Collapsed;
            BookManualVisibility = Visibility.Collapsed;
            MagazineManualCropingVisibility = Visibility.Collapsed;
            BarcodeCroppingVisibility = Visibility.Collapsed;
            SubCameraVisibility = Visibility.Collapsed;
            MosaicVisibility = Visibility.Collapsed;

            // _isInitilizationMosaioRect lets the first resize place the mosaic defaults.
            // _isUseLastSetting makes the first sized InitilizationBarcodeRect call scale by the
            // LastSetting sizes instead of the Old ones.
            _isInitilizationMosaioRect = true;
            _isUseLastSetting = true;
            isNeedInitilizationSubCamera = true;
            // Each model gets its own Guid.NewGuid string, so the five areas carry identifiers
            // that differ in practice.
            MosaicModel1 = new MosaicModel();
            MosaicModel1.GUID = Guid.NewGuid().ToString();
            MosaicModel2 = new MosaicModel();
            MosaicModel2.GUID = Guid.NewGuid().ToString();
            MosaicModel3 = new MosaicModel();
            MosaicModel3.GUID = Guid.NewGuid().ToString();
            MosaicModel4 = new MosaicModel();
            MosaicModel4.GUID = Guid.NewGuid().ToString();
            MosaicModel5 = new MosaicModel();
            MosaicModel5.GUID = Guid.NewGuid().ToString();
        }

        #region 初始化属性
        /// <summary>
        /// 初始化马赛克裁切矩形的尺寸
        /// </summary>
        public void InitilizeMosaicRectSize()
        {
            // Does nothing once _isInitilizationMosaioRect is cleared, which ShowMosaio and the
            // first CalculationAllBorderSize both do. Each coordinate is filled only when it is at
            // or below 0, so a placed corner survives, while a corner exactly at 0 counts as
            // unset. The defaults form a rectangle from 1/5 to 4/5 of the preview: for 1000×800, X
            // is 200 and 800, and Y is 160 and 640.
            if (_isInitilizationMosaioRect)
            {
                if (MosaicModel1.MosaioLeftTopPointX <= 0)
                {
                    // A PreviewWidth of 0 gives 0 here, so the value still counts as unset on a
                    // later call.
                    MosaicModel1.MosaioLeftTopPointX = PreviewWidth / 5;
                }
                if (MosaicModel2.MosaioLeftTopPointX <= 0)
                {
                    MosaicModel2.MosaioLeftTopPointX = PreviewWidth / 5;
                }
                if (MosaicModel3.MosaioLeftTopPointX <= 0)
                {
                    MosaicModel3.MosaioLeftTopPointX = PreviewWidth / 5;
                }
                if (MosaicModel4.MosaioLeftTopPointX <= 0)
                {
                    MosaicModel4.MosaioLeftTopPointX = PreviewWidth / 5;
                }
                if (MosaicModel5.MosaioLeftTopPointX <= 0)
                {
                    MosaicModel5.MosaioLeftTopPointX = PreviewWidth / 5;
                }


                if (MosaicModel1.MosaioLeftTopPointY <= 0)
                {
                    MosaicModel1.MosaioLeftTopPointY = PreviewHeight / 5;
                }
                if (MosaicModel2.MosaioLeftTopPointY <= 0)
                {
                    MosaicModel2.MosaioLeftTopPointY = PreviewHeight / 5;
                }
                if (MosaicModel3.MosaioLeftTopPointY <= 0)
                {
                    MosaicModel3.MosaioLeftTopPointY = PreviewHeight / 5;
                }
                if (MosaicModel4.MosaioLeftTopPointY <= 0)
                {
                    MosaicModel4.MosaioLeftTopPointY = PreviewHeight / 5;
                }
                if (MosaicModel5.MosaioLeftTopPointY <= 0)
                {
                    MosaicModel5.MosaioLeftTopPointY = PreviewHeight / 5;
                }


                // Right edges use the 4/5 mark, for example 800 in a 1000-pixel preview, computed
                // as width / 5 * 4.
                if (MosaicModel1.MosaioRightTopPointX <= 0)
                {
                    MosaicModel1.MosaioRightTopPointX = PreviewWidth / 5 * 4;
                }
                if (MosaicModel2.MosaioRightTopPointX <= 0)
                {
                    MosaicModel2.MosaioRightTopPointX = PreviewWidth / 5 * 4;
                }
                if (MosaicModel3.MosaioRightTopPointX <= 0)
                {
                    MosaicModel3.MosaioRightTopPointX = PreviewWidth / 5 * 4;
                }
                if (MosaicModel4.MosaioRightTopPointX <= 0)
                {
                    MosaicModel4.MosaioRightTopPointX = PreviewWidth / 5 * 4;
                }
                if (MosaicModel5.MosaioRightTopPointX <= 0)
                {
                    MosaicModel5.MosaioRightTopPointX = PreviewWidth / 5 * 4;
                }

                if (MosaicModel1.MosaioRightTopPointY <= 0)
                {
                    MosaicModel1.MosaioRightTopPointY = PreviewHeight / 5;
                }
                if (MosaicModel2.MosaioRightTopPointY <= 0)
                {
                    MosaicModel2.MosaioRightTopPointY = PreviewHeight / 5;
                }
                if (MosaicModel3.MosaioRightTopPointY <= 0)
                {
                    MosaicModel3.MosaioRightTopPointY = PreviewHeight / 5;
                }
                if (MosaicModel4.MosaioRightTopPointY <= 0)
                {
                    MosaicModel4.MosaioRightTopPointY = PreviewHeight / 5;
                }
                if (MosaicModel5.MosaioRightTopPointY <= 0)
                {
                    MosaicModel5.MosaioRightTopPointY = PreviewHeight / 5;
                }


                if (MosaicModel1.MosaioRightBottomPointX <= 0)
                {
                    MosaicModel1.MosaioRightBottomPointX = PreviewWidth / 5 * 4;
                }
                if (MosaicModel2.MosaioRightBottomPointX <= 0)
                {
                    MosaicModel2.MosaioRightBottomPointX = PreviewWidth / 5 * 4;
                }
                if (MosaicModel3.MosaioRightBottomPointX <= 0)
                {
                    MosaicModel3.MosaioRightBottomPointX = PreviewWidth / 5 * 4;
                }
                if (MosaicModel4.MosaioRightBottomPointX <= 0)
                {
                    MosaicModel4.MosaioRightBottomPointX = PreviewWidth / 5 * 4;
                }
                if (MosaicModel5.MosaioRightBottomPointX <= 0)
                {
                    MosaicModel5.MosaioRightBottomPointX = PreviewWidth / 5 * 4;
                }

                if (MosaicModel1.MosaioRightBottomPointY <= 0)
                {
                    MosaicModel1.MosaioRightBottomPointY = PreviewHeight / 5 * 4;
                }
                if (MosaicModel2.MosaioRightBottomPointY <= 0)
                {
                    MosaicModel2.MosaioRightBottomPointY = PreviewHeight / 5 * 4;
                }
                if (MosaicModel3.MosaioRightBottomPointY <= 0)
                {
                    MosaicModel3.MosaioRightBottomPointY = PreviewHeight / 5 * 4;
                }
                if (MosaicModel4.MosaioRightBottomPointY <= 0)
                {
                    MosaicModel4.MosaioRightBottomPointY = PreviewHeight / 5 * 4;
                }
                if (MosaicModel5.MosaioRightBottomPointY <= 0)
                {
                    MosaicModel5.MosaioRightBottomPointY = PreviewHeight / 5 * 4;
                }




                // The order of these blocks does not matter, because each reads only its own
                // coordinate and the preview size.
                if (MosaicModel1.MosaioLeftBottomPointX <= 0)
                {
                    MosaicModel1.MosaioLeftBottomPointX = PreviewWidth / 5;
                }
                if (MosaicModel2.MosaioLeftBottomPointX <= 0)
                {
                    MosaicModel2.MosaioLeftBottomPointX = PreviewWidth / 5;
                }
                if (MosaicModel3.MosaioLeftBottomPointX <= 0)
                {
                    MosaicModel3.MosaioLeftBottomPointX = PreviewWidth / 5;
                }
                if (MosaicModel4.MosaioLeftBottomPointX <= 0)
                {
                    MosaicModel4.MosaioLeftBottomPointX = PreviewWidth / 5;
                }
                if (MosaicModel5.MosaioLeftBottomPointX <= 0)
                {
                    MosaicModel5.MosaioLeftBottomPointX = PreviewWidth / 5;
                }

                if (MosaicModel1.MosaioLeftBottomPointY <= 0)
                {
                    MosaicModel1.MosaioLeftBottomPointY = PreviewHeight / 5 * 4;
                }
                if (MosaicModel2.MosaioLeftBottomPointY <= 0)
                {
                    MosaicModel2.MosaioLeftBottomPointY = PreviewHeight / 5 * 4;
                }
                if (MosaicModel3.MosaioLeftBottomPointY <= 0)
                {
                    MosaicModel3.MosaioLeftBottomPointY = PreviewHeight / 5 * 4;
                }
                if (MosaicModel4.MosaioLeftBottomPointY <= 0)
                {
                    MosaicModel4.MosaioLeftBottomPointY = PreviewHeight / 5 * 4;
                }
                if (MosaicModel5.MosaioLeftBottomPointY <= 0)
                {
                    MosaicModel5.MosaioLeftBottomPointY = PreviewHeight / 5 * 4;
                }
            }
        }
        /// <summary>
        /// 计算马赛克矩形的位置大小
        /// </summary>
        public void CalculationMosaioSize(double scaleH, double scaleW)
        {
            // Multiplies every mosaic corner by the given ratios, X by scaleW and Y by scaleH,
            // with no check for unset corners: 0 stays 0, and at ratio 1.5 a corner at (200,160)
            // moves to (300,240). The parameters come height first, then width. The resize path
            // calls it before any default placement.
            MosaicModel1.MosaioLeftTopPointX = MosaicModel1.MosaioLeftTopPointX * scaleW;
            MosaicModel2.MosaioLeftTopPointX = MosaicModel2.MosaioLeftTopPointX * scaleW;
            MosaicModel3.MosaioLeftTopPointX = MosaicModel3.MosaioLeftTopPointX * scaleW;
            MosaicModel4.MosaioLeftTopPointX = MosaicModel4.MosaioLeftTopPointX * scaleW;
            MosaicModel5.MosaioLeftTopPointX = MosaicModel5.MosaioLeftTopPointX * scaleW;

            MosaicModel1.MosaioLeftTopPointY = MosaicModel1.MosaioLeftTopPointY * scaleH;
            MosaicModel2.MosaioLeftTopPointY = MosaicModel2.MosaioLeftTopPointY * scaleH;
            MosaicModel3.MosaioLeftTopPointY = MosaicModel3.MosaioLeftTopPointY * scaleH;
            MosaicModel4.MosaioLeftTopPointY = MosaicModel4.MosaioLeftTopPointY * scaleH;
            MosaicModel5.MosaioLeftTopPointY = MosaicModel5.MosaioLeftTopPointY * scaleH;


            MosaicModel1.MosaioRightTopPointX = MosaicModel1.MosaioRightTopPointX * scaleW;
            MosaicModel2.MosaioRightTopPointX = MosaicModel2.MosaioRightTopPointX * scaleW;
            MosaicModel3.MosaioRightTopPointX = MosaicModel3.MosaioRightTopPointX * scaleW;
            MosaicModel4.MosaioRightTopPointX = MosaicModel4.MosaioRightTopPointX * scaleW;
            MosaicModel5.MosaioRightTopPointX = MosaicModel5.MosaioRightTopPointX * scaleW;

            MosaicModel1.MosaioRightTopPointY = MosaicModel1.MosaioRightTopPointY * scaleH;
            MosaicModel2.MosaioRightTopPointY = MosaicModel2.MosaioRightTopPointY * scaleH;
            MosaicModel3.MosaioRightTopPointY = MosaicModel3.MosaioRightTopPointY * scaleH;
            MosaicModel4.MosaioRightTopPointY = MosaicModel4.MosaioRightTopPointY * scaleH;
            MosaicModel5.MosaioRightTopPointY = MosaicModel5.MosaioRightTopPointY * scaleH;


            MosaicModel1.MosaioRightBottomPointX = MosaicModel1.MosaioRightBottomPointX * scaleW;
            MosaicModel2.MosaioRightBottomPointX = MosaicModel2.MosaioRightBottomPointX * scaleW;
            MosaicModel3.MosaioRightBottomPointX = MosaicModel3.MosaioRightBottomPointX * scaleW;
            MosaicModel4.MosaioRightBottomPointX = MosaicModel4.MosaioRightBottomPointX * scaleW;
            MosaicModel5.MosaioRightBottomPointX = MosaicModel5.MosaioRightBottomPointX * scaleW;

            MosaicModel1.MosaioRightBottomPointY = MosaicModel1.MosaioRightBottomPointY * scaleH;
            MosaicModel2.MosaioRightBottomPointY = MosaicModel2.MosaioRightBottomPointY * scaleH;
            MosaicModel3.MosaioRightBottomPointY = MosaicModel3.MosaioRightBottomPointY * scaleH;
            MosaicModel4.MosaioRightBottomPointY = MosaicModel4.MosaioRightBottomPointY * scaleH;
            MosaicModel5.MosaioRightBottomPointY = MosaicModel5.MosaioRightBottomPointY * scaleH;

            MosaicModel1.MosaioLeftBottomPointX = MosaicModel1.MosaioLeftBottomPointX * scaleW;
            MosaicModel2.MosaioLeftBottomPointX = MosaicModel2.MosaioLeftBottomPointX * scaleW;
            MosaicModel3.MosaioLeftBottomPointX = MosaicModel3.MosaioLeftBottomPointX * scaleW;
            MosaicModel4.MosaioLeftBottomPointX = MosaicModel4.MosaioLeftBottomPointX * scaleW;
            MosaicModel5.MosaioLeftBottomPointX = MosaicModel5.MosaioLeftBottomPointX * scaleW;

            MosaicModel1.MosaioLeftBottomPointY = MosaicModel1.MosaioLeftBottomPointY * scaleH;
            MosaicModel2.MosaioLeftBottomPointY = MosaicModel2.MosaioLeftBottomPointY * scaleH;
            MosaicModel3.MosaioLeftBottomPointY = MosaicModel3.MosaioLeftBottomPointY * scaleH;
            MosaicModel4.MosaioLeftBottomPointY = MosaicModel4.MosaioLeftBottomPointY * scaleH;
            MosaicModel5.MosaioLeftBottomPointY = MosaicModel5.MosaioLeftBottomPointY * scaleH;



        }
        /// <summary>
        /// 计算自扫描裁切的坐标
        /// </summary>
        /// <param name="scaleH"></param>
        /// <param name="scaleW"></param>
        private void CalculationBarCodePoints(double scaleH, double scaleW)
        {
            // Applies the same per-axis scaling to the barcode box. CalculationAllBorderSize calls
            // it only when no deferred barcode setup is pending, because InitilizationBarcodeRect
            // does its own scaling.
            BarcodeLeftTopPointX = BarcodeLeftTopPointX * scaleW;
            BarcodeLeftTopPointY = BarcodeLeftTopPointY * scaleH;
            BarcodeLeftBottomPointX = BarcodeLeftBottomPointX * scaleW;
            BarcodeLeftBottomPointY = BarcodeLeftBottomPointY * scaleH;
            BarcodeRightTopPointX = BarcodeRightTopPointX * scaleW;
            BarcodeRightTopPointY = BarcodeRightTopPointY * scaleH;
            BarcodeRightBottomPointX = BarcodeRightBottomPointX * scaleW;
            BarcodeRightBottomPointY = BarcodeRightBottomPointY * scaleH;
        }
        /// <summary>
        /// 初始化条码裁切的矩形尺寸
        /// </summary>
        public void InitilizationBarcodeRect()
        {
            double scaleH = 1, scaleW = 1;
            double h = _previewHeight / 2;//将由于控件的宽高为0时计算出相对坐标为负数造成的隐形Bug避免
            double w = _previewWidth / 2;
            // With no preview size the method only marks itself pending and returns before
            // touching any coordinate. CalculationAllBorderSize calls it again on the next resize
            // and then clears the mark.
            if (_previewWidth <= 0 || _previewHeight <= 0)
            {
                _isInitilizationBarCodeCroppingRect = true;
                return;
            }
            // The first sized call converts from LastSettingWidth and LastSettingHeight, then
            // clears _isUseLastSetting, so every later call uses the Old preview size instead. A
            // LastSetting side of 0 keeps that axis at ratio 1.
            if (_isUseLastSetting)
            {

                if (LastSettingWidth != 0)
                    scaleW = _previewWidth / LastSettingWidth;
                else
                    scaleW = 1;
                if (LastSettingHeight != 0)
                    scaleH = _previewHeight / LastSettingHeight;
                else
                    scaleH = 1;
                _isUseLastSetting = false;
            }
            else
            {
                // Later calls divide by OldPreviewWidth and OldPreviewHeight, so those must
                // describe the size the stored corners belong to.
                scaleW = _previewWidth / OldPreviewWidth;
                scaleH = _previewHeight / OldPreviewHeight;
            }
            // Each coordinate either takes a default around the centre or is scaled. The default
            // offsets are fixed pixels, ±400 in X and ±200 in Y: for a 1000×800 preview w is 500
            // and h is 400, giving X 100/900 and Y 200/600. In a preview narrower than 800, w -
            // 400 is negative, so that coordinate still counts as unset next time.
            if (BarcodeLeftTopPointX <= 0)
            {
                BarcodeLeftTopPointX = w - 400;
            }
            else
            {
                BarcodeLeftTopPointX *= scaleW;
            }
            if (BarcodeLeftTopPointY <= 0)
            {
                BarcodeLeftTopPointY = h - 200;
            }
            else
            {
                BarcodeLeftTopPointY *= scaleH;
            }
            if (BarcodeLeftBottomPointX <= 0)
            {
                BarcodeLeftBottomPointX = w - 400;
            }
            else
            {
                BarcodeLeftBottomPointX *= scaleW;
            }
            if (BarcodeLeftBottomPointY <= 0)
            {
                // Bottom corners use h + 200, so the default box is 400 pixels tall whatever the
                // preview height.
                BarcodeLeftBottomPointY = h + 200;
            }
            else
            {
                BarcodeLeftBottomPointY *= scaleH;
            }
            if (BarcodeRightTopPointX <= 0)
            {
                BarcodeRightTopPointX = w + 400;
            }
            else
            {
                BarcodeRightTopPointX *= scaleW;
            }
            if (BarcodeRightTopPointY <= 0)
            {
                BarcodeRightTopPointY = h - 200;
            }
            else
            {
                BarcodeRightTopPointY *= scaleH;
            }
            if (BarcodeRightBottomPointX <= 0)
            {
                BarcodeRightBottomPointX = w + 400;
            }
            else
            {
                BarcodeRightBottomPointX *= scaleW;
            }
            if (BarcodeRightBottomPointY <= 0)
            {
                BarcodeRightBottomPointY = h + 200;
            }
            else
            {
                BarcodeRightBottomPointY *= scaleH;
            }
        }
        /// <summary>
        /// 计算辅相机的尺寸
        /// </summary>
        public void CalculateSubCamera(double scaleH, double scaleW)
        {
            // Height follows scaleH and width follows scaleW. SubCameraX and SubCameraY are not
            // scaled, so a resize changes the sub camera's size but not its offset.
            SubCameraHeight = SubCameraHeight * scaleH;
            SubCameraWidth = SubCameraWidth * scaleW;
        }
        /// <summary>
        /// 初始化裁切矩形的尺寸
        /// </summary>
        public void InitilizationCroppingRectSize()
        {
            // A sizeless preview only sets the pending flag and the method carries on, so corners
            // that are still unset become 0 or -5 and keep counting as unset. The resize path runs
            // this method again after scaling while the flag is set.
            if (_previewWidth <= 0 || _previewHeight <= 0)
            {
                _isInitilizationCroppingRect = true;
            }
            // Only corners at or below 0 are replaced. Left and top edges default to 0, which also
            // meets the unset test, so they stay eligible for replacement without ever changing.
            if (CroppingLeftTopPointX <= 0)
                CroppingLeftTopPointX = 0;
            if (CroppingLeftTopPointY <= 0)
                CroppingLeftTopPointY = 0;
            // Right and bottom edges sit 5 pixels inside the preview; for example, a 1000-pixel
            // width gives 995.
            if (CroppingRightTopPointX <= 0)
                CroppingRightTopPointX = _previewWidth - 5;
            if (CroppingRightTopPointY <= 0)
                CroppingRightTopPointY = 0;
            if (CroppingLeftBottomPointX <= 0)
                CroppingLeftBottomPointX = 0;
            if (CroppingLeftBottomPointY <= 0)
                CroppingLeftBottomPointY = _previewHeight - 5;
            if (CroppingRightBottomPointX <= 0)
                CroppingRightBottomPointX = _previewWidth - 5;
            if (CroppingRightBottomPointY <= 0)
                CroppingRightBottomPointY = _previewHeight - 5;
        }
        /// <summary>
        /// 计算裁切矩形的尺寸
        /// </summary>
        /// <param name="scaleH"></param>
        /// <param name="scaleW"></param>
        private void CalculationCroppingPoints(double scaleH, double scaleW)
        {
            // Scales the four cropping corners, X by scaleW and Y by scaleH. Corners at 0 stay at
            // 0.
            CroppingLeftTopPointX = CroppingLeftTopPointX * scaleW;
            CroppingLeftTopPointY = CroppingLeftTopPointY * scaleH;
            CroppingRightTopPointX = CroppingRightTopPointX * scaleW;
            CroppingRightTopPointY = CroppingRightTopPointY * scaleH;
            CroppingLeftBottomPointX = CroppingLeftBottomPointX * scaleW;
            CroppingLeftBottomPointY = CroppingLeftBottomPointY * scaleH;
            CroppingRightBottomPointX = CroppingRightBottomPointX * scaleW;
            CroppingRightBottomPointY = CroppingRightBottomPointY * scaleH;
        }
        /// <summary>
        /// 初始化器械书本的矩形尺寸
        /// </summary>
        public void InitilizationBookCroppingRectSize()
        {
            // As with the cropping rect, a sizeless preview sets the pending flag without
            // returning. The eight corners are then written anyway, whatever they held before.
            if (_previewWidth <= 0 || _previewHeight <= 0)
            {
                _isInitilizationBookCroppingRect = true;
            }
            // All eight values are overwritten, not only unset ones, so any adjusted book corners
            // are replaced each time this runs.
            BookCroppingLeftTopPointX = 0;
            BookCroppingLeftTopPointY = 0;
            BookCroppingRightTopPointX = _previewWidth - 5;
            BookCroppingRightTopPointY = 0;
            BookCroppingLeftBottomPointX = 0;
            BookCroppingLeftBottomPointY = _previewHeight - 5;
            BookCroppingRightBottomPointX = _previewWidth - 5;
            BookCroppingRightBottomPointY = _previewHeight - 5;
        }
        /// <summary>
        /// 计算器械书本矩形的尺寸
        /// </summary>
        /// <param name="scaleH"></param>
        /// <param name="scaleW"></param>
        private void CalculationBookCroppingPoints(double scaleH, double scaleW)
        {
            // Per-axis scaling of the book corners. The resize path runs it after any pending book
            // setup, so corners just built from the new preview size are also multiplied by that
            // resize's ratios.
            BookCroppingLeftTopPointX = BookCroppingLeftTopPointX * scaleW;
            BookCroppingLeftTopPointY = BookCroppingLeftTopPointY * scaleH;
            BookCroppingRightTopPointX = BookCroppingRightTopPointX * scaleW;
            BookCroppingRightTopPointY = BookCroppingRightTopPointY * scaleH;
            BookCroppingLeftBottomPointX = BookCroppingLeftBottomPointX * scaleW;
            BookCroppingLeftBottomPointY = BookCroppingLeftBottomPointY * scaleH;
            BookCroppingRightBottomPointX = BookCroppingRightBottomPointX * scaleW;
            BookCroppingRightBottomPointY = BookCroppingRightBottomPointY * scaleH;
        }
        /// <summary>
        /// 计算杂志矩形的尺寸
        /// </summary>
        /// <param name="scaleH"></param>
        /// <param name="scaleW"></param>
        private void CalculationMagazinePoints(double scaleH, double scaleW)
        {
            // Scales both the Magazine* and MagazineRightFree* corner sets in one pass of sixteen
            // assignments, X by scaleW and Y by scaleH.
            MagazineLeftTopPointX = MagazineLeftTopPointX * scaleW;
            MagazineLeftTopPointY = MagazineLeftTopPointY * scaleH;
            MagazineRightTopPointX = MagazineRightTopPointX * scaleW;
            MagazineRightTopPointY = MagazineRightTopPointY * scaleH;
            MagazineLeftBottomPointX = MagazineLeftBottomPointX * scaleW;
            MagazineLeftBottomPointY = MagazineLeftBottomPointY * scaleH;
            MagazineRightBottomPointX = MagazineRightBottomPointX * scaleW;
            MagazineRightBottomPointY = MagazineRightBottomPointY * scaleH;
            MagazineRightFreeLeftTopPointX = MagazineRightFreeLeftTopPointX * scaleW;
            MagazineRightFreeLeftTopPointY = MagazineRightFreeLeftTopPointY * scaleH;
            MagazineRightFreeRightTopPointX = MagazineRightFreeRightTopPointX * scaleW;
            MagazineRightFreeRightTopPointY = MagazineRightFreeRightTopPointY * scaleH;
            MagazineRightFreeLeftBottomPointX = MagazineRightFreeLeftBottomPointX * scaleW;
            MagazineRightFreeLeftBottomPointY = MagazineRightFreeLeftBottomPointY * scaleH;
            MagazineRightFreeRightBottomPointX = MagazineRightFreeRightBottomPointX * scaleW;
            MagazineRightFreeRightBottomPointY = MagazineRightFreeRightBottomPointY * scaleH;
        }
        /// <summary>
        /// 初始化杂志剪裁矩形的尺寸
        /// </summary>
        private void InitilizationMagazineCroppingRectSize()
        {
            // The width is halved first, so the defaults lie in the left half: with width 1000,
            // left X is 1000/2/5 = 100 and right X is 1000/2/5*4 = 400. Y uses the full height at
            // its 1/5 and 4/5 marks.
            MagazineLeftTopPointX = PreviewWidth / 2 / 5;
            MagazineLeftTopPointY = PreviewHeight / 5;
            MagazineRightTopPointX = PreviewWidth / 2 / 5 * 4;
            MagazineRightTopPointY = PreviewHeight / 5;
            MagazineRightBottomPointX = PreviewWidth / 2 / 5 * 4;
            MagazineRightBottomPointY = PreviewHeight / 5 * 4;
            MagazineLeftBottomPointX = PreviewWidth / 2 / 5;
            MagazineLeftBottomPointY = PreviewHeight / 5 * 4;
        }
        /// <summary>
        /// Gives the MagazineRightFree* corners the same numbers as the magazine defaults above.
        /// CalculationAllBorderSize calls it only while MagazineRightFreeRightBottomPointX is at or
        /// below 0.
        /// </summary>
        private void InitilizationMagazineManualCroppingRectSize()
        {
            MagazineRightFreeLeftTopPointX = PreviewWidth / 2 / 5;
            MagazineRightFreeLeftTopPointY = PreviewHeight / 5;
            MagazineRightFreeRightTopPointX = PreviewWidth / 2 / 5 * 4;
            MagazineRightFreeRightTopPointY = PreviewHeight / 5;
            MagazineRightFreeRightBottomPointX = PreviewWidth / 2 / 5 * 4;
            MagazineRightFreeRightBottomPointY = PreviewHeight / 5 * 4;
            MagazineRightFreeLeftBottomPointX = PreviewWidth / 2 / 5;
            MagazineRightFreeLeftBottomPointY = PreviewHeight / 5 * 4;
        }
        /// <summary>
        /// 计算新设备换页时，手动切边矩形记录坐标的控制点转换新显示区域上
        /// </summary>
        public void CalculationManualCroppingRectSize()
        {
            // Computes its own ratios from the Old sizes instead of taking them as parameters, so
            // a direct call needs OldPreviewWidth and OldPreviewHeight set first.
            var scaleW = _previewWidth / OldPreviewWidth;
            var scaleH = _previewHeight / OldPreviewHeight;
            // The spine line keeps its horizontal place, scaled to the current width, and runs from
            // the top to the last pixel row, _previewHeight - 1, so it stays inside the preview.
            // ShowManualBook moves it to the centre.
            BookTopPointX = BookTopPointX * scaleW;
            BookTopPointY = 0;
            BookBottomPointX = BookBottomPointX * scaleW;
            BookBottomPointY = _previewHeight - 1;
            // Free corners at or below 0 take the 1/5 and 4/5 defaults of the current preview, and
            // the rest are scaled. With width 1000 an unset left X becomes 200, while a stored 200
            // at width ratio 1.5 becomes 300.
            if (ManualFreeLeftTopPointX <= 0)
            {
                ManualFreeLeftTopPointX = PreviewWidth / 5;
            }
            else
            {
                ManualFreeLeftTopPointX = ManualFreeLeftTopPointX * scaleW;
            }
            if (ManualFreeLeftTopPointY <= 0)
            {
                ManualFreeLeftTopPointY = PreviewHeight / 5;
            }
            else
            {
                ManualFreeLeftTopPointY = ManualFreeLeftTopPointY * scaleH;
            }

            // Right corners default to the 4/5 mark, for example 800 across and 640 down for a
            // 1000×800 preview.
            if (ManualFreeRightTopPointX <= 0)
            {
                ManualFreeRightTopPointX = PreviewWidth / 5 * 4;
            }
            else
            {
                ManualFreeRightTopPointX = ManualFreeRightTopPointX * scaleW;
            }
            if (ManualFreeRightTopPointY <= 0)
            {
                ManualFreeRightTopPointY = PreviewHeight / 5;
            }
            else
            {
                ManualFreeRightTopPointY = ManualFreeRightTopPointY * scaleH;
            }

            if (ManualFreeRightBottomPointX <= 0)
            {
                ManualFreeRightBottomPointX = PreviewWidth / 5 * 4;
            }
            else
            {
                ManualFreeRightBottomPointX = ManualFreeRightBottomPointX * scaleW;
            }
            if (ManualFreeRightBottomPointY <= 0)
            {
                ManualFreeRightBottomPointY = PreviewHeight / 5 * 4;
            }
            else
            {
                ManualFreeRightBottomPointY = ManualFreeRightBottomPointY * scaleH;
            }


            // Bottom-left takes the left X default of the top-left corner and the bottom Y default
            // of the bottom-right corner.
            if (ManualFreeLeftBottomPointX <= 0)
            {
                ManualFreeLeftBottomPointX = PreviewWidth / 5;
            }
            else
            {
                ManualFreeLeftBottomPointX = ManualFreeLeftBottomPointX * scaleW;
            }
            if (ManualFreeLeftBottomPointY <= 0)
            {
                ManualFreeLeftBottomPointY = PreviewHeight / 5 * 4;
            }
            else
            {
                ManualFreeLeftBottomPointY = ManualFreeLeftBottomPointY * scaleH;
            }
        }
        /// <summary>
        /// 计算左右边框的尺寸
        /// </summary>
        public void CalculationAllBorderSize()
        {
            // The whole resize runs only when neither Old size is NaN; zero Old sizes pass this
            // test and give infinite or NaN ratios under double division. Inside, each area is
            // scaled by current size over Old size; for example, Old 800×600 to 1200×900 gives 1.5
            // on both axes.
            if (!double.IsNaN(OldPreviewHeight) && !double.IsNaN(OldPreviewWidth))
            {
                double scaleH = _previewHeight / OldPreviewHeight;
                double scaleW = _previewWidth / OldPreviewWidth;
                // Line, handle and font sizes follow the height ratio alone, so a resize that
                // changes only the width leaves them as they were.
                if (SplitterWidth == 0)
                    SplitterWidth = 10;
                else
                {
                    SplitterWidth = SplitterWidth * scaleH;
                }
                // A zero thumb gets 20 pixels times the new ratio, for example 30 at a height
                // ratio of 1.5. The starting width is 5, so this case arises only when it was set
                // or scaled to 0.
                if (ThumbWidth == 0)
                    ThumbWidth = 20 * scaleH;
                else
                {
                    ThumbWidth = ThumbWidth * scaleH;
                }
                TextFontSize = TextFontSize * scaleH;
                if (CroppLineWidth == 0)
                    CroppLineWidth = 1 * scaleH;
                else
                {
                    // For example, the width of 3 set by ShowManualFree becomes 1.5 when the
                    // height ratio is 0.5.
                    CroppLineWidth = CroppLineWidth * scaleH;
                }
                // Existing corners are scaled first. A cropping rect whose initialisation was
                // deferred because the preview had no size is then built at the current size.
                #region 其他图重新绘制
                CalculationCroppingPoints(scaleH, scaleW);
                // The flag is true only after an InitilizationCroppingRectSize call met a sizeless
                // preview. The rebuild then fills corners still at or below 0 and keeps the ones
                // just scaled.
                if (_isInitilizationCroppingRect)
                {
                    InitilizationCroppingRectSize();
                    _isInitilizationCroppingRect = false;
                }
                // The deferred barcode box is built or rescaled inside InitilizationBarcodeRect,
                // so CalculationBarCodePoints only runs when no initialisation is pending.
                if (_isInitilizationBarCodeCroppingRect)
                {
                    InitilizationBarcodeRect();
                    _isInitilizationBarCodeCroppingRect = false;
                }
                else
                {
                    CalculationBarCodePoints(scaleH, scaleW);
                }
                // Areas are rescaled first, then the mosaic defaults are placed at most once from
                // this path at the current size. Clearing the flag means later resizes only
                // rescale the five areas and never reset them.
                CalculationMosaioSize(scaleH, scaleW);
                if (_isInitilizationMosaioRect)
                {
                    InitilizeMosaicRectSize();
                    _isInitilizationMosaioRect = false;
                }
                // The free crop corners and the spine line are handled in their own method, which
                // recomputes the same ratios from the Old and current sizes.
                CalculationManualCroppingRectSize();
                // The magazine rects are rescaled like the other areas, so adjustments are kept;
                // one still unset (right-bottom X at or below 0) then takes its defaults.
                CalculationMagazinePoints(scaleH, scaleW);
                // A right-bottom X at or below 0 marks the whole magazine rect as unset, and all
                // eight of its values are rebuilt, including any that had been set.
                if (MagazineRightBottomPointX <= 0)
                    InitilizationMagazineCroppingRectSize();
                if (MagazineRightFreeRightBottomPointX <= 0)
                    InitilizationMagazineManualCroppingRectSize();
                // Pending book setup runs before the book scaling that follows it.
                if (_isInitilizationBookCroppingRect)
                {
                    InitilizationBookCroppingRectSize();
                    _isInitilizationBookCroppingRect = false;
                }
                CalculationBookCroppingPoints(scaleH, scaleW);
                #endregion
                #region 辅相机
                // The sub camera size is scaled first. The scale factors published for it are then
                // swapped when the display is on its side.
                CalculateSubCamera(scaleH, scaleW);
                // RotateAngle comes from the Display object of the shared ViewModelLocator
                // instance, and Math.Abs folds -90 into 90 and -270 into 270. Only those exact
                // values swap the axes, so 0, 180 or 450 keep them. For example, Old 800×600 to
                // 1600×900 gives scaleW 2 and scaleH 1.5; at -90 degrees SubCameraScaleHeight
                // becomes 2, SubCameraScaleWidth 1.5, SubCameraRotateHeight 1600 and
                // SubCameraRotateWidth 900.
                var angle = Math.Abs(ViewModelLocator.Instance.Display.RotateAngle);
                if (angle == 90 || angle == 270)
                {
                    SubCameraScaleHeight = scaleW;
                    SubCameraScaleWidth = scaleH;
                    SubCameraRotateHeight = PreviewWidth;
                    SubCameraRotateWidth = PreviewHeight;
                }
                else
                {
                    SubCameraScaleHeight = scaleH;
                    SubCameraScaleWidth = scaleW;
                    SubCameraRotateHeight = PreviewHeight;
                    SubCameraRotateWidth = PreviewWidth;
                }
                #endregion
                #region 放大镜
                // The magnifier moves last. It uses the same ratios, and nothing else in this
                // method depends on its position.
                CalculationMagnifierPosition(scaleH, scaleW);
                #endregion
            }
        }
        /// <summary>
        /// 计算放大镜的位置
        /// </summary>
        private void CalculationMagnifierPosition(double scaleH, double scaleW)
        {
            // Keeps the magnifier at the same relative place; for example, at ratio 2 a left
            // offset of 150 becomes 300. Its size and MagnifierScale are left as they are.
            MagnifierLeft = MagnifierLeft * scaleW;
            MagnifierTop = MagnifierTop * scaleH;
        }
        /// <summary>
        /// 显示辅相机
        /// </summary>
        public void ShowSubCamera()
        {
            // Each call shows the sub camera at a fixed offset of 50,50 with size 100×80,
            // replacing any earlier size or scaling. Later resizes scale that size but not the
            // offset.
            SubCameraVisibility = Visibility.Visible;
            SubCameraX = 50;
            SubCameraY = 50;
            SubCameraWidth = 100;
            SubCameraHeight = 80;
        }
        /// <summary>
        /// 隐藏辅相机
        /// </summary>
        public void HiddenSubCamera()
        {
            // Only collapses the sub camera. Its size and position are kept, although the next
            // ShowSubCamera resets them anyway.
            SubCameraVisibility = Visibility.Collapsed;
        }
        /// <summary>
        /// Fills any unset mosaic corners for the current preview and shows the layer. When none of
        /// the five areas is visible it makes the first one visible, so at least one area shows.
        /// Clearing the setup flag afterwards stops CalculationAllBorderSize from placing the
        /// defaults again.
        /// </summary>
        public void ShowMosaio()
        {
            // Must run before the flag is cleared, because InitilizeMosaicRectSize does nothing
            // once the flag is false. If an earlier resize already cleared it, unset corners stay
            // unset here.
            InitilizeMosaicRectSize();
            MosaicVisibility = Visibility.Visible;
            if (MosaicModel1.MosaicVisibility != Visibility.Visible && MosaicModel2.MosaicVisibility != Visibility.Visible && MosaicModel3.MosaicVisibility != Visibility.Visible && MosaicModel4.MosaicVisibility != Visibility.Visible && MosaicModel5.MosaicVisibility != Visibility.Visible)
                MosaicModel1.MosaicVisibility = Visibility.Visible;
            _isInitilizationMosaioRect = false;
        }
        /// <summary>
        /// 显示条码裁切框
        /// </summary>
        public void ShowBarcodeCroppingRect()
        {
            // Only switches visibility. The box geometry comes from InitilizationBarcodeRect and
            // the resize path, so this shows whatever corners are stored, which are 0 until set
            // up.
            BarcodeCroppingVisibility = Visibility.Visible;
            URLRectVisibility = Visibility.Collapsed;
        }
        /// <summary>
        /// 显示URL识别获取范围框
        /// </summary>
        public void ShowURLRect()
        {
            // Uses Hidden, not Collapsed, for the two manual overlays, so they keep their layout
            // space. The barcode and book overlays are left as they are.
            URLRectVisibility = Visibility.Visible;
            ManualFreeVisibility = Visibility.Hidden;
            ManualVisibility = Visibility.Hidden;
        }
        /// <summary>
        /// 显示手动裁切边缘，同时可以同步四个边角的移动大同小异，只不过矩形变得不规则
        /// </summary>
        /// <param name="synchro"></param>
        public void ShowManualFree(bool synchro)
        {
            // Sets fixed handle and line sizes of 15 and 3, larger than the starting 5 and 1.
            // Later resizes scale these by the height ratio, and no other Show method in this
            // class sets them back.
            ManualFreeSynchro = synchro;
            ManualFreeVisibility = Visibility.Visible;
            ManualVisibility = Visibility.Hidden;
            ThumbWidth = 15;
            CroppLineWidth = 3;

        }
        /// <summary>
        /// 显示手动裁切书脊
        /// </summary>
        public void ShowManualBook()
        {
            // Re-centres the spine line on every call, replacing any dragged position, and hides
            // the edge and free crop overlays. The BookLineWidth of 3 stays through later resizes,
            // because nothing here scales it.
            BookLineWidth = 3;
            BookTopPointX = PreviewWidth / 2;
            BookTopPointY = 0;
            BookBottomPointX = PreviewWidth / 2;
            BookBottomPointY = _previewHeight - 1;
            ManualFreeVisibility = Visibility.Hidden;
            ManualVisibility = Visibility.Hidden;
            ManualBookVisibility = Visibility.Visible;
        }
        /// <summary>
        /// 显示手动裁切边缘
        /// </summary>
        public void ShowManual()
        {
            // Shows the edge overlay, then fills its unset corners for the current preview. With a
            // sizeless preview this also marks the cropping rect as pending for the next resize.
            ManualVisibility = Visibility.Visible;
            InitilizationCroppingRectSize();
            ManualFreeVisibility = Visibility.Hidden;
        }
        /// <summary>
        /// 隐藏正常模式下存在的裁切框
        /// </summary>
        public void HiddenAll()
        {
            // The barcode box is collapsed while the two manual overlays become Hidden. The URL,
            // book, magazine, mosaic and sub camera overlays are left as they are.
            BarcodeCroppingVisibility = Visibility.Collapsed;
            ManualVisibility = Visibility.Hidden;
            ManualFreeVisibility = Visibility.Hidden;
        }
        /// <summary>
        ///  隐藏器械模式下存在的裁切框
        /// </summary>
        public void HiddenBook()
        {
            // Hides only the spine line. The book corner values and BookLineWidth stay for the
            // next ShowManualBook, which re-centres the line anyway.
            ManualBookVisibility = Visibility.Hidden;
        }
        /// <summary>
        /// 隐藏插页杂志裁切滑块
        /// </summary>
        public void HiddenMagazineCroppingRect()
        {
            // Collapses the magazine slider. There is no matching show method here, so making it
            // visible again goes through the property setter.
            MagazineManualCropingVisibility = System.Windows.Visibility.Collapsed;
        }
        #endregion
    }
}
