/*
 * Serves the application's translated UI texts to WPF and keeps every binding to them current when
 * the user switches language. A single LangProvider, looked up as a resource keyed "LangProvider",
 * exposes one read-only string property per text, and each property reads the matching member of
 * Language on every get. The static Culture setter is the switching point: it stores the new
 * culture in Language.Culture, remembers its English name, and then calls NotifyAll on that shared
 * instance. NotifyAll raises PropertyChanged once per text property, so each binding made in XAML
 * or through SetLang reads its value again under the new culture.
 */
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using HandyControl.Tools;

namespace BrileRa.Properties.Languages
{   
    /// <summary>
    /// Bindable front for the Language texts. The instance holds no state of its own: every
    /// property forwards to Language, and PropertyChanged is only raised by NotifyAll. Only the
    /// object stored under the "LangProvider" resource key receives NotifyAll from the Culture
    /// setter. A LangProvider built any other way still returns current texts when it is read, but
    /// its bindings are never told to refresh.
    /// </summary>
    public class LangProvider : INotifyPropertyChanged
    {
        #region Static Properties

        /// <summary>
        /// English name of the culture most recently accepted by the Culture setter, used only to
        /// skip repeated sets. It starts out null, so the first non-null culture assigned always
        /// goes through. It tracks only what passed through the setter, not what Language.Culture
        /// holds if that is changed somewhere else.
        /// </summary>
        private static string _cutLang;

        /// <summary>
        /// Re-resolved through HandyControl's ResourceHelper on every access rather than cached, so
        /// the Culture setter, SetLang and Instance all work with whatever object the
        /// "LangProvider" key maps to at the time of the call. The resource must exist before any
        /// of them run.
        /// </summary>
        internal static LangProvider Provider => ResourceHelper.GetResource<LangProvider>("LangProvider");

        /// <summary>
        /// The one accessor code uses to reach the provider's texts, and the binding source of
        /// LangExtension.
        /// </summary>
        public static LangProvider Instance => Provider;

        /// <summary>
        /// Culture that Language uses to resolve texts, and the one GetLang passes to the resource
        /// manager. Setting it is how the whole UI switches language.
        /// </summary>
        public static CultureInfo Culture
        {
            // Reads Language.Culture directly, so the getter also reflects changes made to
            // Language.Culture outside this setter, even though _cutLang does not.
            get => Language.Culture;
            // Order matters here. Language.Culture is set before NotifyAll, because the text
            // properties read Language when bindings react to the notifications. Notifying first
            // would make every binding read the old language's strings again.
            set
            {
                // A null assignment is ignored rather than passed on, so this setter can never
                // clear Language.Culture. Callers that want a default have to pass a concrete
                // CultureInfo.
                if(value == null)
                    return;

                // The culture's English name is the identity used for the repeat check. Two
                // CultureInfo objects for the same culture name compare equal by this value even
                // when they are different instances.
                var strEnglishName = value.EnglishName;

                // Worked example: after setting new CultureInfo("fr-FR"), _cutLang is "French
                // (France)". Setting another new CultureInfo("fr-FR") gives the same name, so the
                // setter returns without touching Language or raising any event. Setting "fr-CA"
                // gives "French (Canada)", which differs, so the switch goes ahead. The static
                // Equals also copes with _cutLang still being null on the first call.
                if(Equals(_cutLang, strEnglishName))
                    return;

                // Everything downstream depends on this assignment: the instance properties and
                // GetLang resolve texts through Language under whatever culture is stored there
                // when they run.
                Language.Culture = value;

                // Recorded only after Language.Culture has changed, and before the notifications
                // go out. A handler that sets Culture again while NotifyAll is running is
                // therefore compared against the culture just applied.
                _cutLang = strEnglishName;

                // Fetches the shared instance through Provider and raises a change for every text
                // property. Bindings made with SetLang or in XAML against that instance refresh
                // here. Bindings against any other LangProvider object do not.
                Provider.NotifyAll();
            }
        }

        /// <summary>
        /// One-off lookup by resource name under the current Culture, bypassing the instance
        /// properties and PropertyChanged entirely. The returned string does not follow later
        /// language switches, so code that keeps it (for example a message already shown) keeps the
        /// old language. The key is looked up in the resources, so it need not match a property of
        /// this class.
        /// </summary>
        public static string GetLang(string key) => Language.ResourceManager.GetString(key, Culture);

        /// <summary>
        /// Binds a dependency property in code the same way a XAML binding to the provider would.
        /// The key is a property name on LangProvider, not a resource name. For example,
        /// SetLang(button, ContentControl.ContentProperty, "Cancel") binds the button's content to
        /// Provider.Cancel. When the culture changes, NotifyAll raises "Cancel" and the content is
        /// read again in the new language.
        /// </summary>
        public static void SetLang(DependencyObject dependencyObject, DependencyProperty dependencyProperty, string key)
        {
            // The key becomes a WPF property path. It has to match a public property of this class
            // exactly, or the binding resolves to nothing. Characters such as dots would be read
            // as path steps. Source is taken from Provider at this moment, so the binding stays
            // attached to that object even if the resource entry is replaced later.
            var binding = new Binding(key)
            {
                Source = Provider,
                Mode = BindingMode.OneWay,
            };

            // Replaces any binding or local value already set on that property of the target. The
            // OneWay mode means the text flows only from the provider to the control.
            BindingOperations.SetBinding(dependencyObject, dependencyProperty, binding);
        }

        #endregion Static properties

        #region Notify All

