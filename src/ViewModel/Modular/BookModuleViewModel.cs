/*
 * Drives the book scanning module: it rebuilds option lists from saved settings, reacts to UI
 * commands for page separation, cropping, scan mode, output format and languages, captures images
 * by hand or on a timer, and exports the results. A capture runs through BeforeCapture, CaptureM
 * and AfterCapture. BeforeCapture creates record or queue entries that AfterCapture later looks up
 * by source path. AfterCapture sends Single scan mode captures to one background worker and every
 * other scan mode to a second worker. Each worker drains its own static path list and matching
 * static dictionary, and that list is also the lock for both. Export then either writes the
 * processed paths directly or first merges two pages into one file.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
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

namespace BrileRa.ViewModel.Modular
{
    public class BookModuleViewModel : BaseModuleViewModel
    {
        /// <summary>
        /// Worker for Single scan mode captures queued through ImageSrcPathList. Its completion
        /// handler hands this worker and that list to RestartWhenPending.
        /// </summary>
        public BackgroundWorker SingleImageProcessThread;

        /// <summary>
        /// Worker for the Multiple, double-page and ID card scan modes, fed through
        /// NormalSrcPathList and NormalCaptureDic.
        /// </summary>
        public BackgroundWorker MultipleImageProcessThread;

        /// <summary>
        /// Maps the source path of a Single mode capture to the record ids that BeforeCapture
        /// created for it. AfterCapture takes the entry out again, and Add throws if the same
        /// source path is still present.
        /// </summary>
        private Dictionary<string, List<string>> NormalCaptureFileDic = new Dictionary<string, List<string>>();

        /// <summary>
        /// FIFO of source paths waiting for SingleImageProcessThread. It is static, so every
        /// instance shares it, and locking on it also guards ImageCaptureDic.
        /// </summary>
        private static List<string> ImageSrcPathList = new List<string>();

        /// <summary>
        /// FIFO of source paths waiting for MultipleImageProcessThread. Locking on it also guards
        /// NormalCaptureDic.
        /// </summary>
        private static List<string> NormalSrcPathList = new List<string>();

        /// <summary>
        /// Pairs each queued Single mode capture with its record ids. The worker finds an entry by
        /// comparing the key's SrcPath with the head of ImageSrcPathList.
        /// </summary>
        private static Dictionary<CaptureModel, List<string>> ImageCaptureDic = new Dictionary<CaptureModel, List<string>>();

        /// <summary>
        /// Pairs each queued non-Single capture with the page models shown in the queue, listed in
        /// the same order as its DstPathList.
        /// </summary>
        private static Dictionary<CaptureModel, List<BasePageModel>> NormalCaptureDic = new Dictionary<CaptureModel, List<BasePageModel>>();

        private ObservableCollection<ScanOptionModel> scanOptionModels;

        private Visibility documentExportVisibility;

        private bool photoModeIsEnable;

        private bool languageIsEnable;

        private Visibility languageVisibility;

        /// <summary>
        /// Starts true. AfterCapture sets it false and the workers set it true again, and
        /// SrcCanExport requires it.
        /// </summary>
        private bool isExport = true;

        /// <summary>
        /// Set while an ID card merge task runs. Export refuses to start while it is set.
        /// </summary>
        private bool isMerging;

        /// <summary>
        /// The workers are wired and the messenger handlers registered before Initialize runs, so
        /// the handlers exist even if Initialize throws and the exception is only logged.
        /// </summary>
        public BookModuleViewModel()
        {
            this.Title = LangProvider.Instance.Book;
            this.LayoutIndex = App.Settings.BookLayoutIndex;
            this.ModuleType = ModuleType.Book;

            this.SingleImageProcessThread = new BackgroundWorker();
            this.SingleImageProcessThread.DoWork += this.SingleImageProcessThread_DoWork;
            // Each completion handler passes its own worker and its own queue, so the two
            // pipelines never share restart state.
            this.SingleImageProcessThread.RunWorkerCompleted += (sender, e) => RestartWhenPending(SingleImageProcessThread, ImageSrcPathList, e);
            this.SingleImageProcessThread.WorkerSupportsCancellation = true;

            this.MultipleImageProcessThread = new BackgroundWorker();
            this.MultipleImageProcessThread.DoWork += this.MultipleImageProcessThread_DoWork;
            this.MultipleImageProcessThread.RunWorkerCompleted += (sender, e) => RestartWhenPending(MultipleImageProcessThread, NormalSrcPathList, e);
            this.MultipleImageProcessThread.WorkerSupportsCancellation = true;

            // These handlers are called later by senders elsewhere: module initialisation, a
            // change of OCR languages, a sub camera connecting or disconnecting, and a switch of
            // module handle.
            Messenger.Default.Register<object>(this, MessageToken.BookInitialize, this.OnBookInitialize);
            Messenger.Default.Register<object>(this, MessageToken.SupportedLanguageChanged, this.OnSupportedLanguageChanged);
            Messenger.Default.Register<bool>(this, MessageToken.SubCameraStatusChanged, this.OnSubCameraStatusChanged);
            Messenger.Default.Register<ModuleHandleChangedEventArg>(this, MessageToken.ModuleHandleChanged, this.OnModuleHandleChanged);

            try
            {
                // Initialize has to come first, because OutputChanged reads
                // ModuleParameter.OutputFormat, which Initialize rebuilds.
                this.Initialize();
                this.OutputChanged();
            }
            catch (Exception ex)
            {
                DebugHelper.WriteException(ex, GlobalResources.M("5508"));
            }
        }

        public ObservableCollection<ScanOptionModel> ScanOptionModels
        {
            get
            {
                return this.scanOptionModels;
            }
            set
            {
                this.scanOptionModels = value;
                this.RaisePropertyChanged(() => this.ScanOptionModels);
            }
        }

        public Visibility DocumentExportVisibility
        {
            get
            {
                return this.documentExportVisibility;
            }
            set
            {
                this.documentExportVisibility = value;
                this.RaisePropertyChanged(() => this.DocumentExportVisibility);
            }
        }

        public bool PhotoModeIsEnable
        {
            get
            {
                return this.photoModeIsEnable;
            }
            set
            {
                this.photoModeIsEnable = value;
                this.RaisePropertyChanged(() => this.PhotoModeIsEnable);
            }
        }

        public bool LanguageIsEnable
        {
            get
            {
                return this.languageIsEnable;
            }
            set
            {
                this.languageIsEnable = value;
                this.RaisePropertyChanged(() => this.LanguageIsEnable);
            }
        }

        public Visibility LanguageVisibility
        {
            get
            {
                return this.languageVisibility;
            }
            set
            {
                this.languageVisibility = value;
                this.RaisePropertyChanged(() => this.LanguageVisibility);
            }
        }

        public bool IsExport
        {
            get
            {
                return this.isExport;
            }
            set
            {
                this.isExport = value;
                this.RaisePropertyChanged(() => this.IsExport);
            }
        }

        /// <summary>
        /// The setter raises no change notification. Export reads the flag as a guard, and the ID
        /// card merge task sets it.
        /// </summary>
        public bool IsMerging
        {
            get
            {
                return this.isMerging;
            }
            set
            {
                this.isMerging = value;
            }
        }

        /// <summary>
        /// 跨页设置改变事件
        /// </summary>
        public RelayCommand SelectedSeparateChangedCommand
        {
            get
            {
                // Each read of the property creates a new command. Changing the separation
                // rebuilds the cropping list and keeps the previous cropping type where the new
                // list offers it.
                return new RelayCommand(() =>
                {
                    ViewModelLocator.Instance.Camera.MeasureMode = false;

                    ViewModelLocator.Instance.Camera.SeparateType = ModuleParameter.Separate.Separate;

                    // Guards the read of Cropping.Cropping below when no cropping has been chosen
                    // yet.
                    if (ModuleParameter.Cropping == null)
                    {
                        ModuleParameter.Cropping = this.CroppingOptionModels[0];
                    }

                    // The type is saved before the list is replaced, because the new list holds
                    // new option objects and the old instance would no longer match.
                    CroppingType cropping = this.ModuleParameter.Cropping.Cropping;

                    // With no separation the self-defined set of cropping options applies. Every
                    // other separation type uses the standard book set.
                    if (ModuleParameter.Separate.Separate == SeparateType.None)
                    {
                        this.CroppingOptionModels = BrileRa.Models.CroppingOptionModel.CreateBookSelfDefinedOptionModels();
                    }
                    else
                    {
                        this.CroppingOptionModels = BrileRa.Models.CroppingOptionModel.CreateBookOptionModels();
                    }

                    ModuleParameter.Cropping = this.CroppingOptionModels.FirstOrDefault(option => option.Cropping == cropping);
                    // Falls back to the first option when the new list has no entry of the old
                    // type. For example, a type that only exists in the self-defined set resets to
                    // index 0 after switching to a double-page separation.
                    if (ModuleParameter.Cropping == null)
                    {
                        ModuleParameter.Cropping = this.CroppingOptionModels[0];
                    }

                    SeparateType separate = ModuleParameter.Separate.Separate;
                    switch (separate)
                    {
                        // Single-page layouts cannot use manual paging, so it is switched off and
                        // the false value is broadcast. The double-page cases only enable the
                        // toggle and leave its current value alone.
                        case SeparateType.None:
                        case SeparateType.SinglePage:
                            {
                                this.ManualPagingIsEnable = false;
                                ModuleParameter.ManualPaging = false;

                                Messenger.Default.Send<bool>(ModuleParameter.ManualPaging, MessageToken.ManualPagingChanged);
                                break;
                            }
                        case SeparateType.DoublePageLeftToRight:
                        case SeparateType.DoublePageRightToLeft:
                            {
                                this.ManualPagingIsEnable = true;
                                break;
                            }
                    }
                });
            }
        }


        /// <summary>
        /// 手动跨页改变事件
        /// </summary>
        public RelayCommand ManualPagingChangedCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Broadcasts the current ManualPaging value as it stands. OnBookInitialize
                    // also runs this command to resend the stored setting.
                    Messenger.Default.Send<bool>(ModuleParameter.ManualPaging, MessageToken.ManualPagingChanged);
                });
            }
        }


        /// <summary>
        /// 裁切区域改变事件
        /// </summary>
        public RelayCommand SelectedCroppingChangedCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Measure mode is switched off even when no cropping is selected.
                    ViewModelLocator.Instance.Camera.MeasureMode = false;

                    if (this.ModuleParameter.Cropping != null)
                    {
                        // The new cropping type is broadcast before edge restore is adjusted.
                        Messenger.Default.Send(this.ModuleParameter.Cropping.Cropping, MessageToken.SelectedCroppingChanged);
                        switch (this.ModuleParameter.Cropping.Cropping)
                        {
                            // Edge restore is only offered for the automatic and page-flattening
                            // croppings. For the other types it is disabled, and both EdgeRestore
                            // and EdgeReplace are forced to false so no stale setting carries
                            // over.
                            case CroppingType.Automatic:
                            case CroppingType.AutomaticMulti:
                            case CroppingType.PageFlattening:
                                this.EdgeRestoreIsEnable = true;
                                break;
                            case CroppingType.None:
                            case CroppingType.SelfDefined:
                            case CroppingType.ID_Document:
                            case CroppingType.SelfDefinedRectangle:
                                this.EdgeRestoreIsEnable = false;
                                ModuleParameter.EdgeRestore = false;
                                ModuleParameter.EdgeReplace = false;
                                break;
                        }
                    }
                });
            }
        }

        /// <summary>
        /// 手动设置二值阈值改变事件
        /// </summary>
        public RelayCommand<bool> ManualThresholdChangedCommand
        {
            get
            {
                return new RelayCommand<bool>((c) => {
                    // Passes the toggle's bool argument straight to the camera.
                    ViewModelLocator.Instance.Camera.ManualThreshold = c;
                });
            }
        }

        /// <summary>
        /// 单张拍摄与定时拍摄改变事件
        /// </summary>
        public RelayCommand SelectedPhotoChangedCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Manual mode shows the capture button, and every other photo mode shows the
                    // interval controls instead. Initialize applies the same rule.
                    if (this.ModuleParameter.Photo.PhotoMode == PhotoMode.Manual)
                    {
                        this.PhotoCaptureVisibility = Visibility.Visible;
                        this.PhotoIntervalVisibility = Visibility.Collapsed;
                    }
                    else
                    {
                        this.PhotoCaptureVisibility = Visibility.Collapsed;
                        this.PhotoIntervalVisibility = Visibility.Visible;
                    }
                });
            }
        }

        /// <summary>
        /// 扫描模式改变事件
        /// </summary>
        public RelayCommand SelectedScanChangedCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    this.ScanChanged();
                });
            }
        }

        /// <summary>
        /// 扫描模式改变事件
        /// </summary>
        private void ScanChanged()
        {
            // Multiple and Single re-enable every output format. The double-page and ID card modes
            // only show document export and leave format enablement unchanged. Single hides
            // document export.
            switch (this.ModuleParameter.Scan.ScanMode)
            {
                case ScanMode.Multiple:
                    {
                        this.DocumentExportVisibility = Visibility.Visible;
                        this.SetAllOutputFormatIsEnableToTrue();
                        break;
                    }
                case ScanMode.DoubleHorzontal:
                case ScanMode.DoubleVertical:
                case ScanMode.ScanIdCard:
                    {
                        this.DocumentExportVisibility = Visibility.Visible;
                        break;
                    }
                case ScanMode.Single:
                    {
                        this.DocumentExportVisibility = Visibility.Collapsed;
                        this.SetAllOutputFormatIsEnableToTrue();
                        break;
                    }
            }
            // The follow-up updates run after the switch, and the mode is broadcast last so
            // listeners see the updated visibility.
            this.OutputChanged();
            this.SetPhotoModeIsEnable();
            Messenger.Default.Send(new ScanChangedEventArg { Scan = this.ModuleParameter.Scan.ScanMode }, MessageToken.NavigationScanChanged);
        }

        /// <summary>
        /// 设置所有输出格式可用
        /// </summary>
        public void SetAllOutputFormatIsEnableToTrue()
        {
            // Sets ItemIsEnable on every entry of the current OutputFormatOptionModels list.
            foreach (var item in this.OutputFormatOptionModels)
            {
                item.ItemIsEnable = true;
            }
        }

        /// <summary>
        /// 输出语言 改变事件
        /// </summary>
        private void OutputChanged()
        {
            // Image formats and plain PDF show the language picker only when AutoRotate is on. The
            // OCR-based formats always show it, and the remaining listed formats hide it. For
            // example, PDF with AutoRotate off gives Collapsed and disabled. A format not listed
            // here leaves both properties as they were.
            switch (ModuleParameter.OutputFormat.OutputFormatMode)
            {
                case OutputFormat.JPG:
                case OutputFormat.BMP:
                case OutputFormat.PNG:
                case OutputFormat.PDF:
                    if (ModuleParameter.AutoRotate)
                    {
                        this.LanguageVisibility = Visibility.Visible;
                        this.LanguageIsEnable = true;
                    }
                    else
                    {
                        this.LanguageVisibility = Visibility.Collapsed;
                        this.LanguageIsEnable = false;
                    }
                    break;
                case OutputFormat.PDF_Searchable:
                case OutputFormat.PDF_Text:
                case OutputFormat.Text:
                case OutputFormat.Word:
                case OutputFormat.Excel:
                    this.LanguageVisibility = Visibility.Visible;
                    this.LanguageIsEnable = true;
                    break;
                case OutputFormat.TIF:
                case OutputFormat.AVI:
                case OutputFormat.WMV:
                case OutputFormat.FLV:
                case OutputFormat.MP4:
                case OutputFormat.Excel_JPG:
                case OutputFormat.Text_JPG:
                case OutputFormat.Epub:
                case OutputFormat.Epub_Text:
                    this.LanguageVisibility = Visibility.Collapsed;
                    this.LanguageIsEnable = false;
                    break;
            }
        }

        private void SetPhotoModeIsEnable()
        {
            // Ensures a cropping is set before its type is read.
            if (this.ModuleParameter.Cropping == null)
            {
                this.ModuleParameter.Cropping = this.CroppingOptionModels[0];
            }
            // Photo modes are only offered for Single or Multiple scans whose cropping is not
            // AutomaticMulti. For example, Multiple with AutomaticMulti disables them.
            if ((this.ModuleParameter.Scan.ScanMode == ScanMode.Multiple || this.ModuleParameter.Scan.ScanMode == ScanMode.Single) && this.ModuleParameter.Cropping.Cropping != CroppingType.AutomaticMulti)
            {
                this.PhotoModeIsEnable = true;
            }
            else
            {
                this.SetPhotoModeIsEnableToFalse();
            }
        }

        public void SetPhotoModeIsEnableToFalse()
        {
            // Resets the photo mode to the first option, which is null if the option list is
            // empty, and then disables the selector.
            this.ModuleParameter.Photo = PhotoOptionModels.FirstOrDefault();
            this.PhotoModeIsEnable = false;
        }
        

        /// <summary>
        /// 输出语言 改变事件
        /// </summary>
        public RelayCommand SelectedOutputChangedCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    OutputChanged();
                });
            }
        }

        /// <summary>
        /// 输出语言 改变事件
        /// </summary>
        public RelayCommand LanguagesLostFocusCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Rebuilds the language list from the current selection each time the picker
                    // loses focus. Items that are not LanguageOptionModel are skipped.
                    this.ModuleParameter.Languages.Clear();
                    foreach (var item in this.SelectLanguageOptions)
                    {
                        var language = item as LanguageOptionModel;
                        if (language != null)
                        {
                            this.ModuleParameter.Languages.Add(language.InternalName);
                        }
                    }
                });
            }
        }


        /// <summary>
        /// 拍照按钮
        /// </summary>
        public RelayCommand CaptureCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // A null cropping is replaced with the first option before capturing, because
                    // the capture path reads ModuleParameter.Cropping.
                    if (ModuleParameter.Cropping == null)
                    {
                        ModuleParameter.Cropping = CroppingOptionModels[0];
                    }
                    this.ExcuteAction(ModuleType, ModuleParameter, DrawingParameter);
                    // Asks WPF to re-evaluate CanExecute on the UI thread so the button states
                    // refresh after the action.
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        CommandManager.InvalidateRequerySuggested();
                    });
                }, () =>
                {
                    // Both the CaptureButtonIsEnable flag and the CaptureButtonCanIsEnable check
                    // must allow the capture.
                    return this.CaptureButtonIsEnable && CaptureButtonCanIsEnable();
                });
            }
        }

        /// <summary>
        /// 启动定时拍照命令
        /// </summary>
        public RelayCommand StartTimingCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    this.StartTiming();
                }, () =>
                {
                    return this.CanStartTiming();
                });
            }
        }

        /// <summary>
        /// 启动定时拍照
        /// </summary>
        public void StartTiming()
        {
            // IsTiming is set before the camera starts, so that the guard in AutoCaptureCallback
            // lets the first callback through.
            IsTiming = true;
            Messenger.Default.Send(IsTiming, MessageToken.ShadeLayerChanged);
            PhotoStartTimingIsVisble = false;
            PhotoStopTimingIsVisble = true;
            // Auto passes 1 and Timer passes 0 as the first argument, with the same interval and
            // callback. Any other photo mode starts nothing, although the flags and buttons above
            // have already switched to the timing state.
            switch (ModuleParameter.Photo.PhotoMode)
            {
                case PhotoMode.Auto:
                    ViewModelLocator.Instance.Camera.StartAutoCapture(1, ModuleParameter.Interval.IntervalTime, this.AutoCaptureCallback);
                    break;
                case PhotoMode.Timer:
                    ViewModelLocator.Instance.Camera.StartAutoCapture(0, ModuleParameter.Interval.IntervalTime, this.AutoCaptureCallback);
                    break;
            }
        }

        /// <summary>
        /// 启动定时拍照按钮可用设置
        /// </summary>
        /// <returns></returns>
        public bool CanStartTiming()
        {
            return this.CaptureButtonCanIsEnable();
        }

        /// <summary>
        /// 停止定时拍照命令
        /// </summary>
        public RelayCommand StopTimingCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    this.StopTiming();
                }, () =>
                {
                    return this.CanStopTiming();
                });
            }
        }

        /// <summary>
        /// 停止定时拍照
        /// </summary>
        public void StopTiming()
        {
            try
            {
                // IsTiming is cleared before the camera stops, so a callback still in progress
                // returns at its IsTiming checks.
                this.IsTiming = false;
                ViewModelLocator.Instance.Camera.StopAutoCapture();
                this.PhotoStartTimingIsVisble = true;
                this.PhotoStopTimingIsVisble = false;
                Messenger.Default.Send(IsTiming, MessageToken.ShadeLayerChanged);
                // Resets the progress shown by ProcessValueChanged listeners to 0.
                Messenger.Default.Send(0, MessageToken.ProcessValueChanged);
            }
            catch (Exception ex)
            {
                DebugHelper.WriteException(ex, GlobalResources.M("1"));
            }
        }

        /// <summary>
        /// 停止定时拍照按钮可用设置
        /// </summary>
        /// <returns></returns>
        public bool CanStopTiming()
        {
            // Stopping is allowed whenever no capture is in progress, whether or not timing is
            // active.
            return !Capturing;
        }


        /// <summary>
        /// 保存按钮
        /// </summary>
        public RelayCommand ExportCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // The export list is built when the command runs, not when it was created.
                    this.ExportFunc(this.ModuleType, this.ModuleParameter, this.GetExportList());
                }, () =>
                {
                    return this.SrcCanExport();
                });
            }
        }

        /// <summary>
        /// 保存按钮可用设置
        /// </summary>
        /// <returns></returns>
        private bool SrcCanExport()
        {
            // The double-page and ID card modes need exactly two paths, and every other mode needs
            // at least one. All modes also require no timing, a connected camera and IsExport. For
            // example, DoubleVertical with one page captured gives a count of 1 and blocks export.
            // An exception is logged, and the initial true is returned.
            var canExport = true;
            try
            {
                if (ModuleParameter.Scan.ScanMode == ScanMode.DoubleHorzontal || ModuleParameter.Scan.ScanMode == ScanMode.ScanIdCard)
                {
                    canExport = !IsTiming && GetExportList().Count == 2 && ViewModelLocator.Instance.Camera.CamConnected && IsExport;
                }
                else if (ModuleParameter.Scan.ScanMode == ScanMode.DoubleVertical)
                {
                    canExport = !IsTiming && GetExportList().Count == 2 && ViewModelLocator.Instance.Camera.CamConnected && IsExport;
                }
                else
                {
                    canExport = !IsTiming && GetExportList().Count > 0 && ViewModelLocator.Instance.Camera.CamConnected && IsExport;
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteException(ex, GlobalResources.M("5"));
            }
        
            return canExport;
        }

        public void ExportFunc(ModuleType navigaionEunm, ModuleParameterModel navigationParameter, List<string> srcPathList)
        {
            // Builds a fresh capture model from the current module parameters. UpdateServiceModel
            // can reject it, and in that case nothing is exported.
            var captureModel = CaptureFactory.CreateServiceModel(navigaionEunm, navigationParameter, this.DrawingParameter);
            if (this.UpdateServiceModel(ref captureModel))
            {
                captureModel.IsImage = FileHelper.CheckIsImage(captureModel);
                this.Export(true, captureModel, srcPathList);
            }
        }

        /// <summary>
        /// 保存图像
        /// </summary>
        /// <param name="isShowProcess"></param>
        /// <param name="captureModel"></param>
        /// <param name="srcPathList"></param>
        /// <returns></returns>
        private bool Export(bool isShowProcess, CaptureModel captureModel, List<string> srcPathList)
        {
            // Single and Multiple export the given paths directly. DoubleHorzontal and
            // DoubleVertical merge the first two paths into outPath and export that one file.
            // ScanIdCard does its merge and export asynchronously, with the export on the UI
            // thread after a successful merge.
            var bReturn = false;
            try
            {
                // Only one ID card merge may be in flight at a time.
                if (IsMerging)
                {
                    return false;
                }

                ScanMode scanMode = captureModel.ScanModel;
                // Every merge mode writes to this temporary path.
                string outPath = PathHelper.CreateSrcTempleImageFilePath(captureModel.Navigation, captureModel.ChildPath);

                MergeMode mergeMode = MergeMode.None;

                switch (scanMode)
                {
                    case ScanMode.Single:
                    case ScanMode.Multiple:
                        bReturn = ExportHelper.Export(srcPathList, captureModel, isShowProcess);
                        break;
                    case ScanMode.DoubleHorzontal:
                        mergeMode = MergeMode.DoubleHorizontal;
                        break;
                    case ScanMode.DoubleVertical:
                        mergeMode = MergeMode.DoubleVertical;
                        break;
                    case ScanMode.ScanIdCard:
                        Task.Factory.StartNew(() => {
                            this.IsMerging = true;
                            // The precondition is at least two paths, first side at index 0 and
                            // second side at index 1.
                            return ImageProcessHelper.MergeIdCard(srcPathList[0], srcPathList[1], outPath);
                        }).ContinueWith(task =>
                        {
                            this.IsMerging = false;
                            if (task.Result)
                            {
                                // The caller's list is changed in place, so after a successful
                                // merge it holds only the merged file.
                                srcPathList.Clear(); 
                                srcPathList.Add(outPath);      
                                DispatcherHelper.CheckBeginInvokeOnUI(() => {
                                    bReturn = ExportHelper.Export(srcPathList, captureModel, isShowProcess);
                                });                               
                            }
                        });                     
                        break;
                }

                if (mergeMode != MergeMode.None)
                {                        
                    // A failed merge returns false and leaves srcPathList untouched.
                    if (!ImageProcessHelper.ToolBar_Merge(srcPathList[0], srcPathList[1], outPath, mergeMode))
                    {
                        return false;
                    }
                    // 单双页，需清空残留数据
                    srcPathList.Clear();
                    srcPathList.Add(outPath);
                    bReturn = ExportHelper.Export(srcPathList, captureModel, isShowProcess);
                }                
            }
            catch (Exception ex)
            {
                DebugHelper.WriteException(ex, GlobalResources.M("512"));
            }

            return bReturn;
        }


        /// <summary>
        /// 获取输出列表
        /// </summary>
        /// <returns></returns>
        public List<string> GetExportList()
        {           
            // Single mode always gets an empty list here.
            var list = new List<string>();

            if (ModuleParameter.Scan.ScanMode == ScanMode.Multiple)
            {
                // In Multiple mode nothing is returned while any queue item is still processing.
                // This empty result also makes SrcCanExport false. Once processing ends, the
                // checked items are returned in queue order, so three items with two checked give
                // two paths.
                if (QueueParameter.MultiFileCollection.FirstOrDefault(x => x.IsProcessing) == null)
                {
                    list = QueueParameter.MultiFileCollection.Where(x => x.IsExportChecked).ToList().Select(x => x.FileInfo.Path).ToList();
                }
            }
            else if (ModuleParameter.Scan.ScanMode == ScanMode.DoubleHorzontal || ModuleParameter.Scan.ScanMode == ScanMode.DoubleVertical || ModuleParameter.Scan.ScanMode == ScanMode.ScanIdCard)
            {
                foreach (var item in QueueParameter.MergeFileCollection)
                {
                    // Skips the merge placeholders for page A and page B, items without a path,
                    // and items still processing. SrcCanExport therefore sees 2 only when both
                    // real pages are ready.
                    if (item.FileInfo != null && !string.IsNullOrEmpty(item.FileInfo.Path) && item.FileInfo.Path != DataConsts.MergePageTypeA && item.FileInfo.Path != DataConsts.MergePageTypeB && !item.IsProcessing)
                    {
                        list.Add(item.FileInfo.Path);
                    }
                }
                return list;
            }

            return list;
        }

        /// <summary>
        /// 自动拍照拍照回调
        /// </summary>
        /// <param name="val"></param>
        private void AutoCaptureCallback(int val)
        {
            // Callbacks that arrive after StopTiming are ignored.
            if (!IsTiming)
            {
                return;
            }
            // Each value is forwarded as progress. A value of 0 is the point at which a capture is
            // triggered.
            Messenger.Default.Send(val, MessageToken.ProcessValueChanged);
            if (val == 0)
            {
                // 100ms等待连拍定时器处理结束
                Thread.Sleep(100);
                // The stop button is disabled while the capture is queued, and the final step of
                // the method re-enables it after every callback.
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    this.StopTimingButtonIsEnable = false;
                });
                // Checked again after the sleep, so a stop that happens during the 100 ms skips
                // the capture.
                if (!IsTiming)
                { 
                    return;
                }
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    this.ExcuteAction(ModuleType, ModuleParameter, DrawingParameter);
                });
            }
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                this.StopTimingButtonIsEnable = true;
            });
        }

        private void Initialize()
        {
            // Points this module at the book-specific settings objects held by App.Settings.
            ModuleParameter = App.Settings.BookModule;
            Watermark = App.Settings.BookWatermark;
            FullScreenParameter = App.Settings.BookFullScreen;
            RecordParameter = App.Settings.BookRecord;
            QueueParameter = App.Settings.BookQueue;
            DrawingParameter = App.Settings.BookDrawing;
            DisplayParameter = App.Settings.BookDisplay;

            // Each option group follows the same steps: save the stored enum value, rebuild the
            // option list, then reselect the option with that value. If the value is absent from
            // the new list, FirstOrDefault leaves the parameter null.
            SeparateType separate = this.ModuleParameter.Separate.Separate;
            SeparateOptionModels = BrileRa.Models.SeparateOptionModel.CreateOptionModels();
            ModuleParameter.Separate = this.SeparateOptionModels.FirstOrDefault(option => option.Separate == separate);


            // Cropping is rebuilt after Separate, because the list of choices depends on the
            // separation type.
            CroppingType cropping = this.ModuleParameter.Cropping.Cropping;
            if (ModuleParameter.Separate.Separate == SeparateType.None)
            {
                this.CroppingOptionModels = BrileRa.Models.CroppingOptionModel.CreateBookSelfDefinedOptionModels();
            }
            else
            {
                this.CroppingOptionModels = BrileRa.Models.CroppingOptionModel.CreateBookOptionModels();
            }
            ModuleParameter.Cropping = this.CroppingOptionModels.FirstOrDefault(option => option.Cropping == cropping);

            PhotoMode photo = this.ModuleParameter.Photo.PhotoMode;
            PhotoOptionModels = BrileRa.Models.PhotoOptionModel.CreateOptionModels();
            ModuleParameter.Photo = this.PhotoOptionModels.FirstOrDefault(option => option.PhotoMode == photo);

            // A missing Interval yields a null intervalTime. That matches no option, so Interval
            // ends up null.
            int? intervalTime = this.ModuleParameter.Interval?.IntervalTime;
            IntervalOptionModels = BrileRa.Models.IntervalOptionModel.CreateOptionModels(App.Settings.IntervalOptions);
            ModuleParameter.Interval = this.IntervalOptionModels.FirstOrDefault(option => option.IntervalTime == intervalTime);

            ScanMode scanMode = this.ModuleParameter.Scan.ScanMode;
            ScanOptionModels = BrileRa.Models.ScanOptionModel.CreateBookOptionModels();
            ModuleParameter.Scan = this.ScanOptionModels.FirstOrDefault(option => option.ScanMode == scanMode);

            ImageEffect imageEffect = this.ModuleParameter.ImageEffect.ImageEffectMode;
            ImageEffectOptionModels = BrileRa.Models.ImageEffectOptionModel.CreateOptionModels();
            ModuleParameter.ImageEffect = this.ImageEffectOptionModels.FirstOrDefault(option => option.ImageEffectMode == imageEffect);

            NameFormat nameFormat = this.ModuleParameter.NameFormat.NameFormatMode;
            NameFormatOptionModels = BrileRa.Models.NameFormatOptionModel.CreateOptionModels();
            ModuleParameter.NameFormat = this.NameFormatOptionModels.FirstOrDefault(option => option.NameFormatMode == nameFormat);

            //输出格式设置中 光学字符识别
            FillRecognition();

            // 输出语言工具
            try
            {
                // When the module has no language list of its own, the application-wide OCR
                // languages are used.
                ModuleParameter.Languages = (ModuleParameter.Languages != null) ? ModuleParameter.Languages : App.Settings.OCRLanguages;
                LanguageOptionModels = LanguageOptionModel.CreateOptionModels();

                SelectLanguageOptions = new ObservableCollection<LanguageOptionModel>();
                // The selection follows the order of LanguageOptionModels, not the stored order,
                // and keeps only names that are present in both.
                foreach (var item in LanguageOptionModels.Where(option => ModuleParameter.Languages.Contains(option.InternalName)).ToList())
                {
                    SelectLanguageOptions.Add(item);
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteException(ex, GlobalResources.M("2"));
            }

            // Links the drawing parameters to this module's type, parameters and watermark, so
            // drawing uses the same settings objects.
            this.DrawingParameter.Navigation = this.ModuleType;
            this.DrawingParameter.NavigationParameterModel = this.ModuleParameter;
            this.DrawingParameter.Watermark = this.Watermark;
            if (this.ModuleParameter.Photo.PhotoMode == PhotoMode.Manual)
            {
                this.PhotoCaptureVisibility = Visibility.Visible;
                this.PhotoIntervalVisibility = Visibility.Collapsed;
            }
            else
            {
                this.PhotoCaptureVisibility = Visibility.Collapsed;
                this.PhotoIntervalVisibility = Visibility.Visible;
            }
        }

        private void FillRecognition()
        {
            // The OCR-capable format list, including the additional options setting, is only
            // offered when camera options exist and DeviceCertification.Checking passes for the
            // camera version. Otherwise the default list is used.
            if (ViewModelLocator.Instance.Camera.CameraOptionModel != null)
            {
                // When no format is stored, BMP is the one to reselect.
                var saveOutputFormat = this.ModuleParameter.OutputFormat == null ? OutputFormat.BMP : this.ModuleParameter.OutputFormat.OutputFormatMode;
                this.OutputFormatOptionModels = DeviceCertification.Checking(ViewModelLocator.Instance.Camera.Version) ? OutputFormatOptionModel.CreateDocumentOCROptionModels(App.Settings.MoreAdditionalOption) : OutputFormatOptionModel.CreateDocumentDefaultOptionModels();
                ModuleParameter.OutputFormat = this.OutputFormatOptionModels.FirstOrDefault(option => option.OutputFormatMode == saveOutputFormat);
            }
            else
            {
                var saveOutputFormat = this.ModuleParameter.OutputFormat == null ? OutputFormat.BMP : this.ModuleParameter.OutputFormat.OutputFormatMode;
                this.OutputFormatOptionModels = OutputFormatOptionModel.CreateDocumentDefaultOptionModels();
                ModuleParameter.OutputFormat = this.OutputFormatOptionModels.FirstOrDefault(option => option.OutputFormatMode == saveOutputFormat);
            }


            // If the saved format is not in the rebuilt list, the first entry is chosen instead.
            if (this.ModuleParameter.OutputFormat == null)
            {
                ModuleParameter.OutputFormat = this.OutputFormatOptionModels.FirstOrDefault();
            }
        }

        #region Single Capture

        /// <summary>
        /// 拍摄之前事件
        /// 将图像放入图像列表
        /// </summary>
        public override bool BeforeCapture(CaptureModel captureModel, List<BasePageModel> pageModels)
        {
            // Returning false cancels the capture. That happens when UpdateServiceModel rejects
            // the model or any step throws.
            try
            {
                List<string> recordIds = new List<string>();
                if (!this.UpdateServiceModel(ref captureModel))
                {
                    return false;
                }
                switch (captureModel.ScanModel)
                {
                    case ScanMode.Single:
                        // In Single mode IsImage decides the route. Image output gets one record
                        // and one temporary destination for each crop rectangle. Document output
                        // gets one final DstPath, one temporary destination for each rectangle and
                        // a single processing record. Either way the record ids are stored under
                        // SrcPath for AfterCapture.
                        captureModel.IsImage = FileHelper.CheckIsImage(captureModel);
                        if (ViewModelLocator.Instance.Camera.SubConnected)
                        {
                            SubCaptureProcess.BeforeSingleCapture(captureModel);
                        }
                        if (captureModel.IsImage)
                        {
                            // For example, two crop rectangles give two records and two entries in
                            // DstPathList, which AfterCaptureforImage later pairs by index.
                            for (int i = 0; i < captureModel.CroppingModel.ListRect.Count; i++)
                            {
                                this.BeforeCaptureForImage(captureModel, ref recordIds);
                            }
                            // Add throws if this source path is already waiting. The catch below
                            // then turns that into false.
                            this.NormalCaptureFileDic.Add(captureModel.SrcPath, recordIds);
                        }
                        else
                        {
                            captureModel.DstPath = PathHelper.GetFinalFilePath(captureModel, false);
                            for (int i = 0; i < captureModel.CroppingModel.ListRect.Count; i++)
                            {
                                string dstPath = PathHelper.CreateDstTempleImageFilePath(captureModel.SrcPath);
                                captureModel.DstPathList.Add(dstPath);
                            }

                            var updateId = Guid.NewGuid().ToString();
                            Messenger.Default.Send(new RecordAddItemEventArg(updateId)
                            {
                                IsImage = captureModel.IsImage,
                                IsProcess = true,
                                ItemPath = captureModel.DstPath,
                                ModelType = NetModelType.Single
                            }, MessageToken.RecordAddItem);
                            recordIds.Add(updateId);
                            this.NormalCaptureFileDic.Add(captureModel.SrcPath, recordIds);
                        }
                        break;
                    case ScanMode.DoubleHorzontal:
                    case ScanMode.DoubleVertical:
                    case ScanMode.ScanIdCard:
                        {
                            // Each double-page or ID card capture adds one merge page, and it is
                            // that page which is announced to the queue.
                            var merge = MergePageFactory.CreateMergePage();
                            pageModels.Add(merge);
                            captureModel.DstPathList.Add(PathHelper.CreateDstTempleImageFilePath(captureModel.Navigation, captureModel.ChildPath));
                            captureModel.DisplayPathList.Add(PathHelper.CreateDisplayTempleImageFilePath(captureModel.Navigation, captureModel.ChildPath));
                            Messenger.Default.Send(new QueueCollectionChangedEventArgs
                            {
                                FileModel = pageModels.First()
                            }, MessageToken.QueueCollectionChanged);
                        }
                        break;
                    case ScanMode.Multiple:
                        {
                            // One queue page is created for each crop rectangle, keeping
                            // pageModels aligned by index with DstPathList and DisplayPathList.
                            for (int i = 0; i < captureModel.CroppingModel.ListRect.Count; i++)
                            {
                                this.BeforeCaptureForPdf(captureModel, pageModels);
                            }

                            if (ViewModelLocator.Instance.Camera.SubConnected)
                            {
                                SubCaptureProcess.BeforeMultiCapture(captureModel);
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteException(ex, GlobalResources.M("1540133947"));
                return false;
            }
            return true;
        }

        /// <summary>
        /// 拍摄事件
        /// </summary>
        public override bool CaptureM(CaptureModel captureModel, List<BasePageModel> pageModelList)
        {
            // The capture button is disabled for the duration of the capture, and AfterCapture
            // re-enables it.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                CaptureButtonIsEnable = false;
            });
            try
            {
                // Only the main camera's result is returned. The sub camera capture runs after it
                // when the sub camera is connected.
                bool captured = ViewModelLocator.Instance.Camera.ManualCapture(captureModel.SrcPath);
                if (ViewModelLocator.Instance.Camera.SubConnected)
                {
                    ViewModelLocator.Instance.Camera.ManualCaptureSubcap(captureModel.SubCameraSrcPath);
                }
                return captured;
            }
            catch (Exception ex)
            {
                DebugHelper.WriteException(ex, GlobalResources.M("1"));
                return false;
            }
        }

        /// <summary>
        /// 拍摄之后事件
        /// 将图像从图像列表取出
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
                // FirstOrDefault yields a pair with a null key when no entry matches, and the
                // IsNullOrEmpty check then skips queuing.
                var fileList = this.NormalCaptureFileDic.FirstOrDefault(o => o.Key == captureModel.SrcPath);
                if (!string.IsNullOrEmpty(fileList.Key))
                {
                    this.BeforeProcPagingImage(captureModel, fileList.Value);
                    this.NormalCaptureFileDic.Remove(fileList.Key);
                }
            }
            else
            {
                // Non-Single captures wait 500 ms and re-enable the capture button a second time
                // before queuing for the multiple worker.
                Thread.Sleep(500);
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    this.CaptureButtonIsEnable = true;
                    CommandManager.InvalidateRequerySuggested();
                });
                this.BeforeProcPagingPdf(captureModel, pageModels);
            }
            if (ViewModelLocator.Instance.Camera.SubConnected)
            {
                SubCaptureProcess.AfterCapture(captureModel);
            }
        }

        private void BeforeProcPagingPdf(CaptureModel captureModel, List<BasePageModel> pageModels)
        {
            // Stamps the capture's source path on each page model before it is queued.
            foreach (BasePageModel item in pageModels)
            {
                item.SrcPath = captureModel.SrcPath;
            }
            // The enqueue and the IsBusy check run together on the UI thread, with the enqueue
            // under the shared lock.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                lock (BookModuleViewModel.NormalSrcPathList)
                {
                    BookModuleViewModel.NormalSrcPathList.Add(captureModel.SrcPath);
                    BookModuleViewModel.NormalCaptureDic.Add(captureModel, pageModels);
                }
                if (!MultipleImageProcessThread.IsBusy)
                {
                    IsImageProcess = true;
                    MultipleImageProcessThread.RunWorkerAsync();
                }
            });
        }

        /// <summary>
        /// 开始处理图像
        /// </summary>
        /// <param name="captureModel"></param>
        /// <param name="pageModels"></param>
        private void BeforeProcPagingImage(CaptureModel captureModel, List<string> pageModels)
        {
            // The path and its dictionary entry are added under one lock, so the worker never sees
            // the path without its entry.
            lock (BookModuleViewModel.ImageSrcPathList)
            {
                BookModuleViewModel.ImageSrcPathList.Add(captureModel.SrcPath);
                BookModuleViewModel.ImageCaptureDic.Add(captureModel, pageModels);
                // If the worker is still running it picks up this item in its loop or its
                // completion handler, so it is not started again.
                if (!SingleImageProcessThread.IsBusy)
                {
                    IsImageProcess = true;
                    SingleImageProcessThread.RunWorkerAsync();
                }
            }
        }

        private string BeforeCaptureForImage(CaptureModel captureModel, ref List<string> recordIds)
        {
            // Creates a temporary destination derived from the source path and announces a new
            // record. The destination and the id are appended together, so DstPathList and
            // recordIds stay aligned by index.
            string dstPath = PathHelper.CreateDstTempleImageFilePath(captureModel.SrcPath);
            var updateId = Guid.NewGuid().ToString();
            Messenger.Default.Send(new RecordAddItemEventArg(updateId)
            {
                IsImage = captureModel.IsImage,
                ModelType = NetModelType.Single
            }, MessageToken.RecordAddItem);
            captureModel.DstPathList.Add(dstPath);
            recordIds.Add(updateId);

            if (!captureModel.IsImage)
            {
                Messenger.Default.Send(new RecordUpdateItemEventArg(updateId)
                {
                    ItemPath = captureModel.DstPath
                }, MessageToken.RecordUpdateItem);
            }

            return updateId;
        }

        private void BeforeCaptureForPdf(CaptureModel captureModel, List<BasePageModel> pageModels)
        {
            // Each call adds one page with export to the queue, together with its destination and
            // display paths. The multiple worker relies on this index alignment between pageModels
            // and DstPathList.
            var multiModel = MultiPageFactory.CreateMultiPageWithExport();
            pageModels.Add(multiModel);

            captureModel.DstPathList.Add(PathHelper.CreateDstTempleImageFilePath(captureModel.Navigation, captureModel.ChildPath));
            captureModel.DisplayPathList.Add(PathHelper.CreateDisplayTempleImageFilePath(captureModel.Navigation, captureModel.ChildPath));

            Messenger.Default.Send(new QueueCollectionChangedEventArgs
            {
                FileModel = multiModel
            }, MessageToken.QueueCollectionChanged);
        }

        /// <summary>
        /// 开始执行处理队列
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SingleImageProcessThread_DoWork(object sender, DoWorkEventArgs e)
        {
            // Keeps draining the queue until it is empty, including items added while it runs.
            while (ImageSrcPathList.Count > 0)
            {
                this.IsImageProcess = true;
                this.IsExport = true;

                KeyValuePair<CaptureModel, List<string>> item = new KeyValuePair<CaptureModel, List<string>>();

                #region 获取图像的路径与文件列表
                lock (ImageSrcPathList)
                {
                    // Takes the oldest path and its matching capture under the lock, then removes
                    // the path so it is taken only once.
                    item = ImageCaptureDic.First(x => x.Key.SrcPath == ImageSrcPathList[0]);
                    if (ImageSrcPathList.Count > 0)
                    {
                        ImageSrcPathList.RemoveAt(0);
                    }
                }
                #endregion

                CaptureModel captureModel = item.Key;
                List<string> recordIds = item.Value;
                // Document output has a single record, so only the first id is used on that route.
                string recordId = recordIds[0];

                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    this.CaptureButtonIsEnable = false;
                });

                try
                {
                    // The source image is loaded into a Bitmap before BeforeProcess runs on the
                    // capture model.
                    captureModel.Src = new Bitmap(captureModel.SrcPath);
                    ModularProcess.BeforeProcess(captureModel);

                    if (captureModel.IsImage)
                    {
                        this.AfterCaptureforImage(captureModel, recordIds);
                    }
                    else
                    {
                        this.AfterCaptureforPdf(captureModel, recordId);
                    }
                }
                catch (Exception ex)
                {
                    DebugHelper.WriteException(ex, GlobalResources.M("1974424696"));
                }
                finally
                {
                    // The finally block runs even when processing throws. It removes the
                    // dictionary entry, disposes the model on another task, and re-enables capture
                    // and export on the UI thread.
                    lock (ImageSrcPathList)
                    {
                        BookModuleViewModel.ImageCaptureDic.Remove(captureModel);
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
                    GC.Collect();
                }
            }

            // Reached once the queue is empty. Processing is marked finished and cancellation is
            // requested on the worker.
            this.IsImageProcess = false;
            SingleImageProcessThread.CancelAsync();
        }

        private void AfterCaptureforImage(CaptureModel captureModel, List<string> recordIds)
        {
            // recordIds must hold at least as many ids as DstList, one for each crop rectangle
            // created in BeforeCapture. Each output gets begin, update and end messages under its
            // own id.
            for (int i = 0; i < captureModel.DstList.Count; i++)
            {
                string recordId = recordIds[i];
                Messenger.Default.Send(new RecordBeginItemProcessEventArg(recordId), MessageToken.RecordBeginItemProcess);

                ImageProcessHelper.ImageProcess(captureModel, i);
                string path = PathHelper.GetFinalFilePath(captureModel, false);
                // The file name of the first output, without its extension, is stored as
                // MultiCroppingFileName before the later outputs are written.
                if (i == 0)
                {
                    captureModel.MultiCroppingFileName = Path.GetFileNameWithoutExtension(path);
                }
                ImageProcessHelper.ImageOutput(captureModel.DstList[i], path, captureModel.OutputInfo.OutputFormat, captureModel.xDPI, captureModel.yDPI, 100);

                Messenger.Default.Send(new RecordUpdateItemEventArg(recordId)
                {
                    ItemPath = path
                }, MessageToken.RecordUpdateItem);

                Messenger.Default.Send(new RecordEndItemProcessEventArg(recordId, true), MessageToken.RecordEndItemProcess);
            }
        }

        private void AfterCaptureforPdf(CaptureModel captureModel, string recordId)
        {
            for (int i = 0; i < captureModel.DstPathList.Count; i++)
            {
                // Processes each destination slot. Slots whose processed image is null are not
                // saved.
                ImageProcessHelper.ImageProcess(captureModel, i);
                if (captureModel.DstList[i] != null)
                {
                    int quality = 100;
                    // PDF output takes its quality from the compression type, and every other
                    // format is saved at 100.
                    if (captureModel.OutputInfo.OutputFormat == OutputFormat.PDF)
                    {
                        quality = ExportHelper.GetPDFQuality(captureModel.CompressionType);
                    }
                    ImageProcessHelper.SaveImage(captureModel.DstList[i], captureModel.DstPathList[i], captureModel.xDPI, captureModel.yDPI, quality);
                }
            }

            // When the sub camera is connected and images are not being merged, its image is
            // exported as an extra page.
            if (ViewModelLocator.Instance.Camera.SubConnected && !captureModel.IsMergeImages)
            {
                captureModel.DstPathList.Add(captureModel.SubCameraSrcPath);
            }

            // Exports without a progress display. For double-page modes Export replaces
            // DstPathList with the merged file.
            this.Export(false, captureModel, captureModel.DstPathList);

            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                Messenger.Default.Send(new RecordEndItemProcessEventArg(recordId, true), MessageToken.RecordEndItemProcess);
                // The record is ended in every case. If the final file does not exist, an OCR
                // warning is shown instead of a path update.
                if (File.Exists(captureModel.DstPath))
                {
                    Messenger.Default.Send(new RecordUpdateItemEventArg(recordId)
                    {
                        ItemPath = captureModel.DstPath
                    }, MessageToken.RecordUpdateItem);
                }
                else
                {
                    HandyControl.Controls.Growl.Warning(LangProvider.Instance.OCRWarningInfo, "");
                }
            });
        }

        private void MultipleImageProcessThread_DoWork(object sender, DoWorkEventArgs e)
        {
            // Same draining loop as the single worker, but over NormalSrcPathList and page models.
            while (NormalSrcPathList.Count > 0)
            {
                this.IsImageProcess = true;
                this.IsExport = true;

                KeyValuePair<CaptureModel, List<BasePageModel>> item = new KeyValuePair<CaptureModel, List<BasePageModel>>();
                #region 获取图像的路径与文件列表

                lock (NormalSrcPathList)
                {
                    item = NormalCaptureDic.First(x => x.Key.SrcPath == NormalSrcPathList[0]);
                    if (NormalSrcPathList.Count > 0)
                    {
                        NormalSrcPathList.RemoveAt(0);
                    }
                }
                #endregion

                CaptureModel captureModel = item.Key;
                List<BasePageModel> pageModels = item.Value;
                BasePageModel pageModel = null;
                try
                {
                    captureModel.Src = new Bitmap(captureModel.SrcPath);

                    // Point data from BeforeProcess is copied onto page i only when an entry
                    // exists at that index, so a shorter list leaves the remaining pages
                    // unchanged.
                    List<ImageInfoModel> imageInfoList = ModularProcess.BeforeProcess(captureModel);

                    for (int i = 0; i < captureModel.DstPathList.Count; i++)
                    {
                        if (imageInfoList.Count > i)
                        {
                            PointHelper.CopyPointFromImageInfoModel(pageModels[i], imageInfoList[i]);
                        }
                    }

                    for (int i = 0; i < captureModel.DstList.Count; i++)
                    {
                        try
                        {
                            // Invoke waits until the UI marks the page as processing, so the flag
                            // is visible before the heavy work starts.
                            pageModel = pageModels[i];
                            // 开始处理队列
                            DispatcherHelper.UIDispatcher.Invoke(() =>
                            {
                                pageModel.IsProcessing = true;
                                CommandManager.InvalidateRequerySuggested();
                            });

                            ImageProcessHelper.ImageProcess(captureModel, i);
                            if (captureModel.OutputInfo.OutputFormat == OutputFormat.PDF)
                            {
                                ExportHelper.GetPDFQuality(captureModel.CompressionType);
                            }
                            // Saves at quality 100 whatever the output format.
                            ImageProcessHelper.SaveImage(captureModel.DstList[i], captureModel.DstPathList[i], captureModel.xDPI, captureModel.yDPI, 100);


                            // 设置处理队列对应元素数据
                            UpdateTempProcessComplete.UpdateTempUi(pageModel, captureModel, captureModel.DstPathList[i]);
                        }
                        catch (Exception ex)
                        {
                            DebugHelper.WriteException(ex, GlobalResources.M("1795900261"));
                            // A failure on one page marks only that page complete, and the loop
                            // goes on with the next page.
                            if (pageModel != null)
                            {
                                pageModel.IsProcessing = false;
                                pageModel.IsProcessComplate = true;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    DebugHelper.WriteException(ex, GlobalResources.M("134217491"));
                    this.ProcessComplete(captureModel, pageModel);
                }
                finally
                {
                    CommandManager.InvalidateRequerySuggested();
                    // Runs after every item, including after the catch above. It finishes the last
                    // page touched and releases the capture.
                    this.ProcessComplete(captureModel, pageModel);
                    GC.Collect();
                }
            }

            // Reached once the queue is empty. Processing is marked finished and cancellation is
            // requested on the worker.
            IsImageProcess = false;
            MultipleImageProcessThread.CancelAsync();
        }

        /// <summary>
        /// 完成处理队列
        /// </summary>
        /// <param name="captureModel"></param>
        /// <param name="pageModel"></param>
        private void ProcessComplete(CaptureModel captureModel, BasePageModel pageModel)
        {
            // A null page model is skipped, and the capture is still removed and disposed.
            if (pageModel != null)
            {
                pageModel.IsProcessing = false;
                pageModel.IsProcessComplate = true;
            }

            lock (NormalSrcPathList)
            {
                // The entry is removed under the same lock that guards the queue, and only when a
                // capture with the same source path is present.
                if (NormalCaptureDic.Any(o => o.Key.SrcPath == captureModel.SrcPath))
                {
                    NormalCaptureDic.Remove(captureModel);
                }
            }
            Task.Factory.StartNew(() =>
            {
                captureModel.Dispose();
            });
        }
        #endregion

        private void OnBookInitialize(object obj)
        {
            // Ensures an output format is selected before the handlers below read it.
            if (this.ModuleParameter.OutputFormat == null)
            {
                this.ModuleParameter.OutputFormat = this.OutputFormatOptionModels.FirstOrDefault();
            }
            this.MergeImagesIsEnable = ViewModelLocator.Instance.Camera.SubConnected;
            // Replays the stored settings through the normal change handlers on a background task,
            // in this order: cropping, separation, manual paging, scan mode, then recognition
            // formats.
            Task.Factory.StartNew(() =>
            {
                this.SelectedCroppingChangedCommand.Execute(null);
                this.SelectedSeparateChangedCommand.Execute(null);
                this.ManualPagingChangedCommand.Execute(null);
                this.ScanChanged();
                this.FillRecognition();
            });
        }

        private void OnSupportedLanguageChanged(object obj)
        {
            Task.Factory.StartNew(() =>
            {
                // Initialize rebuilds the option lists that the view binds to, so it is marshalled
                // to the UI thread.
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    this.Initialize();
                });
            });
        }

        private void OnSubCameraStatusChanged(bool connected)
        {
            // Merging is only offered while the sub camera is connected. A disconnect also
            // switches merging off, while a connect leaves the setting as it was.
            this.MergeImagesIsEnable = connected;
            if (!connected)
            {
                this.ModuleParameter.MergeImages = connected;
            }
        }

        private void OnModuleHandleChanged(ModuleHandleChangedEventArg arg)
        {
            // Switching module handle stops any timed capture so that it does not keep running in
            // the background.
            if (this.IsTiming)
            {
                this.StopTiming();
            }
        }
    }
}
