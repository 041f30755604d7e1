/*
 * Holds the observable state a WPF view binds to: which controls are shown, a set of on/off flags,
 * the active DrawType, and the last-used weight, color, font and eraser settings for the drawing
 * tools. Every property uses the same pattern: a private backing field plus a setter that stores
 * the value and raises PropertyChanged through MvvmLight's ObservableObject, so bound controls
 * refresh. The constructor fixes the starting state. The static factories build on that state by
 * overriding only FullWindowVisibility in an object initializer, which runs after the constructor
 * body has finished.
 */
using System.Windows;
using GalaSoft.MvvmLight;
using BrileRa.Enums;
using BrileRa.Properties;

namespace BrileRa.Models
{
    /// <summary>
    /// Inherits ObservableObject only for change notification. No setter validates or compares, so
    /// any value is stored as given and announced, including null for the nested models and the
    /// color strings.
    /// </summary>
    public class DrawingParameterModel : ObservableObject
    {
        /// <summary>
        /// Held by reference. Replacing the whole object raises NavigationParameterModel, but
        /// changing members of the held object does not raise anything on this class. The
        /// constructor never assigns it, so it stays null until a caller sets it.
        /// </summary>
        private ModuleParameterModel _navigationParameterModel;
        public ModuleParameterModel NavigationParameterModel
        {
            get { return _navigationParameterModel; }
            set
            {
                _navigationParameterModel = value;
                // The lambda overload reads the property name from the expression, so renaming the
                // property keeps the notification matched to it. The event fires on every set,
                // even when the new value equals the old one.
                RaisePropertyChanged(() => NavigationParameterModel);
            }
        }

        /// <summary>
        /// Like NavigationParameterModel, this is never set by the constructor and starts as null,
        /// so bindings that reach into it get nothing until a caller assigns an instance.
        /// </summary>
        private WatermarkParameterModel _watermark;
        public WatermarkParameterModel Watermark
        {
            get { return _watermark; }
            set
            {
                _watermark = value;
                RaisePropertyChanged(() => Watermark);
            }
        }

        /// <summary>
        /// The constructor never assigns this, so it starts at ModuleType's zero value.
        /// </summary>
        private ModuleType _navigation;

        public ModuleType Navigation
        {
            get { return _navigation; }
            set
            {
                _navigation = value;
                RaisePropertyChanged(() => Navigation);
            }
        }

        /// <summary>
        /// The constructor sets MainVisibility, the two rotate properties and the two zoom
        /// properties to Visible.
        /// </summary>
        private Visibility _mainVisibility;
        public Visibility MainVisibility
        {
            get { return _mainVisibility; }
            set
            {
                _mainVisibility = value;
                RaisePropertyChanged(() => MainVisibility);
            }
        }

        private Visibility _leftRotateVisibility;
        public Visibility LeftRotateVisibility
        {
            get { return _leftRotateVisibility; }
            set
            {
                _leftRotateVisibility = value;
                RaisePropertyChanged(() => LeftRotateVisibility);
            }
        }

        private Visibility _rightRotateVisibility;
        public Visibility RightRotateVisibility
        {
            get { return _rightRotateVisibility; }
            set
            {
                _rightRotateVisibility = value;
                RaisePropertyChanged(() => RightRotateVisibility);
            }
        }

        private Visibility _zoomOutVisibility;
        public Visibility ZoomOutVisibility
        {
            get { return _zoomOutVisibility; }
            set
            {
                _zoomOutVisibility = value;
                RaisePropertyChanged(() => ZoomOutVisibility);
            }
        }

        private Visibility _zoomInVisibility;
        public Visibility ZoomInVisibility
        {
            get { return _zoomInVisibility; }
            set
            {
                _zoomInVisibility = value;
                RaisePropertyChanged(() => ZoomInVisibility);
            }
        }

