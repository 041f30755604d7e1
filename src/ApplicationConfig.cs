using DorlanoScan.Core;
using BrileRa.Enums;
using BrileRa.Hotkeys;
using BrileRa.Models;
using HandyControl.Data;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using Keys = System.Windows.Forms.Keys;
using Size = System.Drawing.Size;

namespace BrileRa
{
    /// <summary>
    /// Persisted program settings, loaded and saved by SettingXmlAccesser and reached through
    /// App.Settings. A new instance holds the defaults every module initialises from.
    /// </summary>
    public class ApplicationConfig : SettingsBase<ApplicationConfig>
    {
        public ApplicationConfig()
        {
            this.ApplyDefaultPropertyValues();
        }

        /// <summary>
        /// Saves to the settings file also when this instance was made with new rather than
        /// loaded, as the reset in MainWindow and the settings window do.
        /// </summary>
        public new bool Save() => Save(SettingXmlAccesser.SettingsFilePath);

        public new Task<bool> SaveAsync() => SaveAsync(SettingXmlAccesser.SettingsFilePath);

        #region Modules

        public ModuleParameterModel PhotographModule { get; set; } = ModuleParameterModel.CreateOptionModel();
        public WatermarkParameterModel PhotographWatermark { get; set; } = new WatermarkParameterModel();
        public FullScreenParameter PhotographFullScreen { get; set; } = new FullScreenParameter();
        public RecordParameterModel PhotographRecord { get; set; } = CreateRecord();
        public QueueParameterModel PhotographQueue { get; set; } = new QueueParameterModel();
        public DrawingParameterModel PhotographDrawing { get; set; } = new DrawingParameterModel();
        public DisplayParameterModel PhotographDisplay { get; set; } = new DisplayParameterModel();
        public int PhotographLayoutIndex { get; set; }

        public ModuleParameterModel DocumentModule { get; set; } = ModuleParameterModel.CreateOptionModel();
        public WatermarkParameterModel DocumentWatermark { get; set; } = new WatermarkParameterModel();
        public FullScreenParameter DocumentFullScreen { get; set; } = new FullScreenParameter();
        public RecordParameterModel DocumentRecord { get; set; } = CreateRecord();
        public QueueParameterModel DocumentQueue { get; set; } = new QueueParameterModel();
        public DrawingParameterModel DocumentDrawing { get; set; } = DrawingParameterModel.CreateDocumentOptionModel();
        public DisplayParameterModel DocumentDisplay { get; set; } = new DisplayParameterModel();
        public int DocumentLayoutIndex { get; set; }

        public ModuleParameterModel BarcodeModule { get; set; } = ModuleParameterModel.CreateOptionModel();
        public WatermarkParameterModel BarcodeWatermark { get; set; } = new WatermarkParameterModel();
        public FullScreenParameter BarcodeFullScreen { get; set; } = new FullScreenParameter();
        public RecordParameterModel BarcodeRecord { get; set; } = CreateRecord();
        public QueueParameterModel BarcodeQueue { get; set; } = new QueueParameterModel();
        public DrawingParameterModel BarcodeDrawing { get; set; } = DrawingParameterModel.CreateBarcodeOptionModel();
        public DisplayParameterModel BarcodeDisplay { get; set; } = new DisplayParameterModel();
        public int BarcodeLayoutIndex { get; set; }

        public ModuleParameterModel WhiteboardModule { get; set; } = ModuleParameterModel.CreateOptionModel();
        public WatermarkParameterModel WhiteboardWatermark { get; set; } = new WatermarkParameterModel();
        public FullScreenParameter WhiteboardFullScreen { get; set; } = new FullScreenParameter();
        public RecordParameterModel WhiteboardRecord { get; set; } = CreateRecord();
        public QueueParameterModel WhiteboardQueue { get; set; } = new QueueParameterModel();
        public DrawingParameterModel WhiteboardDrawing { get; set; } = DrawingParameterModel.CreateWhiteboardOptionModel();
        public DisplayParameterModel WhiteboardDisplay { get; set; } = new DisplayParameterModel();
        public int WhiteboardLayoutIndex { get; set; }

