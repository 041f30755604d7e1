/*
 * Backs a settings window for data binding: most bindable properties read and write App.Settings
 * directly on every get and set and raise a change notification, so edits go straight into the
 * shared settings object. The four compression selections work differently. The constructor picks
 * each one from a freshly built option list by matching the stored compression type, and the
 * matching command copies the chosen option's type back into App.Settings when invoked. Other
 * commands pick or open a cache folder, or replace all settings with defaults.
 */
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using HandyControl.Controls;
using Microsoft.WindowsAPICodePack.Dialogs;
using DorlanoScan.Core;
using BrileRa.Enums;
using BrileRa.Hotkeys;
using BrileRa.Models;
using BrileRa.Properties.Languages;

namespace BrileRa.ViewModel.SubForms
{
    public class ConfigureWindowViewModel : ViewModelBase
    {
        /// <summary>
        /// Option list shared by all four compression selectors; each selected model is one of its
        /// items, found by compression type.
        /// </summary>
        private ObservableCollection<CompressionOptionModel> _compressionOptionModels;
        private CompressionOptionModel _saveJpgCompressionOptionModel;
        private CompressionOptionModel _imageCompressionOption;
        private CompressionOptionModel _searchCompressionOption;
        private CompressionOptionModel _textCompressionOption;
        /// <summary>
        /// Set once in the constructor from the working mode and not recalculated afterwards.
        /// </summary>
        private Visibility _autoUpdateVisibility;

        /// <summary>
        /// Each get builds a new RelayCommand. The action reads the current
        /// SaveJpgCompressionOptionModel, so the view must have updated that selection before
        /// invoking it; a null selection throws on the CompressionType read.
        /// </summary>
        public RelayCommand SaveJPGImageCompressionChangedCommand
        {
            get
            {
                return new(() =>
                {
                    App.Settings.SaveJPGImageCompression = SaveJpgCompressionOptionModel.CompressionType;
                });
            }
        }

        /// <summary>
        /// Same pattern as the JPG command, storing the selected type into
        /// SelectPDFImageCompression.
        /// </summary>
        public RelayCommand SelectedImageCompressionChangedCommand
        {
            get
            {
                return new(() =>
                {
                    App.Settings.SelectPDFImageCompression = ImageCompressionOptionModel.CompressionType;
                });
            }
        }

        /// <summary>
        /// Same pattern, storing the selected type into SelectPDFSearchCompression.
        /// </summary>
        public RelayCommand SelectedSearchCompressionChangedCommand
        {
            get
            {
                return new(() =>
                {
                    App.Settings.SelectPDFSearchCompression = SearchCompressionOptionModel.CompressionType;
                });
            }
        }

        /// <summary>
        /// Same pattern, storing the selected type into SelectPDFTextCompression.
        /// </summary>
        public RelayCommand SelectedTextCompressionChangedCommand
        {
            get
            {
                return new(() =>
                {
                    App.Settings.SelectPDFTextCompression = TextCompressionOptionModel.CompressionType;
                });
            }
        }

        /// <summary>
        /// Opens a single-folder picker. Only an OK result changes CachePath, which writes the path
        /// into App.Settings and raises its change notification; cancelling leaves the path as it
        /// was.
        /// </summary>
        public RelayCommand ChooseCachePathCommand => new(() =>
        {
            CommonOpenFileDialog dlg = new()
            {
                IsFolderPicker = true,
                Multiselect = false
            };

            if (dlg.ShowDialog() == CommonFileDialogResult.Ok) { CachePath = dlg.FileName; }
        });

        public RelayCommand BrowseCachePathCommand => new(() =>
        {
            // Nothing happens when the path is null, empty or does not name an existing directory.
            if (Directory.Exists(CachePath))
            {
                Helpers.OpenFolder(CachePath);
            }
        });

        public RelayCommand RestoreDefaultCommand
        {
            get
            {
                return new(() =>
                {
                    DebugHelper.WriteLine(nameof(RestoreDefaultCommand));

                    // Replaces the whole settings object rather than resetting its fields. The
                    // pass-through properties here read App.Settings on each get and will see the
                    // defaults, but no change notification is raised for them, and the compression
                    // selections and AutoUpdateVisibility keep what the constructor set.
                    App.Settings = new ApplicationConfig();
                    App.Settings.SaveAsync();

                    HandyControl.Controls.MessageBox.Info(LangProvider.Instance.RestoreDefaultSettings, null);
                });
            }
        }