        /// <summary>
        /// The constructor does not assign this one, so it starts at Visibility's default, Visible.
        /// FitScreenVisibility, by contrast, starts Collapsed.
        /// </summary>
        private Visibility _originalVisibility;
        public Visibility OriginalVisibility
        {
            get { return _originalVisibility; }
            set
            {
                _originalVisibility = value;
                RaisePropertyChanged(() => OriginalVisibility);
            }
        }

        /// <summary>
        /// Starts Collapsed, so a view bound to both properties shows the original-size control but
        /// not the fit-screen one until a caller swaps them.
        /// </summary>
        private Visibility _fitScreenVisibility;
        public Visibility FitScreenVisibility
        {
            get { return _fitScreenVisibility; }
            set
            {
                _fitScreenVisibility = value;
                RaisePropertyChanged(() => FitScreenVisibility);
            }
        }

        private Visibility _watermarkVisibility;
        public Visibility WatermarkVisibility
        {
            get { return _watermarkVisibility; }
            set
            {
                _watermarkVisibility = value;
                RaisePropertyChanged(() => WatermarkVisibility);
            }
        }

        /// <summary>
        /// FullWindowVisibility and FullWindowEnable are independent. After the constructor, the
        /// full-window control is Visible but FullWindowEnable is false. The factory methods change
        /// only the visibility and leave the enable flag false.
        /// </summary>
        private Visibility _fullWindowVisibility;
        public Visibility FullWindowVisibility
        {
            get { return _fullWindowVisibility; }
            set
            {
                _fullWindowVisibility = value;
                RaisePropertyChanged(() => FullWindowVisibility);
            }
        }

        private bool _fullWindowEnable;
        public bool FullWindowEnable
        {
            get { return _fullWindowEnable; }
            set
            {
                _fullWindowEnable = value;
                RaisePropertyChanged(() => FullWindowEnable);
            }
        }

        private Visibility _focusingVisibility;
        public Visibility FocusingVisibility
        {
            get { return _focusingVisibility; }
            set
            {
                _focusingVisibility = value;
                RaisePropertyChanged(() => FocusingVisibility);
            }
        }

        private Visibility _barcodeVisibility;
        public Visibility BarcodeVisibility
        {
            get { return _barcodeVisibility; }
            set
            {
                _barcodeVisibility = value;
                RaisePropertyChanged(() => BarcodeVisibility);
            }
        }

        private Visibility _manualCroppingVisibility;
        public Visibility ManualCroppingVisibility
        {
            get { return _manualCroppingVisibility; }
            set
            {
                _manualCroppingVisibility = value;
                RaisePropertyChanged(() => ManualCroppingVisibility);
            }
        }

        /// <summary>
        /// The field initializer and the constructor both give false. Initializers run before the
        /// constructor body, and the constructor then assigns again through the setter. That second
        /// assignment raises PropertyChanged, but no handler can be attached before the constructor
        /// returns, so nothing receives it.
        /// </summary>
        private bool _isManualCropping = false;
        public bool IsManualCropping
        {
            get { return _isManualCropping; }
            set
            {
                _isManualCropping = value;
                RaisePropertyChanged(() => IsManualCropping);
            }
        }

        private bool _isOpenLightCrt = false;
        public bool IsOpenLightCrt
        {
            get { return _isOpenLightCrt; }
            set
            {
                _isOpenLightCrt = value;
                RaisePropertyChanged(() => IsOpenLightCrt);
            }
        }

        /// <summary>
        /// A single flag paired with ChangA3A4Visibility, which starts Collapsed. The two are set
        /// separately, and neither setter touches the other.
        /// </summary>
        private bool _isA3OrA4 = false;
        public bool IsA3OrA4
        {
            get { return _isA3OrA4; }
            set
            {
                _isA3OrA4 = value;
                RaisePropertyChanged(() => IsA3OrA4);
            }
        }

        private Visibility _changA3A4Visibility;
        public Visibility ChangA3A4Visibility
        {
            get { return _changA3A4Visibility; }
            set
            {
                _changA3A4Visibility = value;
                RaisePropertyChanged(() => ChangA3A4Visibility);
            }
        }

