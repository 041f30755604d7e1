/*
 * Runs the whiteboard capture module. It loads the whiteboard settings into option lists, reacts
 * to cropping, photo-mode and output-format choices, and starts manual, timed and recorded
 * captures through the camera and recorder. A capture goes through the base-class hooks in order.
 * BeforeCapture reserves temporary paths and record-list ids and parks them in ImageCaptureFiles
 * under the source path. CaptureM asks a message receiver for the snapshot, and AfterCapture moves
 * the entry onto a static queue. A BackgroundWorker drains that queue, cropping and writing each
 * image and reporting each item's progress to the record list through Messenger.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DorlanoScan.Core;
using BrileRa.Enums;
using BrileRa.Helper;
using BrileRa.Models;
using System.Linq.Expressions;
using OpenCvSharp;
using DorlanoScan.Engine;
using System.ComponentModel;
using System.Threading.Tasks;
using HandyControl.Controls;
using HandyControl.Data;
using Image = System.Drawing.Image;
using Point = System.Windows.Point;
using PointF = System.Drawing.PointF;
using Rectangle = System.Windows.Shapes.Rectangle;
using Size = System.Drawing.Size;


namespace BrileRa.ViewModel.Modular
{
    public class WhiteboardModuleViewModel : BaseModuleViewModel
    {
        /// <summary>
        /// Wires the worker and the three message subscriptions before calling Init, so a failing
        /// Init still leaves the module listening for later initialize and language messages.
        /// </summary>
        public WhiteboardModuleViewModel()
        {
            Title = Properties.Languages.LangProvider.Instance.Whiteboard;
            LayoutIndex = App.Settings.WhiteboardLayoutIndex;
            ModuleType = ModuleType.Whiteboard;
            SingleImageProcessThread = new BackgroundWorker();
            SingleImageProcessThread.DoWork += SingleImageProcessThread_DoWork;
            // The completion handler gets the worker together with the shared static queue, so
            // anything still queued when DoWork returns can be handed back to the same worker.
            SingleImageProcessThread.RunWorkerCompleted += (sender, e) => RestartWhenPending(SingleImageProcessThread, processPath, e);
            SingleImageProcessThread.WorkerSupportsCancellation = true;
            // Both handlers run on a thread-pool task via Task.Factory.StartNew, not on the UI
            // thread, and they re-apply the current cropping and format choices to the dependent
            // flags and visibilities.
            Messenger.Default.Register<object>(this, MessageToken.WhiteboardInitialize, o => Task.Factory.StartNew(() =>
            {
                SelectedCroppingChanged();
                SelectedFormatChanged();
            }));
            // Init is marshalled to the UI thread because it replaces every option list and the
            // selected options bound to them.
            Messenger.Default.Register<object>(this, MessageToken.SupportedLanguageChanged, o => Task.Factory.StartNew(() =>
            {
                DispatcherHelper.CheckBeginInvokeOnUI(() => { Init(); });
            }));
            Messenger.Default.Register<ModuleHandleChangedEventArg>(this, MessageToken.ModuleHandleChanged, EventModuleHandleChanged);
            try
            {
                Init();
            }
            catch (Exception ex)
            {
                App.Settings.EnableStartupLog = true;
                DebugHelper.WriteException(ex, Strings.EnableStartupLog);
            }
        }

        /// <summary>
        /// Each read of a command property builds a new RelayCommand, passing false for MvvmLight's
        /// keepTargetAlive argument.
        /// </summary>
        public RelayCommand SelectedCroppingChangedCommand
        {
            get { return new RelayCommand(SelectedCroppingChanged, false); }
        }
        /// <summary>
        /// Turns off the camera's measure mode and separation before broadcasting the new cropping
        /// type, then derives whether edge restore may be offered.
        /// </summary>
        void SelectedCroppingChanged()
        {
            ViewModelLocator.Instance.Camera.MeasureMode = false;
            ViewModelLocator.Instance.Camera.SeparateType = SeparateType.None;
            Messenger.Default.Send(ModuleParameter.Cropping.Cropping, MessageToken.SelectedCroppingChanged);
            // Only the automatic croppings allow edge restore. The other listed types also clear
            // the stored EdgeRestore and EdgeReplace flags, so a value chosen earlier cannot carry
            // over. A cropping type not listed here leaves EdgeRestoreIsEnable as it was.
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

        public RelayCommand<bool> ManualThresholdChangedCommand
        {
            get { return new RelayCommand<bool>(ManualThresholdChanged, false); }
        }
        void ManualThresholdChanged(bool isManual)
        {
            ViewModelLocator.Instance.Camera.ManualThreshold = isManual;
        }

        public RelayCommand SelectedPhotoChangedCommand
        {
            get { return new RelayCommand(SelectedPhotoChanged, false); }
        }
        void SelectedPhotoChanged()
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

        public RelayCommand SelectedFormatChangedCommand
        {
            get { return new RelayCommand(SelectedFormatChanged, false); }
        }
        /// <summary>
        /// AVI, MP4 and FLV count as video output. For them the audio device list is refreshed from
        /// the camera. Unlike Init, neither branch touches PhotoIntervalVisibility.
        /// </summary>
        void SelectedFormatChanged()
        {
            if (ModuleParameter.OutputFormat.OutputFormatMode == OutputFormat.AVI ||
                    ModuleParameter.OutputFormat.OutputFormatMode == OutputFormat.MP4 ||
                    ModuleParameter.OutputFormat.OutputFormatMode == OutputFormat.FLV)
            {
                VideoCaptureVisibility = Visibility.Visible;
                PhotoCaptureVisibility = Visibility.Collapsed;
                AudioDeviceModels = ViewModelLocator.Instance.Camera.AudioDevices;
            }
            else
            {
                PhotoCaptureVisibility = Visibility.Visible;
                VideoCaptureVisibility = Visibility.Collapsed;
            }
        }

        public RelayCommand CaptureCommand
        {
            get { return new RelayCommand(Capture, CanCapture, false); }
        }
        void Capture()
        {
            ExcuteAction(ModuleType, ModuleParameter, DrawingParameter);
        }
        /// <summary>
        /// Needs both the local flag, which CaptureM and the worker toggle around each capture, and
        /// the base-class check.
        /// </summary>
        bool CanCapture()
        {
            return CaptureButtonIsEnable && CaptureButtonCanIsEnable();
        }

        public RelayCommand StartTimingCommand
        {
            get { return new RelayCommand(StartTiming, CanStartTiming, false); }
        }
        /// <summary>
        /// Sets IsTiming before anything else because TimingstatusBarChanged ignores ticks while it
        /// is false.
        /// </summary>
        public void StartTiming()
        {
            IsTiming = true;

            Messenger.Default.Send(IsTiming, MessageToken.ShadeLayerChanged);
            PhotoStartTimingIsVisble = false;
            PhotoStopTimingIsVisble = true;
            // Auto passes 1 and Timer passes 0 as the first argument, with the selected interval
            // and the tick callback. Manual starts nothing, so only the visibilities and the shade
            // message change.
            switch (ModuleParameter.Photo.PhotoMode)
            {
                case PhotoMode.Auto:
                    ViewModelLocator.Instance.Camera.StartAutoCapture(1, ModuleParameter.Interval.IntervalTime, TimingstatusBarChanged);
                    break;
                case PhotoMode.Timer:
                    ViewModelLocator.Instance.Camera.StartAutoCapture(0, ModuleParameter.Interval.IntervalTime, TimingstatusBarChanged);
                    break;
            }
        }

        public bool CanStartTiming()
        {
            return CaptureButtonCanIsEnable();
        }

        public RelayCommand StopTimingCommand
        {
            get { return new RelayCommand(StopTiming, CanStopTiming, false); }
        }

        /// <summary>
        /// Clears IsTiming first so that ticks arriving while the camera is stopped are dropped. It
        /// then resets the progress value to 0. Exceptions are logged, not rethrown.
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
                DebugHelper.WriteException(ex, Strings.StopTiming);
            }
        }

        /// <summary>
        /// Stopping is blocked only while Capturing is set, the same rule as CanStopRecording.
        /// </summary>
        public bool CanStopTiming()
        {
            return !Capturing;
        }

        public RelayCommand StartRecordingCommand
        {
            get { return new RelayCommand(StartRecording, CanStartRecording, false); }
        }
        /// <summary>
        /// Sends a null WhiteboardRectangle message, then hands a freshly built capture model to
        /// the recorder.
        /// </summary>
        public void StartRecording()
        {
            Messenger.Default.Send<object>(null, MessageToken.WhiteboardRectangle);
            CaptureModel captureModel = CaptureFactory.CreateServiceModel(ModuleType, ModuleParameter, DrawingParameter);
            RecordManager.StartStopRecording(captureModel);

            VideoStopTimingIsVisble = true;
            VideoStartTimingIsVisble = false;
            IsRecording = true;
        }

        public bool CanStartRecording()
        {
            return CaptureButtonCanIsEnable();
        }

        public RelayCommand StopRecordingCommand
        {
            get { return new RelayCommand(StopRecording, CanStopRecording, false); }
        }

        public void StopRecording()
        {
            try
            {
                IsRecording = false;
                CaptureModel captureModel = CaptureFactory.CreateServiceModel(ModuleType, ModuleParameter, DrawingParameter);
                // StartRecording makes the identical StartStopRecording call. Nothing in the
                // arguments tells start from stop, so IsRecording is what EventModuleHandleChanged
                // checks before asking for a stop.
                RecordManager.StartStopRecording(captureModel);
                VideoStartTimingIsVisble = true;
                VideoStopTimingIsVisble = false;
            }
            catch (Exception ex)
            {
                DebugHelper.WriteException(ex, Strings.StopTiming);
            }
        }

        public bool CanStopRecording()
        {
            return !Capturing;
        }

#pragma warning restore CS4014

        /// <summary>
        /// Tick callback passed to StartAutoCapture. Each tick is forwarded as the progress value.
        /// Only a tick of 0 triggers a capture: for example 3, 2, 1 merely update progress, and 0
        /// captures.
        /// </summary>
        private void TimingstatusBarChanged(int ticks)
        {
            if (IsTiming == false)
                return;
            Messenger.Default.Send(ticks, MessageToken.ProcessValueChanged);
            if (ticks == 0)
            {
                // The 100 ms sleep runs on the calling thread. The second IsTiming check catches a
                // StopTiming that ran during the sleep; in that case this return skips both the
                // capture and the re-enable below.
                System.Threading.Thread.Sleep(100);
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    StopTimingButtonIsEnable = false;
                });
                if (IsTiming == false)
                    return;
                // Queued after the disable above, so off the UI thread the UI runs them in order:
                // disable the stop button, capture, re-enable it.
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                 {
                     {
                         ExcuteAction(ModuleType, ModuleParameter, DrawingParameter);
                     }
                 });
            }
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                StopTimingButtonIsEnable = true;
            });
        }
        /// <summary>
        /// A plain field, so changing it raises no property-change notification. It is written only
        /// by StartRecording and StopRecording.
        /// </summary>
        public bool IsRecording;

        /// <summary>
        /// The settings objects are taken from App.Settings, and the drawing parameter is pointed
        /// at this module's parameters and watermark. Each selected option is then swapped for the
        /// instance with the same value from the newly built list. If no such instance exists,
        /// FirstOrDefault leaves the selection null.
        /// </summary>
        private void Init()
        {
            ModuleParameter = App.Settings.WhiteboardModule;
            Watermark = App.Settings.WhiteboardWatermark;
            FullScreenParameter = App.Settings.WhiteboardFullScreen;
            RecordParameter = App.Settings.WhiteboardRecord;
            QueueParameter = App.Settings.WhiteboardQueue;
            DrawingParameter = App.Settings.WhiteboardDrawing;
            DisplayParameter = App.Settings.WhiteboardDisplay;

            CroppingOptionModels = CroppingOptionModel.CreateOptionModels();
            CroppingType cropping = CroppingType.None;
            // Cropping is always reset to None and the photo mode to Manual, whatever was saved.
            this.ModuleParameter.Cropping = CroppingOptionModels.FirstOrDefault(option => option.Cropping == cropping);

            PhotoMode photoMode = PhotoMode.Manual;
            PhotoOptionModels = PhotoOptionModel.CreateOptionModels();
            this.ModuleParameter.Photo = PhotoOptionModels.FirstOrDefault(option => option.PhotoMode == photoMode);

            // The interval is read with ?. so a null Interval gives null. No option then matches,
            // and Interval stays null.
            int? interval = ModuleParameter.Interval?.IntervalTime;
            IntervalOptionModels = IntervalOptionModel.CreateOptionModels(App.Settings.IntervalOptions); ;
            this.ModuleParameter.Interval = IntervalOptionModels.FirstOrDefault(option => option.IntervalTime == interval);

            // ImageEffect, OutputFormat and NameFormat are read without a null check, so they must
            // be set before Init runs, including on a language change.
            ImageEffect imageEffect = ModuleParameter.ImageEffect.ImageEffectMode;
            ImageEffectOptionModels = ImageEffectOptionModel.CreateOptionModels();
            this.ModuleParameter.ImageEffect = ImageEffectOptionModels.FirstOrDefault(option => option.ImageEffectMode == imageEffect);

            OutputFormat outputFormat = ModuleParameter.OutputFormat.OutputFormatMode;
            OutputFormatOptionModels = OutputFormatOptionModel.CreateWhiteboardOptionModels();
            this.ModuleParameter.OutputFormat = OutputFormatOptionModels.FirstOrDefault(option => option.OutputFormatMode == outputFormat);

            NameFormat nameFormat = ModuleParameter.NameFormat.NameFormatMode;
            NameFormatOptionModels = NameFormatOptionModel.CreateOptionModels();
            this.ModuleParameter.NameFormat = NameFormatOptionModels.FirstOrDefault(option => option.NameFormatMode == nameFormat);

            AudioDeviceModels = ViewModelLocator.Instance.Camera.AudioDevices;
            DrawingParameter.Navigation = ModuleType;
            DrawingParameter.NavigationParameterModel = ModuleParameter;
            DrawingParameter.Watermark = Watermark;

            // Photo was just set to the Manual option, so this branch is taken whenever that
            // option exists.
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

            // Runs after the photo-mode block and overrides its PhotoCaptureVisibility. For
            // example, Manual with MP4 ends with photo capture collapsed and video capture
            // visible.
            if (ModuleParameter.OutputFormat.OutputFormatMode == OutputFormat.AVI ||
                    ModuleParameter.OutputFormat.OutputFormatMode == OutputFormat.MP4 ||
                    ModuleParameter.OutputFormat.OutputFormatMode == OutputFormat.FLV)
            {
                PhotoCaptureVisibility = Visibility.Collapsed;
                VideoCaptureVisibility = Visibility.Visible;
            }
            else
            {
                PhotoCaptureVisibility = Visibility.Visible;
                VideoCaptureVisibility = Visibility.Collapsed;
            }
        }



        /// <summary>
        /// Switching to another module stops a running timer and a running recording, each only
        /// when its flag is set.
        /// </summary>
        private void EventModuleHandleChanged(ModuleHandleChangedEventArg obj)
        {
            if (IsTiming)
                StopTiming();
            if (IsRecording)
                StopRecording();
        }

        /// <summary>
        /// Holds record-list ids from BeforeCapture until AfterCapture, keyed by source path. A
        /// second capture with the same path before AfterCapture makes Dictionary.Add throw.
        /// </summary>
        private Dictionary<string, List<string>> ImageCaptureFiles = new Dictionary<string, List<string>>();
        #region 多线程路径更新


        /// <summary>
        /// Static, so shared by every instance. It is the FIFO of source paths waiting for the
        /// worker and also the lock guarding both collections.
        /// </summary>
        private static List<string> processPath = new List<string>();
        /// <summary>
        /// Maps each queued capture model to its record-list ids. DoWork finds an entry by SrcPath
        /// and removes it once that capture is finished.
        /// </summary>
        private static Dictionary<CaptureModel, List<string>> whiteboardModelInfos = new Dictionary<CaptureModel, List<string>>();

        public BackgroundWorker SingleImageProcessThread;

        /// <summary>
        /// Returns false, and the capture does not go on, when UpdateServiceModel fails or any step
        /// throws, such as a duplicate source path in ImageCaptureFiles.
        /// </summary>
        public override bool BeforeCapture(CaptureModel captureModel, List<BasePageModel> pageModelList)
        {
            try
            {

                List<string> processPathTemp = new List<string>();
                if (!UpdateServiceModel(ref captureModel))
                    return false;
                captureModel.IsImage = FileHelper.CheckIsImage(captureModel);
                if (captureModel.IsImage)
                {

                    // Images get one temporary path and one record-list id per crop rectangle. An
                    // empty ListRect stores an empty id list.
                    for (int i = 0; i < captureModel.CroppingModel.ListRect.Count; i++)
                    {
                        AddThreadItem(captureModel, ref processPathTemp);
                    }
                    ImageCaptureFiles.Add(captureModel.SrcPath, processPathTemp);
                }
                else
                {
                    // Non-image output gets its final path now, one temporary path per rectangle,
                    // and a single record item marked as processing that shows the final path.
                    captureModel.DstPath = PathHelper.GetFinalFilePath(captureModel, false);

                    for (int i = 0; i < captureModel.CroppingModel.ListRect.Count; i++)
                    {

                        string dstPath = PathHelper.CreateDstTempleImageFilePath(captureModel.SrcPath);

                        captureModel.DstPathList.Add(dstPath);
                    }

                    string guid = Guid.NewGuid().ToString();
                    Messenger.Default.Send(new RecordAddItemEventArg(guid) { IsImage = captureModel.IsImage, IsProcess = true, ItemPath = captureModel.DstPath, ModelType = NetModelType.Single }, MessageToken.RecordAddItem);

                    processPathTemp.Add(guid);


                    ImageCaptureFiles.Add(captureModel.SrcPath, processPathTemp);

                }


            }
            catch (Exception ex)
            {
                DebugHelper.WriteException(ex);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Disables the capture button and sends the source path on WhiteboardCapture. The receiver
        /// produces the file. True is returned once the message is sent.
        /// </summary>
        public override bool CaptureM(CaptureModel captureModel, List<BasePageModel> pageModelList)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                CaptureButtonIsEnable = false;
            });
            try
            {
                // The snapshot is grabbed from the screen, where the preview is already turned.
                captureModel.VideoAngle = 0;
                Messenger.Default.Send(captureModel.SrcPath, MessageToken.WhiteboardCapture);
                return true;
            }
            catch (Exception ex)
            {
                DebugHelper.WriteException(ex);
                return false;
            }
        }

        /// <summary>
        /// Re-enables the capture button and forces WPF to re-query CanExecute, then queues the
        /// capture for the worker.
        /// </summary>
        public override void AfterCapture(CaptureModel captureModel, List<BasePageModel> pageModelList)
        {

            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                CaptureButtonIsEnable = true;
                CommandManager.InvalidateRequerySuggested();
            });
            // On a dictionary, FirstOrDefault returns a default pair with a null key when nothing
            // matches. That is why the key is tested rather than the pair. Captures for which
            // BeforeCapture failed are never queued.
            var file = ImageCaptureFiles.FirstOrDefault(o => o.Key == captureModel.SrcPath);
            if (!String.IsNullOrEmpty(file.Key))
            {
                AddThread(captureModel, file.Value);
                ImageCaptureFiles.Remove(file.Key);
            }
        }

        /// <summary>
        /// Queues the path and its model under the shared lock and starts the worker only when it
        /// is idle. A busy worker picks the new entry up in its loop.
        /// </summary>
        private void AddThread(CaptureModel captureModel, List<string> ids)
        { //add path
            lock (processPath)
            {
                processPath.Add(captureModel.SrcPath); whiteboardModelInfos.Add(captureModel, ids);
                //start thread
                if (!SingleImageProcessThread.IsBusy)
                {
                    // Set before the worker starts and cleared at the end of DoWork, so it is true
                    // for as long as the queue is being drained.
                    IsImageProcess = true;
                    SingleImageProcessThread.RunWorkerAsync();
                }
            }
        }
        /// <summary>
        /// Creates a temporary destination path and a record-list entry for one crop rectangle and
        /// returns the entry's id; ids is extended in place.
        /// </summary>
        private string AddThreadItem(CaptureModel captureModel, ref List<string> ids)
        {
            string dstPath = PathHelper.CreateDstTempleImageFilePath(captureModel.SrcPath);

            string guid = Guid.NewGuid().ToString();

            Messenger.Default.Send(new RecordAddItemEventArg(guid) { IsImage = captureModel.IsImage, ModelType = NetModelType.Single }, MessageToken.RecordAddItem);
            captureModel.DstPathList.Add(dstPath);
            ids.Add(guid);

            if (!captureModel.IsImage)
            {
                Messenger.Default.Send(new RecordUpdateItemEventArg(guid) { ItemPath = captureModel.DstPath }, MessageToken.RecordUpdateItem);
            }
            return guid;
        }


        /// <summary>
        /// Drains the queue one capture at a time. It loads the source bitmap, prepares the model,
        /// and for images processes and writes each cropped result. Each capture's entry is then
        /// removed and its model disposed.
        /// </summary>
        void SingleImageProcessThread_DoWork(object sender, DoWorkEventArgs e)
        {
            // Count is read outside the lock. Entries are only taken off here, one per pass.
            while (processPath.Count > 0)
            {
                CaptureModel captureModel;
                KeyValuePair<CaptureModel, List<string>> modelInfo = new KeyValuePair<CaptureModel, List<string>>();
                lock (processPath)
                {

                    // First throws when no model has the queued path. That happens outside the
                    // try, so it ends DoWork and reaches the completion handler as e.Error.
                    modelInfo = whiteboardModelInfos.First(x => x.Key.SrcPath == processPath[0]);
                    if (processPath.Count > 0)
                        processPath.RemoveAt(0);
                }
                captureModel = modelInfo.Key;
                var ids = modelInfo.Value;
                // ids holds one record-list id per crop rectangle for images, or the single id
                // of the processing item for non-image output; index 0 always exists because
                // BeforeCapture adds at least one id only when ListRect is non-empty.
                var id = ids[0];
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    CaptureButtonIsEnable = false;
                });
                try
                {
                    int index;
                    captureModel.Src = new Bitmap(captureModel.SrcPath);
                    ModularProcess.BeforeProcess(captureModel);
                    if (captureModel.IsImage)
                    {
                        // DstList comes from BeforeProcess, and each index uses the id reserved
                        // for the same rectangle. The id list must therefore hold at least
                        // DstList.Count ids, or the index throws and the remaining items of this
                        // capture are skipped.
                        for (index = 0; index < captureModel.DstList.Count; index++)
                        {
                            var temId = ids[index];
                            Messenger.Default.Send(new RecordBeginItemProcessEventArg(temId), MessageToken.RecordBeginItemProcess);
                            ImageProcessHelper.ImageProcess(captureModel, index);

                            var dstPath =
                                PathHelper.GetFinalFilePath(captureModel, false);

                            // The first output's file name is kept on the model. GetFinalFilePath
                            // is called again for every index, so each crop gets its own path.
                            if (index == 0)
                            {
                                captureModel.MultiCroppingFileName =
                                            Path.GetFileNameWithoutExtension(dstPath);
                            }
                            ImageProcessHelper.ImageOutput(
                                captureModel.DstList[index],
                                dstPath,
                                captureModel.OutputInfo.OutputFormat,
                                captureModel.xDPI,
                                captureModel.yDPI,
                                100);

                            // The record item's path is updated before it is marked as finished
                            // successfully. An exception inside the loop leaves the current item
                            // begun but never ended.
                            Messenger.Default.Send(
                                new RecordUpdateItemEventArg(temId) { ItemPath = dstPath }, MessageToken.RecordUpdateItem);
                            Messenger.Default.Send(
                                new RecordEndItemProcessEventArg(temId, true), MessageToken.RecordEndItemProcess);
                        }
                    }
                }
                catch (Exception ex)
                {
                    DebugHelper.WriteException(ex);
                }
                finally
                {
                    //remove list item
                    lock (processPath)
                    {
                        // Removal uses the same lock as AddThread because both threads touch the
                        // dictionary.
                        whiteboardModelInfos.Remove(captureModel);
                    }
                    // Disposal runs on a separate task, so the worker can go on to the next queued
                    // path.
                    Task.Factory.StartNew(() =>
                    {
                        captureModel.Dispose();
                    });


                    // Re-enables the button and re-queries commands after every capture, whether
                    // it succeeded or failed.
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        CaptureButtonIsEnable = true;
                        CommandManager.InvalidateRequerySuggested();
                    });

                    GC.Collect();
                }
            }
            // Reached only when the queue is empty; a capture queued after the Count check but
            // before this line sees IsBusy still true and is started again from the completion
            // handler.
            IsImageProcess = false;
            SingleImageProcessThread.CancelAsync();


        }
        #endregion

    }
}
