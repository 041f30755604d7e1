/*
 * Supplies the window's title-bar data: product name, a version string and whether the update
 * check is shown, plus the guide entries used by the guide window. The guide properties hold no
 * state of their own; they read and write static fields on GuideHelper, so every instance and any
 * other GuideHelper user see the same values. On construction the name, version and update
 * visibility are fixed from Constant, Common and the working mode; FirstOpenCommand later shows
 * the full guide list when the settings flag a first run.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using BrileRa.Controls;
using BrileRa.Enums;
using BrileRa.Helper;
using BrileRa.Handler;
using System.Collections.Generic;
using System.Windows;
using static BrileRa.Common;

namespace BrileRa.ViewModel
{
    /// <summary>
    /// Window's no client area view model.
    /// </summary>
    public class NonClientAreaViewModel : ViewModelBase
    {
        private string versionInfo;
        /// <summary>
        /// current version info.
        /// </summary>
        public string VersionInfo
        {
            get => versionInfo;
            set => Set(ref versionInfo, value);
        }

        private string softwareName;
        /// <summary>
        /// software name.
        /// </summary>
        public string SoftwareName
        {
            get => softwareName;
            set => Set(ref softwareName, value);
        }

        /// <summary>
        /// Stays Visible only in the Standard working mode; it is set once in the constructor.
        /// </summary>
        private Visibility updateVisibility;
        /// <summary>
        /// check update visibility.
        /// </summary>
        public Visibility UpdateVisibility
        {
            get => updateVisibility;
            set
            {
                updateVisibility = value;
                RaisePropertyChanged(() => UpdateVisibility);
            }
        }

        /// <summary>
        /// Writes go to the static GuideHelper field, so a new value also appears in Guides, which
        /// reads the same fields.
        /// </summary>
        public GuideInfo HelpGuide
        {
            get => GuideHelper.helpGuide;
            set
            {
                GuideHelper.helpGuide = value;
                RaisePropertyChanged(() => HelpGuide);
            }
        }

        public GuideInfo NoviceGuide
        {
            get => GuideHelper.noviceGuide;
            set
            {
                GuideHelper.noviceGuide = value;
                RaisePropertyChanged(() => NoviceGuide);
            }
        }

        public GuideInfo LanguageGuide
        {
            get => GuideHelper.languageGuide;
            set
            {
                GuideHelper.languageGuide = value;
                RaisePropertyChanged(() => LanguageGuide);
            }
        }

        public GuideInfo SettingsGuide
        {
            get => GuideHelper.settingsGuide;
            set
            {
                GuideHelper.settingsGuide = value;
                RaisePropertyChanged(() => SettingsGuide);
            }
        }

        /// <summary>
        /// Built anew on each read from the current GuideHelper fields, so it reflects any
        /// replacement made through the properties above; it has 23 entries, including the help,
        /// novice, language and settings guides.
        /// </summary>
        public List<GuideInfo> Guides
        {
            get => new List<GuideInfo>()
            {
                GuideHelper.documentModuleGuide,
                GuideHelper.barcodeModuleGuide,
                GuideHelper.whiteboardModuleGuide,
                GuideHelper.bookModuleGuide,
                GuideHelper.noviceGuide,
                GuideHelper.helpGuide,
                GuideHelper.languageGuide,
                GuideHelper.settingsGuide,
                GuideHelper.mainCameraGuide,
                GuideHelper.deputyCameraGuide,
                GuideHelper.recordGuide,
                GuideHelper.drawingDisplayGuide,
                GuideHelper.operateDisplayGuide,
                GuideHelper.captureModeGuide,
                GuideHelper.captureIntervalGuide,
                GuideHelper.croppingTypeGuide,
                GuideHelper.cropAdvancedGuide,
                GuideHelper.mergeImagesGuide,
                GuideHelper.outputEffectGuide,
                GuideHelper.outputFormatGuide,
                GuideHelper.namingFormatGuide,
                GuideHelper.namingPrefixGuide,
                GuideHelper.actionHandleGuide
            };
        }

        public NonClientAreaViewModel()
        {
            SoftwareName = Constant.SoftwareName;

            // Version text is the VersionDesc prefix followed directly by GetVersion's result,
            // with no separator added here.
            VersionInfo = Constant.VersionDesc + Common.GetVersion();

            if (Common.GetWorkingMode() == Enums.WorkingMode.Standard)
            {
                UpdateVisibility = Visibility.Visible;
            }
            else
            {
                // Writes the field rather than the property, so no change notification is raised
                // for the Collapsed case.
                updateVisibility = Visibility.Collapsed;
            }
        }

        public RelayCommand FirstOpenCommand => new RelayCommand(FirstOpen);
        private void FirstOpen()
        {
            // Nothing here clears the first-run flag, so the guide window opens on every call
            // while the setting stays true.
            if (App.Settings.IsFirstTimeRun)
            {
                GuideHelper.ExecuteShowGuideWindowCommand(Guides);
            }
        }
    }
}