        private Visibility _bookManualCropingVisibility;
        public Visibility BookManualCropingVisibility
        {
            get { return _bookManualCropingVisibility; }
            set
            {
                _bookManualCropingVisibility = value;
                RaisePropertyChanged(() => BookManualCropingVisibility);
            }
        }

        private Visibility _addMosaicVisibility;
        public Visibility AddMosaicVisibility
        {
            get { return _addMosaicVisibility; }
            set
            {
                _addMosaicVisibility = value;
                RaisePropertyChanged(() => AddMosaicVisibility);
            }
        }

        private bool _isMosaicEnabled = false;
        public bool IsMosaicEnabled
        {
            get { return _isMosaicEnabled; }
            set
            {
                _isMosaicEnabled = value;
                RaisePropertyChanged(() => IsMosaicEnabled);
            }
        }
        /// <summary>
        /// IsOpenSubCamera, IsCanShowSubCamera and the two sub-camera visibilities are separate
        /// fields. All start false or Collapsed, and no setter here derives one from another.
        /// </summary>
        private bool _isOpenSubCamera = false;
        public bool IsOpenSubCamera
        {
            get { return _isOpenSubCamera; }
            set
            {
                _isOpenSubCamera = value;
                RaisePropertyChanged(() => IsOpenSubCamera);
            }
        }
        private bool _isCanShowSubCamera = false;
        public bool IsCanShowSubCamera
        {
            get { return _isCanShowSubCamera; }
            set
            {
                _isCanShowSubCamera = value;
                RaisePropertyChanged(() => IsCanShowSubCamera);
            }
        }
        private Visibility _subCameraVisibility;
        public Visibility SubCameraVisibility
        {
            get { return _subCameraVisibility; }
            set
            {
                _subCameraVisibility = value;
                RaisePropertyChanged(() => SubCameraVisibility);
            }
        }

        private Visibility _subCameraSettingVisibility;
        public Visibility SubCameraSettingVisibility
        {
            get { return _subCameraSettingVisibility; }
            set
            {
                _subCameraSettingVisibility = value;
                RaisePropertyChanged(() => SubCameraSettingVisibility);
            }
        }

        /// <summary>
        /// Stored exactly as given. It is not wrapped into any range, so a value such as 450 or -90
        /// stays as assigned. It starts at 0.
        /// </summary>
        private double _angle = 0;
        public double Angle
        {
            get { return _angle; }
            set
            {
                _angle = value;
                RaisePropertyChanged(() => Angle);
            }
        }

        private bool _bookManualCropingChecked = false;
        public bool BookManualCropingChecked
        {
            get { return _bookManualCropingChecked; }
            set
            {
                _bookManualCropingChecked = value;
                RaisePropertyChanged(() => BookManualCropingChecked);
            }
        }
        /// <summary>
        /// The freeze and unfreeze visibilities start Collapsed together. Because each setter
        /// writes only its own field, keeping them opposite is left to whoever sets them.
        /// </summary>
        private Visibility _freezeVideoVisibility;
        public Visibility FreezeVideoVisibility
        {
            get { return _freezeVideoVisibility; }
            set
            {
                _freezeVideoVisibility = value;
                RaisePropertyChanged(() => FreezeVideoVisibility);
            }
        }

        private Visibility _unFreezeVideoVisibility;
        public Visibility UnFreezeVideoVisibility
        {
            get { return _unFreezeVideoVisibility; }
            set
            {
                _unFreezeVideoVisibility = value;
                RaisePropertyChanged(() => UnFreezeVideoVisibility);
            }
        }

        private Visibility _magnifierVisibility;
        public Visibility MagnifierVisibility
        {
            get { return _magnifierVisibility; }
            set
            {
                _magnifierVisibility = value;
                RaisePropertyChanged(() => MagnifierVisibility);
            }
        }