        public ConfigureWindowViewModel()
        {
            // The option list must exist before the four lookups below. Each lookup searches it
            // for the option whose CompressionType equals the stored setting, and FirstOrDefault
            // leaves a selection null when no option matches.
            CompressionOptionModels = CompressionOptionModel.CreateOptionModels();
            SaveJpgCompressionOptionModel = CompressionOptionModels.FirstOrDefault(option => option.CompressionType == App.Settings.SaveJPGImageCompression);
            ImageCompressionOptionModel = CompressionOptionModels.FirstOrDefault(option => option.CompressionType == App.Settings.SelectPDFImageCompression);
            SearchCompressionOptionModel = CompressionOptionModels.FirstOrDefault(option => option.CompressionType == App.Settings.SelectPDFSearchCompression);
            TextCompressionOptionModel = CompressionOptionModels.FirstOrDefault(option => option.CompressionType == App.Settings.SelectPDFTextCompression);

            // The auto-update control is visible only in Standard working mode; any other mode
            // collapses it.
            AutoUpdateVisibility = App.Settings.WorkingMode == WorkingMode.Standard ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// The properties below raise RaisePropertyChanged after every assignment, even when the
        /// new value equals the old one.
        /// </summary>
        public ObservableCollection<CompressionOptionModel> CompressionOptionModels { get => _compressionOptionModels; set { _compressionOptionModels = value; RaisePropertyChanged(() => CompressionOptionModels); } }

        public CompressionOptionModel SaveJpgCompressionOptionModel { get => _saveJpgCompressionOptionModel; set { _saveJpgCompressionOptionModel = value; RaisePropertyChanged(() => SaveJpgCompressionOptionModel); } }

        public CompressionOptionModel ImageCompressionOptionModel { get => _imageCompressionOption; set { _imageCompressionOption = value; RaisePropertyChanged(() => ImageCompressionOptionModel); } }

        public CompressionOptionModel SearchCompressionOptionModel { get => _searchCompressionOption; set { _searchCompressionOption = value; RaisePropertyChanged(() => SearchCompressionOptionModel); } }

        public CompressionOptionModel TextCompressionOptionModel { get => _textCompressionOption; set { _textCompressionOption = value; RaisePropertyChanged(() => TextCompressionOptionModel); } }

        /// <summary>
        /// From here on each property is a pass-through: get reads App.Settings and set writes to
        /// it at once, so the settings object changes as the user edits, with no separate apply
        /// step.
        /// </summary>
        public bool AutoUpdate { get => App.Settings.AutoUpdate; set { App.Settings.AutoUpdate = value; RaisePropertyChanged(() => AutoUpdate); } }

        public Visibility AutoUpdateVisibility { get => _autoUpdateVisibility; set { _autoUpdateVisibility = value; RaisePropertyChanged(() => AutoUpdateVisibility); } }

        public bool IsHistory { get => App.Settings.IsHistory; set { App.Settings.IsHistory = value; RaisePropertyChanged(() => IsHistory); } }

        public bool UseSoftwareRendering { get => App.Settings.UseGPURendering; set { App.Settings.UseGPURendering = value; RaisePropertyChanged(() => UseSoftwareRendering); } }

        public bool EnableLoadLocalFiles { get => App.Settings.EnableLoadLocalFiles; set { App.Settings.EnableLoadLocalFiles = value; RaisePropertyChanged(() => EnableLoadLocalFiles); } }

        public bool MoreAdditionalOption { get => App.Settings.MoreAdditionalOption; set { App.Settings.MoreAdditionalOption = value; RaisePropertyChanged(() => MoreAdditionalOption); } }

        public bool PlaySoundTips { get => App.Settings.PlaySoundTips; set { App.Settings.PlaySoundTips = value; RaisePropertyChanged(() => PlaySoundTips); } }

        public bool CustomDPI { get => App.Settings.CustomDPI; set { App.Settings.CustomDPI = value; RaisePropertyChanged(() => CustomDPI); } }

        public int CustomDPIValue { get => App.Settings.CustomDPIValue; set { App.Settings.CustomDPIValue = value; RaisePropertyChanged(() => CustomDPIValue); } }

        public bool CustomCache { get => App.Settings.CustomCache; set { App.Settings.CustomCache = value; RaisePropertyChanged(() => CustomCache); } }

        /// <summary>
        /// Also set by ChooseCachePathCommand; BrowseCachePathCommand reads it to open the folder.
        /// </summary>
        public string CachePath { get => App.Settings.CachePath; set { App.Settings.CachePath = value; RaisePropertyChanged(() => CachePath); } }

        public bool ManualCameraProperty { get => App.Settings.ManualCameraProperty; set { App.Settings.ManualCameraProperty = value; RaisePropertyChanged(() => ManualCameraProperty); } }

        public int ManualThreshold { get => App.Settings.ManualThreshold; set { App.Settings.ManualThreshold = value; RaisePropertyChanged(() => ManualThreshold); } }

        public int AdvancedThreshold { get => App.Settings.AdvancedThreshold; set { App.Settings.AdvancedThreshold = value; RaisePropertyChanged(() => AdvancedThreshold); } }

        public int AreplaceThreshold { get => App.Settings.AreplaceThreshold; set { App.Settings.AreplaceThreshold = value; RaisePropertyChanged(() => AreplaceThreshold); } }

        public int RetainColorThreshold { get => App.Settings.RetainColorThreshold; set { App.Settings.RetainColorThreshold = value; RaisePropertyChanged(() => RetainColorThreshold); } }

        /// <summary>
        /// The setter only stores the HotKey in settings and raises a notification.
        /// </summary>
        public HotKey CaptureHotKey { get => App.Settings.CaptureHotKey; set { App.Settings.CaptureHotKey = value; RaisePropertyChanged(() => CaptureHotKey); } }
    }
}
