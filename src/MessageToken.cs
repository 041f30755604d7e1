/*
 * Named string tokens that pair each messenger message with its channel, so a sender and a
 * receiver using the same field meet on the same key. The value of every field is its own name.
 * RecordManager in this document sends its recording lifecycle messages under these keys. The
 * fields are static readonly strings and not constants, so callers read them at run time.
 */
namespace BrileRa
{
    /// <summary>
    /// Holds only static fields and has no behavior. A new message channel needs a new field here
    /// whose value is unique among the fields.
    /// </summary>
    public class MessageToken
    {
        /// <summary>
        /// The tokens up to CaptureImage carry status changes and general actions. A receiver
        /// registered with one of these tokens only gets messages sent with that exact token.
        /// </summary>
        public static readonly string MainWindow = "MainWindow";
        public static readonly string SubCameraStatusChanged = "SubCameraStatusChanged";
        public static readonly string SupportedLanguageChanged = "SupportedLanguageChanged";
        public static readonly string ModuleHandleCapture = "ModuleHandleCapture";
        public static readonly string ModuleHandleChanged = "ModuleHandleChanged";
        public static readonly string AutoFocusStatusChanged = "AutoFocusStatusChanged";
        public static readonly string DisplayScaleChanged = "DisplayScaleChanged";
        public static readonly string TransferParameter = "TransferParameter";
        public static readonly string NavigationScanChanged = "NavigationScanChanged";
        public static readonly string QueueIsEnabledChanged = "QueueIsEnabledChanged";
        public static readonly string QueueCollectionChanged = "QueueCollectionChanged";
        /// <summary>
        /// RecordManager sends RecordAddItem and RecordBeginItemProcess when a recording starts.
        /// When it ends it sends RecordEndItemProcess, or RecordDeleteItem if no output file
        /// exists. Each of these messages carries the same item key.
        /// </summary>
        public static readonly string RecordAddItem = "RecordAddItem";
        public static readonly string RecordBeginItemProcess = "RecordBeginItemProcess";
        public static readonly string RecordEndItemProcess = "RecordEndItemProcess";
        public static readonly string RecordUpdateItem = "RecordUpdateItem";
        public static readonly string RecordDeleteItem = "RecordDeleteItem";
        public static readonly string SelectedCroppingChanged = "SelectedCroppingChanged";
        public static readonly string ManualPagingChanged = "ManualPagingChanged";
        public static readonly string ShadeLayerChanged = "ShadeLayerChanged";
        public static readonly string ProcessValueChanged = "ProcessValueChanged";
        public static readonly string CaptureImage = "CaptureImage";

        /// <summary>
        /// One token for each capture mode, named by mode with the suffix Initialize.
        /// </summary>
        public static readonly string PhotographInitialize = "PhotographInitialize";
        public static readonly string DocumentInitialize = "DocumentInitialize";
        public static readonly string BarcodeInitialize = "BarcodeInitialize";
        public static readonly string WhiteboardInitialize = "WhiteboardInitialize";
        public static readonly string BookInitialize = "BookInitialize";
        public static readonly string InvoiceInitialize = "InvoiceInitialize";
        public static readonly string UploadInitialize = "UploadInitialize";
        public static readonly string MeasureInitialize = "MeasureInitialize";


        /// <summary>
        /// These tokens cover watermark, full screen, device and resolution changes, drawing
        /// parameters, and the focus and exposure switch and change actions.
        /// </summary>
        public static readonly string CloseWatermark = "CloseWatermark";
        public static readonly string FullScreenParameter = "FullScreenParameter";
        public static readonly string CuerrentDeviceChanged = "CuerrentDeviceChanged";
        public static readonly string CuerrentResolutionChanged = "CuerrentResolutionChanged";
        public static readonly string DrawingParameterChanged = "DrawingParameterChanged";
        public static readonly string FocusingSwitchAction = "FocusingSwitchAction";
        public static readonly string FocusingChangedAction = "FocusingChangedAction";
        public static readonly string ExposureSwitchAction = "ExposureSwitchAction";
        public static readonly string ExposureChangedAction = "ExposureChangedAction";


        /// <summary>
        /// Capture requests that name a single mode. WhiteboardRectangle sits beside them.
        /// </summary>
        public static readonly string WhiteboardCapture = "WhiteboardCapture";
        public static readonly string WhiteboardRectangle = "WhiteboardRectangle";
        public static readonly string DocumentCapture = "DocumentCapture";
        public static readonly string BarcodeCapture = "BarcodeCapture";

    }
}