        private bool _isOpenMagnifier = false;
        public bool IsOpenMagnifier
        {
            get { return _isOpenMagnifier; }
            set
            {
                _isOpenMagnifier = value;
                RaisePropertyChanged(() => IsOpenMagnifier);
            }
        }

        private bool _isOpenMagnifierPopup = false;
        public bool IsOpenMagnifierPopup
        {
            get { return _isOpenMagnifierPopup; }
            set
            {
                _isOpenMagnifierPopup = value;
                RaisePropertyChanged(() => IsOpenMagnifierPopup);
            }
        }

        /// <summary>
        /// Min, Mid and Max are three separate flags. The constructor leaves only Min true. Each
        /// setter changes only its own field, so a caller switching the scale must clear the other
        /// two itself to keep exactly one true.
        /// </summary>
        private bool _minMagnifierScale = true;
        public bool MinMagnifierScale
        {
            get { return _minMagnifierScale; }
            set
            {
                _minMagnifierScale = value;
                RaisePropertyChanged(() => MinMagnifierScale);
            }
        }

        private bool _midMagnifierScale = false;
        public bool MidMagnifierScale
        {
            get { return _midMagnifierScale; }
            set
            {
                _midMagnifierScale = value;
                RaisePropertyChanged(() => MidMagnifierScale);
            }
        }

        private bool _maxMagnifierScale = false;
        public bool MaxMagnifierScale
        {
            get { return _maxMagnifierScale; }
            set
            {
                _maxMagnifierScale = value;
                RaisePropertyChanged(() => MaxMagnifierScale);
            }
        }
        /// <summary>
        /// The drawing-tool visibilities are Rectangle, StraightLine, Arrow, Pencil, InputText,
        /// Eraser and Back. All start Collapsed, so no tool control shows until a caller reveals
        /// it.
        /// </summary>
        private Visibility _rectangleVisibility;
        public Visibility RectangleVisibility
        {
            get { return _rectangleVisibility; }
            set
            {
                _rectangleVisibility = value;
                RaisePropertyChanged(() => RectangleVisibility);
            }
        }

        private Visibility _straightLineVisibility;
        public Visibility StraightLineVisibility
        {
            get { return _straightLineVisibility; }
            set
            {
                _straightLineVisibility = value;
                RaisePropertyChanged(() => StraightLineVisibility);
            }
        }

        private Visibility _arrowVisibility;
        public Visibility ArrowVisibility
        {
            get { return _arrowVisibility; }
            set
            {
                _arrowVisibility = value;
                RaisePropertyChanged(() => ArrowVisibility);
            }
        }

        private Visibility _pencilVisibility;
        public Visibility PencilVisibility
        {
            get { return _pencilVisibility; }
            set
            {
                _pencilVisibility = value;
                RaisePropertyChanged(() => PencilVisibility);
            }
        }

        private Visibility _inputTextVisibility;
        public Visibility InputTextVisibility
        {
            get { return _inputTextVisibility; }
            set
            {
                _inputTextVisibility = value;
                RaisePropertyChanged(() => InputTextVisibility);
            }
        }

        private Visibility _eraserVisibility;
        public Visibility EraserVisibility
        {
            get { return _eraserVisibility; }
            set
            {
                _eraserVisibility = value;
                RaisePropertyChanged(() => EraserVisibility);
            }
        }

        private Visibility _backVisibility;
        public Visibility BackVisibility
        {
            get { return _backVisibility; }
            set
            {
                _backVisibility = value;
                RaisePropertyChanged(() => BackVisibility);
            }
        }

        /// <summary>
        /// Starts false after construction.
        /// </summary>
        private bool _isCanvasSelectEnable;
        public bool IsCanvasSelectEnable
        {
            get { return _isCanvasSelectEnable; }
            set
            {
                _isCanvasSelectEnable = value;
                RaisePropertyChanged(() => IsCanvasSelectEnable);
            }
        }

