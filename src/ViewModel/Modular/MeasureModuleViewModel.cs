/*
 * Drives the measuring module. It switches the camera into measure mode and calibrates a ratio
 * that turns a detected length into the millimetre figure drawn on images. It also runs manual or
 * timed captures. Each capture passes through BeforeCapture, which creates queue records and
 * output paths keyed by source path in queueDictionary, then CaptureM, which takes the camera
 * shot, then AfterCapture, which moves the entry into the static queueList/processList pair and
 * starts SingleImageProcessThread. The worker drains that queue one capture at a time: it outlines
 * the largest detected object, labels its length, writes the outputs and reports progress through
 * Messenger records. Both static collections are guarded by locking queueList.
 */
using DorlanoScan.Core;
using DorlanoScan.Engine;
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
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using HandyControl.Controls;
using System.Threading.Tasks;

namespace BrileRa.ViewModel.Modular
{
    /// <summary>
    /// Members used here but not declared, such as CaptureButtonIsEnable, IsTiming, ExcuteAction
    /// and RestartWhenPending, are inherited from BaseModuleViewModel, whose capture hooks are
    /// overridden below.
    /// </summary>
    public class MeasureModuleViewModel : BaseModuleViewModel
    {
        /// <summary>
        /// Runs SingleImageProcess_DoWork; on completion, the worker, queueList and the completion
        /// arguments are passed to RestartWhenPending.
        /// </summary>
        public BackgroundWorker SingleImageProcessThread;


        /// <summary>
        /// Per-instance map from a capture's source path to the record guids created for it in
        /// BeforeCapture; AfterCapture removes the entry once it is handed to the worker. A second
        /// capture with the same source path makes Add throw, which BeforeCapture turns into a
        /// false return.
        /// </summary>
        private Dictionary<string, List<string>> queueDictionary = new Dictionary<string, List<string>>();
        /// <summary>
        /// Static FIFO of source paths awaiting processing, shared by every instance; it is also
        /// the lock object that guards both itself and processList.
        /// </summary>
        private static List<string> queueList = new List<string>();
        /// <summary>
        /// Static pairing of each queued CaptureModel with its record guids, keyed by the model
        /// instance, so the worker finds an entry by matching SrcPath against the head of
        /// queueList.
        /// </summary>
        private static Dictionary<CaptureModel, List<string>> processList = new Dictionary<CaptureModel, List<string>>();


        private bool croppingIsEnabled = true;

        public MeasureModuleViewModel()
        {
            Title = LangProvider.Instance.Measure;
            LayoutIndex = App.Settings.MeasureLayoutIndex;
            ModuleType = ModuleType.Measure;

            SingleImageProcessThread = new BackgroundWorker();
            SingleImageProcessThread.DoWork += SingleImageProcess_DoWork;
            SingleImageProcessThread.RunWorkerCompleted += (sender, e) => RestartWhenPending(SingleImageProcessThread, queueList, e);
            SingleImageProcessThread.WorkerSupportsCancellation = true;

            Messenger.Default.Register<object>(this, MessageToken.MeasureInitialize, OnMeasureInitialize);
            Messenger.Default.Register<object>(this, MessageToken.SupportedLanguageChanged, OnSupportedLanguageChanged);
            Messenger.Default.Register<ModuleHandleChangedEventArg>(this, MessageToken.ModuleHandleChanged, OnModuleHandleChanged);

            // A failed Initialize does not abort construction; the exception is logged and the
            // camera state is flagged as failed to initialize.
            try
            {
                Initialize();
            }
            catch (Exception ex)
            {
                CameraStateHelper.SetInitializeFailed(true);
                DebugHelper.WriteException(ex, "MeasureModuleViewModel");
            }
        }

        #region Bindings

        public bool CroppingIsEnabled
        {
            get { return croppingIsEnabled; }
            set { croppingIsEnabled = value; RaisePropertyChanged(() => CroppingIsEnabled); }
        }