        /// <summary>
        /// Raises PropertyChanged once for each text property, by name. Every new text property
        /// must be added here as well as among the instance properties. A property missing from
        /// this list still returns the right language when it is read fresh, but controls already
        /// bound to it keep the old text after a switch. Private, and reached only through the
        /// Culture setter.
        /// </summary>
        private void NotifyAll()
        {
            // Names are built with nameof, so a misspelled or removed property fails to compile
            // instead of silently raising a name no binding listens for. Renaming a property with
            // a refactoring tool also updates its entry here.
            OnPropertyChanged(nameof(Abort));
            OnPropertyChanged(nameof(About));
            OnPropertyChanged(nameof(Adapttothescreen));
            OnPropertyChanged(nameof(AdvancedThreshold));
            OnPropertyChanged(nameof(Amplification));
            OnPropertyChanged(nameof(Apply));
            OnPropertyChanged(nameof(AreplaceThreshold));
            OnPropertyChanged(nameof(Arrow));
            OnPropertyChanged(nameof(AttributeText));
            OnPropertyChanged(nameof(AudioSelection));
            OnPropertyChanged(nameof(Auto));
            OnPropertyChanged(nameof(Barcode));
            OnPropertyChanged(nameof(Barcodeformat));
            OnPropertyChanged(nameof(BarcodeFormat_D1Barcode));
            OnPropertyChanged(nameof(BarcodeFormat_D2Barcode));
            OnPropertyChanged(nameof(BarcodeScan_MultiBarcode));
            OnPropertyChanged(nameof(BarcodeScan_None));
            OnPropertyChanged(nameof(BarcodeScan_SingleBarcode));
            OnPropertyChanged(nameof(BarcodeScan_URLAccess));
            OnPropertyChanged(nameof(Book));
            OnPropertyChanged(nameof(Browse));
            OnPropertyChanged(nameof(CalibrationSuccessful));
            OnPropertyChanged(nameof(Cancel));
            OnPropertyChanged(nameof(Choose));
            OnPropertyChanged(nameof(Clear));
            OnPropertyChanged(nameof(Close));
            OnPropertyChanged(nameof(ColorChoice));
            OnPropertyChanged(nameof(Compression_High));
            OnPropertyChanged(nameof(Compression_Low));
            OnPropertyChanged(nameof(Compression_Standard));
            OnPropertyChanged(nameof(CompressionOptions));
            // The Configure_ group follows the same rule as the rest of the list: each entry is a
            // separate notification, and only the names raised here refresh on a switch.
            OnPropertyChanged(nameof(Configure_AdvancedTitle));
            OnPropertyChanged(nameof(Configure_AutoUpdate));
            OnPropertyChanged(nameof(Configure_CommonTitle));
            OnPropertyChanged(nameof(Configure_EnableLoadLocalFiles));
            OnPropertyChanged(nameof(Configure_HotkeyTitle));
            OnPropertyChanged(nameof(Configure_IsHistory));
            OnPropertyChanged(nameof(Configure_ManualCameraProperty));
            OnPropertyChanged(nameof(Configure_MoreAdditionalOption));
            OnPropertyChanged(nameof(Configure_PictureTitle));
            OnPropertyChanged(nameof(Configure_PlaySoundTips));
            OnPropertyChanged(nameof(Configure_UseGPURendering));
            OnPropertyChanged(nameof(Consecutive));
            OnPropertyChanged(nameof(CroppingType_Automatic));
            OnPropertyChanged(nameof(CroppingType_AutomaticMulti));
            OnPropertyChanged(nameof(CroppingType_ID_Document));
            OnPropertyChanged(nameof(CroppingType_None));
            OnPropertyChanged(nameof(CroppingType_PageFlattening));
            OnPropertyChanged(nameof(CroppingType_SelfDefined));
            OnPropertyChanged(nameof(CroppingType_SelfDefinedRectangle));
            OnPropertyChanged(nameof(CropSelection));
            OnPropertyChanged(nameof(CustomCache));
            OnPropertyChanged(nameof(CustomDPI));
            OnPropertyChanged(nameof(CuttingMode));
            OnPropertyChanged(nameof(Debugs));
            OnPropertyChanged(nameof(DecodingFailed));
            OnPropertyChanged(nameof(Default));
            OnPropertyChanged(nameof(DeletingTips));
            OnPropertyChanged(nameof(DeviceAdjustments));
            OnPropertyChanged(nameof(DeviceDetails));
            OnPropertyChanged(nameof(DeviceLost));
            OnPropertyChanged(nameof(DeviceNotFound));
            OnPropertyChanged(nameof(DeviceOccupied));
            OnPropertyChanged(nameof(Devices));
            OnPropertyChanged(nameof(DeviceSwitch));
            OnPropertyChanged(nameof(DisplayScale));
            OnPropertyChanged(nameof(Document));
            OnPropertyChanged(nameof(Doublesided));
            OnPropertyChanged(nameof(DrawingThickness));
            OnPropertyChanged(nameof(EdgeReplace));
            OnPropertyChanged(nameof(EdgeRestore));
            OnPropertyChanged(nameof(Effects));
            OnPropertyChanged(nameof(Email));
            OnPropertyChanged(nameof(EmailText));
            OnPropertyChanged(nameof(Empty));
            OnPropertyChanged(nameof(EnableManualThreshold));
            OnPropertyChanged(nameof(Eraser));
            OnPropertyChanged(nameof(Error));
            OnPropertyChanged(nameof(Exit));
            OnPropertyChanged(nameof(Export));
            OnPropertyChanged(nameof(Exports_Conf));
            OnPropertyChanged(nameof(Exports_Logs));
            OnPropertyChanged(nameof(ExportTips));
            OnPropertyChanged(nameof(Exposure));
            OnPropertyChanged(nameof(FailedToSaveSettings));
            OnPropertyChanged(nameof(Fatal));
            OnPropertyChanged(nameof(FileCopyText));
            OnPropertyChanged(nameof(FileDeleteText));
            OnPropertyChanged(nameof(FileOccupied));
            OnPropertyChanged(nameof(FileOccupiedTips));
            OnPropertyChanged(nameof(FileOpenText));
            OnPropertyChanged(nameof(FileRenameText));
            OnPropertyChanged(nameof(Focus));
            OnPropertyChanged(nameof(Focusing));
            OnPropertyChanged(nameof(Framerate));
            OnPropertyChanged(nameof(FreezeChoice));
            OnPropertyChanged(nameof(Fullscreen));
            OnPropertyChanged(nameof(Guide));
            // Guide texts come as separate Content and Title properties. Each half needs its own
            // entry, or after a switch a bound title and its body could appear in different
            // languages.
            OnPropertyChanged(nameof(Guide_ActionHandleGuideContent));
            OnPropertyChanged(nameof(Guide_ActionHandleGuideTitle));
            OnPropertyChanged(nameof(Guide_BarcodeModuleGuideContent));
            OnPropertyChanged(nameof(Guide_BarcodeModuleGuideTitle));
            OnPropertyChanged(nameof(Guide_BookModuleGuideContent));
            OnPropertyChanged(nameof(Guide_BookModuleGuideTitle));
            OnPropertyChanged(nameof(Guide_CaptureIntervalGuideContent));
            OnPropertyChanged(nameof(Guide_CaptureIntervalGuideTitle));
            OnPropertyChanged(nameof(Guide_CaptureModeGuideContent));
            OnPropertyChanged(nameof(Guide_CaptureModeGuideTitle));
            OnPropertyChanged(nameof(Guide_CropAdvancedGuideContent));
            OnPropertyChanged(nameof(Guide_CropAdvancedGuideTitle));
            OnPropertyChanged(nameof(Guide_CroppingTypeGuideContent));
            OnPropertyChanged(nameof(Guide_CroppingTypeGuideTitle));
            OnPropertyChanged(nameof(Guide_DeputyCameraGuideContent));
            OnPropertyChanged(nameof(Guide_DeputyCameraGuideTitle));
            OnPropertyChanged(nameof(Guide_DocumentModuleGuideContent));
            OnPropertyChanged(nameof(Guide_DocumentModuleGuideTitle));
            OnPropertyChanged(nameof(Guide_DrawingDisplayGuideContent));
            OnPropertyChanged(nameof(Guide_DrawingDisplayGuideTitle));
            OnPropertyChanged(nameof(Guide_HelpGuideContent));
            OnPropertyChanged(nameof(Guide_HelpGuideTitle));
            OnPropertyChanged(nameof(Guide_LanguageGuideContent));
            OnPropertyChanged(nameof(Guide_LanguageGuideTitle));
            OnPropertyChanged(nameof(Guide_MainCameraGuideContent));
            OnPropertyChanged(nameof(Guide_MainCameraGuideTitle));
            OnPropertyChanged(nameof(Guide_MergeImagesGuideContent));
            OnPropertyChanged(nameof(Guide_MergeImagesGuideTitle));
            OnPropertyChanged(nameof(Guide_NamingFormatGuideContent));
            OnPropertyChanged(nameof(Guide_NamingFormatGuideTitle));
            OnPropertyChanged(nameof(Guide_NamingPrefixGuideContent));
            OnPropertyChanged(nameof(Guide_NamingPrefixGuideTitle));
            // Guide_Next and Guide_Skip stand apart from the Content/Title pairs but still need
            // their own notifications, like every other bound text.
            OnPropertyChanged(nameof(Guide_Next));
            OnPropertyChanged(nameof(Guide_NoviceGuideContent));
            OnPropertyChanged(nameof(Guide_NoviceGuideTitle));
            OnPropertyChanged(nameof(Guide_OperateDisplayGuideContent));
            OnPropertyChanged(nameof(Guide_OperateDisplayGuideTitle));
            OnPropertyChanged(nameof(Guide_OutputEffectGuideContent));
            OnPropertyChanged(nameof(Guide_OutputEffectGuideTitle));
            OnPropertyChanged(nameof(Guide_OutputFormatGuideContent));
            OnPropertyChanged(nameof(Guide_OutputFormatGuideTitle));
            OnPropertyChanged(nameof(Guide_PhotographModuleGuideContent));
            OnPropertyChanged(nameof(Guide_PhotographModuleGuideTitle));
            OnPropertyChanged(nameof(Guide_PreviewDisplayGuideContent));
            OnPropertyChanged(nameof(Guide_PreviewDisplayGuideTitle));
            OnPropertyChanged(nameof(Guide_RecordGuideContent));
            OnPropertyChanged(nameof(Guide_RecordGuideTitle));
            OnPropertyChanged(nameof(Guide_SettingsGuideContent));
            OnPropertyChanged(nameof(Guide_SettingsGuideTitle));
            OnPropertyChanged(nameof(Guide_Skip));
            OnPropertyChanged(nameof(Guide_WhiteboardModuleGuideContent));
            OnPropertyChanged(nameof(Guide_WhiteboardModuleGuideTitle));
            OnPropertyChanged(nameof(Help));
            OnPropertyChanged(nameof(Hotkeys_ActivateForm));
            OnPropertyChanged(nameof(Hotkeys_Capture));
            OnPropertyChanged(nameof(HotkeysOptions));
            OnPropertyChanged(nameof(Howtonameit));
            OnPropertyChanged(nameof(Identity));
            OnPropertyChanged(nameof(Identitycardformat));
            OnPropertyChanged(nameof(IdentityType_IDCard));
            OnPropertyChanged(nameof(IdentityType_Passport));
            OnPropertyChanged(nameof(Ignore));
            OnPropertyChanged(nameof(ImageData_Write_Error));
            // Notifications are raised one after another on the thread that set Culture. Each
            // bound control reads its value as its change arrives, so the cost of a switch grows
            // with the number of entries and bindings.
            OnPropertyChanged(nameof(ImageEffect_BlackAndWhite));
            OnPropertyChanged(nameof(ImageEffect_Blurry));
            OnPropertyChanged(nameof(ImageEffect_ColdBlue));
            OnPropertyChanged(nameof(ImageEffect_FilterColor));
            OnPropertyChanged(nameof(ImageEffect_FullColor));
            OnPropertyChanged(nameof(ImageEffect_GlowingEdge));
            OnPropertyChanged(nameof(ImageEffect_GrayColor));
            OnPropertyChanged(nameof(ImageEffect_Mosaic));
            OnPropertyChanged(nameof(ImageEffect_Negative));
            OnPropertyChanged(nameof(ImageEffect_Nostalgia));
            OnPropertyChanged(nameof(ImageEffect_Original));
            OnPropertyChanged(nameof(ImageEffect_Painterly));
            OnPropertyChanged(nameof(ImageEffect_Sketch));
            OnPropertyChanged(nameof(Index));
            OnPropertyChanged(nameof(Info));
            OnPropertyChanged(nameof(Insert));
            OnPropertyChanged(nameof(Invoice));
            OnPropertyChanged(nameof(JPGImageCompression));
            OnPropertyChanged(nameof(LangComment));
            OnPropertyChanged(nameof(LED));
            OnPropertyChanged(nameof(Left90degrees));
            OnPropertyChanged(nameof(LightLevel));
            OnPropertyChanged(nameof(Linear));
            OnPropertyChanged(nameof(Lockthevideo));
            OnPropertyChanged(nameof(Magicpen));
            OnPropertyChanged(nameof(Magnifier));
            OnPropertyChanged(nameof(Mailbox));
            OnPropertyChanged(nameof(ManualCutting));
            OnPropertyChanged(nameof(ManualPaging));
            OnPropertyChanged(nameof(ManualThreshold));
            OnPropertyChanged(nameof(Measure));
            OnPropertyChanged(nameof(MeasureCalibration));
            OnPropertyChanged(nameof(MeasurePerimeter));
            OnPropertyChanged(nameof(MergeImages));
            OnPropertyChanged(nameof(Move));
            OnPropertyChanged(nameof(NameFormat_BarCode));
            OnPropertyChanged(nameof(NameFormat_DateTime));
            OnPropertyChanged(nameof(NameFormat_IDCardName));
            OnPropertyChanged(nameof(NameFormat_IDCardSN));
            OnPropertyChanged(nameof(NameFormat_NoSuffix));
            OnPropertyChanged(nameof(NameFormat_Number));
            OnPropertyChanged(nameof(NameThePrefix));
            OnPropertyChanged(nameof(Narrow));
            OnPropertyChanged(nameof(No));
            OnPropertyChanged(nameof(NoUpdatesFound));
            OnPropertyChanged(nameof(Numberofpictures));
            OnPropertyChanged(nameof(OCR));
            OnPropertyChanged(nameof(OCRLanguage));
            OnPropertyChanged(nameof(OCRWarningInfo));
            OnPropertyChanged(nameof(Off));
            OnPropertyChanged(nameof(Ok));
            OnPropertyChanged(nameof(On));
            OnPropertyChanged(nameof(Open));
            OnPropertyChanged(nameof(Original));
            OnPropertyChanged(nameof(Outputeffect));
            OnPropertyChanged(nameof(Outputformat));
            // The OutputFormat_ names are notified individually as well. Anything bound to a
            // single format's text refreshes only because its own name appears here.
            OnPropertyChanged(nameof(OutputFormat_AVI));
            OnPropertyChanged(nameof(OutputFormat_BMP));
            OnPropertyChanged(nameof(OutputFormat_Epub));
            OnPropertyChanged(nameof(OutputFormat_Epub_Text));
            OnPropertyChanged(nameof(OutputFormat_Excel));
            OnPropertyChanged(nameof(OutputFormat_Excel_JPG));
            OnPropertyChanged(nameof(OutputFormat_FLV));
            OnPropertyChanged(nameof(OutputFormat_JPG));
            OnPropertyChanged(nameof(OutputFormat_MP4));
            OnPropertyChanged(nameof(OutputFormat_None));
            OnPropertyChanged(nameof(OutputFormat_PDF));
            OnPropertyChanged(nameof(OutputFormat_PDF_Searchable));
            OnPropertyChanged(nameof(OutputFormat_PDF_Text));
            OnPropertyChanged(nameof(OutputFormat_PNG));
            OnPropertyChanged(nameof(OutputFormat_Text));
            OnPropertyChanged(nameof(OutputFormat_Text_JPG));
            OnPropertyChanged(nameof(OutputFormat_TIF));
            OnPropertyChanged(nameof(OutputFormat_WMV));
            OnPropertyChanged(nameof(OutputFormat_Word));
            OnPropertyChanged(nameof(Papersize));
            OnPropertyChanged(nameof(ParameterException));
            OnPropertyChanged(nameof(PDFImageCompression));
            OnPropertyChanged(nameof(PDFSearchCompression));
            OnPropertyChanged(nameof(PDFTextCompression));
            OnPropertyChanged(nameof(Pencil));
            OnPropertyChanged(nameof(Photo));
            OnPropertyChanged(nameof(Photograph));
            OnPropertyChanged(nameof(PhotoMode_Auto));
            OnPropertyChanged(nameof(PhotoMode_Manual));
            OnPropertyChanged(nameof(PhotoMode_Timer));
            OnPropertyChanged(nameof(PleaseInput));
            OnPropertyChanged(nameof(PleaseWait));
            OnPropertyChanged(nameof(PlsEnterContent));
            OnPropertyChanged(nameof(PlsEnterEmail));
            OnPropertyChanged(nameof(PlsEnterKey));
            OnPropertyChanged(nameof(Poptip));
            OnPropertyChanged(nameof(Preview));
            OnPropertyChanged(nameof(PrintText));
            OnPropertyChanged(nameof(ProcessingTips));
            OnPropertyChanged(nameof(QuickUse));
            OnPropertyChanged(nameof(RecordDeleteAllTips));
            OnPropertyChanged(nameof(RecordDeleteMultipleTips));
            OnPropertyChanged(nameof(RecordDeleteSingleTips));
            OnPropertyChanged(nameof(Recording));
            OnPropertyChanged(nameof(RecordingFormat));
            OnPropertyChanged(nameof(Rectangular));
            OnPropertyChanged(nameof(RenameCheckFailedTips));
            OnPropertyChanged(nameof(ReOpenText));
            OnPropertyChanged(nameof(Resolutions));
            OnPropertyChanged(nameof(RestoreDefaultSettings));
            OnPropertyChanged(nameof(RestoreDefaultTips));
            OnPropertyChanged(nameof(RetainColorThreshold));
            OnPropertyChanged(nameof(Retry));
            OnPropertyChanged(nameof(Right90degrees));
            OnPropertyChanged(nameof(RotateAngleTips));
            OnPropertyChanged(nameof(Save));
            OnPropertyChanged(nameof(Scan));
            OnPropertyChanged(nameof(Scanmode));
            OnPropertyChanged(nameof(ScanMode_DoubleHorzontal));
            OnPropertyChanged(nameof(ScanMode_DoubleVertical));
            OnPropertyChanged(nameof(ScanMode_Multiple));
            OnPropertyChanged(nameof(ScanMode_ScanIdCard));
            OnPropertyChanged(nameof(ScanMode_Single));
            OnPropertyChanged(nameof(ScanningMode));
            OnPropertyChanged(nameof(Select));
            OnPropertyChanged(nameof(SelectAll));
            OnPropertyChanged(nameof(SeparateType));
            OnPropertyChanged(nameof(SeparateType_Automatic));
            OnPropertyChanged(nameof(SeparateType_DoublePageLeftToRight));
            OnPropertyChanged(nameof(SeparateType_DoublePageRightToLeft));
            OnPropertyChanged(nameof(SeparateType_None));
            OnPropertyChanged(nameof(SeparateType_SinglePage));
            OnPropertyChanged(nameof(Settings));
            OnPropertyChanged(nameof(SkinType_Dark));
            OnPropertyChanged(nameof(SkinType_Default));
            OnPropertyChanged(nameof(SkinType_Header));
            OnPropertyChanged(nameof(SkinType_Violet));
            OnPropertyChanged(nameof(Start));
            OnPropertyChanged(nameof(StartRecording));
            OnPropertyChanged(nameof(Stop));
            OnPropertyChanged(nameof(StopRecording));
            OnPropertyChanged(nameof(SubCamera));
            OnPropertyChanged(nameof(SubCameraSettings));
            // The language names themselves are notified too, so a language list bound to these
            // properties relabels itself in the newly chosen language right after the switch.
            OnPropertyChanged(nameof(SupportedLanguage_Automatic));
            OnPropertyChanged(nameof(SupportedLanguage_Czech));
            OnPropertyChanged(nameof(SupportedLanguage_Dutch));
            OnPropertyChanged(nameof(SupportedLanguage_English));
            OnPropertyChanged(nameof(SupportedLanguage_French));
            OnPropertyChanged(nameof(SupportedLanguage_German));
            OnPropertyChanged(nameof(SupportedLanguage_Italian));
            OnPropertyChanged(nameof(SupportedLanguage_Japanese));
            OnPropertyChanged(nameof(SupportedLanguage_Korean));
            OnPropertyChanged(nameof(SupportedLanguage_Portuguese));
            OnPropertyChanged(nameof(SupportedLanguage_Russian));
            OnPropertyChanged(nameof(SupportedLanguage_SimplifiedChinese));
            OnPropertyChanged(nameof(SupportedLanguage_Spanish));
            OnPropertyChanged(nameof(SupportedLanguage_TraditionalChinese));
            OnPropertyChanged(nameof(SwitchLanguage));
            OnPropertyChanged(nameof(TempFileDeleteAllTips));
            OnPropertyChanged(nameof(Textinput));
            OnPropertyChanged(nameof(ThresholdOptions));
            OnPropertyChanged(nameof(Timedinterval));
            OnPropertyChanged(nameof(Tips));
            OnPropertyChanged(nameof(UnableToAccessFile));
            OnPropertyChanged(nameof(UnableToCreateFolder));
            OnPropertyChanged(nameof(UnSelectAll));
            OnPropertyChanged(nameof(Update));
            OnPropertyChanged(nameof(Upload));
            // Names with several underscore segments are still plain property names. They are
            // raised exactly as the property is declared, and a binding path must use the full
            // name.
            OnPropertyChanged(nameof(UploadTask_DoAfterCaptureJobs_Choose_a_folder_to_save));
            OnPropertyChanged(nameof(UploadTask_OnUploadCompleted_Done));
            OnPropertyChanged(nameof(UploadTask_OnUploadCompleted_Stopped));
            OnPropertyChanged(nameof(UploadTask_Prepare_Preparing));
            OnPropertyChanged(nameof(UploadTask_Prepare_Starting));
            OnPropertyChanged(nameof(UploadTask_Stop_Stopping));
            OnPropertyChanged(nameof(Warning));
            OnPropertyChanged(nameof(Watermark));
            OnPropertyChanged(nameof(WatermarkPosition_BottomCenter));
            OnPropertyChanged(nameof(WatermarkPosition_BottomLeft));
            OnPropertyChanged(nameof(WatermarkPosition_BottomRight));
            OnPropertyChanged(nameof(WatermarkPosition_Fill));
            OnPropertyChanged(nameof(WatermarkPosition_MiddleCenter));
            OnPropertyChanged(nameof(WatermarkPosition_MiddleLeft));
            OnPropertyChanged(nameof(WatermarkPosition_MiddleRight));
            OnPropertyChanged(nameof(WatermarkPosition_TopCenter));
            OnPropertyChanged(nameof(WatermarkPosition_TopLeft));
            OnPropertyChanged(nameof(WatermarkPosition_TopRight));
            OnPropertyChanged(nameof(WatermarkSettingsDialog_Addto));
            OnPropertyChanged(nameof(WatermarkSettingsDialog_AddWatermark));
            OnPropertyChanged(nameof(WatermarkSettingsDialog_AutoSize));
            OnPropertyChanged(nameof(WatermarkSettingsDialog_Color));
            OnPropertyChanged(nameof(WatermarkSettingsDialog_Content));
            OnPropertyChanged(nameof(WatermarkSettingsDialog_Font));
            OnPropertyChanged(nameof(WatermarkSettingsDialog_ImageUrl));
            OnPropertyChanged(nameof(WatermarkSettingsDialog_Nothing));
            OnPropertyChanged(nameof(WatermarkSettingsDialog_Position));
            OnPropertyChanged(nameof(WatermarkSettingsDialog_Size));
            OnPropertyChanged(nameof(WatermarkSettingsDialog_Style));
            OnPropertyChanged(nameof(WatermarkSettingsDialog_Title));
            OnPropertyChanged(nameof(WatermarkSettingsDialog_Transparency));
            OnPropertyChanged(nameof(WatermarkSettingsDialog_Transparency0));
            OnPropertyChanged(nameof(WatermarkSettingsDialog_Transparency50));
            OnPropertyChanged(nameof(WatermarkStyle_Diagonal1));
            OnPropertyChanged(nameof(WatermarkStyle_Diagonal2));
            OnPropertyChanged(nameof(WatermarkStyle_Horizontal));
            OnPropertyChanged(nameof(WatermarkStyle_Vertical));
            OnPropertyChanged(nameof(Whiteboard));
            OnPropertyChanged(nameof(Yes));
            // Last entry; its very long identifier is an ordinary property name. A new text
            // property added after it alphabetically must also be appended here to be refreshed on
            // a switch.
            OnPropertyChanged(nameof(YourAntiVirusSoftwareOrTheControlledFolderAccessFeatureInWindows10CouldBeBlockingSystem));
        }