        /// <summary>
        /// Starts as DrawType.None. The Is*Checked flags further down are not derived from this
        /// value, so the two must be kept in step by callers.
        /// </summary>
        private DrawType _drawType;
        public DrawType DrawType
        {
            get { return _drawType; }
            set
            {
                _drawType = value;
                RaisePropertyChanged(() => DrawType);
            }
        }

        /// <summary>
        /// These properties hold the most recent weight, color, font or size chosen per tool. The
        /// model only stores them; none is read or applied in this class. Weights start at
        /// VPLineWeight.Min.
        /// </summary>
        private VPLineWeight _lastSettingRectWeight;
        public VPLineWeight LastSettingRectWeight
        {
            get { return _lastSettingRectWeight; }
            set
            {
                _lastSettingRectWeight = value;
                RaisePropertyChanged(() => LastSettingRectWeight);
            }
        }

        /// <summary>
        /// Colors are plain strings with no format check here. Whatever string is assigned is
        /// stored and announced unchanged.
        /// </summary>
        private string _lastSettingRectColor;
        public string LastSettingRectColor
        {
            get { return _lastSettingRectColor; }
            set
            {
                _lastSettingRectColor = value;
                RaisePropertyChanged(() => LastSettingRectColor);
            }
        }

        private VPLineWeight _lastSettingLineWeight;
        public VPLineWeight LastSettingLineWeight
        {
            get { return _lastSettingLineWeight; }
            set
            {
                _lastSettingLineWeight = value;
                RaisePropertyChanged(() => LastSettingLineWeight);
            }
        }

        private string _lastSettingLineColor;
        public string LastSettingLineColor
        {
            get { return _lastSettingLineColor; }
            set
            {
                _lastSettingLineColor = value;
                RaisePropertyChanged(() => LastSettingLineColor);
            }
        }

        /// <summary>
        /// The arrow weight starts at VPLineWeight.Min, like the rectangle, line and pen weights.
        /// </summary>
        private VPLineWeight _lastSettingArrowWeight;
        public VPLineWeight LastSettingArrowWeight
        {
            get { return _lastSettingArrowWeight; }
            set
            {
                _lastSettingArrowWeight = value;
                RaisePropertyChanged(() => LastSettingArrowWeight);
            }
        }

        private VPLineWeight _lastSettingPenWeight;
        public VPLineWeight LastSettingPenWeight
        {
            get { return _lastSettingPenWeight; }
            set
            {
                _lastSettingPenWeight = value;
                RaisePropertyChanged(() => LastSettingPenWeight);
            }
        }

        private string _lastSettingPenColor;
        public string LastSettingPenColor
        {
            get { return _lastSettingPenColor; }
            set
            {
                _lastSettingPenColor = value;
                RaisePropertyChanged(() => LastSettingPenColor);
            }
        }

        /// <summary>
        /// Typed as VPFontEnum rather than a line weight, and starts at VPFontEnum.Mini.
        /// </summary>
        private VPFontEnum _lastSettingFontWeight;
        public VPFontEnum LastSettingFontWeight
        {
            get { return _lastSettingFontWeight; }
            set
            {
                _lastSettingFontWeight = value;
                RaisePropertyChanged(() => LastSettingFontWeight);
            }
        }

        private string _lastSettingFontColor;
        public string LastSettingFontColor
        {
            get { return _lastSettingFontColor; }
            set
            {
                _lastSettingFontColor = value;
                RaisePropertyChanged(() => LastSettingFontColor);
            }
        }

        /// <summary>
        /// Uses ThreeStatusScale and starts at ThreeStatusScale.Mini.
        /// </summary>
        private ThreeStatusScale _lastSettingEraserSize;
        public ThreeStatusScale LastSettingEraserSize
        {
            get { return _lastSettingEraserSize; }
            set
            {
                _lastSettingEraserSize = value;
                RaisePropertyChanged(() => LastSettingEraserSize);
            }
        }

