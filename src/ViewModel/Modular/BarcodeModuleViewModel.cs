/*
 * Drives the barcode capture module. It loads the module's saved options into selectable lists,
 * reacts to option changes from the view, and runs manual or timed captures through the base
 * class's capture pipeline. BeforeCapture reserves destination paths and record-list keys for each
 * crop and parks the keys in _capturedDicPaths under the source image path. AfterCapture moves
 * that entry into a static queue and starts a BackgroundWorker. The worker drains the queue: it
 * saves each crop, decodes barcodes from the saved file, then renames images, appends text or
 * Excel rows, or builds a PDF. Record-list changes go out as Messenger messages, and most UI-bound
 * flags are set through the dispatcher.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using HandyControl.Controls;
using DorlanoScan.Core;
using DorlanoScan.Engine;
using BrileRa.Converter;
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
    /// <summary>
    ///     条形码模块视图控制器
    /// </summary>
    public class BarcodeModuleViewModel : BaseModuleViewModel
    {
        #region 处理队列

        /// <summary>
        ///     后处理集合线程
        /// </summary>
        public BackgroundWorker SingleImageProcessThread;

        /// <summary>
        ///     后处理队列
        /// </summary>
        private Dictionary<string, List<string>> _capturedDicPaths;

        #endregion 处理队列

        /// <summary>
        ///     条码扫描方式选项集合
        /// </summary>
        private ObservableCollection<BarcodeScanOptionModel> _scanOptionModels;

        /// <summary>
        ///     条码条码选项集合
        /// </summary>
        private ObservableCollection<BarcodeFormatOptionModel> _barcodeFormatOptionModels;

        /// <summary>
        /// Backs CroppingIsEnabled. OnSelectedScanChanged clears it while the scan mode is
        /// URLAccess, because that mode pins cropping to Automatic, and sets it again for every
        /// other mode.
        /// </summary>
        private bool _croppingIsEnabled;

        /// <summary>
        ///     条形码模块视图控制器构造函数
        /// </summary>
        public BarcodeModuleViewModel()
        {
            // Must exist before any capture runs, since BeforeCapture adds to it and AfterCapture
            // reads from it for the same source path.
            _capturedDicPaths = new Dictionary<string, List<string>>();
            _croppingIsEnabled = true;
            Title = LangProvider.Instance.Barcode;
            LayoutIndex = App.Settings.BarcodeLayoutIndex;
            ModuleType = ModuleType.Barcode;
            // Created once per instance, but it drains the static queue shared by all instances.
            // EnqueueProcessCaptureModel starts it only when IsBusy is false.
            SingleImageProcessThread = new BackgroundWorker();
            SingleImageProcessThread.DoWork += BarcodePostProcess_DoWork;
            // The completion handler hands the worker and the shared queue to the base class's
            // RestartWhenPending, so entries added while DoWork was finishing are not left
            // waiting.
            SingleImageProcessThread.RunWorkerCompleted += (sender, e) => RestartWhenPending(SingleImageProcessThread, CroppingCaptureModelQueue, e);
            // Needed because DoWork calls CancelAsync when it ends, and BackgroundWorker throws
            // InvalidOperationException from CancelAsync unless cancellation support is switched
            // on.
            SingleImageProcessThread.WorkerSupportsCancellation = true;
            // Each message token is bound to one handler in the ServerForUI region. Registering
            // with this instance as recipient ties the subscriptions to this view model.
            Messenger.Default.Register<object>(this, MessageToken.BarcodeInitialize, OnBarcodeInitialize);
            Messenger.Default.Register<object>(this, MessageToken.SupportedLanguageChanged, OnSupportedLanguageChanged);
            Messenger.Default.Register<ModuleHandleChangedEventArg>(this, MessageToken.ModuleHandleChanged, OnModuleHandleChanged);
            Messenger.Default.Register<bool>(this, MessageToken.BarcodeCapture, OnBarcodeCapture);
            try
            {
                // Runs after the worker and message registrations exist, so a failure here still
                // leaves a view model that can receive messages.
                InitializeModule();
            }
            catch (Exception ex)
            {
                // A failed initialisation marks the device busy instead of letting the exception
                // escape the constructor.
                StatusModel.GetInstance().SetDeviceBusy(true);
                DebugHelper.WriteException(ex);
            }
        }

        /// <summary>
        ///     条码扫描方式选项集合
        /// </summary>
        public ObservableCollection<BarcodeScanOptionModel> ScanOptionModels
        {
            get => _scanOptionModels;
            set
            {
                _scanOptionModels = value;
                RaisePropertyChanged(() => ScanOptionModels);
            }
        }

        /// <summary>
        ///     条码格式选项集合
        /// </summary>
        public ObservableCollection<BarcodeFormatOptionModel> BarcodeFormatOptionModels
        {
            get => _barcodeFormatOptionModels;
            set
            {
                _barcodeFormatOptionModels = value;
                RaisePropertyChanged(() => BarcodeFormatOptionModels);
            }
        }

        /// <summary>
        ///     裁切使能
        /// </summary>
        public bool CroppingIsEnabled
        {
            get => _croppingIsEnabled;
            set
            {
                _croppingIsEnabled = value;
                RaisePropertyChanged(() => CroppingIsEnabled);
            }
        }

        /// <summary>
        ///     选择裁剪命令
        /// </summary>
        public RelayCommand SelectedCroppingChangedCommand => new RelayCommand(OnSelectedCroppingChanged);

        /// <summary>
        ///     选择扫描方式目变化
        /// </summary>
        public RelayCommand SelectedScanChangedCommand => new RelayCommand(OnSelectedScanChanged);

        /// <summary>
        ///     识别类型变化
        /// </summary>
        public RelayCommand BarCodeFormatChangedCommand => new RelayCommand(OnBarcodeFormatChanged);

        /// <summary>
        ///     选择拍摄方式变化
        /// </summary>
        public RelayCommand SelectedPhotoChangedCommand => new RelayCommand(OnSelectedPhotoChanged);

        #region OperationCommand

        /// <summary>
        ///     拍摄命令
        /// </summary>
        public RelayCommand CaptureCommand => new RelayCommand(Capture, CanCapture);

        /// <summary>
        ///     开始定时命令
        /// </summary>
        public RelayCommand StartTimingCommand => new RelayCommand(StartTiming, CanStartTiming);

        /// <summary>
        ///     停止定时命令
        /// </summary>
        public RelayCommand StopTimingCommand => new RelayCommand(StopTiming, CanStopTiming);

        #endregion OperationCommand

        #region PrivateMethod

        /// <summary>
        /// Resets the camera's measure and separation modes, broadcasts the chosen cropping type,
        /// and then decides whether edge restoration may be offered. Only the two automatic
        /// cropping types enable it. The manual and document types disable it and also clear
        /// EdgeRestore and EdgeReplace, so no stale setting survives the switch. A cropping type
        /// not listed here leaves all three values unchanged.
        /// </summary>
        private void OnSelectedCroppingChanged()
        {
            ViewModelLocator.Instance.Camera.MeasureMode = false;
            ViewModelLocator.Instance.Camera.SeparateType = SeparateType.None;
            Messenger.Default.Send(ModuleParameter.Cropping.Cropping, MessageToken.SelectedCroppingChanged);
            var cropping = ModuleParameter.Cropping.Cropping;
            switch (cropping)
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

        /// <summary>
        /// URLAccess forces the 2D format and Automatic cropping and locks the cropping selector.
        /// Any other mode only unlocks the selector and keeps the current format and cropping. If
        /// the wanted option is absent from its list, FirstOrDefault leaves the parameter null.
        /// </summary>
        private void OnSelectedScanChanged()
        {
            if (ModuleParameter.BarcodeScan.ScanMode == BarcodeScan.URLAccess)
            {
                ModuleParameter.BarcodeFormat =
                    BarcodeFormatOptionModels.FirstOrDefault(x => x.BarCodeFormat == BarcodeFormat.D2Barcode);
                ModuleParameter.Cropping =
                    CroppingOptionModels.FirstOrDefault(x => x.Cropping == CroppingType.Automatic);
                CroppingIsEnabled = false;
            }
            else
            {
                CroppingIsEnabled = true;
            }
        }

        /// <summary>
        /// Keeps scan mode and file naming consistent with the chosen symbology. A 1D format cannot
        /// stay in URLAccess mode, so the scan option falls back to the first entry, and every name
        /// format is enabled again. A 2D format moves a BarCode name format to the second name
        /// option and then disables the BarCode option. Other formats leave everything unchanged.
        /// </summary>
        private void OnBarcodeFormatChanged()
        {
            var barcode = ModuleParameter.BarcodeFormat.BarCodeFormat;
            switch (barcode)
            {
                case BarcodeFormat.D1Barcode:
                    if (ModuleParameter.BarcodeScan.ScanMode == BarcodeScan.URLAccess)
                    {
                        // First throws if ScanOptionModels is empty, so this relies on
                        // InitializeModule having filled it.
                        ModuleParameter.BarcodeScan = ScanOptionModels.First();
                    }
                    foreach (var nameFormatOptionModel in NameFormatOptionModels)
                    {
                        nameFormatOptionModel.ItemIsEnable = true;
                    }
                    break;
                case BarcodeFormat.D2Barcode:
                    if (ModuleParameter.NameFormat.NameFormatMode == NameFormat.BarCode)
                        ModuleParameter.NameFormat = NameFormatOptionModels[1];
                    SetNameFormatItemIsEnable();
                    break;
            }
        }

        /// <summary>
        /// Only disables the BarCode name option and never re-enables any item. Re-enabling is left
        /// to the 1D branch of OnBarcodeFormatChanged.
        /// </summary>
        public void SetNameFormatItemIsEnable()
        {
            foreach (var nameFormatOptionModel in NameFormatOptionModels)
            {
                if (nameFormatOptionModel.NameFormatMode != NameFormat.BarCode) continue;

                nameFormatOptionModel.ItemIsEnable = false;
            }
        }

        /// <summary>
        /// Manual mode shows the capture button and hides the interval selector; Auto, Timer and
        /// any other mode do the reverse. InitializeModule applies the same rule when settings are
        /// loaded.
        /// </summary>
        private void OnSelectedPhotoChanged()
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

        /// <summary>
        /// Passes the current module type, parameters and drawing settings to the base
        /// ExcuteAction. The same call is made by timed and message-triggered captures.
        /// </summary>
        private void Capture()
        {
            ExcuteAction(ModuleType, ModuleParameter, DrawingParameter);
        }

        /// <summary>
        /// Both the bound flag and the base check must allow it. CaptureM clears the flag and
        /// AfterCapture or the worker's finally block sets it again.
        /// </summary>
        private bool CanCapture()
        {
            return CaptureButtonIsEnable && CaptureButtonCanIsEnable();
        }

        /// <summary>
        /// IsTiming is set first so that OnAutoCaptureProgress accepts the callbacks that
        /// StartAutoCapture begins producing. Auto and Timer differ only in the first argument
        /// passed to the camera. Any other photo mode only changes the flags and the button
        /// visibility and starts nothing.
        /// </summary>
        public void StartTiming()
        {
            IsTiming = true;
            Messenger.Default.Send(IsTiming, MessageToken.ShadeLayerChanged);
            PhotoStartTimingIsVisble = false;
            PhotoStopTimingIsVisble = true;
            switch (ModuleParameter.Photo.PhotoMode)
            {
                case PhotoMode.Auto:
                    ViewModelLocator.Instance.Camera.StartAutoCapture(1, ModuleParameter.Interval.IntervalTime,
                       OnAutoCaptureProgress);
                    break;
                case PhotoMode.Timer:
                    ViewModelLocator.Instance.Camera.StartAutoCapture(0, ModuleParameter.Interval.IntervalTime,
                        OnAutoCaptureProgress);
                    break;
            }
        }

        /// <summary>
        /// Timing can start whenever the base capture check allows it, whatever the capture button
        /// flag says.
        /// </summary>
        public bool CanStartTiming()
        {
            return CaptureButtonCanIsEnable();
        }

        /// <summary>
        /// IsTiming is cleared before the camera is stopped, so a progress callback that is still
        /// in flight returns early instead of triggering another capture. Sending 0 on
        /// ProcessValueChanged resets the progress display. Any failure is logged and not rethrown,
        /// because OnModuleHandleChanged also calls this method.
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
            catch (Exception ex)
            {
                DebugHelper.WriteException(ex, @"定时拍摄停止失败 CameraCaptureButtonCommand");
            }
        }

        /// <summary>
        /// Stopping is refused while a capture is in progress.
        /// </summary>
        public bool CanStopTiming()
        {
            return !Capturing;
        }

        #region 定时拍摄回调

        /// <summary>
        ///     定时拍摄的进度回调
        /// </summary>
        /// <param name="value"></param>
        private void OnAutoCaptureProgress(int value)
        {
            // Called by the camera's auto-capture loop, apparently off the UI thread, since it
            // sleeps and then marshals work to the dispatcher. Each value is forwarded as
            // progress. A value of 0 marks the moment to shoot: the stop button is disabled,
            // IsTiming is checked again after the 100 ms pause in case StopTiming ran meanwhile,
            // and the capture is queued.
            if (!IsTiming)
            {
                return;
            }
            Messenger.Default.Send(value, MessageToken.ProcessValueChanged);
            if (value == 0)
            {
                Thread.Sleep(100);
                DispatcherHelper.CheckBeginInvokeOnUI(DisableStopTimingButton);
                if (!IsTiming)
                {
                    return;
                }
                // CheckBeginInvokeOnUI queues work on the dispatcher when called from another
                // thread. ExecuteTimedCapture is queued before EnableStopTimingButton, so the stop
                // button comes back only after the capture has been dispatched.
                DispatcherHelper.CheckBeginInvokeOnUI(ExecuteTimedCapture);
            }
            DispatcherHelper.CheckBeginInvokeOnUI(EnableStopTimingButton);
        }

        #endregion 定时拍摄回调

        #endregion PrivateMethod

        #region BaseModuleViewModel

        /// <summary>
        ///     视图控制器的初始化
        /// </summary>
        private void InitializeModule()
        {
            // Loads every settings group for the barcode module. OnSupportedLanguageChanged runs
            // this again, so it must also work when the lists already exist.
            ModuleParameter = App.Settings.BarcodeModule;
            Watermark = App.Settings.BarcodeWatermark;
            FullScreenParameter = App.Settings.BarcodeFullScreen;
            RecordParameter = App.Settings.BarcodeRecord;
            QueueParameter = App.Settings.BarcodeQueue;
            DrawingParameter = App.Settings.BarcodeDrawing;
            DisplayParameter = App.Settings.BarcodeDisplay;

            // Each option list follows the same pattern: remember the saved enum value, build a
            // fresh option list, and then reselect the option with the same value so the parameter
            // points at an entry of the new list. If no entry matches, the parameter becomes null.
            var cropping = ModuleParameter.Cropping.Cropping;
            CroppingOptionModels = CroppingOptionModel.CreateOptionModels();
            ModuleParameter.Cropping = CroppingOptionModels.FirstOrDefault(option => option.Cropping == cropping);

            var photo = ModuleParameter.Photo.PhotoMode;
            PhotoOptionModels = PhotoOptionModel.CreateOptionModels();
            ModuleParameter.Photo = PhotoOptionModels.FirstOrDefault(option => option.PhotoMode == photo);

            // The null-conditional lets a missing Interval through. The lookup then compares
            // against null and normally finds nothing, leaving Interval null.
            var interval = ModuleParameter.Interval?.IntervalTime;
            IntervalOptionModels = IntervalOptionModel.CreateOptionModels(App.Settings.IntervalOptions);
            ModuleParameter.Interval = IntervalOptionModels.FirstOrDefault(option => option.IntervalTime == interval);

            var scan = ModuleParameter.BarcodeScan.ScanMode;
            ScanOptionModels = BarcodeScanOptionModel.CreateOptionModels();
            ModuleParameter.BarcodeScan = ScanOptionModels.FirstOrDefault(option => option.ScanMode == scan);

            var barcode = ModuleParameter.BarcodeFormat.BarCodeFormat;
            BarcodeFormatOptionModels = BarcodeFormatOptionModel.CreateOptionModels();
            ModuleParameter.BarcodeFormat =
                BarcodeFormatOptionModels.FirstOrDefault(option => option.BarCodeFormat == barcode);

            var imageEffect = ModuleParameter.ImageEffect.ImageEffectMode;
            ImageEffectOptionModels = ImageEffectOptionModel.CreateOptionModels();
            ModuleParameter.ImageEffect =
                ImageEffectOptionModels.FirstOrDefault(option => option.ImageEffectMode == imageEffect);

            var outputFormat = ModuleParameter.OutputFormat.OutputFormatMode;
            // Uses the barcode-specific output list, which determines which OutputFormat cases
            // BeforeCapture and UpdatePreviewItems can actually receive.
            OutputFormatOptionModels = OutputFormatOptionModel.CreateBarcodeOptionModels();
            ModuleParameter.OutputFormat =
                OutputFormatOptionModels.FirstOrDefault(option => option.OutputFormatMode == outputFormat);

            var nameFormat = ModuleParameter.NameFormat.NameFormatMode;
            // Uses the barcode-specific name list; OnBarcodeFormatChanged later depends on the
            // BarCode entry and the second entry of this list.
            NameFormatOptionModels = NameFormatOptionModel.CreateBarcodeOptionModels();
            ModuleParameter.NameFormat =
                NameFormatOptionModels.FirstOrDefault(option => option.NameFormatMode == nameFormat);

            // Links the drawing parameters to this module's type, parameters and watermark, so the
            // Capture call has all three.
            DrawingParameter.Navigation = ModuleType;
            DrawingParameter.NavigationParameterModel = ModuleParameter;
            DrawingParameter.Watermark = Watermark;
            // Reads Photo without a null check, so an unmatched photo option makes this throw. In
            // the constructor that exception is caught and the device is marked busy.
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
        #region PipeLine function

        /// <summary>
        ///     捕获之前的回调方法，更新CaptureModel，裁切模型，检测相机可用和磁盘等。
        /// </summary>
        public override bool BeforeCapture(CaptureModel captureModel, List<BasePageModel> pageModelList)
        {
            // Any exception, including a duplicate source path at the final Add, is logged and
            // turns into false.
            try
            {
                // A false result from the base model update aborts the capture before any path or
                // record item is created.
                if (UpdateServiceModel(ref captureModel) == false)
                {
                    return false;
                }
                // Collects record-list keys in the order they are created. The worker later picks
                // one key per crop by index, so this order has to match the order of DstPathList.
                var childFolderPaths = new List<string>();
                // 每个输出格式的保存方式不一样
                switch (captureModel.OutputInfo.OutputFormat)
                {
                    case OutputFormat.JPG:
                    case OutputFormat.BMP:
                    case OutputFormat.PNG:
                        // One temporary destination path and one image record item per crop
                        // rectangle. For example, two rectangles give two paths and two keys.
                        GenerateExplorerItem(childFolderPaths, captureModel); //创建图片预览文件夹。
                        captureModel.IsImage = true;
                        break;

                    case OutputFormat.PDF:
                        captureModel.IsImage = false;
                        // The PDF is first written under a GUID name in the current folder.
                        // UpdatePdfPreviewItem later copies it to its final name and replaces the
                        // record item.
                        captureModel.DstPath =
                            Path.Combine(
                                RecordParameter.CurrentFolderPath,
                                $@"{Guid.NewGuid()}{ExtensionNames.StandardPdfExtension}");
                        // Reserves one temporary image per crop; all of them are merged into the
                        // single PDF.
                        foreach (var unused in captureModel.CroppingModel.ListRect)
                        {
                            var dstPath = PathHelper.CreateDstTempleImageFilePath(captureModel.SrcPath);
                            captureModel.DstPathList.Add(dstPath);
                        }
                        var pdfPreviewItemKey = PathHelper.GetItemKey();
                        Messenger.Default.Send(
                            new RecordAddItemEventArg(pdfPreviewItemKey)
                            {
                                ItemPath = captureModel.DstPath,
                                IsImage = false,
                                ModelType = NetModelType.Single
                            }, MessageToken.RecordAddItem);
                        // A PDF records just one key, which every crop of the worker's loop
                        // shares.
                        childFolderPaths.Add(pdfPreviewItemKey);
                        break;

                    case OutputFormat.Text:
                        // Text output reserves images through the Navigation and ChildPath
                        // overload and shows one folder preview for the text folder instead of
                        // per-image items.
                        foreach (var unused in captureModel.CroppingModel.ListRect)
                        {
                            var dstPath = PathHelper.CreateDstTempleImageFilePath(captureModel.Navigation, captureModel.ChildPath);
                            captureModel.DstPathList.Add(dstPath);
                        }
                        CreateFolderPreview(childFolderPaths, captureModel, App.Settings.TXTFolder);
                        break;

                    case OutputFormat.Text_JPG:
                        GenerateExplorerItem(childFolderPaths, captureModel);
                        // The folder preview comes after the image keys. IsImage is set back to
                        // true afterwards because CreateFolderPreview sets it to false.
                        CreateFolderPreview(childFolderPaths, captureModel, App.Settings.TXTFolder);
                        captureModel.IsImage = true;
                        break;

                    case OutputFormat.Excel:
                        // Same layout as Text, with the Excel folder as the preview target.
                        foreach (var unused in captureModel.CroppingModel.ListRect)
                        {
                            var dstPath = PathHelper.CreateDstTempleImageFilePath(captureModel.Navigation, captureModel.ChildPath);
                            captureModel.DstPathList.Add(dstPath);
                        }
                        CreateFolderPreview(childFolderPaths, captureModel, App.Settings.ExcelFolder);
                        break;

                    case OutputFormat.Excel_JPG:
                        // Same ordering as Text_JPG: image keys first, then the Excel folder key,
                        // then IsImage restored to true.
                        GenerateExplorerItem(childFolderPaths, captureModel);
                        CreateFolderPreview(childFolderPaths, captureModel, App.Settings.ExcelFolder);
                        captureModel.IsImage = true;
                        break;
                }
                // 将子元素进行记录，方便等图像处理完成后更改命名
                _capturedDicPaths.Add(captureModel.SrcPath, childFolderPaths);
            }
            catch (Exception ex)
            {
                DebugHelper.WriteException(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        ///     采集图像核心处理过程
        /// </summary>
        public override bool CaptureM(CaptureModel captureModel, List<BasePageModel> pageModelList)
        {
            // The capture button is disabled on the UI thread before the camera is triggered.
            // AfterCapture re-enables it.
            DispatcherHelper.CheckBeginInvokeOnUI(DisableCaptureButton);
            try
            {
                // The camera writes the frame to SrcPath. That file is what the worker later loads
                // into a Bitmap.
                var result = ViewModelLocator.Instance.Camera.ManualCapture(captureModel.SrcPath);
                return result;
            }
            catch (Exception ex)
            {
                DebugHelper.WriteException(ex);
                return false;
            }
        }

        /// <summary>
        ///     捕获之后的回调方法，图像处理放在此处，但注意异常情况
        /// </summary>
        public override void AfterCapture(CaptureModel captureModel, List<BasePageModel> pageModelList)
        {
            // The button is re-enabled as soon as the frame is taken, and the command states are
            // re-queried. Post-processing continues in the background.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                CaptureButtonIsEnable = true;
                CommandManager.InvalidateRequerySuggested();
            });
            // A missing entry gives the default pair, whose Key is null, so the check below skips
            // captures whose BeforeCapture never recorded keys.
            var processedCaptureDicItem =
                _capturedDicPaths.FirstOrDefault(o => o.Key == captureModel.SrcPath);
            if (!string.IsNullOrEmpty(processedCaptureDicItem.Key))
            {
                EnqueueProcessCaptureModel(captureModel, processedCaptureDicItem.Value);
                // Removed only after enqueueing, so the keys move from the pending dictionary to
                // the worker's queue without a gap.
                _capturedDicPaths.Remove(processedCaptureDicItem.Key);
            }
        }

        #region AfterCapture辅助函数

        /// <summary>
        ///     生成图像预览图片
        /// </summary>
        /// <param name="childFolderPaths"></param>
        /// <param name="captureModel"></param>
        private void GenerateExplorerItem(List<string> childFolderPaths, CaptureModel captureModel)
        {
            // Adds one temporary destination path and one record key per crop rectangle, in the
            // same order. The record item is sent without a path; UpdateJPGPreviewItem fills the
            // path in later with RecordUpdateItem.
            foreach (var unused in captureModel.CroppingModel.ListRect)
            {
                var dstPath = PathHelper.CreateDstTempleImageFilePath(captureModel.SrcPath);
                captureModel.DstPathList.Add(dstPath);
                var itemKey = PathHelper.GetItemKey();
                childFolderPaths.Add(itemKey);
                Messenger.Default.Send(new RecordAddItemEventArg(itemKey)
                {
                    IsImage = true,
                    ModelType = NetModelType.Single
                }, MessageToken.RecordAddItem);
            }
        }

        /// <summary>
        ///     生成文件夹预览
        /// </summary>
        /// <param name="folders"></param>
        /// <param name="captureModel"></param>
        /// <param name="desPath"></param>
        public void CreateFolderPreview(List<string> folders, CaptureModel captureModel, string desPath)
        {
            // Marks the capture as non-image so the record item is shown as a folder. The item
            // points at the module folder joined with the given subfolder name, and its key is
            // appended after any image keys already in the list.
            captureModel.IsImage = false;
            var destination = Path.Combine(captureModel.CurrentModuleFolderPath, desPath);
            var queueItemKey = PathHelper.GetItemKey();
            folders.Add(queueItemKey);
            Messenger.Default.Send(new RecordAddItemEventArg(queueItemKey)
            {
                IsImage = captureModel.IsImage,
                IsProcess = false,
                ItemPath = destination
            }, MessageToken.RecordAddItem);
        }

        #endregion AfterCapture辅助函数

        #endregion

        #endregion

        #region 裁切后处理

        /// <summary>
        /// 队列
        /// </summary>
        private static List<string> CroppingCaptureModelQueue;

        /// <summary>
        ///     捕获队列字典
        /// </summary>
        private static Dictionary<CaptureModel, List<string>> CroppingCaptureModelDicQueue;

        /// <summary>
        /// 静态构造函数
        /// </summary>
        static BarcodeModuleViewModel()
        {
            // Both collections are static, so every instance of this view model shares one queue.
            // The list is also the lock object for both collections.
            CroppingCaptureModelQueue = new List<string>();
            CroppingCaptureModelDicQueue = new Dictionary<CaptureModel, List<string>>();
        }

        /// <summary>
        /// 部分保存文件归类结束，得到新的名字后触发的队列事件
        /// </summary>
        private void EnqueueProcessCaptureModel(CaptureModel captureModel, List<string> childPaths)
        {
            // Adding the path and its model under one lock keeps the two collections in step for
            // the worker, which pairs them by source path.
            lock (CroppingCaptureModelQueue)
            {
                // The list keeps arrival order and the dictionary keeps the model with its record
                // keys; the worker takes the oldest path and looks up its model.
                CroppingCaptureModelQueue.Add(captureModel.SrcPath);
                CroppingCaptureModelDicQueue.Add(captureModel, childPaths); // 进队列
                // The worker is started only when it is idle. A worker that is already running
                // drains the new entry in its own while loop or restarts in its completion handler.
                if (!SingleImageProcessThread.IsBusy)
                {
                    IsImageProcess = true;
                    SingleImageProcessThread.RunWorkerAsync();
                }
            }
        }

        /// <summary>
        /// 文件保存之前创建临时文件路径
        /// </summary>
        /// <param name="captureModel"></param>
        /// <param name="childPaths"></param>
        /// <returns></returns>
        private string CreateTempImageFile(CaptureModel captureModel, ref List<string> childPaths)
        {
            // 创建临时图像文件路径
            var dstTemplPath = PathHelper.CreateDstTempleImageFilePath(captureModel.SrcPath);
            // Creates a temporary destination path and a fresh GUID record key, registers a record
            // item for it, and appends both to the capture's lists in the same order. For
            // non-image output the new item is pointed at DstPath right away. The key is returned
            // so the caller can address the item later.
            var itemKey = Guid.NewGuid().ToString();
            Messenger.Default.Send(new RecordAddItemEventArg(itemKey)
            {
                IsImage = captureModel.IsImage,
                ModelType = NetModelType.Single
            }, MessageToken.RecordAddItem);
            captureModel.DstPathList.Add(dstTemplPath);
            childPaths.Add(itemKey);
            // 修改预览图时使用
            if (!captureModel.IsImage)
            {
                Messenger.Default.Send(new RecordUpdateItemEventArg(itemKey)
                {
                    ItemPath = captureModel.DstPath
                }, MessageToken.RecordUpdateItem);
            }
            return itemKey;
        }

        /// <summary>
        /// 整个工作过程都在队列中工作执行
        /// </summary>
        private void BarcodePostProcess_DoWork(object sender, DoWorkEventArgs e)
        {
            // 处理队列图片，保存图像，时间、计数器、识别结果等
            while (CroppingCaptureModelQueue.Count > 0)
            {
                // The loop count is read outside the lock. Entries added while an item is
                // processed are picked up on the next pass.
                KeyValuePair<CaptureModel, List<string>> captureModelPaths;
                captureModelPaths = new KeyValuePair<CaptureModel, List<string>>();
                lock (CroppingCaptureModelQueue)
                {
                    // Looks up the dictionary entry whose model has the oldest queued source path.
                    // First throws if the two collections are out of step.
                    captureModelPaths = CroppingCaptureModelDicQueue.First(o => o.Key.SrcPath == CroppingCaptureModelQueue[0]);
                    if (CroppingCaptureModelQueue.Count > 0)
                    {
                        CroppingCaptureModelQueue.RemoveAt(0);
                    }
                }
                var captureModel = captureModelPaths.Key;
                var outChildPaths = captureModelPaths.Value;
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    // The capture button stays disabled while this item is processed and is
                    // re-enabled in the finally block.
                    CaptureButtonIsEnable = false;
                });
                try
                {
                    // Loads the captured frame from disk. ModularProcess.BeforeProcess is then run
                    // on the model before the crop loop reads DstList.
                    captureModel.Src = new Bitmap(captureModel.SrcPath);
                    ModularProcess.BeforeProcess(captureModel); //主动调用子类完成各自的输出功能

                    for (var i = 0; i < captureModel.DstList.Count; i++)
                    {
                        // For image output outChildPaths holds one key per crop rectangle, in the
                        // order BeforeCapture added them, and DstPathList is filled in the same
                        // order; Text_JPG and Excel_JPG append a folder-preview key after them.
                        // PDF, Text and Excel record a single key, which every crop shares.
                        var itemKey = outChildPaths[Math.Min(i, outChildPaths.Count - 1)];
                        // Marks the record item as busy before the crop is processed and saved.
                        Messenger.Default.Send(new RecordBeginItemProcessEventArg(itemKey), MessageToken.RecordBeginItemProcess);
                        ImageProcessHelper.ImageProcess(captureModel, i);
                        // Saves crop i to its reserved path at quality 100. The barcode is then
                        // decoded from this saved file, not from memory.
                        ImageProcessHelper.SaveImage(captureModel.DstList[i], captureModel.DstPathList[i], captureModel.xDPI, captureModel.yDPI, 100);
                        var barcodeResult = GetBarCodeResult(captureModel, captureModel.DstPathList[i]);
                        // Picks one of three outcomes. No result means not found. A non-PDF output
                        // renames the file or appends rows. A PDF output builds and renames the
                        // document. Plain image output not named by barcode skips decoding and
                        // gets a single empty string back, so it still takes the second branch.
                        if (barcodeResult.Length == 0)
                        {
                            BarcodeNotFound(captureModel, itemKey);
                        }
                        else if (captureModel.OutputInfo.OutputFormat != OutputFormat.PDF)
                        {
                            UpdatePreviewItems(barcodeResult, captureModel, i, itemKey);
                        }
                        else
                        {
                            UpdatePdfResult(captureModel, barcodeResult, itemKey);
                        }
                        DispatcherHelper.CheckBeginInvokeOnUI(() =>
                        {
                            // The per-crop end message is sent only when there are several keys.
                            // With a single key, the item is ended elsewhere: by
                            // UpdateJPGPreviewItem for image output, and by UpdatePreviewItems for
                            // Text and Excel.
                            if (i < outChildPaths.Count && outChildPaths.Count > 1)
                            {
                                Messenger.Default.Send(
                                    new RecordEndItemProcessEventArg(outChildPaths[i], false),
                                    MessageToken.RecordEndItemProcess);
                            }
                        });
                    }
                }
                catch (Exception ex)
                {
                    DebugHelper.WriteException(ex);
                }
                finally
                {
                    // This lock object is the same one Enqueue uses
                    // (CroppingCaptureModelQueue), so this removal is serialised against a
                    // concurrent Add.
                    lock (CroppingCaptureModelQueue)
                    {
                        // Removed under the same lock as the queue, after processing, so a failed
                        // item does not stay in the dictionary.
                        CroppingCaptureModelDicQueue.Remove(captureModel);
                    }
                    // The model, with its bitmaps, is disposed on a thread-pool task, so the next
                    // queue entry is not held up.
                    Task.Factory.StartNew(() =>
                    {
                        captureModel.Dispose();
                    });

                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        CaptureButtonIsEnable = true;
                        CommandManager.InvalidateRequerySuggested();
                    });
                    // Forces a collection after each item, which frees memory held by the large
                    // images between captures.
                    GC.Collect();
                }
            }

            // Runs only once the queue is empty. CancelAsync only raises the cancellation flag,
            // and the loop has already ended.
            IsImageProcess = false;
            SingleImageProcessThread.CancelAsync();
        }

        #region BarcodePostProcess_DoWork辅助函数

        /// <summary>
        /// 检测条码
        /// </summary>
        /// <param name="captureModel"></param>
        /// <param name="dstPath">原始裁切文件出来的大图</param>
        private string[] GetBarCodeResult(CaptureModel captureModel, string dstPath)
        {
            // Decoding happens only when barcode content is used. That covers Text, Excel and
            // their _JPG variants for content, and any format whose name format is BarCode.
            // Otherwise the list holds one empty string, so the caller still sees one result.
            var barcodeResult = new List<string>();
            if ((captureModel.OutputInfo.OutputFormat != OutputFormat.JPG &&
                 captureModel.OutputInfo.OutputFormat != OutputFormat.PDF &&
                 captureModel.OutputInfo.OutputFormat != OutputFormat.PNG &&
                 captureModel.OutputInfo.OutputFormat != OutputFormat.BMP) ||
                captureModel.OutputInfo.NameFormat == NameFormat.BarCode)
            {
                // Decodes from the saved crop file after ResizeImageLimit(2000). The multi-barcode
                // flag follows the scan mode and the 1D flag follows the symbology.
                using (var src = dstPath.FileToBitmap().ResizeImageLimit(2000))
                {
                    barcodeResult = BarcodeHelper.Decoding(src, captureModel.BarcodeScanModel == BarcodeScan.MultiBarcode, captureModel.BarcodeType == BarcodeFormat.D1Barcode);
                }
            }
            else
            {
                barcodeResult.Add(string.Empty);
            }
            // Duplicate decodes collapse. For example, ["A","A","B"] becomes ["A","B"], so each
            // code is appended or opened once.
            barcodeResult = barcodeResult.Distinct().ToList();
            if (captureModel.BarcodeScanModel == BarcodeScan.URLAccess)
            {
                // In URLAccess mode every result that passes the URL check is opened. Text that is
                // not a URL is ignored here but still returned.
                foreach (var result in barcodeResult)
                {
                    if (URLHelpers.IsValidURL(result, true))
                    {
                        URLHelpers.OpenURL(result);
                    }
                }
            }
            return barcodeResult.ToArray();
        }

        /// <summary>
        /// 条码没有发现
        /// </summary>
        private void BarcodeNotFound(CaptureModel captureModel, string itemKey)
        {
            // The record item is deleted only for JPG, Excel_JPG and Text_JPG. Excel and Text
            // outputs instead get their folder created, the Excel folder with the barcode headers,
            // so the folder preview has a target. A warning is shown in every case.
            if (captureModel.OutputInfo.OutputFormat == OutputFormat.JPG ||
                captureModel.OutputInfo.OutputFormat == OutputFormat.Excel_JPG ||
                captureModel.OutputInfo.OutputFormat == OutputFormat.Text_JPG)
            {
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    Messenger.Default.Send(new RecordDeleteItemEventArg(itemKey),
                        MessageToken.RecordDeleteItem));
            }
            if (captureModel.OutputInfo.OutputFormat == OutputFormat.Excel_JPG ||
                captureModel.OutputInfo.OutputFormat == OutputFormat.Excel)
            {
                FileHelper.CreateExcelFolderWhenNotExist(captureModel.CurrentModuleFolderPath, App.Settings.ExcelFolder,
                    App.Settings.BarcodeExcelHeaders);
            }
            if (captureModel.OutputInfo.OutputFormat == OutputFormat.Text_JPG ||
                captureModel.OutputInfo.OutputFormat == OutputFormat.Text)
            {
                FileHelper.CreateTxtFolderWhenNotExist(captureModel.CurrentModuleFolderPath, App.Settings.TXTFolder);
            }
            Growl.Warning(LangProvider.Instance.DecodingFailed, string.Empty);
        }

        /// <summary>
        /// 条码发现后更新预览图内容
        /// </summary>
        private void UpdatePreviewItems(string[] results, CaptureModel captureModel, int index, string itemKey)
        {
            // The first result names the image file, while every result is written to the text or
            // Excel file. For example, results ["X","Y"] with Excel_JPG save the image as X plus
            // the localized barcode label, then append two rows that both reference that image.
            var result = results[0];
            switch (captureModel.OutputInfo.OutputFormat)
            {
                case OutputFormat.JPG:
                case OutputFormat.BMP:
                case OutputFormat.PNG:
                    UpdateJPGPreviewItem(captureModel, result, index, itemKey);
                    break;

                case OutputFormat.Text:
                    // Text and Excel outputs have no image item of their own, so the folder key is
                    // ended here. The _JPG variants end their image item inside
                    // UpdateJPGPreviewItem.
                    foreach (var text in results)
                    {
                        FileHelper.AppentText(captureModel.CurrentModuleFolderPath, App.Settings.TXTFile, text);
                    }
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        Messenger.Default.Send(
                            new RecordEndItemProcessEventArg(itemKey, true),
                            MessageToken.RecordEndItemProcess);
                    });
                    break;

                case OutputFormat.Excel:
                    foreach (var text in results)
                    {
                        FileHelper.AppentExcel(captureModel.CurrentModuleFolderPath, text, string.Empty,
                            App.Settings.ExcelFile, App.Settings.BarcodeExcelHeaders);
                    }
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        Messenger.Default.Send(
                            new RecordEndItemProcessEventArg(itemKey, true),
                            MessageToken.RecordEndItemProcess);
                    });
                    break;

                case OutputFormat.Excel_JPG:
                    var destinationJpgPath = UpdateJPGPreviewItem(captureModel, result, index, itemKey);
                    foreach (var text in results)
                    {
                        FileHelper.AppentExcel(captureModel.CurrentModuleFolderPath, text, destinationJpgPath,
                            App.Settings.ExcelFile, App.Settings.BarcodeExcelHeaders);
                    }
                    break;

                case OutputFormat.Text_JPG:
                    UpdateJPGPreviewItem(captureModel, result, index, itemKey);
                    foreach (var text in results)
                    {
                        FileHelper.AppentText(captureModel.CurrentModuleFolderPath, App.Settings.TXTFile, text);
                    }
                    break;
            }
        }

        /// <summary>
        /// PDF条码结果处理
        /// </summary>
        private void UpdatePdfResult(CaptureModel captureModel, string[] results, string itemKey)
        {
            // Only the first result names the PDF. An empty result array deletes the PDF record
            // item instead.
            if (results.Length != 0)
            {
                UpdatePdfPreviewItem(captureModel, results[0]);
                return;
            }
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
                Messenger.Default.Send(new RecordDeleteItemEventArg(itemKey),
                    MessageToken.RecordDeleteItem));
        }

        /// <summary>
        /// 更新PDF条码预览图
        /// </summary>
        private void UpdatePdfPreviewItem(CaptureModel captureModel, string result)
        {
            // Merges every reserved crop image into the GUID-named PDF. Nothing further happens if
            // the conversion reports failure.
            if (ConvertPdfHelper.Processing(captureModel.DstPathList.ToArray(), captureModel.DstPath,
                ExportHelper.GetPDFQuality(captureModel.CompressionType), null))
            {
                string resultDstPath;
                var fileExtension = new FileExtension();
                var extensionName =
                    fileExtension.GetExtensionNameFromType(captureModel.OutputInfo.OutputFormat);
                if (captureModel.OutputInfo.NameFormat == NameFormat.BarCode)
                {
                    // With barcode naming, the PDF is named after the cleaned first result in the
                    // current folder, and an existing name is made unique. Otherwise the name
                    // comes from the module's prefix, name format and output format.
                    var destFilePath = Path.Combine(RecordParameter.CurrentFolderPath,
                        $@"{ToFileName(result)}.{extensionName}");
                    resultDstPath = PathHelper.CreateNewNameIsExistSameFileName(destFilePath);
                }
                else
                {
                    resultDstPath =
                        PathHelper.CreateFileFullPath(RecordParameter.CurrentFolderPath,
                            ModuleParameter.Prefix, ModuleParameter.NameFormat.NameFormatMode,
                            ModuleParameter.OutputFormat.OutputFormatMode, extensionName);
                }
                // The GUID-named PDF is copied, not moved. The record list then drops the item for
                // the GUID path and adds an item for the final file.
                FileHelper.Copy(captureModel.DstPath, resultDstPath);
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    Messenger.Default.Send(new RecordDeleteItemEventArg(null){ItemPath = captureModel.DstPath},
                        MessageToken.RecordDeleteItem);
                    var recordAddItemEventArg = new RecordAddItemEventArg(null);
                    recordAddItemEventArg.InitalizationWhenExistFile(resultDstPath, false);
                    Messenger.Default.Send(recordAddItemEventArg, MessageToken.RecordAddItem);
                });
            }
        }

        /// <summary>
        /// 更新JPG条码预览图
        /// </summary>
        private string UpdateJPGPreviewItem(CaptureModel captureModel, string result, int index, string itemKey)
        {
            // Chooses the final file name for crop index, writes the image there, and points the
            // record item at it. The chosen path is returned so Excel_JPG can store it beside each
            // barcode row.
            var outFileName = string.Empty;
            if (captureModel.OutputInfo.NameFormat == NameFormat.BarCode)
            {
                if (captureModel.BarcodeType == BarcodeFormat.D2Barcode)
                {
                    // 2D codes never name the file. The capture's name format is switched to
                    // DateTime on the model itself, so later crops of the same capture also take
                    // the date-time branch.
                    captureModel.OutputInfo.NameFormat = NameFormat.DateTime;
                    outFileName = PathHelper.GetFinalFilePath(captureModel, true);
                }
                else
                {
                    if (!Directory.Exists(captureModel.CurrentModuleFolderPath))
                    {
                        Directory.CreateDirectory(captureModel.CurrentModuleFolderPath);
                    }
                    var fileExtension = new FileExtension();
                    var extensionName =
                        fileExtension.GetExtensionNameFromType(captureModel.OutputInfo.OutputFormat, true);
                    // A 1D result names the file: cleaned text plus the localized barcode label
                    // plus the extension. For example, "123/45" becomes "123_45", followed by the
                    // label, and a clash with an existing file gets a new unique name.
                    var destFilePath = Path.Combine(captureModel.CurrentModuleFolderPath,
                        $@"{ToFileName(result)}{LangProvider.Instance.Barcode}.{extensionName}");
                    outFileName = PathHelper.CreateNewNameIsExistSameFileName(destFilePath);
                }
            }
            else
            {
                outFileName = PathHelper.GetFinalFilePath(captureModel, true);
            }
            // An existing file at the target is removed together with its record item and cached
            // icon before the new image is written.
            if (File.Exists(outFileName))
            {
                File.Delete(outFileName);
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                        Messenger.Default.Send(new RecordDeleteItemEventArg(outFileName),
                            MessageToken.RecordDeleteItem));
                FileToIconConverter.GetInstance().DeleteValue(outFileName);
            }
            // Writes the crop in memory in the chosen output format at the capture's DPI. The
            // saved temporary file is not reused for this.
            ImageOutputFormatService.ImageOutputFormatWithNewPath(captureModel.DstList[index], outFileName,
                captureModel.OutputInfo.OutputFormat, captureModel.xDPI, captureModel.yDPI);
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                Messenger.Default.Send(new RecordUpdateItemEventArg(itemKey) {ItemPath = outFileName},
                    MessageToken.RecordUpdateItem);
                Messenger.Default.Send(new RecordEndItemProcessEventArg(itemKey, true),MessageToken.RecordEndItemProcess);
            });

            return outFileName;
        }

        /// <summary>
        /// 将条码内容转换为单一文件名（替换路径分隔符等非法字符）
        /// </summary>
        private static string ToFileName(string text)
        {
            // Every character that Path.GetInvalidFileNameChars reports becomes an underscore. On
            // Windows, "a/b:c" becomes "a_b_c", so barcode text with path separators cannot point
            // outside the folder. A null text throws.
            var invalidChars = Path.GetInvalidFileNameChars();
            return new string(text.Select(c => invalidChars.Contains(c) ? '_' : c).ToArray());
        }

        #endregion BarcodePostProcess_DoWork辅助函数

        #endregion 条码后处理

        #region ServerForUI
        /// <summary>
        /// Runs the cropping and scan-mode handlers on a thread-pool task, so cropping,
        /// edge-restore and scan-dependent defaults are applied again without blocking the sender.
        /// </summary>
        private void OnBarcodeInitialize(object c)
        {
            Task.Factory.StartNew(() =>
            {
                OnSelectedCroppingChanged();
                OnSelectedScanChanged();
            });
        }
        /// <summary>
        /// Rebuilds all option lists on the UI thread, because the bound collections are replaced.
        /// </summary>
        private void OnSupportedLanguageChanged(object c)
        {
            Task.Factory.StartNew(() =>
            {
                DispatcherHelper.CheckBeginInvokeOnUI(InitializeModule);
            });
        }
        /// <summary>
        /// Switching modules while timed capture runs stops it, so the camera loop does not keep
        /// capturing for a hidden module.
        /// </summary>
        private void OnModuleHandleChanged(ModuleHandleChangedEventArg c)
        {
            if (IsTiming)
            {
                StopTiming();
            }
        }
        /// <summary>
        /// The bool payload is ignored. Invoke blocks the sender until the capture has been started
        /// on the UI thread and the command states have been re-queried.
        /// </summary>
        private void OnBarcodeCapture(bool c)
        {
            DispatcherHelper.UIDispatcher.Invoke(() => {
                ExcuteAction(ModuleType, ModuleParameter, DrawingParameter);
                CommandManager.InvalidateRequerySuggested();
            });
        }
        /// <summary>
        /// Dispatcher target used by OnAutoCaptureProgress, so the stop button cannot be pressed at
        /// the moment of a timed shot.
        /// </summary>
        private void DisableStopTimingButton()
        {
            StopTimingButtonIsEnable = false;
        }
        /// <summary>
        /// Dispatcher target for the timed shot. It uses the same path as a manual capture, so each
        /// frame goes through BeforeCapture, CaptureM and AfterCapture.
        /// </summary>
        private void ExecuteTimedCapture()
        {
            ExcuteAction(ModuleType, ModuleParameter, DrawingParameter);
        }
        /// <summary>
        /// Queued after ExecuteTimedCapture, so the stop button comes back once the timed shot has
        /// been dispatched.
        /// </summary>
        private void EnableStopTimingButton()
        {
            StopTimingButtonIsEnable = true;
        }
        /// <summary>
        /// Dispatcher target used by CaptureM, so the button state is changed on the UI thread.
        /// </summary>
        private void DisableCaptureButton()
        {
            CaptureButtonIsEnable = false;
        }
        #endregion
    }
}