        /// <summary>
        /// Known perimeter of the calibration object, stored directly in the settings;
        /// CalibrationCommand passes it to the camera.
        /// </summary>
        public double Perimeter
        {
            get { return App.Settings.MeasurePerimeter; }
            set { App.Settings.MeasurePerimeter = value; RaisePropertyChanged(() => Perimeter); }
        }

        /// <summary>
        /// Each read of these command properties creates a new RelayCommand.
        /// </summary>
        public RelayCommand SelectedCroppingChangedCommand => new RelayCommand(SelectedCroppingChanged);

        /// <summary>
        /// Cropping mode changed action
        /// </summary>
        private void SelectedCroppingChanged()
        {
            // Whatever cropping mode is chosen, measure mode uses the saved ratio and no page
            // separation.
            ViewModelLocator.Instance.Camera.MeasureMode = true;
            ViewModelLocator.Instance.Camera.MeasureRatio = App.Settings.MeasureRatio;
            ViewModelLocator.Instance.Camera.SeparateType = SeparateType.None;

            Messenger.Default.Send(ModuleParameter.Cropping.Cropping, MessageToken.SelectedCroppingChanged);
            // Automatic croppings allow edge restoration; the manual and no-cropping modes turn it
            // off and also clear EdgeRestore and EdgeReplace. Cropping types not listed leave
            // these flags as they were.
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

        /// <summary>
        /// Photo mode changed action
        /// </summary>
        public RelayCommand SelectedPhotoChangedCommand => new RelayCommand(() =>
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
        });

        /// <summary>
        /// Calibration action
        /// </summary>
        public RelayCommand CalibrationCommand => new RelayCommand(() =>
        {
            // A result of -1 is treated as a failed calibration: nothing is stored and no message
            // is shown. Any other ratio is saved and later used by the worker to divide detected
            // lengths.
            var ratio = ViewModelLocator.Instance.Camera.MeasureCalibration(Perimeter);
            if (ratio != -1)
            {
                App.Settings.MeasureRatio = ratio;
                ViewModelLocator.Instance.Camera.MeasureRatio = ratio;

                Growl.Info(Language.CalibrationSuccessful);
            }
        });

        /// <summary>
        /// Capture action
        /// </summary>
        public RelayCommand CaptureCommand => new RelayCommand(() =>
        {
            ExcuteAction(ModuleType, ModuleParameter, DrawingParameter);
        }, () => CaptureButtonIsEnable && CaptureButtonCanIsEnable());

        /// <summary>
        /// Starting uses the same condition as the capture button's second check; stopping is
        /// blocked while Capturing is set.
        /// </summary>
        public RelayCommand StartTimingCommand => new RelayCommand(StartTiming, CanStartTiming);

        /// <summary>
        /// Start timing action
        /// </summary>
        public void StartTiming()
        {
            IsTiming = true;
            Messenger.Default.Send(IsTiming, MessageToken.ShadeLayerChanged);
            PhotoStartTimingIsVisble = false;
            PhotoStopTimingIsVisble = true;

            // Auto and Timer differ only in the first argument to StartAutoCapture (1 versus 0);
            // in Manual mode nothing is started, although the timing flags above are still set.
            switch (ModuleParameter.Photo.PhotoMode)
            {
                case PhotoMode.Auto:
                    ViewModelLocator.Instance.Camera.StartAutoCapture(1, ModuleParameter.Interval.IntervalTime, AutoCaptureCallback);
                    break;
                case PhotoMode.Timer:
                    ViewModelLocator.Instance.Camera.StartAutoCapture(0, ModuleParameter.Interval.IntervalTime, AutoCaptureCallback);
                    break;
            }
        }

        /// <summary>
        /// Can start timing or not
        /// </summary>
        /// <returns></returns>
        public bool CanStartTiming()
        {
            return CaptureButtonCanIsEnable();
        }

        public RelayCommand StopTimingCommand => new RelayCommand(StopTiming, CanStopTiming);

