/*
 * Drives the invoice module: it loads the saved invoice settings into option lists, reacts to UI
 * commands that change cropping, scan, photo and output options, and runs captures through the
 * base class hooks BeforeCapture, CaptureM and AfterCapture. After a capture, Single scan mode
 * queues the source path and its record ids into _paths and _pathsModel, and every other mode
 * queues it with its page models into _pathsMulti and _pathsModelMulti. Each queue is drained by
 * its own BackgroundWorker, which processes and saves the images; for document formats Single mode
 * then calls Export. Those queues are static, so every instance of this class shares them. Export
 * sends the checked pages to ExportHelper and first merges two pages for the paired and ID-card
 * modes. Messenger registrations set up initialization, language refresh, sub camera state and the
 * timer stop on module change.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using HandyControl.Controls;
using DorlanoScan.Core;
using DorlanoScan.Engine;
using BrileRa.Consts;
using BrileRa.Enums;
using BrileRa.Helper;
using BrileRa.Models;
using BrileRa.Properties.Languages;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using static BrileRa.ViewModel.CameraViewModel;
using CroppingOptionModel = BrileRa.Models.CroppingOptionModel;
using ImageEffect = BrileRa.Enums.ImageEffect;
using ImageEffectOptionModel = BrileRa.Models.ImageEffectOptionModel;
using IntervalOptionModel = BrileRa.Models.IntervalOptionModel;
using LanguageOptionModel = BrileRa.Models.LanguageOptionModel;
using MergeMode = BrileRa.Enums.MergeMode;
using ModuleParameterModel = BrileRa.Models.ModuleParameterModel;
using MultiPageModel = BrileRa.Models.MultiPageModel;
using NameFormat = BrileRa.Enums.NameFormat;
using NameFormatOptionModel = BrileRa.Models.NameFormatOptionModel;
using OutputFormat = BrileRa.Enums.OutputFormat;
using OutputFormatOptionModel = BrileRa.Models.OutputFormatOptionModel;
using PhotoOptionModel = BrileRa.Models.PhotoOptionModel;
using ScanOptionModel = BrileRa.Models.ScanOptionModel;
using System.Reflection;

namespace BrileRa.ViewModel.Modular
{
    /// <summary>
    /// View model for the invoice module. Option state lives in ModuleParameter, and the option
    /// lists bound to the view are rebuilt by FunctionInit. Image processing runs on the two
    /// BackgroundWorker fields.
    /// </summary>
    public class InvoiceModuleViewModel : BaseModuleViewModel
    {
        #region Constructor
        /// <summary>
        /// Sets the module identity first, because FunctionInit and the command handlers read
        /// ModuleType, then wires both workers, registers for messages and finally loads the saved
        /// settings.
        /// </summary>
        public InvoiceModuleViewModel()
        {
            // Initialize parameter
            this.Title = LangProvider.Instance.Invoice;
            // The layout index comes from the saved settings, so the module opens in the last
            // layout chosen.
            this.LayoutIndex = App.Settings.InvoiceLayoutIndex;
            this.ModuleType = ModuleType.Invoice;

            // Initialzie capture process
            this.SingleImageProcessThread = new BackgroundWorker();
            this.SingleImageProcessThread.DoWork += SingleProcessThread_DoWork;
            this.SingleImageProcessThread.WorkerSupportsCancellation = true;
            // The completion handler passes the worker and its static queue to RestartWhenPending,
            // so each worker is tied to the list that feeds it.
            this.SingleImageProcessThread.RunWorkerCompleted += (sender, e) => RestartWhenPending(SingleImageProcessThread, _paths, e);

            this.MultipleImageProcessThread = new BackgroundWorker();
            this.MultipleImageProcessThread.DoWork += MultipleProcessThread_DoWork;
            // Same wiring as the single worker, but tied to _pathsMulti, the queue filled by
            // ExecuteImageProcessMutil.
            this.MultipleImageProcessThread.RunWorkerCompleted += (sender, e) => RestartWhenPending(MultipleImageProcessThread, _pathsMulti, e);
            this.MultipleImageProcessThread.WorkerSupportsCancellation = true;

            // Initialize when the invoice module is shown
            Messenger.Default.Register<object>(this, MessageToken.InvoiceInitialize, this.OnInvoiceInitialize);

            // Refresh by changed language option
            Messenger.Default.Register<object>(this, MessageToken.SupportedLanguageChanged, this.OnRefreshNavigation);

            // Enable image merging while the sub camera is connected
            Messenger.Default.Register<bool>(this, MessageToken.SubCameraStatusChanged, this.OnSubCamProcess);

            // Stop timing when the module changes
            Messenger.Default.Register<ModuleHandleChangedEventArg>(this, MessageToken.ModuleHandleChanged, this.OnModuleHandleEventHandler);

            #region Parameters
            // FunctionInit must run before CheckOutputFormatState, which reads
            // ModuleParameter.OutputFormat as set by SetOutputFormat. If FunctionInit throws, the
            // format check is skipped and the exception is logged instead.
            try
            {
                // Get latest setting

                FunctionInit();
                CheckOutputFormatState();
            }
            catch (Exception exc)
            {
                // Marks a crash state for the rest of the application when the settings cannot be
                // loaded.
                CrashDump.CrashStatus = true;
                DebugHelper.WriteException(exc, MethodBase.GetCurrentMethod());
            }
            #endregion
        }
        #endregion

        #region Fields
        /// <summary>
        /// Record ids created in BeforeCapture for Single scan mode, keyed by the capture's
        /// SrcPath. AfterCapture takes them out and removes the entry. Dictionary.Add throws on a
        /// repeated SrcPath, and BeforeCapture's catch turns that into a failed capture.
        /// </summary>
        private Dictionary<string, List<string>> _tempFinishPath = new Dictionary<string, List<string>>();
        /// <summary>
        /// Drains _paths and _pathsModel. It is started by ExecuteImageProcess and runs
        /// SingleProcessThread_DoWork.
        /// </summary>
        public BackgroundWorker SingleImageProcessThread;
        /// <summary>
        /// Drains _pathsMulti and _pathsModelMulti. It is started by ExecuteImageProcessMutil and
        /// runs MultipleProcessThread_DoWork.
        /// </summary>
        public BackgroundWorker MultipleImageProcessThread;
        /// <summary>
        /// FIFO of source paths waiting for the single worker. Code locks on this list before
        /// changing it or _pathsModel. Because it is static, it is shared across all instances.
        /// </summary>
        private static List<string> _paths = new List<string>();
        private static List<string> _pathsMulti = new List<string>();
        /// <summary>
        /// Maps each queued capture to its record ids. The worker finds the entry whose SrcPath
        /// equals the head of _paths.
        /// </summary>
        private static Dictionary<CaptureModel, List<string>> _pathsModel = new Dictionary<CaptureModel, List<string>>();
        /// <summary>
        /// Maps each queued capture to the page models shown in the queue panel. It is guarded by
        /// the lock on _pathsMulti.
        /// </summary>
        private static Dictionary<CaptureModel, List<BasePageModel>> _pathsModelMulti = new Dictionary<CaptureModel, List<BasePageModel>>();
        private ObservableCollection<ScanOptionModel> _scanOptionModels;
        private System.Windows.Visibility _documentExportVisibility;
        private bool _photoModeIsEnable;
        private bool _languageIsEnable;
        private System.Windows.Visibility _languageVisibility;
        /// <summary>
        /// Starts true. AfterCapture clears it and the workers set it again, and CanExport requires
        /// it, so export stays disabled while a new capture is being processed.
        /// </summary>
        private bool _isExport = true;
        /// <summary>
        /// Checked at the start of Export and set around the ID-card merge task, so a second export
        /// returns false while that merge runs.
        /// </summary>
        private bool _isMerging;
        #endregion

        #region Properties
        public ObservableCollection<ScanOptionModel> ScanOptionModels
        {
            get { return _scanOptionModels; }
            set
            {
                _scanOptionModels = value;
                this.RaisePropertyChanged(() => this.ScanOptionModels);
            }
        }

        public System.Windows.Visibility DocumentExportVisibility
        {
            get { return _documentExportVisibility; }
            set
            {
                _documentExportVisibility = value;
                this.RaisePropertyChanged(() => this.DocumentExportVisibility);
            }
        }

        /// <summary>
        /// Set by CheckLanguageState from the scan mode and cropping type.
        /// </summary>
        public bool PhotoModeIsEnable
        {
            get { return _photoModeIsEnable; }
            set
            {
                _photoModeIsEnable = value;
                this.RaisePropertyChanged(() => this.PhotoModeIsEnable);
            }
        }

        /// <summary>
        /// LanguageIsEnable and LanguageVisibility are always set together by
        /// CheckOutputFormatState.
        /// </summary>
        public bool LanguageIsEnable
        {
            get { return _languageIsEnable; }
            set
            {
                _languageIsEnable = value;
                this.RaisePropertyChanged(() => this.LanguageIsEnable);
            }
        }

        public System.Windows.Visibility LanguageVisibility
        {
            get { return _languageVisibility; }
            set
            {
                _languageVisibility = value;
                this.RaisePropertyChanged(() => this.LanguageVisibility);
            }
        }

        public bool IsExport
        {
            get { return _isExport; }
            set
            {
                _isExport = value;
                this.RaisePropertyChanged(() => this.IsExport);
            }
        }

        public bool IsMerging
        {
            get { return _isMerging; }
            // The setter raises no change notification. Within this class the value is read only
            // in Export.
            set { _isMerging = value; }
        }
        #endregion

        #region Command(Bind to V)
        /// <summary>
        /// The expression-bodied property builds a new RelayCommand each time it is read, and the
        /// same holds for the other command properties here.
        /// </summary>
        public RelayCommand SelectedCroppingChangedCommand => new RelayCommand(this.OnCroppingChanged);

        /// <summary>
        /// Turns off the camera's measure and separate modes and broadcasts the new cropping type.
        /// It then decides whether edge restore applies: only the automatic cropping types allow
        /// it.
        /// </summary>
        private void OnCroppingChanged()
        {
            ViewModelLocator.Instance.Camera.MeasureMode = false;
            ViewModelLocator.Instance.Camera.SeparateType = SeparateType.None;
            Messenger.Default.Send(this.ModuleParameter.Cropping.Cropping, MessageToken.SelectedCroppingChanged);

            switch (this.ModuleParameter.Cropping.Cropping)
            {
                case CroppingType.Automatic:
                case CroppingType.AutomaticMulti:
                    this.EdgeRestoreIsEnable = true;
                    break;

                // For these cropping types the EdgeRestore and EdgeReplace flags are switched off
                // as well as disabled, so a value left from an automatic mode does not carry into
                // processing.
                case CroppingType.None:
                case CroppingType.SelfDefined:
                case CroppingType.ID_Document:
                case CroppingType.SelfDefinedRectangle:
                    this.EdgeRestoreIsEnable = false;
                    this.ModuleParameter.EdgeRestore = false;
                    this.ModuleParameter.EdgeReplace = false;
                    break;

                // Any other cropping type leaves the edge restore state as it was.
                default:
                    break;
            }
        }

        public RelayCommand<bool> ManualThresholdChangedCommand => new RelayCommand<bool>(this.OnManualThresholdChanged);

        private void OnManualThresholdChanged(bool isEnable)
        {
            // Passes the toggle straight to the shared camera view model.
            ViewModelLocator.Instance.Camera.ManualThreshold = isEnable;
        }

        public RelayCommand SelectedPhotoChangedCommand => new RelayCommand(this.OnPhotoChanged);

        /// <summary>
        /// Manual photo mode shows the capture button and hides the interval selector; Auto and
        /// Timer do the reverse. FunctionInit repeats the same choice on load.
        /// </summary>
        private void OnPhotoChanged()
        {
            if (this.ModuleParameter.Photo.PhotoMode == PhotoMode.Manual)
            {
                this.PhotoCaptureVisibility = System.Windows.Visibility.Visible;
                this.PhotoIntervalVisibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                this.PhotoCaptureVisibility = System.Windows.Visibility.Collapsed;
                this.PhotoIntervalVisibility = System.Windows.Visibility.Visible;
            }
        }

        public RelayCommand SelectedScanChangedCommand => new RelayCommand(this.OnScanChanged);

        private void OnScanChanged()
        {
            ScanModeChanged();
        }

        /// <summary>
        /// Shows the document export area for every mode except Single, and makes every output
        /// format selectable again for Single and Multiple. It then rechecks the language and photo
        /// options and broadcasts the new scan mode. The paired and ID-card modes leave each
        /// format's ItemIsEnable as it already was.
        /// </summary>
        private void ScanModeChanged()
        {
            switch (this.ModuleParameter.Scan.ScanMode)
            {
                case ScanMode.Multiple:
                    this.DocumentExportVisibility = System.Windows.Visibility.Visible;
                    this.SetAllOutputFormatIsEnableToTrue();
                    break;

                case ScanMode.DoubleHorzontal:
                case ScanMode.DoubleVertical:
                case ScanMode.ScanIdCard:
                    this.DocumentExportVisibility = System.Windows.Visibility.Visible;
                    break;

                case ScanMode.Single:
                    this.DocumentExportVisibility = System.Windows.Visibility.Collapsed;
                    this.SetAllOutputFormatIsEnableToTrue();
                    break;

                default:
                    break;
            }

            // These checks run after the visibility change because they read the same
            // ModuleParameter state, and the broadcast goes last so listeners see the final
            // settings.
            this.CheckOutputFormatState();
            this.CheckLanguageState();
            Messenger.Default.Send(new ScanChangedEventArg { Scan = ModuleParameter.Scan.ScanMode }, MessageToken.NavigationScanChanged);
        }

        /// <summary>
        /// Sets ItemIsEnable on every output option, undoing any earlier disabling.
        /// </summary>
        public void SetAllOutputFormatIsEnableToTrue()
        {
            foreach (var item in this.OutputFormatOptionModels)
            {
                item.ItemIsEnable = true;
            }
        }

        public RelayCommand SelectedOutputChangedCommand => new RelayCommand(this.OnOutputChanged);

        private void OnOutputChanged()
        {
            CheckOutputFormatState();
        }

        /// <summary>
        /// Shows the OCR language picker when the output format needs text recognition. For plain
        /// image and PDF output it shows the picker only when AutoRotate is on. For example, PNG
        /// with AutoRotate off collapses and disables the picker, while Word always shows it. A
        /// format not listed leaves the picker unchanged.
        /// </summary>
        private void CheckOutputFormatState()
        {
            switch (this.ModuleParameter.OutputFormat.OutputFormatMode)
            {
                case OutputFormat.JPG:
                case OutputFormat.BMP:
                case OutputFormat.PNG:
                case OutputFormat.PDF:
                    if (ModuleParameter.AutoRotate)
                    {
                        this.LanguageVisibility = System.Windows.Visibility.Visible;
                        this.LanguageIsEnable = true;
                    }
                    else
                    {
                        LanguageVisibility = System.Windows.Visibility.Collapsed;
                        this.LanguageIsEnable = false;
                    }
                    break;

                case OutputFormat.PDF_Searchable:
                case OutputFormat.PDF_Text:
                case OutputFormat.Text:
                case OutputFormat.Word:
                case OutputFormat.Excel:
                    this.LanguageVisibility = System.Windows.Visibility.Visible;
                    this.LanguageIsEnable = true;
                    break;

                // Video, TIF, Epub and the JPG-based Excel and Text formats never use the language
                // list.
                case OutputFormat.TIF:
                case OutputFormat.AVI:
                case OutputFormat.WMV:
                case OutputFormat.FLV:
                case OutputFormat.MP4:
                case OutputFormat.Excel_JPG:
                case OutputFormat.Text_JPG:
                case OutputFormat.Epub:
                case OutputFormat.Epub_Text:
                    this.LanguageVisibility = System.Windows.Visibility.Collapsed;
                    this.LanguageIsEnable = false;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Despite its name, this method controls the photo mode option. Photo mode is offered only
        /// in Single or Multiple scan mode, and not with AutomaticMulti cropping. For example,
        /// Single with Automatic cropping enables it, Single with AutomaticMulti resets and
        /// disables it, and DoubleVertical always resets and disables it.
        /// </summary>
        private void CheckLanguageState()
        {
            if (this.ModuleParameter.Scan.ScanMode == ScanMode.Multiple || this.ModuleParameter.Scan.ScanMode == ScanMode.Single)
            {
                if (this.ModuleParameter.Cropping.Cropping != CroppingType.AutomaticMulti)
                {
                    PhotoModeIsEnable = true;
                }
                else
                {
                    this.SetPhotoModeIsEnableToFalse();
                }
            }
            else
            {
                this.SetPhotoModeIsEnableToFalse();
            }
        }

        /// <summary>
        /// Falls back to the first photo option before disabling the picker, so a hidden Auto or
        /// Timer choice cannot stay active. FirstOrDefault gives null if the option list is empty.
        /// </summary>
        public void SetPhotoModeIsEnableToFalse()
        {
            this.ModuleParameter.Photo = this.PhotoOptionModels.FirstOrDefault();
            PhotoModeIsEnable = false;
        }

        public RelayCommand LanguagesLostFocusCommand => new RelayCommand(this.OnLanuagesLostFocus);

        /// <summary>
        /// Rebuilds ModuleParameter.Languages from the picker's current selection. Clearing first
        /// drops languages that were deselected, and any entry that is not a LanguageOptionModel is
        /// skipped.
        /// </summary>
        private void OnLanuagesLostFocus()
        {
            this.ModuleParameter.Languages.Clear();
            foreach (var item in this.SelectLanguageOptions)
            {
                if (item is LanguageOptionModel language)
                {
                    this.ModuleParameter.Languages.Add(language.InternalName);
                }
            }
        }

        public RelayCommand CaptureCommand => new RelayCommand(this.OnCapture, this.CanCapture);

        /// <summary>
        /// ExcuteAction, from the base class, runs the capture. The requery on the UI thread
        /// afterwards makes WPF re-evaluate CanCapture and the other command guards.
        /// </summary>
        private void OnCapture()
        {
            this.ExcuteAction(this.ModuleType, this.ModuleParameter, this.DrawingParameter);

            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                CommandManager.InvalidateRequerySuggested();
            });
        }

        private bool CanCapture()
        {
            // Both the base class flag and the base class check must allow capture.
            return this.CaptureButtonIsEnable && this.CaptureButtonCanIsEnable();
        }

        public RelayCommand StartTimingCommand => new RelayCommand(StartTiming, CanStartTiming);

        /// <summary>
        /// Marks timing as active, shows the shade layer and swaps the start and stop buttons. It
        /// then starts the camera's automatic capture with the interval and CheckState as the tick
        /// callback. Auto passes 1 and Timer passes 0 as the first argument. Manual mode sets the
        /// timing state but starts no camera timer.
        /// </summary>
        public void StartTiming()
        {
            this.IsTiming = true;
            Messenger.Default.Send<bool>(this.IsTiming, MessageToken.ShadeLayerChanged);
            this.PhotoStartTimingIsVisble = false;
            this.PhotoStopTimingIsVisble = true;

            switch (this.ModuleParameter.Photo.PhotoMode)
            {
                case PhotoMode.Manual:
                    break;
                case PhotoMode.Auto:
                    ViewModelLocator.Instance.Camera.StartAutoCapture(1, this.ModuleParameter.Interval.IntervalTime, this.CheckState);
                    break;
                case PhotoMode.Timer:
                    ViewModelLocator.Instance.Camera.StartAutoCapture(0, this.ModuleParameter.Interval.IntervalTime, this.CheckState);
                    break;
                default:
                    break;
            }
        }

        public bool CanStartTiming()
        {
            return CaptureButtonCanIsEnable();
        }

        public RelayCommand StopTimingCommand => new RelayCommand(StopTiming, CanStopTiming);

        /// <summary>
        /// Reverses StartTiming: clears IsTiming first, so a pending CheckState tick returns early,
        /// then stops the camera timer, restores the buttons, hides the shade and resets the
        /// progress value to 0. Any failure is only logged.
        /// </summary>
        public void StopTiming()
        {
            try
            {
                this.IsTiming = false;
                ViewModelLocator.Instance.Camera.StopAutoCapture();
                this.PhotoStartTimingIsVisble = true;
                this.PhotoStopTimingIsVisble = false;
                Messenger.Default.Send<bool>(this.IsTiming, MessageToken.ShadeLayerChanged);
                Messenger.Default.Send<int>(0, MessageToken.ProcessValueChanged);
            }
            catch (Exception exc)
            {
                DebugHelper.WriteException(exc, MethodBase.GetCurrentMethod());
            }
        }

        /// <summary>
        /// Capturing comes from the base class, so stopping is refused while a capture is in
        /// progress.
        /// </summary>
        public bool CanStopTiming()
        {
            return !Capturing;
        }

        public RelayCommand ExportCommand => new RelayCommand(this.OnExport, this.CanExport);

        /// <summary>
        /// Exports the paths from GetExportList with the current module settings.
        /// </summary>
        private void OnExport()
        {
            this.ExportFunc(this.ModuleType, this.ModuleParameter, this.GetExportList());
        }

        /// <summary>
        /// Export needs timing to be off, a connected camera, IsExport set and a non-empty export
        /// list. If the check throws, the exception is logged and the current value of result is
        /// returned.
        /// </summary>
        private bool CanExport()
        {
            bool result = true;

            try
            {
                if (this.ModuleParameter.Scan.ScanMode == ScanMode.DoubleHorzontal ||
               this.ModuleParameter.Scan.ScanMode == ScanMode.DoubleVertical ||
               this.ModuleParameter.Scan.ScanMode == ScanMode.ScanIdCard)
                {
                    // Paired and ID-card modes can export only when exactly two pages are ready. For example,
                    // with one page queued the export button stays disabled.
                    result = !this.IsTiming && this.GetExportList().Count == 2 && ViewModelLocator.Instance.Camera.CamConnected && this.IsExport;
                }
                else
                {
                    // Single and Multiple modes need at least one ready page; GetExportList
                    // returns nothing in Single mode, so export stays disabled there.
                    result = !this.IsTiming && this.GetExportList().Count > 0 && ViewModelLocator.Instance.Camera.CamConnected && this.IsExport;
                }

                return result;
            }
            catch (Exception exc)
            {
                DebugHelper.WriteException(exc, MethodBase.GetCurrentMethod());
                return result;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Builds a fresh capture model from the current settings. UpdateServiceModel receives it
        /// by ref and may replace or adjust it, and when it returns false nothing is exported. The
        /// export is shown with progress.
        /// </summary>
        public void ExportFunc(ModuleType navigaionEunm, ModuleParameterModel navigationParameter, List<string> srcPathList)
        {
            var captureModel = CaptureFactory.CreateServiceModel(navigaionEunm, navigationParameter, this.DrawingParameter);
            bool success = this.UpdateServiceModel(ref captureModel);

            if (success)
            {
                captureModel.IsImage = FileHelper.CheckIsImage(captureModel);
                this.Export(true, captureModel, srcPathList);
            }
        }

        /// <summary>
        /// Returns false straight away while an ID-card merge is running. Single and Multiple pass
        /// the list to ExportHelper unchanged. The two Double modes only choose a merge mode here
        /// and merge after the switch. ScanIdCard merges on a background task and exports from its
        /// continuation.
        /// </summary>
        private bool Export(bool isShowProcess, CaptureModel captureModel, List<string> srcPathList)
        {
            bool success = false;
            // The merge branches below clear srcPathList and put the merged path in, so the
            // caller's list changes too.

            try
            {
                if (this.IsMerging)
                {
                    return false;
                }

                ScanMode scanMode = captureModel.ScanModel;
                // All merge branches write to this one temporary path, and it then replaces the
                // two inputs in the list.
                string mergeSrcPath = PathHelper.CreateSrcTempleImageFilePath(captureModel.Navigation, captureModel.ChildPath);
                MergeMode mergeMode = MergeMode.None;

                switch (scanMode)
                {
                    case ScanMode.Single:
                    case ScanMode.Multiple:
                        success = ExportHelper.Export(srcPathList, captureModel, isShowProcess);
                        break;

                    case ScanMode.DoubleHorzontal:
                        mergeMode = MergeMode.DoubleHorizontal;
                        break;
                    case ScanMode.DoubleVertical:
                        mergeMode = MergeMode.DoubleVertical;
                        break;

                    // The merge and its export run after this method has returned. The
                    // continuation exports only when MergeIdCard reports success, and hands the
                    // export to the UI thread.
                    case ScanMode.ScanIdCard:
                        Task.Factory.StartNew(() =>
                        {
                            this.IsMerging = true;
                            return ImageProcessHelper.MergeIdCard(srcPathList[0], srcPathList[1], mergeSrcPath);
                        }).ContinueWith(t =>
                        {
                            this.IsMerging = false;
                            if (t.Result)
                            {
                                srcPathList.Clear();
                                srcPathList.Add(mergeSrcPath);

                                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                                {
                                    success = ExportHelper.Export(srcPathList, captureModel, isShowProcess);
                                });
                            }
                        });

                        break;

                    default:
                        break;
                }

                // Both Double modes read srcPathList[0] and [1], so the list must hold at least
                // two paths; CanExport requires exactly two from GetExportList. When the merge
                // fails, the method returns false and leaves the list unchanged.
                if (mergeMode != MergeMode.None)
                {
                    if (!ImageProcessHelper.ToolBar_Merge(srcPathList[0], srcPathList[1], mergeSrcPath, mergeMode))
                    {
                        return false;
                    }
                    srcPathList.Clear();
                    srcPathList.Add(mergeSrcPath);
                    success = ExportHelper.Export(srcPathList, captureModel, isShowProcess);
                }

                return success;
            }
            catch (Exception exc)
            {
                DebugHelper.WriteException(exc, MethodBase.GetCurrentMethod());
                return success;
            }
        }

        /// <summary>
        /// Collects the paths that are ready to export for the current scan mode. In Multiple mode,
        /// if any page is still processing, the list is empty; otherwise it holds the paths of the
        /// checked pages. For example, three pages with two checked and none processing give two
        /// paths. Paired and ID-card modes take the merge slots, skipping empty entries,
        /// placeholder paths and pages still processing. Single mode returns an empty list.
        /// </summary>
        public List<string> GetExportList()
        {
            List<string> exportList = new List<string>();

            if (this.ModuleParameter.Scan.ScanMode == ScanMode.Multiple)
            {
                if (this.QueueParameter.MultiFileCollection.FirstOrDefault(x => x.IsProcessing == true) == null)
                {
                    exportList = this.QueueParameter.MultiFileCollection.Where(x => x.IsExportChecked == true).ToList().Select(x => x.FileInfo.Path).ToList();
                }
            }
            else if (this.ModuleParameter.Scan.ScanMode == ScanMode.DoubleHorzontal ||
                this.ModuleParameter.Scan.ScanMode == ScanMode.DoubleVertical ||
                this.ModuleParameter.Scan.ScanMode == ScanMode.ScanIdCard)
            {
                foreach (var item in this.QueueParameter.MergeFileCollection)
                {
                    // MergePageTypeA and MergePageTypeB mark slots that have no captured image
                    // yet, so they are never exported.
                    if (item.FileInfo != null &&
                        !string.IsNullOrEmpty(item.FileInfo.Path) &&
                        item.FileInfo.Path != DataConsts.MergePageTypeA &&
                        item.FileInfo.Path != DataConsts.MergePageTypeB &&
                        item.IsProcessing == false)
                    {
                        exportList.Add(item.FileInfo.Path);
                    }
                }
            }
            else
            {
                return exportList;
            }

            return exportList;
        }

        /// <summary>
        /// Tick callback from the camera's automatic capture, receiving the countdown value. It
        /// forwards the value as progress, and when the value reaches zero it triggers a capture.
        /// Ticks that arrive after StopTiming are ignored.
        /// </summary>
        private void CheckState(int time)
        {
            if (!this.IsTiming)
            {
                return;
            }

            Messenger.Default.Send<int>(time, MessageToken.ProcessValueChanged);
            if (time == 0)
            {
                // The short wait before capturing gives StopTiming a chance to run. That is why
                // IsTiming is checked again below, so a stop during the wait cancels this capture.
                Thread.Sleep(100);
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    this.StopTimingButtonIsEnable = false;
                });
                if (!this.IsTiming)
                {
                    return;
                }

                // The capture is queued on the UI thread after the stop button is disabled. The
                // re-enable queued below therefore runs after the capture has been dispatched.
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    ExcuteAction(this.ModuleType, ModuleParameter, DrawingParameter);
                });
            }

            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                this.StopTimingButtonIsEnable = true;
            });
        }

        /// <summary>
        /// Loads the saved invoice settings and rebuilds every option list. Each block first reads
        /// the saved enum value, then creates the new list, then puts back the matching option.
        /// This way ModuleParameter always holds instances from the bound lists, and a value with
        /// no match becomes null. Only Interval is read with ?., so it can be null; a null
        /// Cropping, Photo, Scan, ImageEffect or NameFormat throws, and the constructor's catch
        /// logs it.
        /// </summary>
        private void FunctionInit()
        {
            // Get latest setting
            this.ModuleParameter = App.Settings.InvoiceModule;
            this.Watermark = App.Settings.InvoiceWatermark;
            this.FullScreenParameter = App.Settings.InvoiceFullScreen;
            this.RecordParameter = App.Settings.InvoiceRecord;
            this.QueueParameter = App.Settings.InvoiceQueue;
            this.DrawingParameter = App.Settings.InvoiceDrawing;
            this.DisplayParameter = App.Settings.InvoiceDisplay;

            // Crop
            var cropping = this.ModuleParameter.Cropping.Cropping;
            this.CroppingOptionModels = CroppingOptionModel.CreateOptionModels();
            this.ModuleParameter.Cropping = this.CroppingOptionModels.FirstOrDefault(option => option.Cropping == cropping);
            var photo = this.ModuleParameter.Photo.PhotoMode;

            // Photo
            this.PhotoOptionModels = PhotoOptionModel.CreateOptionModels();
            this.ModuleParameter.Photo = this.PhotoOptionModels.FirstOrDefault(option => option.PhotoMode == photo);
            // When Interval is null, interval is null too, no option matches and
            // ModuleParameter.Interval stays null.
            var interval = this.ModuleParameter.Interval?.IntervalTime;

            // Interval
            this.IntervalOptionModels = IntervalOptionModel.CreateOptionModels(App.Settings.IntervalOptions);
            this.ModuleParameter.Interval = this.IntervalOptionModels.FirstOrDefault(option => option.IntervalTime == interval);
            var scan = this.ModuleParameter.Scan.ScanMode;

            // Scan
            this.ScanOptionModels = ScanOptionModel.CreateOptionModels();
            this.ModuleParameter.Scan = this.ScanOptionModels.FirstOrDefault(option => option.ScanMode == scan);
            var imageEffect = this.ModuleParameter.ImageEffect.ImageEffectMode;

            // Image effect
            this.ImageEffectOptionModels = ImageEffectOptionModel.CreateOptionModels();
            this.ModuleParameter.ImageEffect = this.ImageEffectOptionModels.FirstOrDefault(option => option.ImageEffectMode == imageEffect);
            var nameFormat = this.ModuleParameter.NameFormat.NameFormatMode;

            // Name format
            this.NameFormatOptionModels = NameFormatOptionModel.CreateOptionModels();
            this.ModuleParameter.NameFormat = this.NameFormatOptionModels.FirstOrDefault(option => option.NameFormatMode == nameFormat);

            // Output format
            this.SetOutputFormat();

            // Uses the saved module languages, or the global OCR languages when none are saved.
            // The picker's selection then holds exactly the options whose InternalName is in that
            // list. A failure here is logged and does not stop the rest of the setup.
            try
            {
                // Languages
                this.ModuleParameter.Languages = this.ModuleParameter.Languages != null ? ModuleParameter.Languages : App.Settings.OCRLanguages;
                this.LanguageOptionModels = LanguageOptionModel.CreateOptionModels();
                this.SelectLanguageOptions = new ObservableCollection<LanguageOptionModel>();
                foreach (var item in this.LanguageOptionModels.Where(option => this.ModuleParameter.Languages.Contains(option.InternalName)).ToList())
                {
                    this.SelectLanguageOptions.Add(item);
                }
            }
            catch (Exception exc)
            {
                DebugHelper.WriteException(exc, MethodBase.GetCurrentMethod());
            }

            // Drawing
            this.DrawingParameter.Navigation = this.ModuleType;
            this.DrawingParameter.NavigationParameterModel = this.ModuleParameter;
            this.DrawingParameter.Watermark = this.Watermark;

            if (this.ModuleParameter.Photo.PhotoMode == PhotoMode.Manual)
            {
                this.PhotoCaptureVisibility = System.Windows.Visibility.Visible;
                this.PhotoIntervalVisibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                this.PhotoCaptureVisibility = System.Windows.Visibility.Collapsed;
                this.PhotoIntervalVisibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// Chooses the output format list. When the camera has an option model, the device version
        /// decides between the OCR list, which includes App.Settings.MoreAdditionalOption, and the
        /// default list. With no camera option model, the default list is used. The previous format
        /// is kept if it is in the new list, and BMP is assumed when none was saved. If there is no
        /// match, the first entry is used.
        /// </summary>
        private void SetOutputFormat()
        {
            if (ViewModelLocator.Instance.Camera.CameraOptionModel != null)
            {
                OutputFormat outputFormat = this.ModuleParameter.OutputFormat == null ? OutputFormat.BMP : this.ModuleParameter.OutputFormat.OutputFormatMode;

                this.OutputFormatOptionModels = DeviceCertification.Checking(ViewModelLocator.Instance.Camera.Version) ?
                    OutputFormatOptionModel.CreateDocumentOCROptionModels(App.Settings.MoreAdditionalOption) :
                    OutputFormatOptionModel.CreateDocumentDefaultOptionModels();
                this.ModuleParameter.OutputFormat = this.OutputFormatOptionModels.FirstOrDefault(option => option.OutputFormatMode == outputFormat);
            }
            else
            {
                OutputFormat outputFormat = this.ModuleParameter.OutputFormat == null ? OutputFormat.BMP : this.ModuleParameter.OutputFormat.OutputFormatMode;

                this.OutputFormatOptionModels = OutputFormatOptionModel.CreateDocumentDefaultOptionModels();
                this.ModuleParameter.OutputFormat = this.OutputFormatOptionModels.FirstOrDefault(option => option.OutputFormatMode == outputFormat);
            }

            if (this.ModuleParameter.OutputFormat == null)
            {
                this.ModuleParameter.OutputFormat = this.OutputFormatOptionModels.FirstOrDefault();
            }
        }
        #endregion

        #region Capture Process
        /// <summary>
        /// Prepares the capture model and its output slots before the camera fires. It returns
        /// false when UpdateServiceModel rejects the model or any step throws. Single mode makes
        /// one record per crop rectangle. Paired modes make one merge page per shot. Multiple mode
        /// makes one queue page per crop rectangle.
        /// </summary>
        public override bool BeforeCapture(CaptureModel captureModel, List<BasePageModel> pageModels)
        {
            try
            {
                List<string> temps = new List<string>();
                if (!this.UpdateServiceModel(ref captureModel))
                {
                    return false;
                }

                switch (captureModel.ScanModel)
                {
                    case ScanMode.Single:
                        captureModel.IsImage = FileHelper.CheckIsImage(captureModel);
                        if (ViewModelLocator.Instance.Camera.SubConnected)
                        {
                            SubCaptureProcess.BeforeSingleCapture(captureModel);
                        }

                        // For image output, CreateMultiPage adds one temp output path and one
                        // record per crop rectangle. The record ids are stored under SrcPath so
                        // AfterCapture can find them.
                        if (captureModel.IsImage)
                        {
                            for (int i = 0; i < captureModel.CroppingModel.ListRect.Count; i++)
                            {
                                this.CreateMultiPage(captureModel, ref temps);
                            }

                            this._tempFinishPath.Add(captureModel.SrcPath, temps);
                        }
                        else
                        {
                            // For document formats all crop results go into one final file, so
                            // there is one temp path per rectangle but only one record. That
                            // record is created with the final DstPath and marked as processing.
                            captureModel.DstPath = PathHelper.GetFinalFilePath(captureModel, false);
                            for (int i = 0; i < captureModel.CroppingModel.ListRect.Count; i++)
                            {
                                string dstTempPath = PathHelper.CreateDstTempleImageFilePath(captureModel.SrcPath);
                                captureModel.DstPathList.Add(dstTempPath);
                            }

                            string tempId = Guid.NewGuid().ToString();
                            Messenger.Default.Send<RecordAddItemEventArg>(new RecordAddItemEventArg(tempId) { IsImage = captureModel.IsImage, IsProcess = true, ItemPath = captureModel.DstPath, ModelType = NetModelType.Single }, MessageToken.RecordAddItem);
                            temps.Add(tempId);

                            this._tempFinishPath.Add(captureModel.SrcPath, temps);
                        }

                        break;

                    // Each paired or ID-card shot fills one merge slot with one temp output path
                    // and one display path. The new slot, which is the first page model, is
                    // announced to the queue.
                    case ScanMode.DoubleHorzontal:
                    case ScanMode.DoubleVertical:
                    case ScanMode.ScanIdCard:
                        MergePageModel mergePageModel = MergePageFactory.CreateMergePage();

                        pageModels.Add(mergePageModel);
                        captureModel.DstPathList.Add(PathHelper.CreateDstTempleImageFilePath(captureModel.Navigation, captureModel.ChildPath));
                        captureModel.DisplayPathList.Add(PathHelper.CreateDisplayTempleImageFilePath(captureModel.Navigation, captureModel.ChildPath));

                        Messenger.Default.Send<QueueCollectionChangedEventArgs>(new QueueCollectionChangedEventArgs() { FileModel = pageModels.First() }, MessageToken.QueueCollectionChanged);

                        break;

                    case ScanMode.Multiple:
                        for (int i = 0; i < captureModel.CroppingModel.ListRect.Count; i++)
                        {
                            this.CreateMultiPage(captureModel, pageModels);
                        }

                        if (ViewModelLocator.Instance.Camera.SubConnected)
                        {
                            SubCaptureProcess.BeforeMultiCapture(captureModel);
                        }

                        break;
                    default:
                        break;
                }
            }
            catch (Exception exc)
            {
                DebugHelper.WriteException(exc, MethodBase.GetCurrentMethod());
                return false;
            }

            return true;
        }

        /// <summary>
        /// Disables the capture button on the UI thread, then captures the main camera to SrcPath
        /// and, if connected, the sub camera to SubCameraSrcPath. Only the main camera's result is
        /// returned, and an exception counts as failure.
        /// </summary>
        public override bool CaptureM(CaptureModel captureModel, List<BasePageModel> pageModelList)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                this.CaptureButtonIsEnable = false;
            });

            try
            {
                var success = ViewModelLocator.Instance.Camera.ManualCapture(captureModel.SrcPath);

                if (ViewModelLocator.Instance.Camera.SubConnected)
                {
                    ViewModelLocator.Instance.Camera.ManualCaptureSubcap(captureModel.SubCameraSrcPath);
                }

                return success;
            }
            catch (Exception exc)
            {
                DebugHelper.WriteException(exc, MethodBase.GetCurrentMethod());
                return false;
            }
        }

        /// <summary>
        /// Hands the captured file to the right worker. Single mode looks up the record ids stored
        /// by BeforeCapture and queues them, then drops the entry. All other modes wait briefly,
        /// re-enable capture and queue the page models.
        /// </summary>
        public override void AfterCapture(CaptureModel captureModel, List<BasePageModel> pageModels)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                this.IsImageProcess = true;
                this.IsExport = false;
                this.CaptureButtonIsEnable = true;
                CommandManager.InvalidateRequerySuggested();
            });

            if (captureModel.ScanModel == ScanMode.Single)
            {
                // If no entry matches, FirstOrDefault returns a default pair with a null Key, so
                // the empty check skips processing.
                var record = this._tempFinishPath.FirstOrDefault(o => o.Key == captureModel.SrcPath);
                if (!string.IsNullOrEmpty(record.Key))
                {
                    this.ExecuteImageProcess(captureModel, record.Value);
                    this._tempFinishPath.Remove(record.Key);
                }
            }
            else
            {
                Thread.Sleep(500);
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    this.CaptureButtonIsEnable = true;
                    CommandManager.InvalidateRequerySuggested();
                });

                this.ExecuteImageProcessMutil(captureModel, pageModels);
            }

            if (ViewModelLocator.Instance.Camera.SubConnected)
            {
                SubCaptureProcess.AfterCapture(captureModel);
            }
        }

        /// <summary>
        /// Stamps the source path on every page model, then adds the capture to the multi queue
        /// under its lock and starts the worker if it is idle.
        /// </summary>
        private void ExecuteImageProcessMutil(CaptureModel captureModel, List<BasePageModel> pageModels)
        {
            foreach (var item in pageModels)
            {
                item.SrcPath = captureModel.SrcPath;
            }

            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                lock (_pathsMulti)
                {
                    _pathsMulti.Add(captureModel.SrcPath);
                    _pathsModelMulti.Add(captureModel, pageModels);
                }

                // Runs on the UI thread, so the busy check and the start cannot race with another
                // capture queued through the dispatcher. A running worker picks up the new entry
                // in its loop or its completion handler.
                if (!this.MultipleImageProcessThread.IsBusy)
                {
                    this.IsImageProcess = true;
                    this.MultipleImageProcessThread.RunWorkerAsync();
                }
            });
        }

        /// <summary>
        /// Queues the capture and its record ids under the _paths lock, and starts the single
        /// worker if it is idle.
        /// </summary>
        private void ExecuteImageProcess(CaptureModel captureModel, List<string> temps)
        {
            lock (_paths)
            {
                _paths.Add(captureModel.SrcPath);
                _pathsModel.Add(captureModel, temps);

                // When the worker is already running, nothing is started here; its loop or its
                // completion handler picks up the entry just added.
                if (!this.SingleImageProcessThread.IsBusy)
                {
                    this.IsImageProcess = true;
                    this.SingleImageProcessThread.RunWorkerAsync();
                }
            }
        }

        /// <summary>
        /// Used for Single image output: adds one record and one temp output path, and appends the
        /// record id to temps. The list is passed by ref but is only added to. For non-image
        /// captures the record is also pointed at the final DstPath.
        /// </summary>
        private string CreateMultiPage(CaptureModel captureModel, ref List<string> temps)
        {
            string dstTempPath = PathHelper.CreateDstTempleImageFilePath(captureModel.SrcPath);
            string tempId = Guid.NewGuid().ToString();

            Messenger.Default.Send<RecordAddItemEventArg>(new RecordAddItemEventArg(tempId) { IsImage = captureModel.IsImage, ModelType = NetModelType.Single }, MessageToken.RecordAddItem);
            captureModel.DstPathList.Add(dstTempPath);
            temps.Add(tempId);

            if (!captureModel.IsImage)
            {
                Messenger.Default.Send<RecordUpdateItemEventArg>(new RecordUpdateItemEventArg(tempId) { ItemPath = captureModel.DstPath }, MessageToken.RecordUpdateItem);
            }

            return tempId;
        }

        /// <summary>
        /// Used for Multiple mode: adds an exportable page model and its temp output and display
        /// paths, then announces the page to the queue panel.
        /// </summary>
        private void CreateMultiPage(CaptureModel captureModel, List<BasePageModel> pageModels)
        {
            MultiPageModel pageModel = MultiPageFactory.CreateMultiPageWithExport();

            pageModels.Add(pageModel);
            captureModel.DstPathList.Add(PathHelper.CreateDstTempleImageFilePath(captureModel.Navigation, captureModel.ChildPath));
            captureModel.DisplayPathList.Add(PathHelper.CreateDisplayTempleImageFilePath(captureModel.Navigation, captureModel.ChildPath));

            Messenger.Default.Send<QueueCollectionChangedEventArgs>(new QueueCollectionChangedEventArgs() { FileModel = pageModel }, MessageToken.QueueCollectionChanged);
        }

        /// <summary>
        /// Processes single captures in FIFO order until _paths is empty. Entries added while it
        /// runs are picked up by the same loop. Each pass takes the head path under the lock, finds
        /// its capture model, and removes the head.
        /// </summary>
        private void SingleProcessThread_DoWork(object sender, DoWorkEventArgs e)
        {
            while (_paths.Count > 0)
            {
                this.IsImageProcess = true;
                this.IsExport = true;
                KeyValuePair<CaptureModel, List<string>> pathsInfo = default(KeyValuePair<CaptureModel, List<string>>);
                lock (_paths)
                {
                    pathsInfo = _pathsModel.First(x => x.Key.SrcPath == _paths[0]);
                    if (_paths.Count > 0)
                    {
                        _paths.RemoveAt(0);
                    }
                }

                CaptureModel captureModel = pathsInfo.Key;
                List<string> temps = pathsInfo.Value;
                // The first record id is the single record used for document output. Image output
                // uses the whole list.
                string tempId = temps[0];

                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    this.CaptureButtonIsEnable = false;
                });

                try
                {
                    // Loads the captured file as the processing source. BeforeProcess runs before
                    // either output path.
                    captureModel.Src = new Bitmap(captureModel.SrcPath);
                    ModularProcess.BeforeProcess(captureModel);
                    if (captureModel.IsImage)
                    {
                        this.ImageListProcessCapture(captureModel, temps);
                    }
                    else
                    {
                        this.OutputProcessCapture(captureModel, tempId);
                    }

                    // continue in both try and catch still runs the finally block. Cleanup
                    // therefore happens for every capture, whether it succeeds or fails.
                    continue;
                }
                catch (Exception exc)
                {
                    DebugHelper.WriteException(exc, MethodBase.GetCurrentMethod());
                    continue;
                }
                finally
                {
                    // Drops the finished capture from the map under the queue lock. It is then
                    // disposed on another task so the loop is not held up.
                    lock (_paths)
                    {
                        _pathsModel.Remove(captureModel);
                    }
                    Task.Factory.StartNew(() =>
                    {
                        captureModel.Dispose();
                    });

                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        this.CaptureButtonIsEnable = true;
                        this.IsExport = true;
                        CommandManager.InvalidateRequerySuggested();
                    });

                    System.GC.Collect();
                }
            }

            // Reached only when the queue is empty. It clears the busy flag and ends the worker.
            this.IsImageProcess = false;
            this.SingleImageProcessThread.CancelAsync();
        }

        /// <summary>
        /// Writes one output file per processed crop result and updates the matching record before
        /// and after each one. It expects at least as many record ids in temps as there are results
        /// in DstList.
        /// </summary>
        private void ImageListProcessCapture(CaptureModel captureModel, List<string> temps)
        {
            for (int i = 0; i < captureModel.DstList.Count; i++)
            {
                var tempId = temps[i];
                Messenger.Default.Send<RecordBeginItemProcessEventArg>(new RecordBeginItemProcessEventArg(tempId), MessageToken.RecordBeginItemProcess);
                ImageProcessHelper.ImageProcess(captureModel, i);

                var dstPath = PathHelper.GetFinalFilePath(captureModel, false);

                // The first file's base name is stored on the model before the later iterations
                // compute their final paths.
                if (i == 0)
                {
                    captureModel.MultiCroppingFileName = System.IO.Path.GetFileNameWithoutExtension(dstPath);
                }

                // Image output is always written at quality 100.
                ImageProcessHelper.ImageOutput(captureModel.DstList[i], dstPath, captureModel.OutputInfo.OutputFormat, captureModel.xDPI, captureModel.yDPI, 100);
                Messenger.Default.Send<RecordUpdateItemEventArg>(new RecordUpdateItemEventArg(tempId) { ItemPath = dstPath }, MessageToken.RecordUpdateItem);
                Messenger.Default.Send<RecordEndItemProcessEventArg>(new RecordEndItemProcessEventArg(tempId, true), MessageToken.RecordEndItemProcess);
            }
        }

        /// <summary>
        /// Saves each processed crop to its temp path, skipping results that are null, then exports
        /// those temp files into the one final document. PDF output takes its quality from the
        /// compression type, and every other format uses 100.
        /// </summary>
        private void OutputProcessCapture(CaptureModel captureModel, string tempId)
        {
            for (int i = 0; i < captureModel.DstPathList.Count; i++)
            {
                ImageProcessHelper.ImageProcess(captureModel, i);
                if (captureModel.DstList[i] != null)
                {
                    int quality = 100;
                    if (captureModel.OutputInfo.OutputFormat == OutputFormat.PDF)
                    {
                        quality = ExportHelper.GetPDFQuality(captureModel.CompressionType);
                    }
                    ImageProcessHelper.SaveImage(captureModel.DstList[i], captureModel.DstPathList[i], captureModel.xDPI, captureModel.yDPI, quality);
                }
            }

            // The sub camera's raw image is added as an extra page unless it has already been
            // merged into the main images.
            if (ViewModelLocator.Instance.Camera.SubConnected && !captureModel.IsMergeImages)
            {
                captureModel.DstPathList.Add(captureModel.SubCameraSrcPath);
            }
            // isShowProcess is false, so the export runs without a progress display. This method
            // runs on the worker thread.
            this.Export(false, captureModel, captureModel.DstPathList);

            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                Messenger.Default.Send<RecordEndItemProcessEventArg>(new RecordEndItemProcessEventArg(tempId, true), MessageToken.RecordEndItemProcess);
                // The record shows the final file only if it was created; otherwise the user gets
                // the OCR warning.
                if (File.Exists(captureModel.DstPath))
                {
                    Messenger.Default.Send<RecordUpdateItemEventArg>(new RecordUpdateItemEventArg(tempId) { ItemPath = captureModel.DstPath }, MessageToken.RecordUpdateItem);
                }
                else
                {
                    Growl.Warning(LangProvider.Instance.OCRWarningInfo);
                }
            });
        }

        /// <summary>
        /// Processes multi-page captures in FIFO order, the same way as the single worker: it takes
        /// the head path under the lock and finds its capture model. Point data from BeforeProcess
        /// is copied to the page models for as many indexes as both lists have. Each result is then
        /// processed and saved, and its page is updated.
        /// </summary>
        private void MultipleProcessThread_DoWork(object sender, DoWorkEventArgs e)
        {
            while (_pathsMulti.Count > 0)
            {
                this.IsImageProcess = true;
                this.IsExport = true;
                KeyValuePair<CaptureModel, List<BasePageModel>> pathsInfo = default(KeyValuePair<CaptureModel, List<BasePageModel>>);

                lock (_pathsMulti)
                {
                    pathsInfo = _pathsModelMulti.First(x => x.Key.SrcPath == _pathsMulti[0]);
                    if (_pathsMulti.Count > 0)
                    {
                        _pathsMulti.RemoveAt(0);
                    }
                }

                CaptureModel captureModel = pathsInfo.Key;
                List<BasePageModel> temps = pathsInfo.Value;
                BasePageModel multiPageModel = null;

                try
                {
                    captureModel.Src = new Bitmap(captureModel.SrcPath);
                    var results = ModularProcess.BeforeProcess(captureModel);
                    for (int i = 0; i < captureModel.DstPathList.Count; i++)
                    {
                        if (results.Count > i)
                        {
                            PointHelper.CopyPointFromImageInfoModel(temps[i], results[i]);
                        }
                    }

                    for (int i = 0; i < captureModel.DstList.Count; i++)
                    {
                        try
                        {
                            multiPageModel = temps[i];
                            // Invoke is synchronous, so the page shows as processing before the
                            // heavy work starts.
                            DispatcherHelper.UIDispatcher.Invoke(() =>
                            {
                                multiPageModel.IsProcessing = true;
                                CommandManager.InvalidateRequerySuggested();
                            });

                            ImageProcessHelper.ImageProcess(captureModel, i);
                            if (captureModel.OutputInfo.OutputFormat == OutputFormat.PDF)
                            {
                                ExportHelper.GetPDFQuality(captureModel.CompressionType);
                            }

                            // Each page is saved at quality 100 to its temp path, and its page
                            // model is then updated with that path.
                            ImageProcessHelper.SaveImage(captureModel.DstList[i], captureModel.DstPathList[i], captureModel.xDPI, captureModel.yDPI, 100);
                            UpdateTempProcessComplete.UpdateTempUi(multiPageModel, captureModel, captureModel.DstPathList[i]);
                        }
                        catch (Exception exc)
                        {
                            DebugHelper.WriteException(exc, MethodBase.GetCurrentMethod());
                            // The failed page is copied into a local before the call is queued,
                            // because multiPageModel changes on later iterations before the queued
                            // call runs. A failed page is only un-flagged, and the loop goes on
                            // with the next page.
                            BasePageModel failedPage = multiPageModel;
                            DispatcherHelper.CheckBeginInvokeOnUI(() =>
                            {
                                if (failedPage != null)
                                {
                                    failedPage.IsProcessing = false;
                                }
                                CommandManager.InvalidateRequerySuggested();
                            });
                        }
                    }

                    continue;
                }
                catch (Exception exc)
                {
                    DebugHelper.WriteException(exc, MethodBase.GetCurrentMethod());

                    this.CheckProcessState(captureModel, multiPageModel);

                    continue;
                }
                finally
                {
                    CommandManager.InvalidateRequerySuggested();
                    // Runs after every capture, so the last page handled is marked complete and
                    // the capture is removed and disposed even when processing succeeded.
                    this.CheckProcessState(captureModel, multiPageModel);
                    System.GC.Collect();
                }
            }

            this.IsImageProcess = false;
            this.MultipleImageProcessThread.CancelAsync();
        }

        /// <summary>
        /// Marks the given page as no longer processing and complete. It then removes the capture
        /// from the multi map under the lock when an entry with its source path is there, and
        /// disposes the capture on a separate task.
        /// </summary>
        private void CheckProcessState(CaptureModel captureModel, BasePageModel multiPageModel)
        {
            if (multiPageModel != null)
            {
                multiPageModel.IsProcessing = false;
                multiPageModel.IsProcessComplate = true;
            }

            lock (_pathsMulti)
            {
                if (_pathsModelMulti.Any(o => o.Key.SrcPath == captureModel.SrcPath))
                {
                    _pathsModelMulti.Remove(captureModel);
                }
            }

            Task.Factory.StartNew(() => { captureModel.Dispose(); });
        }
        #endregion

        #region Help Methods
        /// <summary>
        /// Runs each time the module is shown. It ensures an output format is selected and enables
        /// the merge option only while the sub camera is connected.
        /// </summary>
        private void OnInvoiceInitialize(object obj)
        {
            if (this.ModuleParameter.OutputFormat == null)
            {
                this.ModuleParameter.OutputFormat = this.OutputFormatOptionModels.FirstOrDefault();
            }

            this.MergeImagesIsEnable = ViewModelLocator.Instance.Camera.SubConnected;

            // These refreshes run on the UI dispatcher after the current message finishes, as in
            // Document, since the scan mode's page slots go into bound collections.
            Task.Factory.StartNew(() =>
            {
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    this.OnCroppingChanged();
                    this.OnScanChanged();
                    this.SetOutputFormat();
                });
            });
        }

        /// <summary>
        /// Recreates every option list and reselects the saved values on the UI thread after a
        /// language change.
        /// </summary>
        private void OnRefreshNavigation(object obj)
        {
            Task.Factory.StartNew(() =>
            {
                DispatcherHelper.CheckBeginInvokeOnUI(() => {
                    this.FunctionInit();
                });
            });
        }

        /// <summary>
        /// A connect only makes the merge option available. A disconnect also switches MergeImages
        /// off so a merge is not attempted without a sub camera.
        /// </summary>
        private void OnSubCamProcess(bool isConnected)
        {
            this.MergeImagesIsEnable = isConnected;
            if (!isConnected)
            {
                this.ModuleParameter.MergeImages = isConnected;
            }
        }

        /// <summary>
        /// Leaving the module while a timer is running stops the timer, so no timed capture fires
        /// in another module.
        /// </summary>
        private void OnModuleHandleEventHandler(ModuleHandleChangedEventArg obj)
        {
            if (this.IsTiming)
            {
                this.StopTiming();
            }
        }
        #endregion
    }
}
