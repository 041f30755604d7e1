/*
 * Captures images from the camera, either on demand or on a repeating countdown, and turns each
 * capture into record items and output files. BeforeCapture plans one temporary destination path
 * per cropping rectangle and announces record items; the item keys are stored in dictPathIterms
 * under the source path. AfterCapture takes those keys back out and queues the capture on the
 * static uploadProcessList and processModelDicts, both guarded by a lock on uploadProcessList. A
 * BackgroundWorker drains that queue: it loads the captured bitmap, processes and saves each crop,
 * and decodes barcodes. It then routes each crop by output format to a named image, a TXT or Excel
 * entry, or a combined PDF, and reports progress to the record list through Messenger item keys.
 */
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using DorlanoScan.Core;
using DorlanoScan.Engine;
using BrileRa.Converter;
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
    /// <summary>
    /// Upload module view model; the queue it feeds is static, so every instance shares one pending
    /// list.
    /// </summary>
    public class UploadModuleViewModel : BaseModuleViewModel
    {
        /// <summary>
        /// Drains the shared queue off the UI thread. It is created once per instance and restarted
        /// by ProcessImage whenever it is idle.
        /// </summary>
        public System.ComponentModel.BackgroundWorker SingleImageProcessThread;

        /// <summary>
        /// Maps a capture's source path to the record item keys made for it in BeforeCapture.
        /// AfterCapture removes the entry, so each path is held only between those two calls.
        /// </summary>
        private Dictionary<string, List<string>> dictPathIterms;

        /// <summary>
        /// FIFO of source paths waiting for the worker. It is also the lock object for both static
        /// collections.
        /// </summary>
        private static List<string> uploadProcessList;

        /// <summary>
        /// Pairs each queued capture model with its item keys. The worker finds the model whose
        /// SrcPath equals the head of uploadProcessList.
        /// </summary>
        private static Dictionary<CaptureModel, List<string>> processModelDicts;

        /// <summary>
        /// Backing field for CroppingIsEnabled; the constructor sets it to true.
        /// </summary>
        private bool croppingIsEnabled;

        public UploadModuleViewModel()
        {
            dictPathIterms = new Dictionary<string, List<string>>();
            croppingIsEnabled = true;
            base.Title = LangProvider.Instance.Upload;
            base.LayoutIndex = App.Settings.UploadLayoutIndex;
            ModuleType = ModuleType.Upload;
            SingleImageProcessThread = new BackgroundWorker();
            SingleImageProcessThread.DoWork += new DoWorkEventHandler(SingleImageProcessThread_DoWork);
            // The completion handler passes the shared list to RestartWhenPending, so entries
            // queued after the DoWork loop exits can still be processed.
            SingleImageProcessThread.RunWorkerCompleted += (sender, e) => RestartWhenPending(SingleImageProcessThread, uploadProcessList, e);
            // Needed because DoWork calls CancelAsync on this same worker once the queue is empty.
            SingleImageProcessThread.WorkerSupportsCancellation = true;
            // When the module is initialized, the cropping command runs on a pool task, which
            // resets the camera mode and the edge-restore flags to match the stored cropping type.
            Messenger.Default.Register<object>(this, MessageToken.UploadInitialize, delegate (object c)
            {
                Task.Factory.StartNew(delegate
                {
                    SelectedCroppingChangedCommand.Execute(null);
                });
            });
            // A language change rebuilds every option list. It is marshalled to the UI thread
            // because Initialization replaces bound properties.
            Messenger.Default.Register<object>(this, MessageToken.SupportedLanguageChanged, delegate (object c)
            {
                Task.Factory.StartNew(delegate
                {
                    DispatcherHelper.CheckBeginInvokeOnUI(delegate
                    {
                        Initialization();
                    });
                });
            });
            // When the active module changes, any running countdown is stopped so the camera's
            // auto capture does not keep triggering captures for this module.
            Messenger.Default.Register<ModuleHandleChangedEventArg>(this, MessageToken.ModuleHandleChanged, delegate (ModuleHandleChangedEventArg c)
             {
                 if (base.IsTiming)
                 {
                     StopTiming();
                 }
             });
            // If settings cannot be applied, the exception is logged and IsLoaded is still set, so
            // loading does not hang on an error.
            try
            {
                Initialization();
            }
            catch (Exception c)
            {
                IsLoaded = true;
                DebugHelper.WriteException(c, "模块加载错误");
            }
        }
        /// <summary>
        /// Runs once before the first instance, so all instances share the same two collections.
        /// </summary>
        static UploadModuleViewModel()
        {
            uploadProcessList = new List<string>();
            processModelDicts = new Dictionary<CaptureModel, List<string>>();
        }


        public bool CroppingIsEnabled
        {
            get
            {
                return croppingIsEnabled;
            }
            set
            {
                croppingIsEnabled = value;
                RaisePropertyChanged(() => CroppingIsEnabled);
            }
        }
        /// <summary>
        /// A new command is built on each get. It takes the camera out of measure mode and
        /// separation, broadcasts the selected cropping type, and enables edge restore only for the
        /// automatic types.
        /// </summary>
        public RelayCommand SelectedCroppingChangedCommand
        {
            get
            {
                return new RelayCommand(delegate
                {

                    ViewModelLocator.Instance.Camera.MeasureMode = false;
                    ViewModelLocator.Instance.Camera.SeparateType = SeparateType.None;

                    Messenger.Default.Send<CroppingType>(base.ModuleParameter.Cropping.Cropping, MessageToken.SelectedCroppingChanged);
                    switch (base.ModuleParameter.Cropping.Cropping)
                    {
                        case CroppingType.Automatic:
                        case CroppingType.AutomaticMulti:
                            base.EdgeRestoreIsEnable = true;
                            break;
                        // These cropping types also clear EdgeRestore and EdgeReplace, so a value
                        // left true from an automatic type is not carried over. Types not listed
                        // here leave the flags unchanged.
                        case CroppingType.None:
                        case CroppingType.SelfDefined:
                        case CroppingType.ID_Document:
                        case CroppingType.SelfDefinedRectangle:
                            base.EdgeRestoreIsEnable = false;
                            ModuleParameter.EdgeRestore = false;
                            ModuleParameter.EdgeReplace = false;
                            break;
                    }
                });
            }
        }
        /// <summary>
        /// Disables the barcode naming option. Nothing here enables it again.
        /// </summary>
        public void SetNameFormatItemIsEnable()
        {
            foreach (NameFormatOptionModel nameFormat in base.NameFormatOptionModels)
            {
                if (nameFormat.NameFormatMode == NameFormat.BarCode)
                {
                    nameFormat.ItemIsEnable = false;
                }
            }
        }
        /// <summary>
        /// Manual mode shows the capture button; every other photo mode shows the interval selector
        /// instead.
        /// </summary>
        public RelayCommand SelectedPhotoChangedCommand
        {
            get
            {
                return new RelayCommand(delegate
                {
                    if (base.ModuleParameter.Photo.PhotoMode == PhotoMode.Manual)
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
            }
        }
        /// <summary>
        /// Runs the base capture pipeline. CanExecute needs both CaptureButtonIsEnable, which is
        /// cleared while capturing or processing, and the base check.
        /// </summary>
        public RelayCommand CaptureCommand
        {
            get
            {
                return new RelayCommand(delegate
                {
                    ExcuteAction(ModuleType, ModuleParameter, DrawingParameter);
                }, delegate
                {
                    return CaptureButtonIsEnable && CaptureButtonCanIsEnable();
                });
            }
        }
        public RelayCommand StartTimingCommand
        {
            get
            {
                return new RelayCommand(StartTiming, CanStartTiming);
            }
        }
        /// <summary>
        /// Starts a countdown capture. Auto and Timer differ only in the first argument passed to
        /// StartAutoCapture. On each tick the callback gets the remaining count c and forwards it
        /// as progress. When c reaches 0 it waits 100 ms, triggers a capture on the UI thread and
        /// briefly disables the stop button.
        /// </summary>
        public void StartTiming()
        {
            IsTiming = true;
            // Sends true here, because IsTiming has just been set.
            Messenger.Default.Send<bool>(base.IsTiming, MessageToken.ShadeLayerChanged);
            PhotoStartTimingIsVisble = false;
            PhotoStopTimingIsVisble = true;
            switch (ModuleParameter.Photo.PhotoMode)
            {
                case PhotoMode.Auto:
                    ViewModelLocator.Instance.Camera.StartAutoCapture(1, ModuleParameter.Interval.IntervalTime, delegate (int c)
                    {
                        // Ticks that arrive after StopTiming cleared IsTiming are ignored, with no
                        // progress sent and no capture.
                        if (IsTiming)
                        {
                            Messenger.Default.Send<int>(c, MessageToken.ProcessValueChanged);
                            // Zero marks the end of a countdown and is the only tick that triggers
                            // a capture.
                            if (c == 0)
                            {
                                Thread.Sleep(100);
                                DispatcherHelper.CheckBeginInvokeOnUI(delegate
                                {
                                    StopTimingButtonIsEnable = false;
                                });
                                // Checked again after the sleep, because StopTiming may have run
                                // during those 100 ms.
                                if (IsTiming)
                                {
                                    DispatcherHelper.CheckBeginInvokeOnUI(delegate
                                    {
                                        ExcuteAction(ModuleType, ModuleParameter, DrawingParameter);
                                    });
                                }
                            }
                            // Queued on every tick, so the stop button is re-enabled after the
                            // capture request that a zero tick queued.
                            DispatcherHelper.CheckBeginInvokeOnUI(delegate
                            {
                                StopTimingButtonIsEnable = true;
                            });
                        }
                    });
                    break;
                case PhotoMode.Timer:
                    // Same flow as the Auto case, with the other mode value passed to the camera.
                    ViewModelLocator.Instance.Camera.StartAutoCapture(0, base.ModuleParameter.Interval.IntervalTime, delegate (int c)
                    {
                        if (base.IsTiming)
                        {
                            Messenger.Default.Send<int>(c, MessageToken.ProcessValueChanged);
                            if (c == 0)
                            {
                                Thread.Sleep(100);
                                DispatcherHelper.CheckBeginInvokeOnUI(delegate
                                {
                                    StopTimingButtonIsEnable = false;
                                });
                                if (base.IsTiming)
                                {
                                    DispatcherHelper.CheckBeginInvokeOnUI(delegate
                                    {
                                        base.ExcuteAction(base.ModuleType, base.ModuleParameter, base.DrawingParameter);
                                    });
                                }
                            }
                            DispatcherHelper.CheckBeginInvokeOnUI(delegate
                            {
                                StopTimingButtonIsEnable = true;
                            });
                        }
                    });
                    break;
            }
        }
        /// <summary>
        /// Starting a countdown needs only the base capture check, not CaptureButtonIsEnable.
        /// </summary>
        public bool CanStartTiming()
        {
            return CaptureButtonCanIsEnable();
        }
        public RelayCommand StopTimingCommand
        {
            get
            {
                return new RelayCommand(StopTiming, CanStopTiming);
            }
        }
        /// <summary>
        /// Clears IsTiming first, so in-flight countdown callbacks skip their capture, then stops
        /// the camera, swaps the buttons and resets progress to 0. Exceptions are logged and not
        /// rethrown, so the message handler can call this safely.
        /// </summary>
        public void StopTiming()
        {
            try
            {
                IsTiming = false;
                ViewModelLocator.Instance.Camera.StopAutoCapture();
                PhotoStartTimingIsVisble = true;
                PhotoStopTimingIsVisble = false;
                Messenger.Default.Send<bool>(base.IsTiming, MessageToken.ShadeLayerChanged);
                Messenger.Default.Send<int>(0, MessageToken.ProcessValueChanged);
            }
            catch (Exception c)
            {
                DebugHelper.WriteException(c, "停止采集错误");
            }
        }
        /// <summary>
        /// Stopping is refused while the base Capturing flag is set.
        /// </summary>
        public bool CanStopTiming()
        {
            return !base.Capturing;
        }

        /// <summary>
        /// Plans a capture before the camera writes it. UpdateServiceModel may replace captureModel
        /// through ref, and a false result aborts. Each format adds one temporary path per cropping
        /// rectangle to DstPathList. The keys collected in folders are stored under SrcPath and
        /// used by the worker by index.
        /// </summary>
        public override bool BeforeCapture(CaptureModel captureModel, List<BasePageModel> pageModelList)
        {
            try
            {
                if (!UpdateServiceModel(ref captureModel))
                {
                    return false;
                }
                List<string> folders = new List<string>();
                // Example with 3 rectangles: JPG gives 3 paths and 3 image keys. Text or Excel
                // gives 3 paths and 1 folder key. Text_JPG or Excel_JPG gives 3 paths and 4 keys,
                // the folder key last. PDF gives 3 paths and 1 key. A format not listed adds no
                // paths and stores an empty key list.
                switch (captureModel.OutputInfo.OutputFormat)
                {
                    case OutputFormat.PNG:
                    case OutputFormat.BMP:
                    case OutputFormat.JPG:
                        // One image record item per crop, in rectangle order, so key i matches
                        // DstPathList[i].
                        foreach (var item in captureModel.CroppingModel.ListRect)
                        {
                            string dstTempleImageFilePath = PathHelper.CreateDstTempleImageFilePath(captureModel.SrcPath);
                            
                            captureModel.DstPathList.Add(dstTempleImageFilePath);
                            
                            string itemKey2 = PathHelper.GetItemKey();
                            folders.Add(itemKey2);
                            Messenger.Default.Send(new RecordAddItemEventArg(itemKey2)
                            {
                                IsImage = true,
                                ModelType = NetModelType.Single
                            }, MessageToken.RecordAddItem);
                        }
                        captureModel.IsImage = true;
                        break;
                    case OutputFormat.Text:
                        foreach (var rect in captureModel.CroppingModel.ListRect)
                        {
                            // Text and Excel build their temporary paths from Navigation and
                            // ChildPath rather than from SrcPath.
                            string dstTempleImageFilePath = PathHelper.CreateDstTempleImageFilePath(captureModel.Navigation, captureModel.ChildPath);
                            captureModel.DstPathList.Add(dstTempleImageFilePath);
                        }
                        // CreateFolderPreview leaves IsImage false, so a Text capture is treated
                        // as a non-image.
                        CreateFolderPreview(folders, captureModel, "TXT");
                        break;
                    case OutputFormat.Text_JPG:
                        AddImageItems(folders, captureModel);
                        CreateFolderPreview(folders, captureModel, "TXT");
                        // Set back to true because CreateFolderPreview has just cleared it. Image
                        // keys come first and the folder key last.
                        captureModel.IsImage = true;
                        break;
                    case OutputFormat.Excel:
                        foreach (var rect in captureModel.CroppingModel.ListRect)
                        {
                            string dstTempleImageFilePath = PathHelper.CreateDstTempleImageFilePath(captureModel.Navigation, captureModel.ChildPath);
                            captureModel.DstPathList.Add(dstTempleImageFilePath);
                        }
                        CreateFolderPreview(folders, captureModel, "EXCEL");
                        break;
                    case OutputFormat.Excel_JPG:
                        AddImageItems(folders, captureModel);
                        CreateFolderPreview(folders, captureModel, "EXCEL");
                        captureModel.IsImage = true;
                        break;
                    case OutputFormat.PDF:
                        captureModel.IsImage = false;
                        // PDF output goes to a GUID-named file in the record folder, so each
                        // capture gets its own combined file. SavePDFFile later copies it to the
                        // final name.
                        captureModel.DstPath = Path.Combine(RecordParameter.CurrentFolderPath, Guid.NewGuid() + ".pdf");
                        foreach (var rect in captureModel.CroppingModel.ListRect)
                        {
                            string dstTempleImageFilePath = PathHelper.CreateDstTempleImageFilePath(captureModel.SrcPath);
                            captureModel.DstPathList.Add(dstTempleImageFilePath);
                        }
                        string itemKey = PathHelper.GetItemKey();
                        Messenger.Default.Send(new RecordAddItemEventArg(itemKey)
                        {
                            ItemPath = captureModel.DstPath,
                            IsImage = false,
                            ModelType = NetModelType.Single
                        }, MessageToken.RecordAddItem);
                        folders.Add(itemKey);
                        break;
                }
                // Dictionary.Add throws when SrcPath is already pending. The catch then logs it
                // and the method returns false.
                dictPathIterms.Add(captureModel.SrcPath, folders);
            }
            catch (Exception ce)
            {
                DebugHelper.WriteException(ce, "模块加载错误");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds one temporary image path and one image record item per cropping rectangle, keeping
        /// keys and paths in the same order.
        /// </summary>
        private void AddImageItems(List<string> folders, CaptureModel captureModel)
        {
            foreach (var rect in captureModel.CroppingModel.ListRect)
            {
                string dstTempleImageFilePath = PathHelper.CreateDstTempleImageFilePath(captureModel.SrcPath);
                captureModel.DstPathList.Add(dstTempleImageFilePath);
                string itemKey = PathHelper.GetItemKey();
                folders.Add(itemKey);
                Messenger.Default.Send(new RecordAddItemEventArg(itemKey)
                {
                    IsImage = true,
                    ModelType = NetModelType.Single
                }, MessageToken.RecordAddItem);
            }
        }

        /// <summary>
        /// Adds one non-image record item that points at the TXT or EXCEL folder under the module
        /// folder. It sets IsImage to false on the model itself, so callers that need an image must
        /// set it again afterwards.
        /// </summary>
        public void CreateFolderPreview(List<string> folders, CaptureModel captureModel, string desPath)
        {
            captureModel.IsImage = false;
            string folderPath = Path.Combine(captureModel.CurrentModuleFolderPath, desPath);
            string itemKey = PathHelper.GetItemKey();
            folders.Add(itemKey);
            Messenger.Default.Send(new RecordAddItemEventArg(itemKey)
            {
                IsImage = captureModel.IsImage,
                IsProcess = false,
                ItemPath = folderPath
            }, MessageToken.RecordAddItem);
        }

        /// <summary>
        /// Disables the capture button, which AfterCapture re-enables, and returns the camera's
        /// result for writing the frame to SrcPath. Any exception is logged and reported as false.
        /// </summary>
        public override bool CaptureM(CaptureModel captureModel, List<BasePageModel> pageModelList)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(delegate
            {
                CaptureButtonIsEnable = false;
            });
            try
            {
                return ViewModelLocator.Instance.Camera.ManualCapture(captureModel.SrcPath);
            }
            catch (Exception ce)
            {
                DebugHelper.WriteException(ce, "模块加载错误");
                return false;
            }
        }

        /// <summary>
        /// Re-enables capture and asks WPF to re-query every command's CanExecute. The keys planned
        /// in BeforeCapture are then handed to the worker.
        /// </summary>
        public override void AfterCapture(CaptureModel captureModel, List<BasePageModel> pageModelList)
        {
            DispatcherHelper.CheckBeginInvokeOnUI(delegate
            {
                CaptureButtonIsEnable = true;
                CommandManager.InvalidateRequerySuggested();
            });
            // FirstOrDefault on a dictionary returns a pair with a null key when nothing matches.
            // The IsNullOrEmpty check then skips processing.
            KeyValuePair<string, List<string>> keyValuePair = dictPathIterms.FirstOrDefault(o => o.Key == captureModel.SrcPath);
            if (!string.IsNullOrEmpty(keyValuePair.Key))
            {
                ProcessImage(captureModel, keyValuePair.Value);
                // Removed after handing off, so the same source path can be planned again by a
                // later BeforeCapture.
                dictPathIterms.Remove(keyValuePair.Key);
            }
        }

        /// <summary>
        /// Queues a capture for the worker. Both collections are updated under one lock, which the
        /// worker's lookup by SrcPath depends on.
        /// </summary>
        private void ProcessImage(CaptureModel cloneCapture, List<string> itemKeys)
        {
            lock (uploadProcessList)
            {
                uploadProcessList.Add(cloneCapture.SrcPath);
                processModelDicts.Add(cloneCapture, itemKeys);
                // If the worker is already running, it will pick up this entry in its while loop,
                // or its completion handler will if the loop has just exited. Otherwise it is
                // started here.
                if (!SingleImageProcessThread.IsBusy)
                {
                    // Set before starting so the flag is already true while the worker runs.
                    // DoWork clears it when the queue empties.
                    IsImageProcess = true;
                    SingleImageProcessThread.RunWorkerAsync();
                }
            }
        }
        /// <summary>
        /// Creates one temporary path and a fresh GUID key for a capture, announces the record
        /// item, and appends path and key in matching order. For non-image output it also points
        /// the item at DstPath. It returns the new key.
        /// </summary>
        private string CreateRecordFile(CaptureModel captureModel, ref List<string> itemKeys)
        {
            string dstTempleImageFilePath = PathHelper.CreateDstTempleImageFilePath(captureModel.SrcPath);
            string itemKey = Guid.NewGuid().ToString();
            Messenger.Default.Send(new RecordAddItemEventArg(itemKey)
            {
                IsImage = captureModel.IsImage,
                ModelType = NetModelType.Single
            }, MessageToken.RecordAddItem);
            captureModel.DstPathList.Add(dstTempleImageFilePath);
            itemKeys.Add(itemKey);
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
        /// Each iteration takes the head of the queue under the lock and does the heavy work
        /// outside it, so ProcessImage can enqueue while an image is being processed.
        /// </summary>
        private void SingleImageProcessThread_DoWork(object sender, DoWorkEventArgs e)
        {
            while (uploadProcessList.Count > 0)
            {
                // Declared outside the lock so the pair taken inside it is still available
                // afterwards.
                KeyValuePair<CaptureModel, List<string>> keyValuePair = default(KeyValuePair<CaptureModel, List<string>>);
                lock (uploadProcessList)
                {
                    // First throws if no model has this SrcPath, so ProcessImage must always add
                    // to both collections together under the same lock. The catch below then logs
                    // the exception, and the finally block runs with captureModel still null.
                    keyValuePair = processModelDicts.First((KeyValuePair<CaptureModel, List<string>> x) => x.Key.SrcPath == uploadProcessList[0]);
                    // Removes the head only after its model has been found, so a failed lookup
                    // leaves the path queued.
                    if (uploadProcessList.Count > 0)
                    {
                        uploadProcessList.RemoveAt(0);
                    }
                }
                CaptureModel captureModel = keyValuePair.Key;
                
                List<string> itemKeys = keyValuePair.Value;
                
                // Capture stays disabled while each image is processed; the finally block
                // re-enables it.
                DispatcherHelper.CheckBeginInvokeOnUI(delegate
                {
                    CaptureButtonIsEnable = false;
                });
                try
                {
                    // Loads the frame the camera wrote in CaptureM.
                    captureModel.Src = new Bitmap(captureModel.SrcPath);
                    ModularProcess.BeforeProcess(captureModel);
                    // itemKeys[i] is the record key created for output i in BeforeCapture, so the key
                    // list and DstPathList must stay in the same order as the cropping rectangles.
                    // Text, Excel and PDF have one key for all outputs, so the last key is reused.
                    for (int i = 0; i < captureModel.DstList.Count; i++)
                    {
                        // Example: Text with 3 crops has keys [k0], so i = 0, 1, 2 all use k0.
                        // Text_JPG with 3 crops has keys [i0, i1, i2, t], so i = 2 uses i2. With
                        // an empty key list the index is -1 and the indexer throws, which the
                        // catch logs.
                        string itemKey = itemKeys[Math.Min(i, itemKeys.Count - 1)];
                        Messenger.Default.Send(new RecordBeginItemProcessEventArg(itemKey), MessageToken.RecordBeginItemProcess);
                        ImageProcessHelper.ImageProcess(captureModel, i);
                        // The crop is saved to its temporary path before decoding, because
                        // barcodes are read back from that file.
                        ImageProcessHelper.SaveImage(captureModel.DstList[i], captureModel.DstPathList[i], captureModel.xDPI, captureModel.yDPI, 100);
                        string[] barcodes = AnalysisImageBarCode(captureModel, captureModel.DstPathList[i]);
                        // No barcode sends the crop to SaveRecordInfo. For PDF, crops that do have
                        // barcodes get no per-crop handling, since the combined file is built
                        // after the loop.
                        if (barcodes.Length == 0)
                        {
                            SaveRecordInfo(captureModel, itemKey);
                        }
                        else if (captureModel.OutputInfo.OutputFormat != OutputFormat.PDF)
                        {
                            Handle(barcodes, captureModel, i, itemKey);
                        }
                        // Copied because the UI delegate runs later, after i has moved on.
                        int index = i;
                        DispatcherHelper.CheckBeginInvokeOnUI(delegate
                        {
                            // The loop sends an end message only when there are several keys. With
                            // a single key the end message comes from Handle or SaveImage, if it
                            // is sent at all.
                            if (index < itemKeys.Count && itemKeys.Count > 1)
                            {
                                Messenger.Default.Send(new RecordEndItemProcessEventArg(itemKeys[index], false), MessageToken.RecordEndItemProcess);
                            }
                        });
                    }
                    // Combines every saved crop into one PDF and uses the first, and only, key.
                    if (captureModel.OutputInfo.OutputFormat == OutputFormat.PDF)
                    {
                        SavePDFFile(captureModel, itemKeys[0]);
                    }
                }
                catch (Exception ex)
                {
                    DebugHelper.WriteException(ex, "模块加载错误");
                }
                finally
                {
                    lock (uploadProcessList)
                    {
                        // Removed under the same lock ProcessImage uses to add.
                        processModelDicts.Remove(captureModel);
                    }
                    // Disposal runs on a pool task so the worker can move on to the next queued
                    // image.
                    Task.Factory.StartNew(delegate
                    {
                        captureModel.Dispose();
                    });
                    DispatcherHelper.CheckBeginInvokeOnUI(delegate
                    {
                        CaptureButtonIsEnable = true;
                        CommandManager.InvalidateRequerySuggested();
                    });
                    // Forces a collection after each image, once the model's bitmaps have been
                    // handed off for disposal.
                    GC.Collect();
                }
            }
            // Reached only when the queue is empty; the completion handler then decides whether to
            // run again.
            IsImageProcess = false;
            SingleImageProcessThread.CancelAsync();
        }
        /// <summary>
        /// Decodes Code 128 and QR codes from the saved crop. A size-limited copy is decoded and
        /// disposed by the using block. Code 128 results come first, and duplicates across both
        /// decoders are removed.
        /// </summary>
        private string[] AnalysisImageBarCode(CaptureModel captureModel, string dstTempPath)
        {
            List<string> stringList = new List<string>();
            using (var bitmap = ImageHelpers.FileToBitmap(dstTempPath).ResizeImageLimit(2000))
            {
                var barcodes = BarcodeHelper.DecodingCode128(bitmap, false);
                var result = BarcodeHelper.DecodingQRCode(bitmap, false);
                stringList.AddRange(barcodes.Concat(result));
                // Shown when at least one of the two decoders returns an empty list.
                if (barcodes.Count == 0 || result.Count == 0) { HandyControl.Controls.Growl.Warning(LangProvider.Instance.DecodingFailed, ""); }
            }
            return stringList.Distinct<string>().ToList().ToArray();
        }
        /// <summary>
        /// Handles a crop with no barcode. For JPG, Excel_JPG and Text_JPG the image record item is
        /// removed. For Excel and Text formats the output file is created if it does not exist yet,
        /// using the upload Excel headers for Excel.
        /// </summary>
        private void SaveRecordInfo(CaptureModel captureModel, string itemKey)
        {
            if (captureModel.OutputInfo.OutputFormat == OutputFormat.JPG || captureModel.OutputInfo.OutputFormat == OutputFormat.Excel_JPG || captureModel.OutputInfo.OutputFormat == OutputFormat.Text_JPG)
            {
                DispatcherHelper.CheckBeginInvokeOnUI(delegate
                {
                    Messenger.Default.Send(new RecordDeleteItemEventArg(itemKey), MessageToken.RecordDeleteItem);
                });
            }
            if (captureModel.OutputInfo.OutputFormat == OutputFormat.Excel_JPG || captureModel.OutputInfo.OutputFormat == OutputFormat.Excel)
            {
                FileHelper.CreateExcelFolderWhenNotExist(captureModel.CurrentModuleFolderPath, "EXCEL", App.Settings.UploadExcelHeaders);
            }
            if (captureModel.OutputInfo.OutputFormat == OutputFormat.Text_JPG || captureModel.OutputInfo.OutputFormat == OutputFormat.Text)
            {
                FileHelper.CreateTxtFolderWhenNotExist(captureModel.CurrentModuleFolderPath, "TXT");
            }
        }

        /// <summary>
        /// Routes decoded barcodes by output format. File names use only the first barcode. Text
        /// appends each code separately. Text_JPG appends all codes joined by newlines in one call.
        /// Excel appends all codes in one call with no image name. Excel_JPG appends one row per
        /// code, tagged with the saved image's path.
        /// </summary>
        private void Handle(string[] barcodes, CaptureModel captureModel, int dstListIndex, string itemKey)
        {
            string firstBarcode = barcodes[0];
            switch (captureModel.OutputInfo.OutputFormat)
            {
                case OutputFormat.PNG:
                case OutputFormat.BMP:
                case OutputFormat.JPG:
                    // SaveImage sends the update and end messages for image formats.
                    SaveImage(captureModel, firstBarcode, dstListIndex, itemKey);
                    return;
                case OutputFormat.Text:
                    {
                        foreach (string barcode in barcodes)
                        {
                            // One append per barcode, so 3 codes give 3 separate entries.
                            FileHelper.AppentText(captureModel.CurrentModuleFolderPath, "TXT", barcode);
                        }
                        DispatcherHelper.CheckBeginInvokeOnUI(delegate
                        {
                            // Text and Excel send their own end message because no image is saved
                            // for them.
                            Messenger.Default.Send(new RecordEndItemProcessEventArg(itemKey, true), MessageToken.RecordEndItemProcess);
                        });
                        return;
                    }
                case OutputFormat.Excel:
                    FileHelper.AppentExcel(captureModel.CurrentModuleFolderPath, barcodes, string.Empty, "EXCEL", App.Settings.UploadExcelHeaders);
                    DispatcherHelper.CheckBeginInvokeOnUI(delegate
                    {
                        Messenger.Default.Send(new RecordEndItemProcessEventArg(itemKey, true), MessageToken.RecordEndItemProcess);
                    });
                    return;
                case OutputFormat.Excel_JPG:
                    {
                        // The path returned by SaveImage is passed to each Excel row so that row
                        // refers to the saved image.
                        string fileName = SaveImage(captureModel, firstBarcode, dstListIndex, itemKey);
                        foreach (string barcode in barcodes)
                        {
                            FileHelper.AppentExcel(captureModel.CurrentModuleFolderPath, barcode, fileName, "EXCEL", App.Settings.UploadExcelHeaders);
                        }
                        break;
                    }
                case OutputFormat.Text_JPG:
                    {
                        SaveImage(captureModel, firstBarcode, dstListIndex, itemKey);
                        // Example: codes ["A", "B"] give "A" + newline + "B", appended as a single
                        // entry.
                        string joinedBarcodes = "";
                        foreach (string barcode in barcodes)
                        {
                            if (joinedBarcodes.Length == 0)
                            {
                                joinedBarcodes = barcode;
                            }
                            else
                            {
                                joinedBarcodes = joinedBarcodes + Environment.NewLine + barcode;
                            }
                        }
                        FileHelper.AppentText(captureModel.CurrentModuleFolderPath, "TXT", joinedBarcodes);
                        break;
                    }
            }
        }
        /// <summary>
        /// Picks the final path for one crop, writes it in the chosen format, and updates the
        /// record item. It returns the path.
        /// </summary>
        private string SaveImage(CaptureModel captureModel, string firstText, int dstListIndex, string itemKey)
        {
            string srcPath = string.Empty;
            if (captureModel.OutputInfo.NameFormat == NameFormat.BarCode)
            {
                if (captureModel.BarcodeType == BarcodeFormat.D2Barcode)
                {
                    // Switches the model's naming to DateTime and keeps it, so later crops of the
                    // same capture also use date and time naming.
                    captureModel.OutputInfo.NameFormat = NameFormat.DateTime;
                    srcPath = PathHelper.GetFinalFilePath(captureModel, true);
                }
                else
                {
                    if (!Directory.Exists(captureModel.CurrentModuleFolderPath))
                    {
                        Directory.CreateDirectory(captureModel.CurrentModuleFolderPath);
                    }
                    FileExtension fileExtension = new FileExtension();
                    string extensionNameFromType = fileExtension.GetExtensionNameFromType(captureModel.OutputInfo.OutputFormat, true);
                    // Example: first barcode "A12" gives "A12.<ext>" in the module folder.
                    // CreateNewNameIsExistSameFileName then chooses a new name if that file
                    // already exists.
                    string path = Path.Combine(captureModel.CurrentModuleFolderPath, firstText + "." + extensionNameFromType);
                    srcPath = PathHelper.CreateNewNameIsExistSameFileName(path);
                }
            }
            else
            {
                srcPath = PathHelper.GetFinalFilePath(captureModel, true);
            }
            // If the chosen path still exists, the old file, its record item and its cached icon
            // are removed, so the new file replaces them.
            if (File.Exists(srcPath))
            {
                File.Delete(srcPath);
                DispatcherHelper.CheckBeginInvokeOnUI(delegate
                {
                    Messenger.Default.Send(new RecordDeleteItemEventArg(srcPath), MessageToken.RecordDeleteItem);
                });
                BrileRa.Converter.FileToIconConverter.GetInstance().DeleteValue(srcPath);
            }
            // Writes the processed crop in the output format with the capture's DPI.
            ImageOutputFormatService.ImageOutputFormatWithNewPath(captureModel.DstList[dstListIndex], srcPath, captureModel.OutputInfo.OutputFormat, captureModel.xDPI, captureModel.yDPI);
            // Points the record item at the final file and marks it as ended with true.
            DispatcherHelper.CheckBeginInvokeOnUI(delegate
            {
                Messenger.Default.Send(new RecordUpdateItemEventArg(itemKey)
                {
                    ItemPath = srcPath
                }, MessageToken.RecordUpdateItem);
                Messenger.Default.Send(new RecordEndItemProcessEventArg(itemKey, true), MessageToken.RecordEndItemProcess);
            });
            return srcPath;
        }
        /// <summary>
        /// Combines the temporary crops into DstPath at the quality for the compression type. Only
        /// on success is it copied to a final name, the temporary record item removed by path and a
        /// record added for the copy.
        /// </summary>
        private void SavePDFFile(CaptureModel captureModel, string itemKey)
        {
            if (ConvertPdfHelper.Processing(captureModel.DstPathList.ToArray(), captureModel.DstPath, ExportHelper.GetPDFQuality(captureModel.CompressionType), null))
            {
                string saveFilePath = string.Empty;
                FileExtension fileExtension = new FileExtension();
                string extensionNameFromType = fileExtension.GetExtensionNameFromType(captureModel.OutputInfo.OutputFormat);
                if (captureModel.OutputInfo.NameFormat == NameFormat.BarCode)
                {
                    // With barcode naming, the file is named after the item key, in the record
                    // folder.
                    string path = Path.Combine(RecordParameter.CurrentFolderPath, itemKey + "." + extensionNameFromType);
                    saveFilePath = PathHelper.CreateNewNameIsExistSameFileName(path);
                }
                else
                {
                    // Otherwise the name comes from the module's prefix, name format and output
                    // format settings.
                    saveFilePath = PathHelper.CreateFileFullPath(RecordParameter.CurrentFolderPath, ModuleParameter.Prefix, ModuleParameter.NameFormat.NameFormatMode, ModuleParameter.OutputFormat.OutputFormatMode, extensionNameFromType);
                }
                FileHelper.Copy(captureModel.DstPath, saveFilePath);
                DispatcherHelper.CheckBeginInvokeOnUI(delegate
                {
                    Messenger.Default.Send(new RecordDeleteItemEventArg(null)
                    {
                        ItemPath = captureModel.DstPath
                    }, MessageToken.RecordDeleteItem);
                    RecordAddItemEventArg recordAddItemEventArg = new RecordAddItemEventArg();
                    recordAddItemEventArg.InitalizationWhenExistFile(saveFilePath, false);
                    Messenger.Default.Send(recordAddItemEventArg, MessageToken.RecordAddItem);
                });
            }
        }

        /// <summary>
        /// Rebinds the module to its stored settings. For each option group it saves the selected
        /// enum value, rebuilds the option list, and reselects the option with that value. When
        /// nothing matches, FirstOrDefault leaves the selection null.
        /// </summary>
        private void Initialization()
        {
            ModuleParameter = App.Settings.UploadModule;
            Watermark = App.Settings.UploadWatermark;
            FullScreenParameter = App.Settings.UploadFullScreen;
            RecordParameter = App.Settings.UploadRecord;
            QueueParameter = App.Settings.UploadQueue;
            DrawingParameter = App.Settings.UploadDrawing;
            DisplayParameter = App.Settings.UploadDisplay;
            // Read before the list is rebuilt, because the new list holds new option instances and
            // the selection must be found again by value.
            CroppingType cropping = base.ModuleParameter.Cropping.Cropping;
            base.CroppingOptionModels = CroppingOptionModel.CreateUploadOptionModels();
            base.ModuleParameter.Cropping = base.CroppingOptionModels.FirstOrDefault((CroppingOptionModel option) => option.Cropping == cropping);

            PhotoMode photoMode = base.ModuleParameter.Photo.PhotoMode;
            base.PhotoOptionModels = PhotoOptionModel.CreateOptionModels();
            base.ModuleParameter.Photo = base.PhotoOptionModels.FirstOrDefault((PhotoOptionModel option) => option.PhotoMode == photoMode);
            // A null Interval gives a null intervalTime here, so reselection only succeeds if an
            // option compares equal to null.
            int? intervalTime = base.ModuleParameter.Interval?.IntervalTime;
            base.IntervalOptionModels = IntervalOptionModel.CreateOptionModels(App.Settings.IntervalOptions);
            base.ModuleParameter.Interval = base.IntervalOptionModels.FirstOrDefault((IntervalOptionModel option) => option.IntervalTime == intervalTime);
            ImageEffect imageEffectMode = base.ModuleParameter.ImageEffect.ImageEffectMode;
            base.ImageEffectOptionModels = ImageEffectOptionModel.CreateOptionModels();
            base.ModuleParameter.ImageEffect = base.ImageEffectOptionModels.FirstOrDefault((ImageEffectOptionModel option) => option.ImageEffectMode == imageEffectMode);
            OutputFormat outputFormatMode = base.ModuleParameter.OutputFormat.OutputFormatMode;
            base.OutputFormatOptionModels = OutputFormatOptionModel.CreateUploadOptionModels();
            base.ModuleParameter.OutputFormat = base.OutputFormatOptionModels.FirstOrDefault((OutputFormatOptionModel option) => option.OutputFormatMode == outputFormatMode);
            NameFormat nameFormatMode = base.ModuleParameter.NameFormat.NameFormatMode;
            base.NameFormatOptionModels = NameFormatOptionModel.CreateOptionModels();
            base.ModuleParameter.NameFormat = base.NameFormatOptionModels.FirstOrDefault((NameFormatOptionModel option) => option.NameFormatMode == nameFormatMode);
            // Links the drawing parameters to this module's type, parameters and watermark.
            DrawingParameter.Navigation = base.ModuleType;
            DrawingParameter.NavigationParameterModel = base.ModuleParameter;
            DrawingParameter.Watermark = Watermark;
            // Same visibility rule as SelectedPhotoChangedCommand, applied to the restored photo
            // mode.
            if (base.ModuleParameter.Photo.PhotoMode == PhotoMode.Manual)
            {
                base.PhotoCaptureVisibility = Visibility.Visible;
                base.PhotoIntervalVisibility = Visibility.Collapsed;
            }
            else
            {
                base.PhotoCaptureVisibility = Visibility.Collapsed;
                base.PhotoIntervalVisibility = Visibility.Visible;
            }
        }

    }
}
