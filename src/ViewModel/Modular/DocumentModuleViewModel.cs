/*
 * Runs the document capture module: it holds the option lists and settings the UI binds to, reacts
 * to option changes and messenger messages, and drives capture, processing and export. A capture
 * passes through BeforeCapture, which creates destination paths and record or queue entries; then
 * CaptureM, which shoots the main camera and, when one is connected, the sub camera; then
 * AfterCapture, which adds the capture to one of two static queues and starts the matching
 * BackgroundWorker. Each queue is a FIFO list of source paths plus a dictionary keyed by
 * CaptureModel, and the list also serves as the lock for its dictionary. The single-mode worker
 * outputs each crop or exports the crops together, while the multiple-mode worker saves each page
 * for the queue view. Export gathers the finished files for the current scan mode, merges two
 * pages in the double and ID-card modes, and passes the result to ExportHelper.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using HandyControl.Controls;
using DorlanoScan.Core;
using DorlanoScan.Engine;
using BrileRa.Controls;
using BrileRa.Consts;
using BrileRa.Enums;
using BrileRa.Helper;
using BrileRa.Models;
using BrileRa.Properties;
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

namespace BrileRa.ViewModel.Modular
{
    public class DocumentModuleViewModel : BaseModuleViewModel
    {
        #region Prop/cmd/delegates/fields/events.
        /// <summary>
        /// Worker that drains the single-mode queue; the constructor hands it, with
        /// _imageProcessNameList, to RestartWhenPending when a run completes.
        /// </summary>
        public BackgroundWorker SingleImageProcessThread;
        /// <summary>
        /// Worker for the multiple, double and ID-card modes; AfterCapture routes every non-Single
        /// capture here through AfterMultiCapture.
        /// </summary>
        public BackgroundWorker MultipleImageProcessThread;
        /// <summary>
        /// Maps a capture's source path to the record ids made in BeforeCapture; AfterCapture looks
        /// the ids up by SrcPath and removes the entry. A second Add with the same SrcPath throws,
        /// and BeforeCapture catches it and returns false.
        /// </summary>
        private Dictionary<string, List<string>> _imageProcessDic;
        /// <summary>
        /// FIFO of source paths waiting for SingleImageProcessThread, locked whenever it or
        /// _imageProcessDictionary changes. Being static, it is shared by every instance of this
        /// view model.
        /// </summary>
        private static List<string> _imageProcessNameList = new List<string>();
        /// <summary>
        /// FIFO of source paths waiting for MultipleImageProcessThread; it is also the lock for
        /// _multipleImageProcessDictionary.
        /// </summary>
        private static List<string> _multipleImageProcessNameList = new List<string>();
        /// <summary>
        /// Pairs each queued single capture with its record ids; the worker picks the entry whose
        /// key's SrcPath equals the head of _imageProcessNameList.
        /// </summary>
        private static Dictionary<CaptureModel, List<string>> _imageProcessDictionary = new Dictionary<CaptureModel, List<string>>();
        /// <summary>
        /// Pairs each queued multiple capture with its page models, in the same order as its
        /// DstPathList, so index i in one matches index i in the other.
        /// </summary>
        private static Dictionary<CaptureModel, List<BasePageModel>> _multipleImageProcessDictionary = new Dictionary<CaptureModel, List<BasePageModel>>();
        private ObservableCollection<ScanOptionModel> _scanOptionModels;
        private Visibility _documentExportVisibility;
        private bool _photoModeIsEnable;
        private bool _languageIsEnable;
        private Visibility _languageVisibility;
        private bool _isExport;
        private bool _isMerging;

        public ObservableCollection<ScanOptionModel> ScanOptionModels
        {
            get => _scanOptionModels;
            set
            {
                _scanOptionModels = value;
                RaisePropertyChanged(() => ScanOptionModels);
            }
        }
        public Visibility DocumentExportVisibility
        {
            get => _documentExportVisibility;
            set
            {
                _documentExportVisibility = value;
                RaisePropertyChanged(() => DocumentExportVisibility);
            }
        }
        public bool PhotoModeIsEnable
        {
            get => _photoModeIsEnable;
            set
            {
                _photoModeIsEnable = value;
                RaisePropertyChanged(() => PhotoModeIsEnable);
            }
        }
        public bool LanguageIsEnable
        {
            get => _languageIsEnable;
            set
            {
                _languageIsEnable = value;
                RaisePropertyChanged(() => LanguageIsEnable);
            }
        }
        public Visibility LanguageVisibility
        {
            get => _languageVisibility;
            set
            {
                _languageVisibility = value;
                RaisePropertyChanged(() => LanguageVisibility);
            }
        }
        public bool IsExport
        {
            get => _isExport;
            set
            {
                _isExport = value;
                RaisePropertyChanged(() => IsExport);
            }
        }
        /// <summary>
        /// Raises no change notification; it is set from the ID-card merge task and read by Export
        /// to refuse a second export while a merge runs.
        /// </summary>
        public bool IsMerging { get => _isMerging; set => _isMerging = value; }
        /// <summary>
        /// Each guide property reads and writes a static GuideHelper field, so its value is shared
        /// beyond this instance, while the setter notifies only this view model's bindings.
        /// </summary>
        public GuideInfo ActionHandleGuide
        {
            get => GuideHelper.actionHandleGuide;
            set
            {
                GuideHelper.actionHandleGuide = value;
                RaisePropertyChanged(() => ActionHandleGuide);
            }
        }
        public GuideInfo CaptureModeGuide
        {
            get => GuideHelper.captureModeGuide;
            set
            {
                GuideHelper.captureModeGuide = value;
                RaisePropertyChanged(() => CaptureModeGuide);
            }
        }
        public GuideInfo CaptureIntervalGuide
        {
            get => GuideHelper.captureIntervalGuide;
            set
            {
                GuideHelper.captureIntervalGuide = value;
                RaisePropertyChanged(() => CaptureIntervalGuide);
            }
        }
        public GuideInfo CroppingTypeGuide
        {
            get => GuideHelper.croppingTypeGuide;
            set
            {
                GuideHelper.croppingTypeGuide = value;
                RaisePropertyChanged(() => CroppingTypeGuide);
            }
        }
        public GuideInfo CropAdvancedGuide
        {
            get => GuideHelper.cropAdvancedGuide;
            set
            {
                GuideHelper.cropAdvancedGuide = value;
                RaisePropertyChanged(() => CropAdvancedGuide);
            }
        }
        public GuideInfo MergeImagesGuide
        {
            get => GuideHelper.mergeImagesGuide;
            set
            {
                GuideHelper.mergeImagesGuide = value;
                RaisePropertyChanged(() => MergeImagesGuide);
            }
        }
        public GuideInfo OutputEffectGuide
        {
            get => GuideHelper.outputEffectGuide;
            set
            {
                GuideHelper.outputEffectGuide = value;
                RaisePropertyChanged(() => OutputEffectGuide);
            }
        }
        public GuideInfo OutputFormatGuide
        {
            get => GuideHelper.outputFormatGuide;
            set
            {
                GuideHelper.outputFormatGuide = value;
                RaisePropertyChanged(() => OutputFormatGuide);
            }
        }
        public GuideInfo NamingFormatGuide
        {
            get => GuideHelper.namingFormatGuide;
            set
            {
                GuideHelper.namingFormatGuide = value;
                RaisePropertyChanged(() => NamingFormatGuide);
            }
        }
        public GuideInfo NamingPrefixGuide
        {
            get => GuideHelper.namingPrefixGuide;
            set
            {
                GuideHelper.namingPrefixGuide = value;
                RaisePropertyChanged(() => NamingPrefixGuide);
            }
        }
        /// <summary>
        /// Each read of a command property builds a new RelayCommand around the same handler.
        /// </summary>
        public RelayCommand SelectedCroppingChangedCommand => new RelayCommand(CroppingSelectedChanged);

        /// <summary>
        /// Clears the camera's measure mode and separate type, then broadcasts the new cropping
        /// type. Only the automatic types allow edge restore. The types listed in the second group
        /// also switch off EdgeRestore and EdgeReplace, so neither flag stays on where it cannot be
        /// changed. A cropping type in neither group leaves EdgeRestoreIsEnable as it was.
        /// </summary>
        private void CroppingSelectedChanged()
        {
            ViewModelLocator.Instance.Camera.MeasureMode = false;
            ViewModelLocator.Instance.Camera.SeparateType = SeparateType.None;
            Messenger.Default.Send(ModuleParameter.Cropping.Cropping, MessageToken.SelectedCroppingChanged);
            switch (ModuleParameter.Cropping.Cropping)
            {
                case CroppingType.Automatic:
                case CroppingType.AutomaticMulti:
                    EdgeRestoreIsEnable = true;
                    break;
                case CroppingType.None:
                case CroppingType.SelfDefined:
                case CroppingType.ID_Document:
                case CroppingType.SelfDefinedRectangle:
                    EdgeRestoreIsEnable = false;
                    ModuleParameter.EdgeRestore = false;
                    ModuleParameter.EdgeReplace = false;
                    break;
            }
        }

        public RelayCommand<bool> ManualThresholdChangedCommand => new RelayCommand<bool>(ManualThresholdSelectedChanged);

        /// <summary>
        /// Copies the checkbox state straight to the camera.
        /// </summary>
        private void ManualThresholdSelectedChanged(bool isManual)
        {
            ViewModelLocator.Instance.Camera.ManualThreshold = isManual;
        }

        public RelayCommand SelectedPhotoChangedCommand => new RelayCommand(PhotoSelectedChanged);

        /// <summary>
        /// Manual mode shows the capture button and hides the interval picker; every other photo
        /// mode does the reverse. Initialization repeats the same choice at its end.
        /// </summary>
        private void PhotoSelectedChanged()
        {
            if (ModuleParameter.Photo.PhotoMode == PhotoMode.Manual)
            {
                PhotoCaptureVisibility = Visibility.Visible;
                PhotoIntervalVisibility = Visibility.Collapsed;
            }
            else
            {

                PhotoCaptureVisibility = Visibility.Collapsed;
                PhotoIntervalVisibility = Visibility.Visible;
            }
        }
        public RelayCommand SelectedScanChangedCommand => new RelayCommand(ScanSelectedChanged);
        private void ScanSelectedChanged()
        {
            SwitchScanMode();
        }
        /// <summary>
        /// The export area shows in every listed mode except Single. Single and Multiple also
        /// re-enable every output format, while the double and ID-card modes leave the enabled
        /// flags as they are. Language and photo-mode availability are then recomputed and the new
        /// scan mode is broadcast.
        /// </summary>
        private void SwitchScanMode()
        {
            #region 扫描模式下的操作

            // A scan mode not listed changes neither the export area nor the format flags, but the
            // steps after the switch still run.
            switch (ModuleParameter.Scan.ScanMode)
            {
                case ScanMode.Multiple:
                    DocumentExportVisibility = Visibility.Visible;
                    SetAllOutputFormatIsEnableToTrue();
                    break;
                case ScanMode.DoubleHorzontal:
                case ScanMode.DoubleVertical:
                case ScanMode.ScanIdCard:
                    DocumentExportVisibility = Visibility.Visible;
                    break;
                case ScanMode.Single:
                    DocumentExportVisibility = Visibility.Collapsed;
                    SetAllOutputFormatIsEnableToTrue();
                    break;
            }

            #endregion 扫描模式下的操作

            SetOutputFormatHandle();
            SetPhotoModeHandle();
            Messenger.Default.Send(new ScanChangedEventArg() { Scan = ModuleParameter.Scan.ScanMode }, MessageToken.NavigationScanChanged);
        }
        /// <summary>
        /// Used when switching to Single or Multiple, so that no output format stays disabled from
        /// an earlier state.
        /// </summary>
        public void SetAllOutputFormatIsEnableToTrue()
        {
            foreach (var item in OutputFormatOptionModels)
            {
                item.ItemIsEnable = true;
            }
        }

        /// <summary>
        /// Sets whether the OCR language picker shows. It always shows for the searchable PDF,
        /// text, Word and Excel formats. For JPG, BMP, PNG and plain PDF it follows AutoRotate. It
        /// is hidden for TIF, the video formats, Epub and the *_JPG and Epub_Text formats. A format
        /// in none of these groups leaves visibility and enablement unchanged.
        /// </summary>
        private void SetOutputFormatHandle()
        {
            switch (ModuleParameter.OutputFormat.OutputFormatMode)
            {
                case OutputFormat.JPG:
                case OutputFormat.BMP:
                case OutputFormat.PNG:
                case OutputFormat.PDF:
                    {
                        if (ModuleParameter.AutoRotate)
                        {
                            LanguageVisibility = Visibility.Visible;
                            LanguageIsEnable = true;
                        }
                        else
                        {
                            LanguageVisibility = Visibility.Collapsed;
                            LanguageIsEnable = false;
                        }
                        break;
                    }
                case OutputFormat.PDF_Searchable:
                case OutputFormat.PDF_Text:
                case OutputFormat.Text:
                case OutputFormat.Word:
                case OutputFormat.Excel:
                    {
                        LanguageVisibility = Visibility.Visible;
                        LanguageIsEnable = true;
                        break;
                    }
                case OutputFormat.TIF:
                case OutputFormat.AVI:
                case OutputFormat.WMV:
                case OutputFormat.FLV:
                case OutputFormat.MP4:
                case OutputFormat.Excel_JPG:
                case OutputFormat.Text_JPG:
                case OutputFormat.Epub:
                case OutputFormat.Epub_Text:
                    {
                        LanguageVisibility = Visibility.Collapsed;
                        LanguageIsEnable = false;
                        break;
                    }
            }
        }

        /// <summary>
        /// The photo mode picker is enabled only in Single or Multiple scan mode, and only when
        /// cropping is not AutomaticMulti. For example, Multiple with AutomaticMulti falls through
        /// and resets the photo mode.
        /// </summary>
        private void SetPhotoModeHandle()
        {
            if (ModuleParameter.Scan.ScanMode == ScanMode.Multiple || ModuleParameter.Scan.ScanMode == ScanMode.Single)
            {
                if (ModuleParameter.Cropping.Cropping != CroppingType.AutomaticMulti)
                {
                    PhotoModeIsEnable = true;
                    return;
                }
            }
            SetPhotoModeIsEnableToFalse();
        }
        /// <summary>
        /// Puts the photo mode back to the first option of PhotoOptionModels, which is null if that
        /// list is empty, and locks the picker.
        /// </summary>
        public void SetPhotoModeIsEnableToFalse()
        {
            ModuleParameter.Photo = PhotoOptionModels.FirstOrDefault();
            PhotoModeIsEnable = false;
        }
        public RelayCommand SelectedOutputChangedCommand => new RelayCommand(OutputSelectedChanged);

        private void OutputSelectedChanged()
        {
            SetOutputFormatHandle();
        }

        public RelayCommand LanguagesLostFocusCommand => new RelayCommand(LanguageLostFocus);

        /// <summary>
        /// Rebuilds the stored language list from the current selection, in selection order.
        /// Clearing first makes deselected languages drop out, and items that are not
        /// LanguageOptionModel are skipped.
        /// </summary>
        private void LanguageLostFocus()
        {
            ModuleParameter.Languages.Clear();
            foreach (var item in SelectLanguageOptions)
            {
                var language = item as LanguageOptionModel;
                if (language != null)
                {
                    ModuleParameter.Languages.Add(language.InternalName);
                }
            }
        }

        public RelayCommand CaptureCommand => new RelayCommand(Capture, CaptureCommandCanExcute);

        /// <summary>
        /// Runs the shared capture pipeline with this module's settings. It then requeries
        /// CanExecute on the UI thread, so that buttons tied to flags set during capture refresh.
        /// </summary>
        private void Capture()
        {
            ExcuteAction(ModuleType, ModuleParameter, DrawingParameter);
            DispatcherHelper.CheckBeginInvokeOnUI(() => CommandManager.InvalidateRequerySuggested());
        }

        /// <summary>
        /// Both the local flag and the shared check must pass before a capture can start.
        /// </summary>
        private bool CaptureCommandCanExcute()
        {
            return CaptureButtonIsEnable && CaptureButtonCanIsEnable();
        }
        public RelayCommand StartTimingCommand => new RelayCommand(StartTiming, CanStartTiming);
        /// <summary>
        /// Marks timing as active, tells listeners to show the shade layer, and swaps the start and
        /// stop buttons. It then starts the camera's auto-capture loop with the chosen interval and
        /// OnAutoCaptureProgress as the callback. Auto and Timer differ only in the first argument
        /// passed. In Manual mode no loop starts, although the flags and buttons still change.
        /// </summary>
        public void StartTiming()
        {
            IsTiming = true;
            Messenger.Default.Send(IsTiming, MessageToken.ShadeLayerChanged);
            PhotoStartTimingIsVisble = false;
            PhotoStopTimingIsVisble = true;
            if (ModuleParameter.Photo.PhotoMode == PhotoMode.Auto)
            {
                ViewModelLocator.Instance.Camera.StartAutoCapture(1, ModuleParameter.Interval.IntervalTime, OnAutoCaptureProgress);
            }
            else if (ModuleParameter.Photo.PhotoMode == PhotoMode.Timer)
            {
                ViewModelLocator.Instance.Camera.StartAutoCapture(0, ModuleParameter.Interval.IntervalTime, OnAutoCaptureProgress);
            }
        }

        public bool CanStartTiming()
        {
            return CaptureButtonCanIsEnable();
        }
        public RelayCommand StopTimingCommand => new RelayCommand(StopTiming, CanStopTiming);
        /// <summary>
        /// IsTiming is cleared before the loop is stopped, so a progress callback that arrives late
        /// returns at once in OnAutoCaptureProgress. The progress bar is then reset to 0. Errors
        /// are logged and not rethrown.
        /// </summary>
        public void StopTiming()
        {
            try
            {
                IsTiming = false;
                ViewModelLocator.Instance.Camera.StopAutoCapture();
                PhotoStartTimingIsVisble = true;
                PhotoStopTimingIsVisble = false;
                Messenger.Default.Send(IsTiming, MessageToken.ShadeLayerChanged);
                Messenger.Default.Send(0, MessageToken.ProcessValueChanged);
            }
            catch (Exception e)
            {
                DebugHelper.WriteException(e, "StopTiming()");
            }
        }

        /// <summary>
        /// Stopping is refused while a capture is in progress.
        /// </summary>
        public bool CanStopTiming()
        {
            return !Capturing;
        }

        public RelayCommand ExportCommand => new RelayCommand(Export, ExportCommandCanExcute);

        private void Export()
        {
            ExportFunc(ModuleType, ModuleParameter, GetExportList());
        }

        /// <summary>
        /// Export is offered only when no timed capture runs, the camera is connected, IsExport is
        /// true (AfterCapture sets it false and the workers set it back) and GetExportList has
        /// files. Outside the double and ID-card modes one file is enough. An exception is logged
        /// and returns the initial value, true.
        /// </summary>
        private bool ExportCommandCanExcute()
        {
            bool result = true;
            try
            {
                if (ModuleParameter.Scan.ScanMode == ScanMode.DoubleHorzontal || ModuleParameter.Scan.ScanMode == ScanMode.DoubleVertical || ModuleParameter.Scan.ScanMode == ScanMode.ScanIdCard)
                {
                    // Two-page spread and ID-card modes export only with exactly two finished
                    // pages, one per side.
                    result = !IsTiming && GetExportList().Count == 2 && ViewModelLocator.Instance.Camera.CamConnected && IsExport;
                    return result;
                }
                result = !IsTiming && GetExportList().Count > 0 && ViewModelLocator.Instance.Camera.CamConnected && IsExport;
                return result;
            }
            catch (Exception e)
            {
                DebugHelper.WriteException(e, "ExportCommandCanExcute()");
                return result;
            }
        }
        #endregion Prop/cmd/delegates/fields/events.

        #region Ctor.
        /// <summary>
        /// Sets up both workers and the messenger handlers before Initialization loads the
        /// settings. If Initialization or the output-format step throws, the camera is marked
        /// disconnected and the error is logged, so construction still completes.
        /// </summary>
        public DocumentModuleViewModel()
        {
            _imageProcessDic = new Dictionary<string, List<string>>();
            IsExport = true;
            Title = LangProvider.Instance.Document;
            LayoutIndex = App.Settings.DocumentLayoutIndex;
            ModuleType = ModuleType.Document;

            SingleImageProcessThread = new BackgroundWorker();
            SingleImageProcessThread.DoWork += SingleImageProcessThread_DoWork;
            // The completion handler gets the worker itself and its queue list, so it can decide
            // from that state whether to run again.
            SingleImageProcessThread.RunWorkerCompleted += (sender, e) => RestartWhenPending(SingleImageProcessThread, _imageProcessNameList, e);
            SingleImageProcessThread.WorkerSupportsCancellation = true;

            MultipleImageProcessThread = new BackgroundWorker();
            MultipleImageProcessThread.DoWork += MultipleImageProcessThread_DoWork;
            MultipleImageProcessThread.RunWorkerCompleted += (sender, e) => RestartWhenPending(MultipleImageProcessThread, _multipleImageProcessNameList, e);
            MultipleImageProcessThread.WorkerSupportsCancellation = true;

            // Handlers are registered with this instance as recipient and stay active for its
            // lifetime.
            Messenger.Default.Register<object>(this, MessageToken.DocumentInitialize, DocumentInitialize);
            Messenger.Default.Register<object>(this, MessageToken.SupportedLanguageChanged, SupportedLanguageChanged);
            Messenger.Default.Register<bool>(this, MessageToken.SubCameraStatusChanged, IsMergeImagesSubConnected);
            Messenger.Default.Register<ModuleHandleChangedEventArg>(this, MessageToken.ModuleHandleChanged, ModuleHandleChanged);
            Messenger.Default.Register<bool>(this, MessageToken.DocumentCapture, DocumentCapture);
            try
            {
                Initialization();
                SetOutputFormatHandle();
            }
            catch (Exception e)
            {
                ViewModelLocator.Instance.Camera.CamConnected = false;
                DebugHelper.WriteException(e, "DocumentModuleViewModel()");
            }
        }
        #endregion Ctor.

        #region Methods
        /// <summary>
        /// Builds a fresh CaptureModel from the current settings and exports only when
        /// UpdateServiceModel accepts it. IsImage is set before export so ExportHelper knows
        /// whether it handles plain images.
        /// </summary>
        public void ExportFunc(ModuleType navigaionEunm, ModuleParameterModel navigationParameter, List<string> srcPathList)
        {
            var captureModel = CaptureFactory.CreateServiceModel(navigaionEunm, navigationParameter, DrawingParameter);
            if (UpdateServiceModel(ref captureModel))
            {
                captureModel.IsImage = FileHelper.CheckIsImage(captureModel);
                Export(true, captureModel, srcPathList);
            }
        }
        /// <summary>
        /// Single and Multiple hand the list straight to ExportHelper. The double modes first merge
        /// the first two paths into a temporary file; ScanIdCard merges on a background task. The
        /// merge modes replace the list's contents with the merged file in place, so a caller's
        /// list changes. If a merge mode gets fewer than two paths, the index error is caught and
        /// logged, and false is returned.
        /// </summary>
        private bool Export(bool isShowProcess, CaptureModel captureModel, List<string> srcPathList)
        {
            var result = false;
            try
            {
                if (IsMerging)
                {
                    //merging时 导出会产生问题
                    return result;
                }
                var scanMode = captureModel.ScanModel;
                // One temporary target path, used only by the merge modes.
                string mergeFile = PathHelper.CreateSrcTempleImageFilePath(captureModel.Navigation, captureModel.ChildPath);
                var mergeMode = MergeMode.None;
                switch (scanMode)
                {
                    case ScanMode.Single:
                    case ScanMode.Multiple:
                        result = ExportHelper.Export(srcPathList, captureModel, isShowProcess);
                        break;
                    case ScanMode.DoubleHorzontal:
                        mergeMode = MergeMode.DoubleHorizontal;
                        break;
                    case ScanMode.DoubleVertical:
                        mergeMode = MergeMode.DoubleVertical;
                        break;
                    case ScanMode.ScanIdCard:
                        {
                            // The ID-card merge and its export run after this method has returned,
                            // so for this mode the method returns the initial false. The export
                            // itself is dispatched to the UI thread only when the merge succeeds.
                            Task.Factory.StartNew(() =>
                            {
                                // Set inside the task, so Export refuses new exports from the
                                // moment the merge starts until its continuation runs.
                                IsMerging = true;
                                return ImageProcessHelper.MergeIdCard(srcPathList[0], srcPathList[1], mergeFile);
                            }).ContinueWith(task =>
                            {
                                IsMerging = false;
                                if (task.Result)
                                {
                                    srcPathList.Clear();
                                    srcPathList.Add(mergeFile);
                                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                                    {
                                        result = ExportHelper.Export(srcPathList, captureModel, isShowProcess);
                                    });
                                }
                            });
                            break;
                        }
                }
                // Only the two double modes reach this synchronous merge; a failed merge returns
                // false without exporting.
                if (mergeMode != MergeMode.None)
                {
                    var mergeIsOk = ImageProcessHelper.ToolBar_Merge(srcPathList[0], srcPathList[1], mergeFile, mergeMode);
                    if (!mergeIsOk)
                    {
                        return result;
                    }
                    srcPathList.Clear();
                    srcPathList.Add(mergeFile);
                    result = ExportHelper.Export(srcPathList, captureModel, isShowProcess);
                }
            }
            catch (Exception e)
            {
                DebugHelper.WriteException(e, "DocumentModuleViewModel->Export()");
            }
            return result;
        }
        /// <summary>
        /// Multiple: returns nothing while any queue item is still processing, otherwise the paths
        /// of the export-checked items in collection order. Double and ID-card: the paths of merge
        /// pages that have a real file (not the A/B placeholders) and are not processing; two such
        /// pages give Count 2, which enables export. Single always yields an empty list.
        /// </summary>
        public List<string> GetExportList()
        {
            List<string> srcPathList = new List<string>();
            if (ModuleParameter.Scan.ScanMode == ScanMode.Multiple)
            {
                if (QueueParameter.MultiFileCollection.FirstOrDefault(x => x.IsProcessing) == null)
                {
                    srcPathList = QueueParameter.MultiFileCollection.Where(x => x.IsExportChecked).ToList().Select(x => x.FileInfo.Path).ToList();
                }
            }
            else if (ModuleParameter.Scan.ScanMode == ScanMode.DoubleHorzontal || ModuleParameter.Scan.ScanMode == ScanMode.DoubleVertical || ModuleParameter.Scan.ScanMode == ScanMode.ScanIdCard)
            {
                foreach (var mergePageModel in QueueParameter.MergeFileCollection)
                {
                    if (mergePageModel.FileInfo != null && !string.IsNullOrEmpty(mergePageModel.FileInfo.Path)
                        && mergePageModel.FileInfo.Path != DataConsts.MergePageTypeA
                        && mergePageModel.FileInfo.Path != DataConsts.MergePageTypeB
                        && !mergePageModel.IsProcessing)
                    {
                        srcPathList.Add(mergePageModel.FileInfo.Path);
                    }
                }
                return srcPathList;
            }
            return srcPathList;
        }

        /// <summary>
        /// Camera callback during timed capture: forwards each value to the progress bar. When the
        /// value is 0 it pauses 100 ms, disables the stop button, checks IsTiming again because
        /// StopTiming may have run during the pause, and then starts a capture on the UI thread.
        /// Every call ends by queuing the stop button to be re-enabled, which on the 0 path comes
        /// after the queued capture.
        /// </summary>
        private void OnAutoCaptureProgress(int value)
        {
            if (!IsTiming)
            {
                return;
            }
            Messenger.Default.Send(value, MessageToken.ProcessValueChanged);
            if (value == 0)
            {
                Thread.Sleep(100);
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    StopTimingButtonIsEnable = false;
                });
                if (!IsTiming)
                {
                    return;
                }
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    ExcuteAction(ModuleType, ModuleParameter, DrawingParameter);
                });
            }
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                StopTimingButtonIsEnable = true;
            });
        }

        /// <summary>
        /// 手动抓取之前相关操作
        /// </summary>
        /// <param name="captureModel"></param>
        /// <param name="pageModels"></param>
        /// <returns></returns>
        public override bool BeforeCapture(CaptureModel captureModel, List<BasePageModel> pageModels)
        {
            // Prepares a capture. Single with image output makes one record id and one temporary
            // destination path per crop rectangle; for example, 3 rectangles give 3 ids and 3
            // DstPathList entries. Single with other output uses one final DstPath, one temporary
            // path per rectangle and a single record. Double and ID-card add one placeholder merge
            // page. Multiple adds one page per rectangle. Returns false if UpdateServiceModel
            // rejects the model or any step throws.
            var result = false;
            try
            {
                List<string> pageIds = new List<string>();
                if (!UpdateServiceModel(ref captureModel)) return result;
                switch (captureModel.ScanModel)
                {
                    case ScanMode.Single:
                        captureModel.IsImage = FileHelper.CheckIsImage(captureModel);
                        if (ViewModelLocator.Instance.Camera.SubConnected)
                        {
                            SubCaptureProcess.BeforeSingleCapture(captureModel);
                        }
                        if (captureModel.IsImage)
                        {
                            // The id BeforeCaptureSingleModel returns is not needed here, because
                            // it also appends the id to pageIds.
                            for (int i = 0; i < captureModel.CroppingModel.ListRect.Count; i++)
                            {
                                BeforeCaptureSingleModel(captureModel, ref pageIds);
                            }
                            // Keyed by SrcPath so AfterCapture can find these ids again; a
                            // duplicate path throws and makes this method return false.
                            _imageProcessDic.Add(captureModel.SrcPath, pageIds);
                        }
                        else
                        {
                            //剪切数据处理(item)
                            captureModel.DstPath = PathHelper.GetFinalFilePath(captureModel, false);
                            // Every crop gets its own temporary file; SingleCaptureIsNotImage
                            // later exports them together into the one DstPath.
                            for (int i = 0; i < captureModel.CroppingModel.ListRect.Count; i++)
                            {
                                var dstPath = PathHelper.CreateDstTempleImageFilePath(captureModel.SrcPath);
                                captureModel.DstPathList.Add(dstPath);
                            }

                            // One record stands for the whole multi-crop document; it points at
                            // the final DstPath and is flagged as processing until the worker ends
                            // it.
                            var id = Guid.NewGuid().ToString();
                            Messenger.Default.Send(new RecordAddItemEventArg(id)
                            {
                                IsImage = captureModel.IsImage,
                                IsProcess = true,
                                ItemPath = captureModel.DstPath,
                                ModelType = NetModelType.Single
                            }, MessageToken.RecordAddItem);
                            pageIds.Add(id);
                            _imageProcessDic.Add(captureModel.SrcPath, pageIds);
                        }
                        break;
                    case ScanMode.DoubleHorzontal:
                    case ScanMode.DoubleVertical:
                    case ScanMode.ScanIdCard:
                        //合并图片时，假设有两张图片add两次 所以弄一张临时图片 用来显示 合并完成后删除
                        MergePageModel mergePageModel = MergePageFactory.CreateMergePage();
                        // One merge page stands in for this capture in the queue view until the
                        // processed image replaces it.
                        pageModels.Add(mergePageModel);
                        captureModel.DstPathList.Add(PathHelper.CreateDstTempleImageFilePath(captureModel.Navigation, captureModel.ChildPath));
                        captureModel.DisplayPathList.Add(PathHelper.CreateDisplayTempleImageFilePath(captureModel.Navigation, captureModel.ChildPath));
                        // Announces pageModels.First(), which is the new merge page only when the
                        // list arrived empty.
                        Messenger.Default.Send(new QueueCollectionChangedEventArgs() { FileModel = pageModels.First() }, MessageToken.QueueCollectionChanged);
                        break;
                    case ScanMode.Multiple:
                        // Each crop rectangle becomes its own queue page with matching temporary
                        // and display paths.
                        for (int i = 0; i < captureModel.CroppingModel.ListRect.Count; i++)
                        {
                            BeforeCaptureMultiModel(captureModel, pageModels);
                        }
                        if (ViewModelLocator.Instance.Camera.SubConnected)
                        {
                            SubCaptureProcess.BeforeMultiCapture(captureModel);
                        }
                        break;
                }
                return true;
            }
            catch (Exception e)
            {
                DebugHelper.WriteException(e, "DocumentModuleViewModel->BeforeCapture()");
                return result;
            }
        }
        /// <summary>
        /// Disables the capture button before shooting; AfterCapture and the single worker
        /// re-enable it. The main image goes to SrcPath, and the sub camera's image goes to
        /// SubCameraSrcPath when that camera is connected. Only the main camera's result is
        /// returned, and an exception gives false.
        /// </summary>
        public override bool CaptureM(CaptureModel captureModel, List<BasePageModel> pageModelList)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                CaptureButtonIsEnable = false;
            });
            try
            {
                //拍照
                var captureResult = ViewModelLocator.Instance.Camera.ManualCapture(captureModel.SrcPath);
                if (ViewModelLocator.Instance.Camera.SubConnected)
                {
                    ViewModelLocator.Instance.Camera.ManualCaptureSubcap(captureModel.SubCameraSrcPath);
                }
                return captureResult;
            }
            catch (Exception e)
            {
                DebugHelper.WriteException(e, "DocumentModuleViewModel->CaptureM()");
                return false;
            }
        }
        /// <summary>
        /// Marks processing as running and blocks export until a worker finishes. Single looks up
        /// its ids by SrcPath: FirstOrDefault on a KeyValuePair returns a default pair with a null
        /// key, so a missing entry is skipped. The other modes wait 500 ms, re-enable capture, and
        /// queue the page models for the multiple worker. The sub camera's post step runs in every
        /// mode.
        /// </summary>
        public override void AfterCapture(CaptureModel captureModel, List<BasePageModel> pageModels)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                IsImageProcess = true;
                IsExport = false;
                CaptureButtonIsEnable = true;
                CommandManager.InvalidateRequerySuggested();
            });
            if (captureModel.ScanModel == ScanMode.Single)
            {
                var kvp = _imageProcessDic.FirstOrDefault(o => o.Key == captureModel.SrcPath);
                if (!string.IsNullOrEmpty(kvp.Key))
                {
                    AfterSingleCapture(captureModel, kvp.Value);
                    _imageProcessDic.Remove(kvp.Key);
                }
            }
            else
            {
                Thread.Sleep(500);
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    CaptureButtonIsEnable = true;
                    CommandManager.InvalidateRequerySuggested();
                });
                AfterMultiCapture(captureModel, pageModels);
            }
            if (ViewModelLocator.Instance.Camera.SubConnected)
            {
                SubCaptureProcess.AfterCapture(captureModel);
            }

        }
        /// <summary>
        /// Stamps each page with the capture's source path. Queuing and starting happen on the UI
        /// thread, and the lock guards the list and dictionary that the worker reads.
        /// </summary>
        private void AfterMultiCapture(CaptureModel captureModel, List<BasePageModel> pageModels)
        {
            foreach (var item in pageModels)
            {
                item.SrcPath = captureModel.SrcPath;
            }
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                lock (_multipleImageProcessNameList)
                {
                    _multipleImageProcessNameList.Add(captureModel.SrcPath);
                    _multipleImageProcessDictionary.Add(captureModel, pageModels);
                }
                // IsBusy is read on the UI thread, where both the enqueue and the start happen, so
                // a capture added while the worker runs is picked up by its loop or its completion
                // handler.
                if (!MultipleImageProcessThread.IsBusy)
                {
                    IsImageProcess = true;
                    MultipleImageProcessThread.RunWorkerAsync();
                }
            });
        }
        /// <summary>
        /// Queues the capture and starts the worker if it is idle, all under the queue lock on the
        /// calling thread.
        /// </summary>
        private void AfterSingleCapture(CaptureModel captureModel, List<string> processIds)
        {
            lock (_imageProcessNameList)
            {
                _imageProcessNameList.Add(captureModel.SrcPath);
                _imageProcessDictionary.Add(captureModel, processIds);
                if (!SingleImageProcessThread.IsBusy)
                {
                    IsImageProcess = true;
                    SingleImageProcessThread.RunWorkerAsync();
                }
            }
        }
        /// <summary>
        /// 单图抓取之前进行相关操作(数据前期的处理等)
        /// </summary>
        /// <param name="captureModel"></param>
        /// <param name="pageIds"></param>
        private string BeforeCaptureSingleModel(CaptureModel captureModel, ref List<string> pageIds)
        {
            var dstTempPath = PathHelper.CreateDstTempleImageFilePath(captureModel.SrcPath);// 生成导出路径
            var id = Guid.NewGuid().ToString();//创建 生成 id
            Messenger.Default.Send(new RecordAddItemEventArg(id) { IsImage = captureModel.IsImage, ModelType = NetModelType.Single }, MessageToken.RecordAddItem);
            captureModel.DstPathList.Add(dstTempPath);
            pageIds.Add(id);
            if (!captureModel.IsImage)//转图片上方法时不用更新
            {
                Messenger.Default.Send(new RecordUpdateItemEventArg(id) { ItemPath = captureModel.DstPath }, MessageToken.RecordUpdateItem);//更新
            }
            return id;
        }
        /// <summary>
        /// Page models and destination and display paths are added one per call in the same order;
        /// the multiple worker relies on this by pairing pageModels[i] with DstPathList[i] and
        /// DstList[i].
        /// </summary>
        private void BeforeCaptureMultiModel(CaptureModel captureModel, List<BasePageModel> pageModels)
        {
            var multiPage = MultiPageFactory.CreateMultiPageWithExport();
            pageModels.Add(multiPage);
            captureModel.DstPathList.Add(PathHelper.CreateDstTempleImageFilePath(captureModel.Navigation, captureModel.ChildPath));
            captureModel.DisplayPathList.Add(PathHelper.CreateDisplayTempleImageFilePath(captureModel.Navigation, captureModel.ChildPath));
            Messenger.Default.Send(new QueueCollectionChangedEventArgs() { FileModel = multiPage }, MessageToken.QueueCollectionChanged);
        }

        #endregion Methods

        #region ThreadTask
        private void SingleImageProcessThread_DoWork(object sender, DoWorkEventArgs e)
        {
            // Drains the single-capture queue in FIFO order; AfterSingleCapture only starts the
            // worker when it is not busy, so paths queued while it runs are picked up by this
            // loop or by the completion handler.
            while (_imageProcessNameList.Count > 0)
            {
                // These flags are set from the worker thread, not the UI thread.
                IsImageProcess = true;

                IsExport = true;
                var kvp = new KeyValuePair<CaptureModel, List<string>>();

                lock (_imageProcessNameList)
                {
                    // First throws if no dictionary entry matches the head path. This lookup sits
                    // outside the try, so such an error ends the run and reaches the completion
                    // handler.
                    kvp = _imageProcessDictionary.First(x => x.Key.SrcPath == _imageProcessNameList[0]);
                    if (_imageProcessNameList.Count > 0)
                    {
                        _imageProcessNameList.RemoveAt(0);
                    }
                }

                var currentCaptureModel = kvp.Key;
                var processIds = kvp.Value;
                // In the non-image case BeforeCapture created exactly one id, so the first entry
                // identifies the whole capture.
                string processId = processIds[0];
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    CaptureButtonIsEnable = false;
                });
                try
                {
                    // The bitmap is loaded from disk and prepared by BeforeProcess before any crop
                    // is processed; both run inside the try, so a bad file is logged and the next
                    // capture continues.
                    currentCaptureModel.Src = new Bitmap(currentCaptureModel.SrcPath);
                    ModularProcess.BeforeProcess(currentCaptureModel);

                    if (currentCaptureModel.IsImage)
                    {
                        SingleCaptureIsImage(currentCaptureModel, processIds);
                    }
                    else
                    {
                        SingleCaptureIsNotImage(currentCaptureModel, processId);
                    }
                }
                catch (Exception exception)
                {
                    DebugHelper.WriteException(exception, ".NetSingleImageProcessThread_DoWork()");
                }
                finally
                {
                    // The entry leaves the dictionary under the same lock used to add it. The
                    // model is disposed on a separate task so the loop can go on. Capture and
                    // export are re-enabled on the UI thread, and GC.Collect runs after each
                    // capture.
                    lock (_imageProcessNameList)
                    {
                        _imageProcessDictionary.Remove(currentCaptureModel);
                    }
                    Task.Factory.StartNew(() => {
                        currentCaptureModel.Dispose();
                    });
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        CaptureButtonIsEnable = true;
                        IsExport = true;
                        CommandManager.InvalidateRequerySuggested();
                    });
                    GC.Collect();

                }
            }
            // Runs once the queue is empty and clears the processing flag.
            IsImageProcess = false;
            SingleImageProcessThread.CancelAsync();
        }

        /// <summary>
        /// Same FIFO pattern as the single worker. For each destination index, point data from
        /// BeforeProcess is copied to the matching page while infoList has an entry. Each cropped
        /// image is then processed, saved to its temporary path at quality 100, and shown on its
        /// page.
        /// </summary>
        private void MultipleImageProcessThread_DoWork(object sender, DoWorkEventArgs e)
        {
            while (_multipleImageProcessNameList.Count > 0)
            {
                IsImageProcess = true;
                IsExport = true;
                var kvp = new KeyValuePair<CaptureModel, List<BasePageModel>>();
                lock (_multipleImageProcessNameList)
                {
                    kvp = _multipleImageProcessDictionary.First(x => x.Key.SrcPath == _multipleImageProcessNameList[0]);
                    if (_multipleImageProcessNameList.Count > 0)
                    {
                        _multipleImageProcessNameList.RemoveAt(0);
                    }
                }

                var currentCaptureModel = kvp.Key;
                var pageModels = kvp.Value;
                BasePageModel currentPageModel = null;
                try
                {
                    currentCaptureModel.Src = new Bitmap(currentCaptureModel.SrcPath);
                    List<ImageInfoModel> infoList = ModularProcess.BeforeProcess(currentCaptureModel);
                    for (int i = 0; i < currentCaptureModel.DstPathList.Count; i++)
                    {
                        // Guards against BeforeProcess returning fewer entries than there are
                        // destination paths.
                        if (infoList.Count > i)
                        {
                            PointHelper.CopyPointFromImageInfoModel(pageModels[i], infoList[i]);//做整体截图临时数据
                        }
                    }
                    for (int i = 0; i < currentCaptureModel.DstList.Count; i++)
                    {
                        try
                        {
                            currentPageModel = pageModels[i];
                            // Invoke is synchronous, so the page shows as processing before the
                            // heavy work starts.
                            DispatcherHelper.UIDispatcher.Invoke(() =>
                            {
                                currentPageModel.IsProcessing = true;
                                CommandManager.InvalidateRequerySuggested();
                            });
                            ImageProcessHelper.ImageProcess(currentCaptureModel, i);

                            if (currentCaptureModel.OutputInfo.OutputFormat == OutputFormat.PDF)
                            {
                                ExportHelper.GetPDFQuality(currentCaptureModel.CompressionType);
                            }
                            ImageProcessHelper.SaveImage(currentCaptureModel.DstList[i], currentCaptureModel.DstPathList[i], currentCaptureModel.xDPI, currentCaptureModel.yDPI, 100);
                            UpdateTempProcessComplete.UpdateTempUi(currentPageModel, currentCaptureModel, currentCaptureModel.DstPathList[i]);
                        }
                        catch (Exception exception)
                        {
                            DebugHelper.WriteException(exception, "DocumentModuleViewModel->MultipleImageProcessThread_DoWork");
                            // A failed page is marked complete so it does not stay shown as
                            // processing; later pages of the same capture still run.
                            if (currentPageModel != null)
                            {
                                currentPageModel.IsProcessing = false;
                                currentPageModel.IsProcessComplate = true;
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    DebugHelper.WriteException(exception, "DocumentModuleViewModel->MultipleImageProcessThread_DoWork()");
                    SetMultiFileExportStatusComplete(currentCaptureModel, currentPageModel);
                }
                finally
                {
                    CommandManager.InvalidateRequerySuggested();
                    // Runs on success and on failure: it marks the last page handled, removes the
                    // capture from the dictionary and disposes it.
                    SetMultiFileExportStatusComplete(currentCaptureModel, currentPageModel);
                    GC.Collect();
                }
            }
            IsImageProcess = false;
            MultipleImageProcessThread.CancelAsync();
        }
        /// <summary>
        /// Marks the given page finished, if there is one. The capture is removed from the
        /// dictionary when an entry with its SrcPath exists; Remove itself matches on the model
        /// reference. The model is disposed on a background task.
        /// </summary>
        private void SetMultiFileExportStatusComplete(CaptureModel currentCaptureModel, BasePageModel currentPageModel)
        {
            if (currentPageModel != null)
            {
                currentPageModel.IsProcessing = false;
                currentPageModel.IsProcessComplate = true;
            }
            lock (_multipleImageProcessNameList)
            {
                // 清除queue 中对应的 Model
                if (_multipleImageProcessDictionary.Any(o => o.Key.SrcPath == currentCaptureModel.SrcPath))
                {
                    _multipleImageProcessDictionary.Remove(currentCaptureModel);
                }
            }
            Task.Factory.StartNew(() => {
                currentCaptureModel.Dispose();
            });
        }
        /// <summary>
        /// For each crop i: starts record processIds[i], processes crop i, computes its final path,
        /// writes the image in the chosen format, then updates and ends the record. processIds
        /// needs at least DstList.Count entries, which BeforeCapture provides with one per
        /// rectangle. MultiCroppingFileName comes from the first crop's file name; for 2 crops,
        /// ids[0] and ids[1] are used.
        /// </summary>
        private void SingleCaptureIsImage(CaptureModel currentCaptureModel, List<string> processIds)
        {
            for (int i = 0; i < currentCaptureModel.DstList.Count; i++)// 重设此次操作中所需DstList 
            {
                var processId = processIds[i];
                Messenger.Default.Send(new RecordBeginItemProcessEventArg(processId), MessageToken.RecordBeginItemProcess);
                ImageProcessHelper.ImageProcess(currentCaptureModel, i);
                var dst = PathHelper.GetFinalFilePath(currentCaptureModel, false);
                if (i == 0)// 导出文件为第一个裁剪图片的名字 初始化为第一个图片的名字
                {
                    currentCaptureModel.MultiCroppingFileName = Path.GetFileNameWithoutExtension(dst);
                }
                ImageProcessHelper.ImageOutput(currentCaptureModel.DstList[i], dst, currentCaptureModel.OutputInfo.OutputFormat, currentCaptureModel.xDPI, currentCaptureModel.yDPI, 100);//导出
                Messenger.Default.Send(new RecordUpdateItemEventArg(processId) { ItemPath = dst }, MessageToken.RecordUpdateItem);
                Messenger.Default.Send(new RecordEndItemProcessEventArg(processId, true), MessageToken.RecordEndItemProcess);
            }
        }
        /// <summary>
        /// Processes every crop into its temporary path, skipping crops that produced no image. PDF
        /// output uses a quality derived from the compression type; everything else uses 100. All
        /// paths are then exported into DstPath without a progress display. Finally the single
        /// record is ended, and either pointed at DstPath or a warning is shown when that file was
        /// not created.
        /// </summary>
        private void SingleCaptureIsNotImage(CaptureModel currentCaptureModel, string processId)
        {
            for (int i = 0; i < currentCaptureModel.DstPathList.Count; i++)// 重设此次操作中所需DstList
            {
                ImageProcessHelper.ImageProcess(currentCaptureModel, i);
                if (currentCaptureModel.DstList[i] != null)
                {
                    int pdfQuality = 100;
                    if (currentCaptureModel.OutputInfo.OutputFormat == OutputFormat.PDF)
                    {
                        pdfQuality = ExportHelper.GetPDFQuality(currentCaptureModel.CompressionType);
                    }
                    ImageProcessHelper.SaveImage(currentCaptureModel.DstList[i], currentCaptureModel.DstPathList[i], currentCaptureModel.xDPI, currentCaptureModel.yDPI, pdfQuality);
                }
            }

            // The sub camera's image is added as an extra page unless merge images is on.
            if (ViewModelLocator.Instance.Camera.SubConnected && !currentCaptureModel.IsMergeImages)
            {
                currentCaptureModel.DstPathList.Add(currentCaptureModel.SubCameraSrcPath);
            }

            Export(false, currentCaptureModel, currentCaptureModel.DstPathList);

            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                Messenger.Default.Send(new RecordEndItemProcessEventArg(processId, true), MessageToken.RecordEndItemProcess);
                if (File.Exists(currentCaptureModel.DstPath))
                {
                    Messenger.Default.Send(new RecordUpdateItemEventArg(processId) { ItemPath = currentCaptureModel.DstPath }, MessageToken.RecordUpdateItem);
                }
                else
                {
                    Growl.Warning(LangProvider.Instance.OCRWarningInfo);
                }
            });
        }
        #endregion ThreadTask

        #region MessengerHandle.
        /// <summary>
        /// Fills in a missing output format, makes merging available only with a connected sub
        /// camera, and then reruns the cropping, scan mode and output-format handlers. Starting a
        /// task that dispatches to the UI thread queues that work behind whatever the dispatcher is
        /// already doing.
        /// </summary>
        private void DocumentInitialize(object n)
        {

            if (ModuleParameter.OutputFormat == null)
            {
                ModuleParameter.OutputFormat = OutputFormatOptionModels.FirstOrDefault();
            }
            MergeImagesIsEnable = ViewModelLocator.Instance.Camera.SubConnected;

            Task.Factory.StartNew(() =>
            {
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    CroppingSelectedChanged();
                    ScanSelectedChanged();
                    InitializeOutputFormat();
                });
            });
        }
        /// <summary>
        /// Rebuilds every option list and reselects the stored values, on the UI thread.
        /// </summary>
        private void SupportedLanguageChanged(object n)
        {
            Task.Factory.StartNew(() =>
            {
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    Initialization();
                });
            });
        }
        /// <summary>
        /// A disconnect also switches merging off, while a connect only makes the option available
        /// and does not turn it on.
        /// </summary>
        private void IsMergeImagesSubConnected(bool connected)
        {
            MergeImagesIsEnable = connected;
            if (!connected)
            {
                ModuleParameter.MergeImages = connected;
            }
        }

        /// <summary>
        /// Any change of module handle stops a running timed capture.
        /// </summary>
        private void ModuleHandleChanged(ModuleHandleChangedEventArg model)
        {
            if (IsTiming)
            {
                StopTiming();
            }
        }

        /// <summary>
        /// Invoke blocks the sending thread until the capture action has run; the bool argument is
        /// not used.
        /// </summary>
        private void DocumentCapture(bool n)
        {
            DispatcherHelper.UIDispatcher.Invoke(() =>
            {
                ExcuteAction(ModuleType, ModuleParameter, DrawingParameter);
                CommandManager.InvalidateRequerySuggested();
            });
        }

        #endregion MessengerHandle.

        #region MethodsOne
        /// <summary>
        /// Binds the module to its settings objects. Each option group then rebuilds its option
        /// list and reselects the stored value by its enum, so ModuleParameter holds an instance
        /// from the new list. A stored value missing from the list leaves null. Interval uses ?.
        /// and so tolerates a null setting, while the other groups read their stored setting
        /// directly.
        /// </summary>
        private void Initialization()
        {
            ModuleParameter = App.Settings.DocumentModule;
            Watermark = App.Settings.DocumentWatermark;
            FullScreenParameter = App.Settings.DocumentFullScreen;
            RecordParameter = App.Settings.DocumentRecord;
            QueueParameter = App.Settings.DocumentQueue;
            DrawingParameter = App.Settings.DocumentDrawing;
            DisplayParameter = App.Settings.DocumentDisplay;

            #region
            //初始化 crop

            var cropping = ModuleParameter.Cropping.Cropping;
            CroppingOptionModels = CroppingOptionModel.CreateOptionModels();
            ModuleParameter.Cropping = CroppingOptionModels.FirstOrDefault(option => option.Cropping == cropping);

            #endregion

            #region
            //初始化 photomode

            var photoMode = ModuleParameter.Photo.PhotoMode;
            PhotoOptionModels = PhotoOptionModel.CreateOptionModels();
            ModuleParameter.Photo = PhotoOptionModels.FirstOrDefault(option => option.PhotoMode == photoMode);

            #endregion

            #region
            //初始化 timer

            var intervalTime = ModuleParameter.Interval?.IntervalTime;
            IntervalOptionModels = IntervalOptionModel.CreateOptionModels(App.Settings.IntervalOptions);
            ModuleParameter.Interval = IntervalOptionModels.FirstOrDefault(option => option.IntervalTime == intervalTime);

            #endregion

            #region
            //初始化 scan

            var scanMode = ModuleParameter.Scan.ScanMode;
            ScanOptionModels = ScanOptionModel.CreateOptionModels();
            ModuleParameter.Scan = ScanOptionModels.FirstOrDefault(option => option.ScanMode == scanMode);

            #endregion

            #region
            //初始化 outputeffect 

            var outputEffect = ModuleParameter.ImageEffect.ImageEffectMode;
            ImageEffectOptionModels = ImageEffectOptionModel.CreateOptionModels();
            ModuleParameter.ImageEffect = ImageEffectOptionModels.FirstOrDefault(option => option.ImageEffectMode == outputEffect);

            #endregion

            #region
            //初始化 nameformat

            var nameFormat = ModuleParameter.NameFormat.NameFormatMode;
            NameFormatOptionModels = NameFormatOptionModel.CreateOptionModels();
            ModuleParameter.NameFormat = NameFormatOptionModels.FirstOrDefault(option => option.NameFormatMode == nameFormat);

            #endregion

            InitializeOutputFormat();

            try
            {
                // A module without a language list falls back to the OCR languages in the app
                // settings.
                ModuleParameter.Languages = ModuleParameter.Languages != null ? ModuleParameter.Languages : App.Settings.OCRLanguages;
                LanguageOptionModels = LanguageOptionModel.CreateOptionModels();

                SelectLanguageOptions = new ObservableCollection<LanguageOptionModel>();
                // Selected languages keep the order of LanguageOptionModels, not the order of the
                // stored list.
                foreach (var language in LanguageOptionModels.Where(option => ModuleParameter.Languages.Contains(option.InternalName)).ToList())
                {
                    SelectLanguageOptions.Add(language);
                }
            }
            catch (Exception e)
            {
                DebugHelper.WriteException(e, "SelectLanguageOptions");
            }

            // Points the drawing settings at this module's parameters and watermark, so drawing
            // follows the same configuration.
            DrawingParameter.Navigation = ModuleType;
            DrawingParameter.NavigationParameterModel = ModuleParameter;
            DrawingParameter.Watermark = Watermark;


            if (ModuleParameter.Photo.PhotoMode == PhotoMode.Manual)
            {
                PhotoCaptureVisibility = Visibility.Visible;
                PhotoIntervalVisibility = Visibility.Collapsed;
            }
            else
            {

                PhotoCaptureVisibility = Visibility.Collapsed;
                PhotoIntervalVisibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// With camera option data present, the camera version's certification chooses between the
        /// OCR format list (with the extra options setting) and the default list; without it the
        /// default list is used. The current format is kept if it exists in the new list, and BMP
        /// is looked for when none was set. A lookup that finds nothing falls back to the list's
        /// first entry.
        /// </summary>
        private void InitializeOutputFormat()
        {
            if (ViewModelLocator.Instance.Camera.CameraOptionModel != null)
            {
                var format = ModuleParameter.OutputFormat == null ? OutputFormat.BMP : ModuleParameter.OutputFormat.OutputFormatMode;
                OutputFormatOptionModels = DeviceCertification.Checking(ViewModelLocator.Instance.Camera.Version)
                    ? OutputFormatOptionModel.CreateDocumentOCROptionModels(App.Settings.MoreAdditionalOption)
                    : OutputFormatOptionModel.CreateDocumentDefaultOptionModels();
                ModuleParameter.OutputFormat = OutputFormatOptionModels.FirstOrDefault(option => option.OutputFormatMode == format);
            }
            else
            {
                var format = ModuleParameter.OutputFormat == null ? OutputFormat.BMP : ModuleParameter.OutputFormat.OutputFormatMode;
                OutputFormatOptionModels = OutputFormatOptionModel.CreateDocumentDefaultOptionModels();
                ModuleParameter.OutputFormat = OutputFormatOptionModels.FirstOrDefault(option => option.OutputFormatMode == format);
            }
            if (ModuleParameter.OutputFormat == null)
            {
                ModuleParameter.OutputFormat = OutputFormatOptionModels.FirstOrDefault();
            }
        }
        #endregion
    }
}