        /// <summary>
        /// The eight Is*Checked flags (Move, Select, Rect, Line, Arrow, Pen, Input, Eraser) all
        /// start false, so no tool is checked at first. The setters are independent, so keeping a
        /// single tool checked is up to the caller.
        /// </summary>
        private bool _isMoveChecked;
        public bool IsMoveChecked
        {
            get { return _isMoveChecked; }
            set
            {
                _isMoveChecked = value;
                RaisePropertyChanged(() => IsMoveChecked);
            }
        }

        private bool _isSelectChecked;
        public bool IsSelectChecked
        {
            get { return _isSelectChecked; }
            set
            {
                _isSelectChecked = value;
                RaisePropertyChanged(() => IsSelectChecked);
            }
        }

        private bool _isRectChecked;
        public bool IsRectChecked
        {
            get { return _isRectChecked; }
            set
            {
                _isRectChecked = value;
                RaisePropertyChanged(() => IsRectChecked);
            }
        }

        private bool _isLineChecked;
        public bool IsLineChecked
        {
            get { return _isLineChecked; }
            set
            {
                _isLineChecked = value;
                RaisePropertyChanged(() => IsLineChecked);
            }
        }

        private bool _isArrowChecked;
        public bool IsArrowChecked
        {
            get { return _isArrowChecked; }
            set
            {
                _isArrowChecked = value;
                RaisePropertyChanged(() => IsArrowChecked);
            }
        }

        private bool _isPenChecked;
        public bool IsPenChecked
        {
            get { return _isPenChecked; }
            set
            {
                _isPenChecked = value;
                RaisePropertyChanged(() => IsPenChecked);
            }
        }
        private bool _isInputChecked;
        public bool IsInputChecked
        {
            get { return _isInputChecked; }
            set
            {
                _isInputChecked = value;
                RaisePropertyChanged(() => IsInputChecked);
            }
        }

        private bool _isEraserChecked;
        public bool IsEraserChecked
        {
            get { return _isEraserChecked; }
            set
            {
                _isEraserChecked = value;
                RaisePropertyChanged(() => IsEraserChecked);
            }
        }