        public ModuleParameterModel BookModule { get; set; } = ModuleParameterModel.CreateBookOptionModel();
        public WatermarkParameterModel BookWatermark { get; set; } = new WatermarkParameterModel();
        public FullScreenParameter BookFullScreen { get; set; } = new FullScreenParameter();
        public RecordParameterModel BookRecord { get; set; } = CreateRecord();
        public QueueParameterModel BookQueue { get; set; } = new QueueParameterModel();
        public DrawingParameterModel BookDrawing { get; set; } = new DrawingParameterModel();
        public DisplayParameterModel BookDisplay { get; set; } = new DisplayParameterModel();
        public int BookLayoutIndex { get; set; }

        public ModuleParameterModel InvoiceModule { get; set; } = ModuleParameterModel.CreateOptionModel();
        public WatermarkParameterModel InvoiceWatermark { get; set; } = new WatermarkParameterModel();
        public FullScreenParameter InvoiceFullScreen { get; set; } = new FullScreenParameter();
        public RecordParameterModel InvoiceRecord { get; set; } = CreateRecord();
        public QueueParameterModel InvoiceQueue { get; set; } = new QueueParameterModel();
        public DrawingParameterModel InvoiceDrawing { get; set; } = DrawingParameterModel.CreateDocumentOptionModel();
        public DisplayParameterModel InvoiceDisplay { get; set; } = new DisplayParameterModel();
        public int InvoiceLayoutIndex { get; set; }

        public ModuleParameterModel UploadModule { get; set; } = ModuleParameterModel.CreateOptionModel();
        public WatermarkParameterModel UploadWatermark { get; set; } = new WatermarkParameterModel();
        public FullScreenParameter UploadFullScreen { get; set; } = new FullScreenParameter();
        public RecordParameterModel UploadRecord { get; set; } = CreateRecord();
        public QueueParameterModel UploadQueue { get; set; } = new QueueParameterModel();
        public DrawingParameterModel UploadDrawing { get; set; } = DrawingParameterModel.CreateUploadOptionModel();
        public DisplayParameterModel UploadDisplay { get; set; } = new DisplayParameterModel();
        public int UploadLayoutIndex { get; set; }

        public ModuleParameterModel MeasureModule { get; set; } = ModuleParameterModel.CreateOptionModel();
        public WatermarkParameterModel MeasureWatermark { get; set; } = new WatermarkParameterModel();
        public FullScreenParameter MeasureFullScreen { get; set; } = new FullScreenParameter();
        public RecordParameterModel MeasureRecord { get; set; } = CreateRecord();
        public QueueParameterModel MeasureQueue { get; set; } = new QueueParameterModel();
        public DrawingParameterModel MeasureDrawing { get; set; } = DrawingParameterModel.CreateMeasureOptionModel();
        public DisplayParameterModel MeasureDisplay { get; set; } = new DisplayParameterModel();
        public int MeasureLayoutIndex { get; set; }

        /// <summary>
        /// Output goes to the Documents folder, the one RecordViewModel falls back to.
        /// </summary>
        private static RecordParameterModel CreateRecord()
        {
            return new RecordParameterModel { CurrentFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) };
        }

        #endregion

        #region Camera

        /// <summary>
        /// Value/Flags pairs of the DirectShow camera and video properties, stored and applied only
        /// when ManualCameraProperty is on.
        /// </summary>
        public int CameraPanValue { get; set; }
        public int CameraPanFlags { get; set; }
        public int CameraTiltValue { get; set; }
        public int CameraTiltFlags { get; set; }
        public int CameraRollValue { get; set; }
        public int CameraRollFlags { get; set; }
        public int CameraZoomValue { get; set; }
        public int CameraZoomFlags { get; set; }
        public int CameraExposureValue { get; set; }
        public int CameraExposureFlags { get; set; }
        public int CameraIrisValue { get; set; }
        public int CameraIrisFlags { get; set; }
        public int CameraFocusValue { get; set; }
        public int CameraFocusFlags { get; set; }
        public int VideoBrightnessValue { get; set; }
        public int VideoBrightnessFlags { get; set; }
        public int VideoContrastValue { get; set; }
        public int VideoContrastFlags { get; set; }
        public int VideoHueValue { get; set; }
        public int VideoHueFlags { get; set; }
        public int VideoSaturationValue { get; set; }
        public int VideoSaturationFlags { get; set; }
        public int VideoSharpnessValue { get; set; }
        public int VideoSharpnessFlags { get; set; }
        public int VideoGammaValue { get; set; }
        public int VideoGammaFlags { get; set; }
        public int VideoColorEnableValue { get; set; }
        public int VideoColorEnableFlags { get; set; }
        public int VideoWhiteBalanceValue { get; set; }
        public int VideoWhiteBalanceFlags { get; set; }
        public int VideoBacklightCompensationValue { get; set; }
        public int VideoBacklightCompensationFlags { get; set; }
        public int VideoGainValue { get; set; }
        public int VideoGainFlags { get; set; }