        #endregion Notify All

        #region Instance Properties


        /// <summary>
        /// Each text property is read-only and forwards to the Language member of the same name on
        /// every read. Nothing is cached, so a read always reflects the culture Language holds at
        /// that moment. The property name is the contract: XAML binding paths, SetLang keys and the
        /// NotifyAll entries must all spell it the same way.
        /// </summary>
        public string Abort => Language.Abort;
        public string About => Language.About;
        public string Adapttothescreen => Language.Adapttothescreen;
        public string AdvancedThreshold => Language.AdvancedThreshold;
        public string Amplification => Language.Amplification;
        public string Apply => Language.Apply;
        public string AreplaceThreshold => Language.AreplaceThreshold;
        public string Arrow => Language.Arrow;
        public string AttributeText => Language.AttributeText;
        public string AudioSelection => Language.AudioSelection;
        public string Auto => Language.Auto;
        public string Barcode => Language.Barcode;
        public string Barcodeformat => Language.Barcodeformat;
        public string BarcodeFormat_D1Barcode => Language.BarcodeFormat_D1Barcode;
        public string BarcodeFormat_D2Barcode => Language.BarcodeFormat_D2Barcode;
        public string BarcodeScan_MultiBarcode => Language.BarcodeScan_MultiBarcode;
        public string BarcodeScan_None => Language.BarcodeScan_None;
        public string BarcodeScan_SingleBarcode => Language.BarcodeScan_SingleBarcode;
        public string BarcodeScan_URLAccess => Language.BarcodeScan_URLAccess;
        public string Book => Language.Book;
        public string Browse => Language.Browse;
        public string CalibrationSuccessful => Language.CalibrationSuccessful;
        public string Cancel => Language.Cancel;
        public string Choose => Language.Choose;
        public string Clear => Language.Clear;
        public string Close => Language.Close;
        public string ColorChoice => Language.ColorChoice;
        public string Compression_High => Language.Compression_High;
        public string Compression_Low => Language.Compression_Low;
        public string Compression_Standard => Language.Compression_Standard;
        public string CompressionOptions => Language.CompressionOptions;
        /// <summary>
        /// The Configure_ properties follow the same pattern. Adding a text means declaring it here
        /// and adding its name to NotifyAll.
        /// </summary>
        public string Configure_AdvancedTitle => Language.Configure_AdvancedTitle;
        public string Configure_AutoUpdate => Language.Configure_AutoUpdate;
        public string Configure_CommonTitle => Language.Configure_CommonTitle;
        public string Configure_EnableLoadLocalFiles => Language.Configure_EnableLoadLocalFiles;
        public string Configure_HotkeyTitle => Language.Configure_HotkeyTitle;
        public string Configure_IsHistory => Language.Configure_IsHistory;
        public string Configure_ManualCameraProperty => Language.Configure_ManualCameraProperty;
        public string Configure_MoreAdditionalOption => Language.Configure_MoreAdditionalOption;
        public string Configure_PictureTitle => Language.Configure_PictureTitle;
        public string Configure_PlaySoundTips => Language.Configure_PlaySoundTips;
        public string Configure_UseGPURendering => Language.Configure_UseGPURendering;
        public string Consecutive => Language.Consecutive;
        public string CroppingType_Automatic => Language.CroppingType_Automatic;
        public string CroppingType_AutomaticMulti => Language.CroppingType_AutomaticMulti;
        public string CroppingType_ID_Document => Language.CroppingType_ID_Document;
        public string CroppingType_None => Language.CroppingType_None;
        public string CroppingType_PageFlattening => Language.CroppingType_PageFlattening;
        public string CroppingType_SelfDefined => Language.CroppingType_SelfDefined;
        public string CroppingType_SelfDefinedRectangle => Language.CroppingType_SelfDefinedRectangle;
        public string CropSelection => Language.CropSelection;
        public string CustomCache => Language.CustomCache;
        public string CustomDPI => Language.CustomDPI;
        public string CuttingMode => Language.CuttingMode;
        public string Debugs => Language.Debugs;
        public string DecodingFailed => Language.DecodingFailed;
        public string Default => Language.Default;
        public string DeletingTips => Language.DeletingTips;
        public string DeviceAdjustments => Language.DeviceAdjustments;
        public string DeviceDetails => Language.DeviceDetails;
        public string DeviceLost => Language.DeviceLost;
        public string DeviceNotFound => Language.DeviceNotFound;
        public string DeviceOccupied => Language.DeviceOccupied;
        public string Devices => Language.Devices;
        public string DeviceSwitch => Language.DeviceSwitch;
        public string DisplayScale => Language.DisplayScale;
        public string Document => Language.Document;
        public string Doublesided => Language.Doublesided;
        public string DrawingThickness => Language.DrawingThickness;
        public string EdgeReplace => Language.EdgeReplace;
        public string EdgeRestore => Language.EdgeRestore;
        public string Effects => Language.Effects;
        public string Email => Language.Email;
        public string EmailText => Language.EmailText;
        public string Empty => Language.Empty;
        public string EnableManualThreshold => Language.EnableManualThreshold;
        public string Eraser => Language.Eraser;
        public string Error => Language.Error;
        public string Exit => Language.Exit;
        public string Export => Language.Export;
        public string Exports_Conf => Language.Exports_Conf;
        public string Exports_Logs => Language.Exports_Logs;
        public string ExportTips => Language.ExportTips;
        public string Exposure => Language.Exposure;
        public string FailedToSaveSettings => Language.FailedToSaveSettings;
        public string Fatal => Language.Fatal;
        public string FileCopyText => Language.FileCopyText;
        public string FileDeleteText => Language.FileDeleteText;
        public string FileOccupied => Language.FileOccupied;
        public string FileOccupiedTips => Language.FileOccupiedTips;
        public string FileOpenText => Language.FileOpenText;
        public string FileRenameText => Language.FileRenameText;
        public string Focus => Language.Focus;
        public string Focusing => Language.Focusing;
        public string Framerate => Language.Framerate;
        public string FreezeChoice => Language.FreezeChoice;
        public string Fullscreen => Language.Fullscreen;
        public string Guide => Language.Guide;
        /// <summary>
        /// Guide content and title are exposed as two independent properties. The provider does not
        /// pair them, so a caller that shows both must bind or read each one.
        /// </summary>
        public string Guide_ActionHandleGuideContent => Language.Guide_ActionHandleGuideContent;
        public string Guide_ActionHandleGuideTitle => Language.Guide_ActionHandleGuideTitle;
        public string Guide_BarcodeModuleGuideContent => Language.Guide_BarcodeModuleGuideContent;
        public string Guide_BarcodeModuleGuideTitle => Language.Guide_BarcodeModuleGuideTitle;
        public string Guide_BookModuleGuideContent => Language.Guide_BookModuleGuideContent;
        public string Guide_BookModuleGuideTitle => Language.Guide_BookModuleGuideTitle;
        public string Guide_CaptureIntervalGuideContent => Language.Guide_CaptureIntervalGuideContent;
        public string Guide_CaptureIntervalGuideTitle => Language.Guide_CaptureIntervalGuideTitle;
        public string Guide_CaptureModeGuideContent => Language.Guide_CaptureModeGuideContent;
        public string Guide_CaptureModeGuideTitle => Language.Guide_CaptureModeGuideTitle;
        public string Guide_CropAdvancedGuideContent => Language.Guide_CropAdvancedGuideContent;
        public string Guide_CropAdvancedGuideTitle => Language.Guide_CropAdvancedGuideTitle;
        public string Guide_CroppingTypeGuideContent => Language.Guide_CroppingTypeGuideContent;
        public string Guide_CroppingTypeGuideTitle => Language.Guide_CroppingTypeGuideTitle;
        public string Guide_DeputyCameraGuideContent => Language.Guide_DeputyCameraGuideContent;
        public string Guide_DeputyCameraGuideTitle => Language.Guide_DeputyCameraGuideTitle;
        public string Guide_DocumentModuleGuideContent => Language.Guide_DocumentModuleGuideContent;
        public string Guide_DocumentModuleGuideTitle => Language.Guide_DocumentModuleGuideTitle;
        public string Guide_DrawingDisplayGuideContent => Language.Guide_DrawingDisplayGuideContent;
        public string Guide_DrawingDisplayGuideTitle => Language.Guide_DrawingDisplayGuideTitle;
        public string Guide_HelpGuideContent => Language.Guide_HelpGuideContent;
        public string Guide_HelpGuideTitle => Language.Guide_HelpGuideTitle;
        public string Guide_LanguageGuideContent => Language.Guide_LanguageGuideContent;
        public string Guide_LanguageGuideTitle => Language.Guide_LanguageGuideTitle;
        public string Guide_MainCameraGuideContent => Language.Guide_MainCameraGuideContent;
        public string Guide_MainCameraGuideTitle => Language.Guide_MainCameraGuideTitle;
        public string Guide_MergeImagesGuideContent => Language.Guide_MergeImagesGuideContent;
        public string Guide_MergeImagesGuideTitle => Language.Guide_MergeImagesGuideTitle;
        public string Guide_NamingFormatGuideContent => Language.Guide_NamingFormatGuideContent;
        public string Guide_NamingFormatGuideTitle => Language.Guide_NamingFormatGuideTitle;
        public string Guide_NamingPrefixGuideContent => Language.Guide_NamingPrefixGuideContent;
        public string Guide_NamingPrefixGuideTitle => Language.Guide_NamingPrefixGuideTitle;
        /// <summary>
        /// Like every property here, these return whatever Language currently gives for the name,
        /// with no fallback or substitution in this class.
        /// </summary>
        public string Guide_Next => Language.Guide_Next;
        public string Guide_NoviceGuideContent => Language.Guide_NoviceGuideContent;
        public string Guide_NoviceGuideTitle => Language.Guide_NoviceGuideTitle;
        public string Guide_OperateDisplayGuideContent => Language.Guide_OperateDisplayGuideContent;
        public string Guide_OperateDisplayGuideTitle => Language.Guide_OperateDisplayGuideTitle;
        public string Guide_OutputEffectGuideContent => Language.Guide_OutputEffectGuideContent;
        public string Guide_OutputEffectGuideTitle => Language.Guide_OutputEffectGuideTitle;
        public string Guide_OutputFormatGuideContent => Language.Guide_OutputFormatGuideContent;
        public string Guide_OutputFormatGuideTitle => Language.Guide_OutputFormatGuideTitle;
        public string Guide_PhotographModuleGuideContent => Language.Guide_PhotographModuleGuideContent;
        public string Guide_PhotographModuleGuideTitle => Language.Guide_PhotographModuleGuideTitle;
        public string Guide_PreviewDisplayGuideContent => Language.Guide_PreviewDisplayGuideContent;
        public string Guide_PreviewDisplayGuideTitle => Language.Guide_PreviewDisplayGuideTitle;
        public string Guide_RecordGuideContent => Language.Guide_RecordGuideContent;
        public string Guide_RecordGuideTitle => Language.Guide_RecordGuideTitle;
        public string Guide_SettingsGuideContent => Language.Guide_SettingsGuideContent;
        public string Guide_SettingsGuideTitle => Language.Guide_SettingsGuideTitle;
        public string Guide_Skip => Language.Guide_Skip;
        public string Guide_WhiteboardModuleGuideContent => Language.Guide_WhiteboardModuleGuideContent;
        public string Guide_WhiteboardModuleGuideTitle => Language.Guide_WhiteboardModuleGuideTitle;
        public string Help => Language.Help;
        public string Hotkeys_ActivateForm => Language.Hotkeys_ActivateForm;
        public string Hotkeys_Capture => Language.Hotkeys_Capture;
        public string HotkeysOptions => Language.HotkeysOptions;
        public string Howtonameit => Language.Howtonameit;
        public string Identity => Language.Identity;
        public string Identitycardformat => Language.Identitycardformat;
        public string IdentityType_IDCard => Language.IdentityType_IDCard;
        public string IdentityType_Passport => Language.IdentityType_Passport;
        public string Ignore => Language.Ignore;
        public string ImageData_Write_Error => Language.ImageData_Write_Error;
        /// <summary>
        /// Names of the ImageEffect_ kind stay as they appear in Language, underscores included.
        /// Renaming one here without renaming its Language counterpart changes the name a binding
        /// must use, while the forwarding line keeps compiling against the old Language member.
        /// </summary>
        public string ImageEffect_BlackAndWhite => Language.ImageEffect_BlackAndWhite;
        public string ImageEffect_Blurry => Language.ImageEffect_Blurry;
        public string ImageEffect_ColdBlue => Language.ImageEffect_ColdBlue;
        public string ImageEffect_FilterColor => Language.ImageEffect_FilterColor;
        public string ImageEffect_FullColor => Language.ImageEffect_FullColor;
        public string ImageEffect_GlowingEdge => Language.ImageEffect_GlowingEdge;
        public string ImageEffect_GrayColor => Language.ImageEffect_GrayColor;
        public string ImageEffect_Mosaic => Language.ImageEffect_Mosaic;
        public string ImageEffect_Negative => Language.ImageEffect_Negative;
        public string ImageEffect_Nostalgia => Language.ImageEffect_Nostalgia;
        public string ImageEffect_Original => Language.ImageEffect_Original;
        public string ImageEffect_Painterly => Language.ImageEffect_Painterly;
        public string ImageEffect_Sketch => Language.ImageEffect_Sketch;
        public string Index => Language.Index;
        public string Info => Language.Info;
        public string Insert => Language.Insert;
        public string Invoice => Language.Invoice;
        public string JPGImageCompression => Language.JPGImageCompression;
        /// <summary>
        /// Forwards like the rest. It changes with the culture only because it is read through
        /// Language and notified in NotifyAll.
        /// </summary>
        public string LangComment => Language.LangComment;
        public string LED => Language.LED;
        public string Left90degrees => Language.Left90degrees;
        public string LightLevel => Language.LightLevel;
        public string Linear => Language.Linear;
        public string Lockthevideo => Language.Lockthevideo;
        public string Magicpen => Language.Magicpen;
        public string Magnifier => Language.Magnifier;
        public string Mailbox => Language.Mailbox;
        public string ManualCutting => Language.ManualCutting;
        public string ManualPaging => Language.ManualPaging;
        public string ManualThreshold => Language.ManualThreshold;
        public string Measure => Language.Measure;
        public string MeasureCalibration => Language.MeasureCalibration;
        public string MeasurePerimeter => Language.MeasurePerimeter;
        public string MergeImages => Language.MergeImages;
        public string Move => Language.Move;
        public string NameFormat_BarCode => Language.NameFormat_BarCode;
        public string NameFormat_DateTime => Language.NameFormat_DateTime;
        public string NameFormat_IDCardName => Language.NameFormat_IDCardName;
        public string NameFormat_IDCardSN => Language.NameFormat_IDCardSN;
        public string NameFormat_NoSuffix => Language.NameFormat_NoSuffix;
        public string NameFormat_Number => Language.NameFormat_Number;
        public string NameThePrefix => Language.NameThePrefix;
        public string Narrow => Language.Narrow;
        public string No => Language.No;
        public string NoUpdatesFound => Language.NoUpdatesFound;
        public string Numberofpictures => Language.Numberofpictures;
        public string OCR => Language.OCR;
        public string OCRLanguage => Language.OCRLanguage;
        public string OCRWarningInfo => Language.OCRWarningInfo;
        public string Off => Language.Off;
        public string Ok => Language.Ok;
        public string On => Language.On;
        public string Open => Language.Open;
        public string Original => Language.Original;
        public string Outputeffect => Language.Outputeffect;
        public string Outputformat => Language.Outputformat;
        /// <summary>
        /// Each output format has its own property. Code that picks a text for a format chooses
        /// among these names, or calls GetLang with the resource name, which does not refresh on a
        /// switch.
        /// </summary>
        public string OutputFormat_AVI => Language.OutputFormat_AVI;
        public string OutputFormat_BMP => Language.OutputFormat_BMP;
        public string OutputFormat_Epub => Language.OutputFormat_Epub;
        public string OutputFormat_Epub_Text => Language.OutputFormat_Epub_Text;
        public string OutputFormat_Excel => Language.OutputFormat_Excel;
        public string OutputFormat_Excel_JPG => Language.OutputFormat_Excel_JPG;
        public string OutputFormat_FLV => Language.OutputFormat_FLV;
        public string OutputFormat_JPG => Language.OutputFormat_JPG;
        public string OutputFormat_MP4 => Language.OutputFormat_MP4;
        public string OutputFormat_None => Language.OutputFormat_None;
        public string OutputFormat_PDF => Language.OutputFormat_PDF;
        public string OutputFormat_PDF_Searchable => Language.OutputFormat_PDF_Searchable;
        public string OutputFormat_PDF_Text => Language.OutputFormat_PDF_Text;
        public string OutputFormat_PNG => Language.OutputFormat_PNG;
        public string OutputFormat_Text => Language.OutputFormat_Text;
        public string OutputFormat_Text_JPG => Language.OutputFormat_Text_JPG;
        public string OutputFormat_TIF => Language.OutputFormat_TIF;
        public string OutputFormat_WMV => Language.OutputFormat_WMV;
        public string OutputFormat_Word => Language.OutputFormat_Word;
        public string Papersize => Language.Papersize;
        public string ParameterException => Language.ParameterException;
        public string PDFImageCompression => Language.PDFImageCompression;
        public string PDFSearchCompression => Language.PDFSearchCompression;
        public string PDFTextCompression => Language.PDFTextCompression;
        public string Pencil => Language.Pencil;
        public string Photo => Language.Photo;
        public string Photograph => Language.Photograph;
        public string PhotoMode_Auto => Language.PhotoMode_Auto;
        public string PhotoMode_Manual => Language.PhotoMode_Manual;
        public string PhotoMode_Timer => Language.PhotoMode_Timer;
        public string PleaseInput => Language.PleaseInput;
        public string PleaseWait => Language.PleaseWait;
        public string PlsEnterContent => Language.PlsEnterContent;
        public string PlsEnterEmail => Language.PlsEnterEmail;
        public string PlsEnterKey => Language.PlsEnterKey;
        public string Poptip => Language.Poptip;
        public string Preview => Language.Preview;
        public string PrintText => Language.PrintText;
        public string ProcessingTips => Language.ProcessingTips;
        public string QuickUse => Language.QuickUse;
        public string RecordDeleteAllTips => Language.RecordDeleteAllTips;
        public string RecordDeleteMultipleTips => Language.RecordDeleteMultipleTips;
        public string RecordDeleteSingleTips => Language.RecordDeleteSingleTips;
        public string Recording => Language.Recording;
        public string RecordingFormat => Language.RecordingFormat;
        public string Rectangular => Language.Rectangular;
        public string RenameCheckFailedTips => Language.RenameCheckFailedTips;
        public string ReOpenText => Language.ReOpenText;
        public string Resolutions => Language.Resolutions;
        public string RestoreDefaultSettings => Language.RestoreDefaultSettings;
        public string RestoreDefaultTips => Language.RestoreDefaultTips;
        public string RetainColorThreshold => Language.RetainColorThreshold;
        public string Retry => Language.Retry;
        public string Right90degrees => Language.Right90degrees;
        public string RotateAngleTips => Language.RotateAngleTips;
        public string Save => Language.Save;
        public string Scan => Language.Scan;
        public string Scanmode => Language.Scanmode;
        public string ScanMode_DoubleHorzontal => Language.ScanMode_DoubleHorzontal;
        public string ScanMode_DoubleVertical => Language.ScanMode_DoubleVertical;
        public string ScanMode_Multiple => Language.ScanMode_Multiple;
        public string ScanMode_ScanIdCard => Language.ScanMode_ScanIdCard;
        public string ScanMode_Single => Language.ScanMode_Single;
        public string ScanningMode => Language.ScanningMode;
        public string Select => Language.Select;
        public string SelectAll => Language.SelectAll;
        public string SeparateType => Language.SeparateType;
        public string SeparateType_Automatic => Language.SeparateType_Automatic;
        public string SeparateType_DoublePageLeftToRight => Language.SeparateType_DoublePageLeftToRight;
        public string SeparateType_DoublePageRightToLeft => Language.SeparateType_DoublePageRightToLeft;
        public string SeparateType_None => Language.SeparateType_None;
        public string SeparateType_SinglePage => Language.SeparateType_SinglePage;
        public string Settings => Language.Settings;
        public string SkinType_Dark => Language.SkinType_Dark;
        public string SkinType_Default => Language.SkinType_Default;
        public string SkinType_Header => Language.SkinType_Header;
        public string SkinType_Violet => Language.SkinType_Violet;
        public string Start => Language.Start;
        public string StartRecording => Language.StartRecording;
        public string Stop => Language.Stop;
        public string StopRecording => Language.StopRecording;
        public string SubCamera => Language.SubCamera;
        public string SubCameraSettings => Language.SubCameraSettings;
        /// <summary>
        /// These properties let a language picker show its entries in the current UI language.
        /// After the Culture setter runs, each one returns the name as written in the new culture.
        /// </summary>
        public string SupportedLanguage_Automatic => Language.SupportedLanguage_Automatic;
        public string SupportedLanguage_Czech => Language.SupportedLanguage_Czech;
        public string SupportedLanguage_Dutch => Language.SupportedLanguage_Dutch;
        public string SupportedLanguage_English => Language.SupportedLanguage_English;
        public string SupportedLanguage_French => Language.SupportedLanguage_French;
        public string SupportedLanguage_German => Language.SupportedLanguage_German;
        public string SupportedLanguage_Italian => Language.SupportedLanguage_Italian;
        public string SupportedLanguage_Japanese => Language.SupportedLanguage_Japanese;
        public string SupportedLanguage_Korean => Language.SupportedLanguage_Korean;
        public string SupportedLanguage_Portuguese => Language.SupportedLanguage_Portuguese;
        public string SupportedLanguage_Russian => Language.SupportedLanguage_Russian;
        public string SupportedLanguage_SimplifiedChinese => Language.SupportedLanguage_SimplifiedChinese;
        public string SupportedLanguage_Spanish => Language.SupportedLanguage_Spanish;
        public string SupportedLanguage_TraditionalChinese => Language.SupportedLanguage_TraditionalChinese;
        public string SwitchLanguage => Language.SwitchLanguage;
        public string TempFileDeleteAllTips => Language.TempFileDeleteAllTips;
        public string Textinput => Language.Textinput;
        public string ThresholdOptions => Language.ThresholdOptions;
        public string Timedinterval => Language.Timedinterval;
        public string Tips => Language.Tips;
        public string UnableToAccessFile => Language.UnableToAccessFile;
        public string UnableToCreateFolder => Language.UnableToCreateFolder;
        public string UnSelectAll => Language.UnSelectAll;
        public string Update => Language.Update;
        public string Upload => Language.Upload;
        /// <summary>
        /// A long composite name is still one property. Its binding path, its NotifyAll entry and
        /// its Language member must all use the identical spelling.
        /// </summary>
        public string UploadTask_DoAfterCaptureJobs_Choose_a_folder_to_save => Language.UploadTask_DoAfterCaptureJobs_Choose_a_folder_to_save;
        public string UploadTask_OnUploadCompleted_Done => Language.UploadTask_OnUploadCompleted_Done;
        public string UploadTask_OnUploadCompleted_Stopped => Language.UploadTask_OnUploadCompleted_Stopped;
        public string UploadTask_Prepare_Preparing => Language.UploadTask_Prepare_Preparing;
        public string UploadTask_Prepare_Starting => Language.UploadTask_Prepare_Starting;
        public string UploadTask_Stop_Stopping => Language.UploadTask_Stop_Stopping;
        public string Warning => Language.Warning;
        public string Watermark => Language.Watermark;
        public string WatermarkPosition_BottomCenter => Language.WatermarkPosition_BottomCenter;
        public string WatermarkPosition_BottomLeft => Language.WatermarkPosition_BottomLeft;
        public string WatermarkPosition_BottomRight => Language.WatermarkPosition_BottomRight;
        public string WatermarkPosition_Fill => Language.WatermarkPosition_Fill;
        public string WatermarkPosition_MiddleCenter => Language.WatermarkPosition_MiddleCenter;
        public string WatermarkPosition_MiddleLeft => Language.WatermarkPosition_MiddleLeft;
        public string WatermarkPosition_MiddleRight => Language.WatermarkPosition_MiddleRight;
        public string WatermarkPosition_TopCenter => Language.WatermarkPosition_TopCenter;
        public string WatermarkPosition_TopLeft => Language.WatermarkPosition_TopLeft;
        public string WatermarkPosition_TopRight => Language.WatermarkPosition_TopRight;
        public string WatermarkSettingsDialog_Addto => Language.WatermarkSettingsDialog_Addto;
        public string WatermarkSettingsDialog_AddWatermark => Language.WatermarkSettingsDialog_AddWatermark;
        public string WatermarkSettingsDialog_AutoSize => Language.WatermarkSettingsDialog_AutoSize;
        public string WatermarkSettingsDialog_Color => Language.WatermarkSettingsDialog_Color;
        public string WatermarkSettingsDialog_Content => Language.WatermarkSettingsDialog_Content;
        public string WatermarkSettingsDialog_Font => Language.WatermarkSettingsDialog_Font;
        public string WatermarkSettingsDialog_ImageUrl => Language.WatermarkSettingsDialog_ImageUrl;
        public string WatermarkSettingsDialog_Nothing => Language.WatermarkSettingsDialog_Nothing;
        public string WatermarkSettingsDialog_Position => Language.WatermarkSettingsDialog_Position;
        public string WatermarkSettingsDialog_Size => Language.WatermarkSettingsDialog_Size;
        public string WatermarkSettingsDialog_Style => Language.WatermarkSettingsDialog_Style;
        public string WatermarkSettingsDialog_Title => Language.WatermarkSettingsDialog_Title;
        public string WatermarkSettingsDialog_Transparency => Language.WatermarkSettingsDialog_Transparency;
        /// <summary>
        /// Sibling properties that differ only by a numeric suffix are separate texts with separate
        /// notifications. Neither one is derived from the other.
        /// </summary>
        public string WatermarkSettingsDialog_Transparency0 => Language.WatermarkSettingsDialog_Transparency0;
        public string WatermarkSettingsDialog_Transparency50 => Language.WatermarkSettingsDialog_Transparency50;
        public string WatermarkStyle_Diagonal1 => Language.WatermarkStyle_Diagonal1;
        public string WatermarkStyle_Diagonal2 => Language.WatermarkStyle_Diagonal2;
        public string WatermarkStyle_Horizontal => Language.WatermarkStyle_Horizontal;
        public string WatermarkStyle_Vertical => Language.WatermarkStyle_Vertical;
        public string Whiteboard => Language.Whiteboard;
        public string Yes => Language.Yes;
        /// <summary>
        /// The last text property. Its NotifyAll counterpart is the final notification, so both
        /// lists end on the same name.
        /// </summary>
        public string YourAntiVirusSoftwareOrTheControlledFolderAccessFeatureInWindows10CouldBeBlockingSystem => Language.YourAntiVirusSoftwareOrTheControlledFolderAccessFeatureInWindows10CouldBeBlockingSystem;

        #endregion Instance properties

        #region Notify Property Change

        /// <summary>
        /// Bindings subscribe here through INotifyPropertyChanged. In this class it is raised only
        /// from NotifyAll, one event per text property name, never with an empty name.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The null-conditional invoke makes notifying with no subscribers a no-op. Handlers run
        /// synchronously, so every binding on a property has refreshed before the next name is
        /// raised. It is protected and virtual, so a derived provider can intercept each name that
        /// NotifyAll raises.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));



        #endregion Notify Property Change
    }

}