        /// <summary>
        /// Sets the full starting state in a fixed order. Most assignments go through the setters
        /// and therefore raise PropertyChanged, which has no listeners yet. The static factories
        /// then apply their object initializers after this body returns, so any value they set
        /// overrides the one set here.
        /// </summary>
        public DrawingParameterModel()
        {
            // Writing the field directly skips notification. The FitScreenVisibility setter later
            // assigns Collapsed again, so the end value is the same either way.
            _fitScreenVisibility = Visibility.Collapsed;
            MainVisibility = Visibility.Visible;
            LeftRotateVisibility = Visibility.Visible;
            RightRotateVisibility = Visibility.Visible;
            ZoomOutVisibility = Visibility.Visible;
            ZoomInVisibility = Visibility.Visible;
            FitScreenVisibility = Visibility.Collapsed;
            WatermarkVisibility = Visibility.Visible;

            // Shown but disabled: FullWindowEnable stays false after construction.
            FullWindowVisibility = Visibility.Visible;
            FullWindowEnable = false;

            FocusingVisibility = Visibility.Collapsed;

            BarcodeVisibility = Visibility.Collapsed;
            ManualCroppingVisibility = Visibility.Collapsed;
            IsManualCropping = false;
            IsOpenLightCrt = false;
            IsA3OrA4 = false;
            ChangA3A4Visibility = Visibility.Collapsed;
            BookManualCropingVisibility = Visibility.Collapsed;
            AddMosaicVisibility = Visibility.Collapsed;
            IsMosaicEnabled = false;
            IsOpenSubCamera = false;
            IsCanShowSubCamera = false;
            SubCameraVisibility = Visibility.Collapsed;
            SubCameraSettingVisibility = Visibility.Collapsed;
            Angle = 0;
            BookManualCropingChecked = false;
            FreezeVideoVisibility = Visibility.Collapsed;
            UnFreezeVideoVisibility = Visibility.Collapsed;
            MagnifierVisibility = Visibility.Collapsed;
            IsOpenMagnifier = false;
            IsOpenMagnifierPopup = false;
            // This sets the magnifier to the smallest of its three scales.
            MinMagnifierScale = true;
            MidMagnifierScale = false;
            MaxMagnifierScale = false;

            RectangleVisibility = Visibility.Collapsed;
            StraightLineVisibility = Visibility.Collapsed;
            ArrowVisibility = Visibility.Collapsed;
            PencilVisibility = Visibility.Collapsed;
            InputTextVisibility = Visibility.Collapsed;
            EraserVisibility = Visibility.Collapsed;
            BackVisibility = Visibility.Collapsed;
            IsCanvasSelectEnable = false;
            // With DrawType.None and every Is*Checked flag false below, construction leaves no
            // drawing tool active.
            DrawType = DrawType.None;
            LastSettingRectWeight = VPLineWeight.Min;
            // The same literal is given to the rectangle, line, pen and font color properties, so
            // all four tools start with one shared value.
            LastSettingRectColor = "6955AF";
            LastSettingLineWeight = VPLineWeight.Min;
            LastSettingLineColor = "6955AF";
            LastSettingArrowWeight = VPLineWeight.Min;
            LastSettingPenWeight = VPLineWeight.Min;
            LastSettingPenColor = "6955AF";
            LastSettingFontWeight = VPFontEnum.Mini;
            LastSettingFontColor = "6955AF";
            LastSettingEraserSize = ThreeStatusScale.Mini;

            IsMoveChecked = false;
            IsSelectChecked = false;
            IsRectChecked = false;
            IsLineChecked = false;
            IsArrowChecked = false;
            IsPenChecked = false;
            IsInputChecked = false;
            IsEraserChecked = false;
        }
        /// <summary>
        /// 创建白板窗口需要的参数设置
        /// </summary>
        /// <returns></returns>
        public static DrawingParameterModel CreateWhiteboardOptionModel()
        {
            // The initializer runs after the constructor. Visible matches the constructor's own
            // value, so the result has the same settings as a plain new DrawingParameterModel().
            // Each call returns a fresh instance, so windows built from it share no state.
            return new DrawingParameterModel { FullWindowVisibility = Visibility.Visible };
        }
        /// <summary>
        /// 创建文档窗口需要的参数设置
        /// </summary>
        /// <returns></returns>
        public static DrawingParameterModel CreateDocumentOptionModel()
        {
            // Like the whiteboard factory, this yields the constructor's settings unchanged.
            return new DrawingParameterModel { FullWindowVisibility = Visibility.Visible };
        }
        /// <summary>
        /// 创建二维码窗口需要的参数设置
        /// </summary>
        /// <returns></returns>
        public static DrawingParameterModel CreateBarcodeOptionModel()
        {
            // Replaces the constructor's Visible with Collapsed, so the full-window control is
            // hidden for this model. Everything else keeps its constructor value.
            return new DrawingParameterModel { FullWindowVisibility = Visibility.Collapsed };
        }

        /// <summary>
        /// 创建上传窗口需要的参数设置
        /// </summary>
        /// <returns></returns>
        public static DrawingParameterModel CreateUploadOptionModel()
        {
            // Produces the same settings as the barcode factory: everything from the constructor
            // except a Collapsed full-window control.
            return new DrawingParameterModel { FullWindowVisibility = Visibility.Collapsed };
        }
        /// <summary>
        /// 创建测量窗口需要的参数设置
        /// </summary>
        /// <returns></returns>
        public static DrawingParameterModel CreateMeasureOptionModel()
        {
            // Produces the same settings as the barcode and upload factories.
            return new DrawingParameterModel { FullWindowVisibility = Visibility.Collapsed };
        }
    }
}