        public bool ManualCameraProperty { get; set; }
        public bool AutoFocus { get; set; }
        [DefaultValue(true)]
        public bool FocusAutoControl { get; set; }
        [DefaultValue(true)]
        public bool ExposureAutoControl { get; set; }
        public Size FrameSize { get; set; }
        [DefaultValue(WorkingMode.Standard)]
        public WorkingMode WorkingMode { get; set; }

        #endregion

        #region Image processing

        [DefaultValue(128)]
        public int ManualThreshold { get; set; }
        [DefaultValue(128)]
        public int AdvancedThreshold { get; set; }
        [DefaultValue(128)]
        public int AreplaceThreshold { get; set; }
        [DefaultValue(128)]
        public int RetainColorThreshold { get; set; }
        [DefaultValue(3)]
        public int EdgeMitigationAngle { get; set; }
        [DefaultValue(20)]
        public int EdgeMitigationValue { get; set; }
        [DefaultValue(1d)]
        public double MeasureRatio { get; set; }
        [DefaultValue(100d)]
        public double MeasurePerimeter { get; set; }
        public bool CustomDPI { get; set; }
        [DefaultValue(300)]
        public int CustomDPIValue { get; set; }
        public Compression SaveJPGImageCompression { get; set; }
        public Compression SelectPDFImageCompression { get; set; }
        public Compression SelectPDFSearchCompression { get; set; }
        public Compression SelectPDFTextCompression { get; set; }
        public bool IsUseIHQC { get; set; }
        [DefaultValue(true)]
        public bool WaterMarkFontSizeIsHaveAutosize { get; set; }

        #endregion

        #region Program

        public bool CustomCache { get; set; }
        public string CachePath { get; set; } = Path.GetTempPath();
        [DefaultValue(true)]
        public bool IsHistory { get; set; }
        public bool EnableLoadLocalFiles { get; set; }
        [DefaultValue(true)]
        public bool AutoUpdate { get; set; }
        [DefaultValue(true)]
        public bool UseGPURendering { get; set; }
        [DefaultValue(true)]
        public bool PlaySoundTips { get; set; }
        public bool MoreAdditionalOption { get; set; }
        public bool AutoSaveRecords { get; set; }
        [DefaultValue(true)]
        public bool IsFirstTimeRun { get; set; }
        public bool EnableStartupLog { get; set; }
        public HotKey CaptureHotKey { get; set; } = new HotKey(Keys.Enter, Modifiers.CTRL);

        /// <summary>
        /// The marker is replaced with the system UI culture at start (App.OnStartup).
        /// </summary>
        [DefaultValue("InstalledUICulture")]
        public string Language { get; set; }

        /// <summary>
        /// Lower-case culture names of the offered interface languages.
        /// </summary>
        public List<string> Languages { get; set; } = new List<string> { "zh-cn", "zh-tw", "en-us", "cs-cz", "nl-nl", "fr-fr", "de-de", "it-it", "ja-jp", "ko-kr", "pt-br", "ru-ru", "es-es" };

        public List<string> OCRLanguages { get; set; } = new List<string> { "ChinesePRC", "English" };

        public SkinType Skin { get; set; }

        /// <summary>
        /// Seconds offered for timed capture; must hold the modules' default interval of 5.
        /// </summary>
        public int[] IntervalOptions { get; set; } = { 1, 3, 5, 10, 15, 30, 60 };

        /// <summary>
        /// Barcode output file names in the record folder; each Folder/File pair names one file.
        /// </summary>
        [DefaultValue("EXCEL")]
        public string ExcelFolder { get; set; }
        [DefaultValue("EXCEL")]
        public string ExcelFile { get; set; }
        [DefaultValue("TXT")]
        public string TXTFolder { get; set; }
        [DefaultValue("TXT")]
        public string TXTFile { get; set; }
        public string[] BarcodeExcelHeaders { get; set; } = { "Barcode", "Image" };
        public string[] UploadExcelHeaders { get; set; } = { "Barcode", "Image" };

        #endregion
    }
}
