using System.Collections.Generic;
using System.Windows;
using BrileRa.Controls;
using BrileRa.Properties.Languages;

namespace BrileRa.Helper
{
    /// <summary>
    /// The guide steps, one per part of the main window, and the command that shows them. The
    /// views link each step to its control through BindControlToGuideConverter.
    /// </summary>
    public static class GuideHelper
    {
        /// <summary>
        /// These texts are read from Language once, when GuideHelper is first used, so a later
        /// change of culture leaves them in the old language. Each step takes the same Guide_Next
        /// and Guide_Skip texts. The fields are not readonly: assigning a new GuideInfo here
        /// affects only lists built afterwards, while lists made earlier keep the old object.
        /// </summary>
        public static GuideInfo photographModuleGuide = new GuideInfo(Language.Guide_PhotographModuleGuideTitle, Language.Guide_PhotographModuleGuideContent, Language.Guide_Next, Language.Guide_Skip);
        public static GuideInfo documentModuleGuide = new GuideInfo(Language.Guide_DocumentModuleGuideTitle, Language.Guide_DocumentModuleGuideContent, Language.Guide_Next, Language.Guide_Skip);
        public static GuideInfo barcodeModuleGuide = new GuideInfo(Language.Guide_BarcodeModuleGuideTitle, Language.Guide_BarcodeModuleGuideContent, Language.Guide_Next, Language.Guide_Skip);
        public static GuideInfo whiteboardModuleGuide = new GuideInfo(Language.Guide_WhiteboardModuleGuideTitle, Language.Guide_WhiteboardModuleGuideContent, Language.Guide_Next, Language.Guide_Skip);
        public static GuideInfo bookModuleGuide = new GuideInfo(Language.Guide_BookModuleGuideTitle, Language.Guide_BookModuleGuideContent, Language.Guide_Next, Language.Guide_Skip);
        public static GuideInfo noviceGuide = new GuideInfo(Language.Guide_NoviceGuideTitle, Language.Guide_NoviceGuideContent, Language.Guide_Next, Language.Guide_Skip);
        public static GuideInfo helpGuide = new GuideInfo(Language.Guide_HelpGuideTitle, Language.Guide_HelpGuideContent, Language.Guide_Next, Language.Guide_Skip);
        public static GuideInfo languageGuide = new GuideInfo(Language.Guide_LanguageGuideTitle, Language.Guide_LanguageGuideContent, Language.Guide_Next, Language.Guide_Skip);
        public static GuideInfo settingsGuide = new GuideInfo(Language.Guide_SettingsGuideTitle, Language.Guide_SettingsGuideContent, Language.Guide_Next, Language.Guide_Skip);
        public static GuideInfo mainCameraGuide = new GuideInfo(Language.Guide_MainCameraGuideTitle, Language.Guide_MainCameraGuideContent, Language.Guide_Next, Language.Guide_Skip);
        public static GuideInfo deputyCameraGuide = new GuideInfo(Language.Guide_DeputyCameraGuideTitle, Language.Guide_DeputyCameraGuideContent, Language.Guide_Next, Language.Guide_Skip);
        public static GuideInfo recordGuide = new GuideInfo(Language.Guide_RecordGuideTitle, Language.Guide_RecordGuideContent, Language.Guide_Next, Language.Guide_Skip);
        public static GuideInfo drawingDisplayGuide = new GuideInfo(Language.Guide_DrawingDisplayGuideTitle, Language.Guide_DrawingDisplayGuideContent, Language.Guide_Next, Language.Guide_Skip);
        public static GuideInfo operateDisplayGuide = new GuideInfo(Language.Guide_OperateDisplayGuideTitle, Language.Guide_OperateDisplayGuideContent, Language.Guide_Next, Language.Guide_Skip);
        public static GuideInfo captureModeGuide = new GuideInfo(Language.Guide_CaptureModeGuideTitle, Language.Guide_CaptureModeGuideContent, Language.Guide_Next, Language.Guide_Skip);
        public static GuideInfo captureIntervalGuide = new GuideInfo(Language.Guide_CaptureIntervalGuideTitle, Language.Guide_CaptureIntervalGuideContent, Language.Guide_Next, Language.Guide_Skip);
        public static GuideInfo croppingTypeGuide = new GuideInfo(Language.Guide_CroppingTypeGuideTitle, Language.Guide_CroppingTypeGuideContent, Language.Guide_Next, Language.Guide_Skip);
        public static GuideInfo cropAdvancedGuide = new GuideInfo(Language.Guide_CropAdvancedGuideTitle, Language.Guide_CropAdvancedGuideContent, Language.Guide_Next, Language.Guide_Skip);
        public static GuideInfo mergeImagesGuide = new GuideInfo(Language.Guide_MergeImagesGuideTitle, Language.Guide_MergeImagesGuideContent, Language.Guide_Next, Language.Guide_Skip);
        public static GuideInfo outputEffectGuide = new GuideInfo(Language.Guide_OutputEffectGuideTitle, Language.Guide_OutputEffectGuideContent, Language.Guide_Next, Language.Guide_Skip);
        public static GuideInfo outputFormatGuide = new GuideInfo(Language.Guide_OutputFormatGuideTitle, Language.Guide_OutputFormatGuideContent, Language.Guide_Next, Language.Guide_Skip);
        public static GuideInfo namingFormatGuide = new GuideInfo(Language.Guide_NamingFormatGuideTitle, Language.Guide_NamingFormatGuideContent, Language.Guide_Next, Language.Guide_Skip);
        public static GuideInfo namingPrefixGuide = new GuideInfo(Language.Guide_NamingPrefixGuideTitle, Language.Guide_NamingPrefixGuideContent, Language.Guide_Next, Language.Guide_Skip);
        public static GuideInfo actionHandleGuide = new GuideInfo(Language.Guide_ActionHandleGuideTitle, Language.Guide_ActionHandleGuideContent, Language.Guide_Next, Language.Guide_Skip);

        /// <summary>
        /// Shows the guides in order over the main window.
        /// </summary>
        public static void ExecuteShowGuideWindowCommand(List<GuideInfo> guides)
        {
            // ShowDialog blocks the caller until the guide closes. It must run on the UI thread,
            // because the owner is the main window. The steps appear in list order.
            new GuideWindow(Application.Current.MainWindow, guides).ShowDialog();
        }
    }
}
