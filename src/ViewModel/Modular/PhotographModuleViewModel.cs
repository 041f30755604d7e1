/*
 * Runs the photograph capture module: it loads saved settings into selectable option models,
 * handles manual and timed capture commands, and processes captured images on a background worker.
 * A capture passes through three steps. BeforeCapture creates record items and stores their ids in
 * fileSrcPathList under the source path. CaptureM has the camera write the file. AfterCapture
 * moves that entry into the static queue and dictionary that every instance shares. The worker
 * drains the queue, loads each bitmap, processes and writes every crop, and reports progress
 * through Messenger record messages. Messenger handlers re-run initialisation on a language change
 * and stop timing when the module handle changes.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using DorlanoScan.Core;
using BrileRa.Controls;
using BrileRa.Enums;
using BrileRa.Helper;
using BrileRa.Models;
using BrileRa.Properties.Languages;
using System;
using System.Collections.Generic;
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
    public class PhotographModuleViewModel : BaseModuleViewModel
    {
        /// <summary>
        /// Only one run of this worker is started at a time from JoinSingleImageProcessQueue, where
        /// its IsBusy flag is checked; its completion handler passes the shared queue to
        /// RestartWhenPending.
        /// </summary>
        public BackgroundWorker SingleImageProcessThread;//单张图片处理线程
        /// <summary>
        /// Per-instance map from a capture's source path to the record item ids reserved in
        /// BeforeCapture; an entry lives only until AfterCapture hands it to the processing queue.
        /// </summary>
        private Dictionary<string, List<string>> fileSrcPathList;
        /// <summary>
        /// Source paths waiting for processing, oldest first; the list also serves as the lock
        /// object guarding both static collections.
        /// </summary>
        private static List<string> singleImageProcessQueue;
        /// <summary>
        /// Holds each queued capture model with its record item ids; the worker finds an entry by
        /// matching SrcPath against the queue head and removes it in its finally block.
        /// </summary>
        private static Dictionary<CaptureModel, List<string>> singleImageProcessUnit;

        /// <summary>
        /// Sets the module identity, wires the worker, subscribes to messages and then loads
        /// parameters; a failure in ModuleInit is logged and flags the locator's exception status,
        /// so construction still completes.
        /// </summary>
        public PhotographModuleViewModel()
        {
            fileSrcPathList = new Dictionary<string, List<string>>();
            this.Title = LangProvider.Instance.Photograph;
            this.LayoutIndex = App.Settings.PhotographLayoutIndex;
            this.ModuleType = ModuleType.Photograph;

            SingleImageProcessThread = new BackgroundWorker();
            SingleImageProcessThread.DoWork += new DoWorkEventHandler(SingleImageProcessThread_DoWork);
            // The lambda captures the static queue, so the restart check sees items added by any
            // instance.
            SingleImageProcessThread.RunWorkerCompleted += (sender, e) => RestartWhenPending(SingleImageProcessThread, singleImageProcessQueue, e);
            SingleImageProcessThread.WorkerSupportsCancellation = true;

            // The message handler calls the object-taking ModuleInit overload, which differs from
            // the parameterless one called below.
            Messenger.Default.Register<object>(this, MessageToken.PhotographInitialize, x => { ModuleInit(x); });
            Messenger.Default.Register<object>(this, MessageToken.SupportedLanguageChanged, x => { SupportedLanguageChanged(x); });
            Messenger.Default.Register<bool>(this, MessageToken.SubCameraStatusChanged, x => { SubCameraStatusChanged(x); });
            Messenger.Default.Register<ModuleHandleChangedEventArg>(this, MessageToken.ModuleHandleChanged, x => { StopModuleAction(x); });

            try
            {
                ModuleInit();
            }
            catch (Exception ex)
            {
                ViewModelLocator.Instance.ExceptionStatus = true;
                DebugHelper.WriteException(ex, "ViewModelLocator.PhotographModularViewModel-Init()");
            }
        }

        public RelayCommand SelectedCroppingChangedCommand
        {
            // Each read of the property builds a new command instance around the same method.
            get { return new RelayCommand(SelectedCroppingChanged); }
        }
        /// <summary>
        /// Clears measure mode and separation, broadcasts the new cropping type, then enables edge
        /// restore only for the automatic modes; the manual modes also reset EdgeRestore and
        /// EdgeReplace, and enum values not listed leave the flag as it was.
        /// </summary>
        private void SelectedCroppingChanged()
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
                case CroppingType.None:
                case CroppingType.SelfDefined:
                case CroppingType.ID_Document:
                case CroppingType.SelfDefinedRectangle:
                    this.EdgeRestoreIsEnable = false;
                    this.ModuleParameter.EdgeRestore = false;
                    this.ModuleParameter.EdgeReplace = false;
                    break;
            }
        }

        public RelayCommand<bool> ManualThresholdChangedCommand
        {
            get { return new RelayCommand<bool>(ManualThresholdChanged); }
        }
        private void ManualThresholdChanged(bool status)
        {
            // Only forwards the toggle to the camera; nothing else in this class reads the value.
            ViewModelLocator.Instance.Camera.ManualThreshold = status;
        }

        public RelayCommand SelectedPhotoChangedCommand
        {
            get { return new RelayCommand(SelectedPhotoChanged); }
        }
        private void SelectedPhotoChanged()
        {
            // Manual mode shows the capture button; every other mode shows the interval selector
            // instead, the same rule ModuleInit applies on load.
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

        public RelayCommand CaptureCommand
        {
            get { return new RelayCommand(Capture, CanCapture); }
        }
        private void Capture()
        {
            ExcuteAction(this.ModuleType, this.ModuleParameter, this.DrawingParameter);
        }
        /// <summary>
        /// Requires the local enable flag, which is false while CaptureM runs and while the worker
        /// processes an item, as well as the base check.
        /// </summary>
        private bool CanCapture()
        {
            return this.CaptureButtonIsEnable && base.CaptureButtonCanIsEnable();
        }

        public RelayCommand StartTimingCommand
        {
            get { return new RelayCommand(StartTiming, CanStartTiming); }
        }

        /// <summary>
        /// Flags timing, raises the shade layer and swaps the start and stop buttons before
        /// starting the camera's countdown; Auto passes 1 and Timer passes 0 as the first argument,
        /// and both use an identical callback.
        /// </summary>
        public void StartTiming()
        {
            this.IsTiming = true;
            Messenger.Default.Send(this.IsTiming, MessageToken.ShadeLayerChanged);
            this.PhotoStartTimingIsVisble = false;
            this.PhotoStopTimingIsVisble = true;
            switch (this.ModuleParameter.Photo.PhotoMode)
            {
                case PhotoMode.Auto:
                    ViewModelLocator.Instance.Camera.StartAutoCapture(1, this.ModuleParameter.Interval.IntervalTime, (time) =>
                    {
                        // Callbacks can still arrive after StopTiming cleared IsTiming, so they
                        // return before reporting progress.
                        if (this.IsTiming == false) { return; };
                        Messenger.Default.Send<int>(time, MessageToken.ProcessValueChanged);
                        // On the zero tick the callback waits 100 ms, disables the stop button and
                        // re-checks IsTiming, since StopTiming may have run during the wait,
                        // before queuing the capture on the UI thread.
                        if (time == 0)
                        {
                            Thread.Sleep(100);
                            DispatcherHelper.CheckBeginInvokeOnUI(() => { this.StopTimingButtonIsEnable = false; });
                            if (this.IsTiming == false) { return; };
                            DispatcherHelper.CheckBeginInvokeOnUI(() => { this.ExcuteAction(this.ModuleType, this.ModuleParameter, this.DrawingParameter); });
                        }
                        // Reached on every tick that was not cancelled, so the stop button is
                        // re-enabled after the zero-tick disable and capture request.
                        DispatcherHelper.CheckBeginInvokeOnUI(() => { this.StopTimingButtonIsEnable = true; });
                    });
                    break;
                case PhotoMode.Timer:
                    ViewModelLocator.Instance.Camera.StartAutoCapture(0, this.ModuleParameter.Interval.IntervalTime, (time) =>
                    {
                        if (this.IsTiming == false) { return; };
                        Messenger.Default.Send<int>(time, MessageToken.ProcessValueChanged);
                        if (time == 0)
                        {
                            Thread.Sleep(100);
                            DispatcherHelper.CheckBeginInvokeOnUI(() => { this.StopTimingButtonIsEnable = false; });
                            if (this.IsTiming == false) { return; };
                            DispatcherHelper.CheckBeginInvokeOnUI(() => { this.ExcuteAction(this.ModuleType, this.ModuleParameter, this.DrawingParameter); });
                        }
                        DispatcherHelper.CheckBeginInvokeOnUI(() => { this.StopTimingButtonIsEnable = true; });
                    });
                    break;
            }
        }

        /// <summary>
        /// Unlike CanCapture, this ignores CaptureButtonIsEnable, so timing can start while the
        /// worker is still processing.
        /// </summary>
        public bool CanStartTiming()
        {
            return this.CaptureButtonCanIsEnable();
        }

        public RelayCommand StopTimingCommand
        {
            get { return new RelayCommand(StopTiming, CanStopTiming); }
        }
        /// <summary>
        /// IsTiming is cleared before the camera is stopped, so late countdown callbacks return
        /// early; afterwards the progress display is reset to 0. Any exception is logged and
        /// swallowed, which skips the remaining steps, for example leaving the buttons unswapped if
        /// StopAutoCapture throws.
        /// </summary>
        public void StopTiming()
        {
            try
            {
                this.IsTiming = false;
                ViewModelLocator.Instance.Camera.StopAutoCapture();
                this.PhotoStartTimingIsVisble = true;
                this.PhotoStopTimingIsVisble = false;
                Messenger.Default.Send(this.IsTiming, MessageToken.ShadeLayerChanged);
                Messenger.Default.Send<int>(0, MessageToken.ProcessValueChanged);
            }
            catch (Exception ex)
            {
                DebugHelper.WriteException(ex, "ViewModelLocator.PhotographModularViewModel-StopTimingCommand");
            }
        }
        /// <summary>
        /// Stopping is blocked while the base Capturing flag is set.
        /// </summary>
        public bool CanStopTiming()
        {
            return !this.Capturing;
        }

        #region 引导数据

        /// <summary>
        /// Each guide property reads and writes a static field on GuideHelper, so the value is
        /// shared beyond this instance, while the change notification is raised only here.
        /// </summary>
        public GuideInfo ActionHandleGuide
        {
            get
            {
                return GuideHelper.actionHandleGuide;
            }
            set
            {
                GuideHelper.actionHandleGuide = value;
                this.RaisePropertyChanged(() => ActionHandleGuide);
            }
        }
        public GuideInfo CaptureModeGuide
        {
            get
            {
                return GuideHelper.captureModeGuide;
            }
            set
            {
                GuideHelper.captureModeGuide = value;
                this.RaisePropertyChanged(() => CaptureModeGuide);
            }
        }

        public GuideInfo CaptureIntervalGuide
        {
            get
            {
                return GuideHelper.captureIntervalGuide;
            }
            set
            {
                GuideHelper.captureIntervalGuide = value;
                this.RaisePropertyChanged(() => CaptureIntervalGuide);
            }
        }

        public GuideInfo CroppingTypeGuide
        {
            get
            {
                return GuideHelper.croppingTypeGuide;
            }
            set
            {
                GuideHelper.croppingTypeGuide = value;
                this.RaisePropertyChanged(() => CroppingTypeGuide);
            }
        }

        public GuideInfo CropAdvancedGuide
        {
            get
            {
                return GuideHelper.cropAdvancedGuide;
            }
            set
            {
                GuideHelper.cropAdvancedGuide = value;
                this.RaisePropertyChanged(() => CropAdvancedGuide);
            }
        }

        public GuideInfo MergeImagesGuide
        {
            get
            {
                return GuideHelper.mergeImagesGuide;
            }
            set
            {
                GuideHelper.mergeImagesGuide = value;
                this.RaisePropertyChanged(() => MergeImagesGuide);
            }
        }

        public GuideInfo OutputEffectGuide
        {
            get
            {
                return GuideHelper.outputEffectGuide;
            }
            set
            {
                GuideHelper.outputEffectGuide = value;
                this.RaisePropertyChanged(() => OutputEffectGuide);
            }
        }

        public GuideInfo OutputFormatGuide
        {
            get
            {
                return GuideHelper.outputFormatGuide;
            }
            set
            {
                GuideHelper.outputFormatGuide = value;
                this.RaisePropertyChanged(() => OutputFormatGuide);
            }
        }

        public GuideInfo NamingFormatGuide
        {
            get
            {
                return GuideHelper.namingFormatGuide;
            }
            set
            {
                GuideHelper.namingFormatGuide = value;
                this.RaisePropertyChanged(() => NamingFormatGuide);
            }
        }

        public GuideInfo NamingPrefixGuide
        {
            get
            {
                return GuideHelper.namingPrefixGuide;
            }
            set
            {
                GuideHelper.namingPrefixGuide = value;
                this.RaisePropertyChanged(() => NamingPrefixGuide);
            }
        }
        #endregion 引导数据

        /// <summary>
        /// Pulls each parameter object from App.Settings, then rebuilds every option list and
        /// replaces the stored selection with the option whose mode matches the saved one;
        /// FirstOrDefault yields null when nothing matches, and the Photo.PhotoMode read below then
        /// throws, which the constructor catches.
        /// </summary>
        private void ModuleInit()
        {
            this.ModuleParameter = App.Settings.PhotographModule;
            this.Watermark = App.Settings.PhotographWatermark;
            this.FullScreenParameter = App.Settings.PhotographFullScreen;
            this.RecordParameter = App.Settings.PhotographRecord;
            this.QueueParameter = App.Settings.PhotographQueue;
            this.DrawingParameter = App.Settings.PhotographDrawing;
            this.DisplayParameter = App.Settings.PhotographDisplay;

            var modeCrop = this.ModuleParameter.Cropping.Cropping;
            this.CroppingOptionModels = CroppingOptionModel.CreateOptionModels();
            this.ModuleParameter.Cropping = this.CroppingOptionModels.FirstOrDefault(option => option.Cropping == modeCrop);

            var modePhoto = this.ModuleParameter.Photo.PhotoMode;
            this.PhotoOptionModels = PhotoOptionModel.CreateOptionModels();
            this.ModuleParameter.Photo = this.PhotoOptionModels.FirstOrDefault(option => option.PhotoMode == modePhoto);
            
            // The null-conditional read gives null when no interval was saved; null matches no
            // option, so Interval stays null.
            var modeInterval = this.ModuleParameter.Interval?.IntervalTime;
            // Interval choices come from App.Settings.IntervalOptions rather than a fixed list.
            this.IntervalOptionModels = IntervalOptionModel.CreateOptionModels(App.Settings.IntervalOptions);
            this.ModuleParameter.Interval = this.IntervalOptionModels.FirstOrDefault(option => option.IntervalTime == modeInterval);
            
            var modeImageEffect = this.ModuleParameter.ImageEffect.ImageEffectMode;
            this.ImageEffectOptionModels = ImageEffectOptionModel.CreateOptionModels();
            this.ModuleParameter.ImageEffect = this.ImageEffectOptionModels.FirstOrDefault(option => option.ImageEffectMode == modeImageEffect);
            
            var modeOutputFormat = this.ModuleParameter.OutputFormat.OutputFormatMode;
            this.OutputFormatOptionModels = OutputFormatOptionModel.CreateOptionModels();
            this.ModuleParameter.OutputFormat = this.OutputFormatOptionModels.FirstOrDefault(option => option.OutputFormatMode == modeOutputFormat);
            
            var modeNameFormat = this.ModuleParameter.NameFormat.NameFormatMode;
            this.NameFormatOptionModels = NameFormatOptionModel.CreateOptionModels();
            this.ModuleParameter.NameFormat = this.NameFormatOptionModels.FirstOrDefault(option => option.NameFormatMode == modeNameFormat);

            // Points the drawing parameters at this module, its parameters and its watermark, so
            // they describe the current module.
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

        /// <summary>
        /// Prepares a capture and returns false if the service model update fails or anything
        /// throws. For an image, one record item and one temp path are created per crop rectangle,
        /// so three rectangles give three ids whose order the worker later follows by index.
        /// Otherwise the final path is fixed now and one temp path is made per rectangle, but only
        /// one record item is created.
        /// </summary>
        public override bool BeforeCapture(CaptureModel captureModel, List<BasePageModel> pageModelList)
        {
            try
            {
                List<string> fileList = new List<string>();
                // Passed by ref because UpdateServiceModel may replace the capture model; false
                // aborts the capture before any record item is created.
                if (!UpdateServiceModel(ref captureModel)) return false;
                captureModel.IsImage = FileHelper.CheckIsImage(captureModel);
                if (ViewModelLocator.Instance.Camera.SubConnected) SubCaptureProcess.BeforeSingleCapture(captureModel);
                if (captureModel.IsImage)
                {
                    for (int i = 0; i < captureModel.CroppingModel.ListRect.Count; i++)
                    {
                        CreateItem(captureModel, ref fileList);
                    }
                    // Dictionary.Add throws if this source path is still pending, and the catch
                    // turns that into false.
                    this.fileSrcPathList.Add(captureModel.SrcPath, fileList);
                }
                else
                {
                    //确认图片的存储路径,再处理
                    captureModel.DstPath = PathHelper.GetFinalFilePath(captureModel, false);
                    for (int i = 0; i < captureModel.CroppingModel.ListRect.Count; i++)
                    {
                        string dstPath = PathHelper.CreateDstTempleImageFilePath(captureModel.SrcPath);
                        captureModel.DstPathList.Add(dstPath);
                    }
                    //只记录一个缩略图
                    string itemGuid = Guid.NewGuid().ToString();
                    // The single record item is marked as processing and given the final DstPath
                    // at once, since the worker does not output per-crop files for this case.
                    Messenger.Default.Send(new RecordAddItemEventArg(itemGuid)
                    {
                        IsImage = captureModel.IsImage,
                        IsProcess = true,
                        ItemPath = captureModel.DstPath,
                        ModelType = NetModelType.Single
                    }, MessageToken.RecordAddItem);
                    fileList.Add(itemGuid);
                    this.fileSrcPathList.Add(captureModel.SrcPath, fileList);
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteException(ex, "PhotographModuleViewModel-BeforeCapture1!");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Disables the capture button before asking the camera to write the source file;
        /// AfterCapture re-enables it. Only the main camera's result is returned, and exceptions
        /// are logged and reported as false.
        /// </summary>
        public override bool CaptureM(CaptureModel captureModel, List<BasePageModel> pageModelList)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() => { this.CaptureButtonIsEnable = false; });
            try
            {
                bool result = ViewModelLocator.Instance.Camera.ManualCapture(captureModel.SrcPath);
                if (ViewModelLocator.Instance.Camera.SubConnected) ViewModelLocator.Instance.Camera.ManualCaptureSubcap(captureModel.SubCameraSrcPath);
                return result;
            }
            catch (Exception ex)
            {
                DebugHelper.WriteException(ex, "PhotographModuleViewModel-Capture1!");
                return false;
            }
        }
        /// <summary>
        /// Re-enables capture, then looks up the ids reserved in BeforeCapture; when the lookup
        /// finds no entry, FirstOrDefault returns a default pair with a null key, so nothing is
        /// queued.
        /// </summary>
        public override void AfterCapture(CaptureModel captureModel, List<BasePageModel> pageModelList)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                this.CaptureButtonIsEnable = true;
                CommandManager.InvalidateRequerySuggested();
            });
            var kvpKeyValue = fileSrcPathList.FirstOrDefault(o => o.Key == captureModel.SrcPath);
            if (!string.IsNullOrEmpty(kvpKeyValue.Key))
            {
                JoinSingleImageProcessQueue(captureModel, kvpKeyValue.Value);
                // Removed only after the ids have been queued, so the entry exists in exactly one
                // of the two places at any moment.
                fileSrcPathList.Remove(kvpKeyValue.Key);
                if (ViewModelLocator.Instance.Camera.SubConnected) SubCaptureProcess.AfterCapture(captureModel);
            }
        }
        /// <summary>
        /// Both static collections are updated under the same lock, so the worker never sees a
        /// queued path without its unit.
        /// </summary>
        private void JoinSingleImageProcessQueue(CaptureModel captureModel, List<string> fileSrcPathList)
        {
            lock (singleImageProcessQueue)
            {
                singleImageProcessQueue.Add(captureModel.SrcPath);
                singleImageProcessUnit.Add(captureModel, fileSrcPathList);

                // If the worker is running, the new item is picked up by its while loop instead,
                // or by its completion handler if the loop has just exited.
                if (SingleImageProcessThread.IsBusy == false)
                {
                    // Set before the worker starts; the worker clears it once the queue is empty.
                    IsImageProcess = true;
                    SingleImageProcessThread.RunWorkerAsync();
                }
            }
        }
        /// <summary>
        /// Reserves one temp output path and one record item for a crop and appends the item id to
        /// the caller's list, keeping ids and DstPathList in the same order.
        /// </summary>
        string CreateItem(CaptureModel captureModel, ref List<string> fileSrcPathList)
        {
            string dstPath = PathHelper.CreateDstTempleImageFilePath(captureModel.SrcPath);
            string itemGuid = Guid.NewGuid().ToString();
            Messenger.Default.Send(new RecordAddItemEventArg(itemGuid)
            {
                IsImage = captureModel.IsImage,
                ModelType = NetModelType.Single
            }, MessageToken.RecordAddItem);
            captureModel.DstPathList.Add(dstPath);
            fileSrcPathList.Add(itemGuid);
            // For a non-image capture the new item is pointed at the final DstPath at once.
            if (captureModel.IsImage == false)
            {
                Messenger.Default.Send(new RecordUpdateItemEventArg(itemGuid)
                {
                    ItemPath = captureModel.DstPath,
                }, MessageToken.RecordUpdateItem);
            }
            return itemGuid;
        }

        /// <summary>
        /// Loops while items are queued. Each pass dequeues the head under the lock, loads the
        /// source bitmap, runs BeforeProcess and, for images, processes and outputs each crop. Crop
        /// i reports through the i-th record id reserved in BeforeCapture. An exception on any crop
        /// is logged and skips that capture's remaining crops. Non-image captures get only the load
        /// and BeforeProcess steps here.
        /// </summary>
        void SingleImageProcessThread_DoWork(object sender, DoWorkEventArgs e)
        {
            while (singleImageProcessQueue.Count > 0)
            {
                CaptureModel captureModel;
                List<string> fileSrcPathList;
                KeyValuePair<CaptureModel, List<string>> kvpItem;
                lock (singleImageProcessQueue)
                {
                    // Looked up by source path rather than by model reference, because the queue
                    // stores only paths.
                    kvpItem = singleImageProcessUnit.First(x => x.Key.SrcPath == singleImageProcessQueue[0]);
                    if (singleImageProcessQueue.Count > 0)
                        singleImageProcessQueue.RemoveAt(0);
                }
                captureModel = kvpItem.Key;
                fileSrcPathList = kvpItem.Value;

                // Capture is disabled while an item is being processed and re-enabled in the
                // finally block.
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    this.CaptureButtonIsEnable = false;
                });

                try
                {
                    captureModel.Src = new Bitmap(captureModel.SrcPath);//根据路径加载拍摄的原图
                    ModularProcess.BeforeProcess(captureModel);
                    if (captureModel.IsImage)
                    {
                        for (int i = 0; i < captureModel.DstList.Count; i++)//图片处理
                        {
                            string itemGuid = fileSrcPathList[i];
                            Messenger.Default.Send(new RecordBeginItemProcessEventArg(itemGuid), MessageToken.RecordBeginItemProcess);
                            ImageProcessHelper.ImageProcess(captureModel, i);
                            string dstPath = PathHelper.GetFinalFilePath(captureModel, false);
                            // The first crop's final file name is kept as MultiCroppingFileName,
                            // so later crops of the same capture can refer to it.
                            if (i == 0)
                                captureModel.MultiCroppingFileName = Path.GetFileNameWithoutExtension(dstPath);
                            // PDF quality is derived from the capture's compression type and is
                            // passed even for other output formats.
                            int pdfQuality = ExportHelper.GetPDFQuality(captureModel.CompressionType);
                            ImageProcessHelper.ImageOutput(captureModel.DstList[i], dstPath, captureModel.OutputInfo.OutputFormat, captureModel.xDPI, captureModel.yDPI, pdfQuality);
                            Messenger.Default.Send(new RecordUpdateItemEventArg(itemGuid)
                            {
                                ItemPath = dstPath
                            }, MessageToken.RecordUpdateItem);
                            // Marks the item finished with success only after its file is written
                            // and its path is sent; a failed crop never gets this message.
                            Messenger.Default.Send(new RecordEndItemProcessEventArg(itemGuid, true), MessageToken.RecordEndItemProcess);
                        }
                    }
                }
                catch (Exception ex)
                {
                    DebugHelper.WriteException(ex, "PhotographModuleViewModel-SingleImageProcessThread_DoWork");
                }
                finally
                {
                    // This takes the same list lock as enqueueing, so Add and Remove exclude each
                    // other.
                    lock (singleImageProcessQueue)
                    {
                        // Runs whether or not processing failed, so a bad capture does not stay in
                        // the shared dictionary.
                        singleImageProcessUnit.Remove(captureModel);
                    }
                    // The model is disposed on a separate task after it has left the dictionary,
                    // so the loop moves on without waiting.
                    Task.Factory.StartNew(() =>
                    {
                        captureModel.Dispose();
                    });
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        this.CaptureButtonIsEnable = true;
                        CommandManager.InvalidateRequerySuggested();
                    });
                    // A full collection runs after every processed capture, once per item.
                    GC.Collect();
                }
            }
            this.IsImageProcess = false;
            // CancelAsync only sets CancellationPending, and the loop has already ended here.
            this.SingleImageProcessThread.CancelAsync();
        }

        /// <summary>
        /// Message handler: enables merging only when the sub camera is connected and re-applies
        /// the cropping side effects on a pool thread.
        /// </summary>
        private void ModuleInit(object obj)
        {
            this.MergeImagesIsEnable = ViewModelLocator.Instance.Camera.SubConnected;
            Task.Factory.StartNew(() =>
            {
                SelectedCroppingChanged();
            });
        }

        private void SupportedLanguageChanged(object obj)
        {
            // The parameterless ModuleInit runs on the UI thread, so the rebuilt option lists are
            // assigned there.
            Task.Factory.StartNew(() =>
            {
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    ModuleInit();
                });
            });
        }

        private void SubCameraStatusChanged(bool status)
        {
            this.MergeImagesIsEnable = status;
            // Losing the sub camera also turns merging off, but reconnecting only re-enables the
            // option without turning it back on.
            if (status == false)
            {
                this.ModuleParameter.MergeImages = status;
            }
        }

        /// <summary>
        /// Stops timing on a module handle change, so the countdown cannot trigger a capture from a
        /// module that is no longer in use.
        /// </summary>
        private void StopModuleAction(ModuleHandleChangedEventArg arg)
        {
            if (this.IsTiming)
            {
                StopTiming();
            }
        }

        /// <summary>
        /// Creates the shared collections once for the type, before any instance exists; every
        /// instance's worker reads this same queue.
        /// </summary>
        static PhotographModuleViewModel()
        {
            singleImageProcessQueue = new List<string>();
            singleImageProcessUnit = new Dictionary<CaptureModel, List<string>>();
        }
    }
}