        /// <summary>
        /// Stop timing action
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
                // Resets the progress display to 0 after auto capture stops.
                Messenger.Default.Send(0, MessageToken.ProcessValueChanged);
            }
            catch (Exception ex)
            {
                DebugHelper.WriteException(ex, "StopTiming");
            }
        }

        /// <summary>
        /// Can stop timing or not
        /// </summary>
        /// <returns></returns>
        public bool CanStopTiming()
        {
            return !Capturing;
        }

        /// <summary>
        /// Progress callback for auto capture. Values such as 3, 2, 1 are only forwarded as
        /// progress and keep the stop button enabled. At 0 the callback sleeps 100 ms, disables the
        /// stop button, queues ExcuteAction on the UI thread, and then queues the re-enable.
        /// </summary>
        private void AutoCaptureCallback(int value)
        {
            if (!IsTiming)
                return;
            Messenger.Default.Send(value, MessageToken.ProcessValueChanged);
            if (value == 0)
            {
                System.Threading.Thread.Sleep(100);

                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    StopTimingButtonIsEnable = false;
                });

                // IsTiming is checked again because StopTiming may run during the 100 ms sleep; in
                // that case no capture is started and the method returns before reaching the
                // re-enable at the end.
                if (!IsTiming)
                    return;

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

        #endregion

        /// <summary>
        /// Initialize options
        /// </summary>
        private void Initialize()
        {
            // Every parameter set is read from App.Settings; this method also runs again after a
            // language change, so it must tolerate being repeated.
            ModuleParameter = App.Settings.MeasureModule;
            Watermark = App.Settings.MeasureWatermark;
            FullScreenParameter = App.Settings.MeasureFullScreen;
            RecordParameter = App.Settings.MeasureRecord;
            QueueParameter = App.Settings.MeasureQueue;
            DrawingParameter = App.Settings.MeasureDrawing;
            DisplayParameter = App.Settings.MeasureDisplay;

            // Option lists are rebuilt and each selection is re-pointed at a matching new item.
            // Cropping is always reset to None and image effect to Original. Photo mode, interval,
            // output format and name format keep their previous value, and if no new option
            // matches, FirstOrDefault leaves that parameter null.
            CroppingOptionModels = CroppingOptionModel.CreateOptionModels();
            ModuleParameter.Cropping = CroppingOptionModels.FirstOrDefault(option => option.Cropping == CroppingType.None);

            var cameraPhotoMode = ModuleParameter.Photo.PhotoMode;
            PhotoOptionModels = PhotoOptionModel.CreateOptionModels();
            ModuleParameter.Photo = PhotoOptionModels.FirstOrDefault(option => option.PhotoMode == cameraPhotoMode);

            // Interval may be unset here, hence the null-conditional read of its time.
            var intervalTime = ModuleParameter.Interval?.IntervalTime;
            IntervalOptionModels = IntervalOptionModel.CreateOptionModels(App.Settings.IntervalOptions);
            ModuleParameter.Interval = IntervalOptionModels.FirstOrDefault(option => option.IntervalTime == intervalTime);

            ImageEffectOptionModels = ImageEffectOptionModel.CreateOptionModels();
            ModuleParameter.ImageEffect = ImageEffectOptionModels.FirstOrDefault(option => option.ImageEffectMode == ImageEffect.Original);

            var outputFormatMode = ModuleParameter.OutputFormat.OutputFormatMode;
            OutputFormatOptionModels = OutputFormatOptionModel.CreateOptionModels();
            ModuleParameter.OutputFormat = OutputFormatOptionModels.FirstOrDefault(option => option.OutputFormatMode == outputFormatMode);

            var nameFormatMode = ModuleParameter.NameFormat.NameFormatMode;
            NameFormatOptionModels = NameFormatOptionModel.CreateOptionModels();
            ModuleParameter.NameFormat = NameFormatOptionModels.FirstOrDefault(option => option.NameFormatMode == nameFormatMode);

            // Links the drawing parameters to this module, its parameters and its watermark.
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
        /// Prepares queue records before the shot. For an image capture, one record and one
        /// temporary output path are created per rectangle in CroppingModel.ListRect. Otherwise the
        /// final path is computed, one temporary path per rectangle is still added, and a single
        /// processing record pointing at the final path is sent. In both cases the guids are stored
        /// under SrcPath. Returns false when UpdateServiceModel rejects the model or any step
        /// throws.
        /// </summary>
        public override bool BeforeCapture(CaptureModel captureModel, List<BasePageModel> pageModelList)
        {
            try
            {
                if (!UpdateServiceModel(ref captureModel))
                {
                    return false;
                }
                var guidList = new List<string>();
                captureModel.IsImage = FileHelper.CheckIsImage(captureModel);
                if (captureModel.IsImage)
                {
                    //添加临时图信息
                    for (int i = 0; i < captureModel.CroppingModel.ListRect.Count; i++)
                    {
                        // With three rectangles, three records and three temporary paths are
                        // added, and guidList holds three guids in rectangle order; the worker
                        // later matches these to DstList by index.
                        CreateQueueAddItemEventArg(captureModel, ref guidList);
                    }
                    queueDictionary.Add(captureModel.SrcPath, guidList);
                }
                else
                {
                    captureModel.DstPath = PathHelper.GetFinalFilePath(captureModel);
                    for (int i = 0; i < captureModel.CroppingModel.ListRect.Count; i++)
                    {
                        var dstTempleFilePath = PathHelper.CreateDstTempleImageFilePath(captureModel.SrcPath);
                        captureModel.DstPathList.Add(dstTempleFilePath);
                    }

                    var guid = Guid.NewGuid().ToString();
                    Messenger.Default.Send(new RecordAddItemEventArg(guid)
                    { IsImage = captureModel.IsImage, IsProcess = true, ItemPath = captureModel.DstPath, ModelType = NetModelType.Single }, MessageToken.RecordAddItem);

                    guidList.Add(guid);
                    queueDictionary.Add(captureModel.SrcPath, guidList);
                }


            }
            catch (Exception ex)
            {
                DebugHelper.WriteException(ex, "BeforeCapture");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Disables the capture button before the camera saves the shot to SrcPath; the
        /// ManualCapture result is returned, and an exception counts as failure.
        /// </summary>
        public override bool CaptureM(CaptureModel captureModel, List<BasePageModel> pageModelList)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                CaptureButtonIsEnable = false;
            });

            try
            {
                return ViewModelLocator.Instance.Camera.ManualCapture(captureModel.SrcPath);
            }
            catch (Exception ex)
            {
                DebugHelper.WriteException(ex, "CaptureM");
                return false;
            }
        }
        public override void AfterCapture(CaptureModel captureModel, List<BasePageModel> pageModelList)
        {
            // Re-enables the capture button and asks WPF to re-evaluate every command's
            // CanExecute.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                CaptureButtonIsEnable = true;
                CommandManager.InvalidateRequerySuggested();
            });
            // FirstOrDefault on the dictionary yields a pair with a null Key when SrcPath is
            // absent, which the empty-key check detects; a found entry goes to the worker queue
            // and is dropped from queueDictionary.
            var item = queueDictionary.FirstOrDefault(o => o.Key == captureModel.SrcPath);
            if (!string.IsNullOrEmpty(item.Key))
            {
                ConvertImgToDisplay(captureModel, item.Value);
                queueDictionary.Remove(item.Key);
            }

        }
        /// <summary>
        /// Enqueues a capture for the worker under the shared lock; because processList is keyed by
        /// the model instance, adding the same CaptureModel twice throws.
        /// </summary>
        private void ConvertImgToDisplay(CaptureModel captureModel, List<string> guidShootList)
        {
            lock (queueList)
            {
                queueList.Add(captureModel.SrcPath);
                processList.Add(captureModel, guidShootList);
                // Only one run of the worker is started at a time. If it is busy, the path just
                // queued above is picked up by its running loop or, if that loop has already
                // ended, by its completion handler.
                if (!SingleImageProcessThread.IsBusy)
                {
                    IsImageProcess = true;
                    SingleImageProcessThread.RunWorkerAsync();
                }
            }
        }
        /// <summary>
        /// 添加队列进度项
        /// </summary>
        /// <returns></returns>
        private string CreateQueueAddItemEventArg(CaptureModel captureModel, ref List<string> guidShootList)
        {
            // Appends one temporary output path to DstPathList and one record guid to
            // guidShootList, keeping the two in step for the worker's index matching.
            var dstTempleFilePath = PathHelper.CreateDstTempleImageFilePath(captureModel.SrcPath);
            var guid = Guid.NewGuid().ToString();
            Messenger.Default.Send(new RecordAddItemEventArg(guid)
            { IsImage = captureModel.IsImage, ModelType = NetModelType.Single }, MessageToken.RecordAddItem);
            captureModel.DstPathList.Add(dstTempleFilePath);
            guidShootList.Add(guid);
            if (!captureModel.IsImage)
            {
                Messenger.Default.Send(new RecordUpdateItemEventArg(guid)
                { ItemPath = captureModel.DstPath }, MessageToken.RecordUpdateItem);
            }
            return guid;
        }

        /// <summary>
        /// Drains queueList in order. Each pass takes the head path under the lock and finds its
        /// CaptureModel in processList, where First throws if none matches. It then loads the
        /// source bitmap and calls ModularProcess.BeforeProcess before iterating DstList. Non-image
        /// captures stop there, but continue still runs the finally block, so they are cleaned up.
        /// </summary>
        private void SingleImageProcess_DoWork(object sender, DoWorkEventArgs e)
        {
            // Count is read outside the lock; paths queued during a pass are seen on the next
            // iteration.
            while (queueList.Count > 0)
            {
                KeyValuePair<CaptureModel, List<string>> item;
                lock (queueList)
                {
                    item = processList.First(x => x.Key.SrcPath == queueList[0]);
                    if (queueList.Count > 0)
                    {
                        queueList.RemoveAt(0);
                    }
                }
                var captureModel = item.Key;
                var guidList = item.Value;
                var processedCount = 0;

                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    CaptureButtonIsEnable = false;
                });
                try
                {
                    captureModel.Src = new Bitmap(captureModel.SrcPath);
                    ModularProcess.BeforeProcess(captureModel);
                    if (!captureModel.IsImage)
                    {
                        continue;
                    }

                    for (int i = 0; i < captureModel.DstList.Count; i++)
                    {
                        // Guids are matched to outputs by index, so guidList must hold at least
                        // DstList.Count entries; a shorter list throws here and the catch block
                        // marks the rest failed.
                        var guidShoot = guidList[i];

                        // 染色队列状态(显示正在处理图片)
                        Messenger.Default.Send(new RecordBeginItemProcessEventArg(guidShoot), MessageToken.RecordBeginItemProcess);

                        var image = captureModel.DstList[i];
                        // 最大物体检测
                        double length;
                        var rects = OpenCvSharpMethods.DetectionMaxObjectLength(image, out length);
                        // The detected length is divided by the calibrated ratio and rounded to
                        // one decimal: length 1500 with ratio 12 gives 125, and the label reads
                        // "125 mm".
                        var angularPerimeter = Math.Round(length / App.Settings.MeasureRatio, 1);
                        using (var g = Graphics.FromImage(image))
                        {
                            using (var pen = new Pen(Color.FromArgb(0, 255, 0), 10))
                            {
                                // The label and outlines are drawn only when detection returned
                                // rectangles; otherwise the image goes on with no marks from this
                                // step.
                                if (rects != null && rects.Length != 0)
                                {
                                    var fontType = new Font("Arial", 48f, System.Drawing.FontStyle.Bold);
                                    // The label sits 100 pixels from the top-left corner in 48 pt
                                    // bold red text with a white outline, and each rectangle gets
                                    // a 10-pixel green outline.
                                    var distance = 100.0;

                                    // 文字描边
                                    g.DrawTextWithOutline(
                                        $"{angularPerimeter} mm",
                                        new PointF((float)distance, (float)distance),
                                        fontType,
                                        Color.Red,
                                        Color.White);
                                    // 绘制绿色边框
                                    foreach (var rect in rects)
                                    {
                                        g.DrawPolygon(pen, TransRect.ToPointF(rect.Points));
                                    }
                                }
                            }
                        }
                        captureModel.DstList[i] = image;

                        ImageProcessHelper.ImageProcess(captureModel, i);

                        // 回写进度状态(处理后的图片路径)
                        var dstFilePath = PathHelper.GetFinalFilePath(captureModel);

                        // The first output's file name, without extension, is kept in
                        // MultiCroppingFileName.
                        if (i == 0)
                        {
                            captureModel.MultiCroppingFileName = Path.GetFileNameWithoutExtension(dstFilePath);
                        }

                        var pdfQuality = ExportHelper.GetPDFQuality(captureModel.CompressionType);

                        ImageProcessHelper.ImageOutput(captureModel.DstList[i], dstFilePath, captureModel.OutputInfo.OutputFormat, captureModel.xDPI, captureModel.yDPI, pdfQuality);
                        Messenger.Default.Send(new RecordUpdateItemEventArg(guidShoot)
                        { ItemPath = dstFilePath }, MessageToken.RecordUpdateItem);

                        // 染色队列状态(完成工作)
                        Messenger.Default.Send(new RecordEndItemProcessEventArg(guidShoot, true), MessageToken.RecordEndItemProcess);
                        processedCount++;
                    }


                }
                catch (Exception ex)
                {
                    // Guids from processedCount on are marked failed. With three outputs and a
                    // failure at the second, the first keeps its success and the other two fail. A
                    // failure before the loop, such as an unreadable source file, marks every guid
                    // failed.
                    DebugHelper.WriteException(ex, "SingleImageProcess");
                    foreach (var guid in guidList.Skip(processedCount))
                    {
                        Messenger.Default.Send(new RecordEndItemProcessEventArg(guid, false), MessageToken.RecordEndItemProcess);
                    }
                }
                finally
                {
                    // 清除垃圾
                    lock (queueList)
                    {
                        // Removal always happens under the shared lock, whether the capture
                        // succeeded, failed or was skipped.
                        processList.Remove(captureModel);
                    }
                    // 一定有线程可以运行，如果删除，会导致删除的时间过长
                    Task.Factory.StartNew(captureModel.Dispose);

                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        CaptureButtonIsEnable = true;
                        CommandManager.InvalidateRequerySuggested();
                    });
                    // A full garbage collection is forced after every capture, once disposal has
                    // been handed to a task.
                    GC.Collect();
                }
            }

            // 标记工作线程结束
            IsImageProcess = false;
            // CancelAsync only sets CancellationPending, which is allowed because
            // WorkerSupportsCancellation is true; DoWork then returns and completion goes through
            // RestartWhenPending.
            SingleImageProcessThread.CancelAsync();
        }

        private void OnMeasureInitialize(object obj)
        {
            // Runs SelectedCroppingChanged on a thread-pool task rather than on the thread that
            // delivered the message.
            Task.Factory.StartNew(OnMeasureInitializeAsync);
        }

        private void OnMeasureInitializeAsync()
        {
            SelectedCroppingChanged();
        }
        private void OnSupportedLanguageChanged(object obj)
        {
            // Goes through a thread-pool task and then back to the UI thread, where Initialize
            // rebuilds the option lists and reselects the saved values.
            Task.Factory.StartNew(OnSupportedLanguageChangedAsync);
        }
        private void OnSupportedLanguageChangedAsync()
        {
            DispatcherHelper.CheckBeginInvokeOnUI(OnSupportedLanguageChangedSync);
        }
        private void OnSupportedLanguageChangedSync()
        {
            Initialize();
        }

        private void OnModuleHandleChanged(ModuleHandleChangedEventArg obj)
        {
            // If timing is on
            if (IsTiming)
            {
                StopTiming();
            }
        }
    }
}
