/*
 * Provides the shared base for capture modules: bindable option lists, parameter models and UI
 * flags, plus the capture pipeline that every module runs. ExcuteAction checks the global action
 * lock, builds a capture model through CaptureFactory and passes it to Excute. Excute snapshots
 * preview thumbnails and calls the module's BeforeCapture on the calling thread. It then runs
 * CaptureM on a background task and AfterCapture in a continuation, toggling Capturing and
 * StopTimingButtonIsEnable through the UI dispatcher around them. UpdateServiceModel and
 * UpdateMosaicRect copy DPI, crop geometry, page regions, mosaic boxes and compression from
 * DisplayParameter, ModuleParameter, the camera and App.Settings into a capture model.
 * RestartWhenPending restarts a module's processing worker when items remain queued.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using HandyControl.Controls;
using DorlanoScan.Core;
using DorlanoScan.Engine;
using BrileRa.Controls;
using BrileRa.Converter;
using BrileRa.Enums;
using BrileRa.Helper;
using BrileRa.Models;
using BrileRa.Properties;
using BrileRa.Properties.Languages;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Threading;
using Directory = System.IO.Directory;
using Path = System.IO.Path;

namespace BrileRa.ViewModel.Modular
{
    public abstract class BaseModuleViewModel:ObservableObject
    {
        /// <summary>
        /// Only the capture button and the two start-timing flags are switched on here. Every other
        /// bool property starts false, and every Visibility property starts at the enum's zero
        /// value, Visibility.Visible, until a subclass assigns it.
        /// </summary>
        public BaseModuleViewModel()
        {
            CaptureButtonIsEnable = true;
            PhotoStartTimingIsVisble = true;
            VideoStartTimingIsVisble = true;
        }

        /// <summary>
        /// The expression body builds a new RelayCommand on every read of the property, so each
        /// binding that reads it gets its own instance, and executing it runs the empty lambda.
        /// </summary>
        public RelayCommand CaptureCommand => new RelayCommand(() =>
        {
            
        });
        
        /// <summary>
        /// Called by Excute on the calling thread, before any background work starts. Returning
        /// false stops the capture: Capturing is never raised, and only the preview thumbnail
        /// already taken has changed.
        /// </summary>
        public abstract bool BeforeCapture(CaptureModel captureModel, List<BasePageModel> pageModelList);
        
        /// <summary>
        /// Runs inside the Task.Factory.StartNew body on a background thread, after the source
        /// directory exists. Its bool result becomes the task result; if it throws, the catch block
        /// resets the UI flags and the task yields false.
        /// </summary>
        public abstract bool CaptureM(CaptureModel captureModel, List<BasePageModel> pageModelList);
        
        /// <summary>
        /// Runs in the ContinueWith continuation whether CaptureM returned true or false or threw.
        /// Capturing has already been set to false on that thread, and any exception it raises is
        /// logged rather than propagated.
        /// </summary>
        public abstract void AfterCapture(CaptureModel captureModel, List<BasePageModel> pageModelList);

        #region 公用属性
        
        private string _title;
        /// <summary>
        /// The setter raises no PropertyChanged, so a view bound to Title sees only the value
        /// present when the binding first read it.
        /// </summary>
        public string Title
        {
            get => _title;
            set => _title = value;
        }
        
        private int _layoutIndex;
        public int LayoutIndex
        {
            get => _layoutIndex;
            set
            {
                _layoutIndex = value;
                RaisePropertyChanged(() => LayoutIndex);
            }
        }
        
        /// <summary>
        /// Whether the module has finished loading, even when its initialization failed.
        /// </summary>
        public bool IsLoaded { get; set; }

        private ModuleType _moduleType;
        public ModuleType ModuleType
        {
            get => _moduleType;
            set
            {
                _moduleType = value;
                RaisePropertyChanged(() => ModuleType);
            }
        }
        
        private bool _isTiming;
        public bool IsTiming
        {
            get => _isTiming;
            set
            {
                _isTiming = value;
                RaisePropertyChanged(() => IsTiming);
            }
        }
        
        private bool _stopTimingButtonIsEnable;
        public bool StopTimingButtonIsEnable
        {
            // MvvmLight's Set compares old and new values and raises PropertyChanged only when
            // they differ. Excute sets this false while a capture task runs and true again when it
            // ends or fails.
            get => _stopTimingButtonIsEnable;
            set
            {
                Set(ref _stopTimingButtonIsEnable, value);
            }
        }
        
        private ObservableCollection<PhotoOptionModel> _photoOptionModels;
        public ObservableCollection<PhotoOptionModel> PhotoOptionModels
        {
            get => _photoOptionModels;
            set
            {
                _photoOptionModels = value;
                RaisePropertyChanged(() => PhotoOptionModels);
            }
        }
        
        private ObservableCollection<IntervalOptionModel> _intervalOptionModels;
        public ObservableCollection<IntervalOptionModel> IntervalOptionModels
        {
            get => _intervalOptionModels;
            set
            {
                _intervalOptionModels = value;
                RaisePropertyChanged(() => IntervalOptionModels);
            }
        }
        
        private ObservableCollection<CroppingOptionModel> _selectCroppingOptions;
        public ObservableCollection<CroppingOptionModel> CroppingOptionModels
        {
            get => _selectCroppingOptions;
            set
            {
                _selectCroppingOptions = value;
                RaisePropertyChanged(() => CroppingOptionModels);
            }
        }
        
        private ObservableCollection<SeparateOptionModel> _selectSeparateOptions;
        public ObservableCollection<SeparateOptionModel> SeparateOptionModels
        {
            get => _selectSeparateOptions;
            set
            {
                _selectSeparateOptions = value;
                RaisePropertyChanged(() => SeparateOptionModels);
            }
        }
        
        private ObservableCollection<OutputFormatOptionModel> _outputFormatOptionModels;
        public ObservableCollection<OutputFormatOptionModel> OutputFormatOptionModels
        {
            get => _outputFormatOptionModels;
            set
            {
                _outputFormatOptionModels = value;
                RaisePropertyChanged(() => OutputFormatOptionModels);
            }
        }
        
        private ObservableCollection<ImageEffectOptionModel> _imageEffectOptionModels;
        public ObservableCollection<ImageEffectOptionModel> ImageEffectOptionModels
        {
            get => _imageEffectOptionModels;
            set
            {
                _imageEffectOptionModels = value;
                RaisePropertyChanged(() => ImageEffectOptionModels);
            }
        }

        private ObservableCollection<NameFormatOptionModel> _nameFormatOptionModels;
        public ObservableCollection<NameFormatOptionModel> NameFormatOptionModels
        {
            get => _nameFormatOptionModels;
            set
            {
                _nameFormatOptionModels = value; 
                RaisePropertyChanged(()=>NameFormatOptionModels);
            }
        }
        
        private ObservableCollection<LanguageOptionModel> _languageOptionModels;
        public ObservableCollection<LanguageOptionModel> LanguageOptionModels
        {
            get => _languageOptionModels;
            set
            {
                _languageOptionModels = value; 
                RaisePropertyChanged(()=>LanguageOptionModels);
            }
        }

        private System.Collections.IList _selectLanguageOptions;
        /// <summary>
        /// The first assignment is taken as given, even null. After a non-null list is held, only a
        /// non-null list with at least one item replaces it. For example, current list has 2 items
        /// and value is an empty list: the 2 items are kept, but PropertyChanged still fires.
        /// </summary>
        public System.Collections.IList SelectLanguageOptions
        {
            get => _selectLanguageOptions;
            set
            {
                // The null check is on the stored field, not on value. Once a non-null list has
                // been stored, a null or empty value can never clear it.
                if (_selectLanguageOptions == null) 
                {
                    _selectLanguageOptions = value;
                }
                else
                {
                    if (value != null && value.Count > 0)
                        _selectLanguageOptions = value;
                }
                RaisePropertyChanged(()=>SelectLanguageOptions);
            }
        }

        private ObservableCollection<AudioDeviceModel> _audioDeviceModels;
        public ObservableCollection<AudioDeviceModel> AudioDeviceModels
        {
            get => _audioDeviceModels;
            set
            {
                _audioDeviceModels = value;
                RaisePropertyChanged(()=>AudioDeviceModels);
            }
        }
        
        private ModuleParameterModel _moduleParameter;

        /// <summary>
        /// Its Separate and Cropping settings decide which region source UpdateServiceModel uses
        /// for the crop rectangles. Cropping is read without a null check whenever Separate is null
        /// or None.
        /// </summary>
        public ModuleParameterModel ModuleParameter
        {
            get => _moduleParameter;
            set
            {
                _moduleParameter = value; 
                RaisePropertyChanged(()=>ModuleParameter);
            }
        }
        
        private DisplayParameterModel _displayParameter;

        /// <summary>
        /// Source of almost every geometry value that UpdateServiceModel and UpdateMosaicRect copy
        /// into the capture model, including the manual free quad, crop, barcode, book, sub-camera
        /// and the five mosaic boxes.
        /// </summary>
        public DisplayParameterModel DisplayParameter
        {
            get => _displayParameter;
            set
            {
                _displayParameter = value; 
                RaisePropertyChanged(()=>DisplayParameter);
            }
        }
        
        private DrawingParameterModel _drawingParameters;
        public DrawingParameterModel DrawingParameter
        {
            get => _drawingParameters;
            set
            {
                _drawingParameters = value; 
                RaisePropertyChanged(()=>DrawingParameter);
            }
        }
        
        private WatermarkParameterModel _watermark;
        public WatermarkParameterModel Watermark
        {
            get => _watermark;
            set
            {
                _watermark = value;
                RaisePropertyChanged(()=>Watermark);
            }
        }
        
        
        private FullScreenParameter _fullScreenParameter;
        public FullScreenParameter FullScreenParameter
        {
            get => _fullScreenParameter;
            set
            {
                _fullScreenParameter = value; 
                RaisePropertyChanged(()=>FullScreenParameter);
            }
        }
        
        private RecordParameterModel _recordParameter;
        public RecordParameterModel RecordParameter
        {
            get => _recordParameter;
            set
            {
                _recordParameter = value; 
                RaisePropertyChanged(()=>RecordParameter);
            }
        }
        
        private QueueParameterModel _queueParameter;
        public QueueParameterModel QueueParameter
        {
            get => _queueParameter;
            set
            {
                _queueParameter = value; 
                RaisePropertyChanged(()=>QueueParameter);
            }
        }

        private Visibility _audioDeviceVisibility;
        /// <summary>
        /// This and the other Visibility properties below default to Visibility.Visible, because
        /// that is the enum's zero value, until a subclass sets them.
        /// </summary>
        public Visibility AudioDeviceVisibility
        {
            get => _audioDeviceVisibility;
            set
            {
                _audioDeviceVisibility = value;
                RaisePropertyChanged(()=>AudioDeviceVisibility);
            }
        }
        
        private Visibility _photoIntervalVisibility;
        public Visibility PhotoIntervalVisibility
        {
            get => _photoIntervalVisibility;
            set
            {
                _photoIntervalVisibility = value;
                RaisePropertyChanged(()=>PhotoIntervalVisibility);
            }
        }
        
        private Visibility _photoCaptureVisibility;
        public Visibility PhotoCaptureVisibility
        {
            get => _photoCaptureVisibility;
            set
            {
                _photoCaptureVisibility = value;
                RaisePropertyChanged(()=>PhotoCaptureVisibility);
            }
        }

        private Visibility _videoCaptureVisibility;
        public Visibility VideoCaptureVisibility
        {
            get => _videoCaptureVisibility;
            set
            {
                _videoCaptureVisibility = value;
                RaisePropertyChanged(()=>VideoCaptureVisibility);
            }
        }
        
        private Visibility _manualThresholdVisibility;
        public Visibility ManualThresholdVisibility
        {
            get => _manualThresholdVisibility;
            set
            {
                _manualThresholdVisibility = value;
                RaisePropertyChanged(()=>ManualThresholdVisibility);
            }
        }

        private Visibility _croppingOptionVisibility;
        public Visibility CroppingOptionVisibility
        {
            get => _croppingOptionVisibility;
            set
            {
                _croppingOptionVisibility = value;
                RaisePropertyChanged(()=>CroppingOptionVisibility);
            }
        }
        
        private bool _captureButtonIsEnable;
        /// <summary>
        /// Set true by the constructor; subclasses can drive it from CaptrueButtonIsEnabled or
        /// CaptureButtonCanIsEnable.
        /// </summary>
        public bool CaptureButtonIsEnable
        {
            get => _captureButtonIsEnable;
            set
            {
                _captureButtonIsEnable = value;
                RaisePropertyChanged(()=>CaptureButtonIsEnable);
            }
        }
        
        private bool _photoStartTimingIsVisible;
        public bool PhotoStartTimingIsVisble
        {
            get => _photoStartTimingIsVisible;
            set
            {
                _photoStartTimingIsVisible = value;
                RaisePropertyChanged(()=>PhotoStartTimingIsVisble);
            }
        }
        
        private bool _photoStopTimingIsVisible;
        public bool PhotoStopTimingIsVisble
        {
            get => _photoStopTimingIsVisible;
            set
            {
                _photoStopTimingIsVisible = value;
                RaisePropertyChanged(()=>PhotoStopTimingIsVisble);
            }
        }
        
        private bool _videoStartTimingIsVisble;
        public bool VideoStartTimingIsVisble
        {
            get => _videoStartTimingIsVisble;
            set
            {
                _videoStartTimingIsVisble = value;
                RaisePropertyChanged(()=>VideoStartTimingIsVisble);
            }
        }
        
        private bool _videoStopTimingIsVisble;
        public bool VideoStopTimingIsVisble
        {
            get => _videoStopTimingIsVisble;
            set
            {
                _videoStopTimingIsVisble = value;
                RaisePropertyChanged(()=>VideoStopTimingIsVisble);
            }
        }

        private bool _edgeRestoreIsEnable;
        /// <summary>
        /// Read by UpdateServiceModel: while false, it forces both IsEdgeRestore and IsEdgeReplace
        /// off on every capture model, whatever CaptureFactory set.
        /// </summary>
        public bool EdgeRestoreIsEnable 
        {
            get => _edgeRestoreIsEnable;
            set
            {
                _edgeRestoreIsEnable = value;
                RaisePropertyChanged(()=>EdgeRestoreIsEnable);
            }
        }
        
        private bool _mergeImagesIsEnable;
        public bool MergeImagesIsEnable 
        {
            get => _mergeImagesIsEnable;
            set
            {
                _mergeImagesIsEnable = value;
                RaisePropertyChanged(()=>MergeImagesIsEnable);
            }
        }
        
        private bool _manualPagingIsEnable;
        public bool ManualPagingIsEnable
        {
            get => _manualPagingIsEnable;
            set
            {
                _manualPagingIsEnable = value;
                RaisePropertyChanged(()=>ManualPagingIsEnable);
            }
        }
        
        private bool _capturing;

        /// <summary>
        /// Excute checks this before starting, and the task raises it only through the UI
        /// dispatcher, after the task has begun. It is lowered in three places: in the task's
        /// catch, directly in the continuation, and again via the dispatcher in the continuation's
        /// finally.
        /// </summary>
        public bool Capturing
        {
            get => _capturing;
            set
            {
                _capturing = value; 
                RaisePropertyChanged(()=>Capturing);
            }
        }
        
        private bool _isImageProcess;
        /// <summary>
        /// RestartWhenPending sets this to true each time it restarts a worker.
        /// </summary>
        public bool IsImageProcess
        {
            get => _isImageProcess;
            set
            {
                _isImageProcess = value;
                RaisePropertyChanged(()=>IsImageProcess);
            }
        }

        #endregion

        /// <summary>
        /// Completion handler of a module's processing worker: starts it again for captures queued
        /// while its previous run was ending. The queue is the list that the enqueue step locks.
        /// </summary>
        protected void RestartWhenPending(BackgroundWorker worker, ICollection queue, RunWorkerCompletedEventArgs e)
        {
            // Locking the same collection object the producer locks makes the count check and the
            // restart one step, so an item added concurrently is either seen here or enqueued
            // while the worker is marked busy.
            lock (queue)
            {
                // A completed run that ended with an error is not restarted, so a failing worker
                // stops instead of looping. The IsBusy check matters because
                // BackgroundWorker.RunWorkerAsync throws InvalidOperationException if the worker
                // is already running.
                if (e.Error == null && queue.Count > 0 && !worker.IsBusy)
                {
                    // Raised before RunWorkerAsync, so bound views show processing even before
                    // DoWork starts.
                    IsImageProcess = true;
                    worker.RunWorkerAsync();
                }
            }
        }

        public void ExcuteAction(ModuleType navigaionEunm, ModuleParameterModel moduleParameter, DrawingParameterModel drawingParameter)
        {
            // Proceeds only in the ActionLock.IsLocked() state that CaptureButtonCanIsEnable also
            // requires to enable the button. The lock is switched with FreeLock(false) before the
            // capture and FreeLock(true) after Excute returns.
            if (HandlerExtension.ActionLock.IsLocked())
            {
                HandlerExtension.ActionLock.FreeLock(false);
                // Each action gets a fresh capture model from the factory and an empty page list.
                // The same list object is shared by BeforeCapture, CaptureM and AfterCapture,
                // which is how pages flow between them.
                var captureModel = CaptureFactory.CreateServiceModel(navigaionEunm, moduleParameter, drawingParameter);
                var pageModelList = new List<BasePageModel>();
                // Excute returns as soon as the background task is scheduled. FreeLock(true) and
                // the memory trim below therefore run while the capture itself may still be in
                // progress.
                Excute(captureModel, pageModelList);
                HandlerExtension.ActionLock.FreeLock(true);
                NativeMethods.TrimMemoryUse();
            }
        }
        
        private void Excute(CaptureModel captureModel, List<BasePageModel> pageModelList)
        {
            // A capture already marked as running, or a subclass veto through CaptureCanExacute,
            // makes the call a silent no-op.
            if(Capturing || !CaptureCanExacute())
                return;
            // The main preview frame is reduced to a thumbnail and stored in the static
            // FileToIconConverter.SrcImageSouce before BeforeCapture runs. A null frame leaves the
            // previous thumbnail in place.
            using (System.Drawing.Image img = ViewModelLocator.Instance.Camera.PreviewImage())
            {
                if(img != null)
                    FileToIconConverter.SrcImageSouce = ThumbnailHelper.GainThumbnailImage(img);
                img?.Dispose();
            }

            // If the module rejects the capture here, the main thumbnail has already been replaced
            // but the sub-camera thumbnail has not.
            if(!BeforeCapture(captureModel, pageModelList)) return;

            // The secondary camera's thumbnail is refreshed only while it reports SubConnected;
            // otherwise SubSrcImageSource keeps its earlier value.
            if (ViewModelLocator.Instance.Camera.SubConnected)
            {
                using (System.Drawing.Image subImg = ViewModelLocator.Instance.Camera.SubPreviewImage())
                {
                    if(subImg != null)
                        FileToIconConverter.SubSrcImageSource = ThumbnailHelper.GainThumbnailImage(subImg);
                    subImg?.Dispose();
                }
            }

            // Task.Factory.StartNew queues the body on the default task scheduler, so CaptureM
            // runs off the UI thread and UI-bound properties are changed through DispatcherHelper.
            Task.Factory
                    .StartNew(() =>
                    {
                        try
                        {
                            // CheckBeginInvokeOnUI posts these assignments to the UI thread when
                            // called from a worker thread, so the flags may change shortly after
                            // CaptureM has already started.
                            DispatcherHelper.CheckBeginInvokeOnUI(() =>
                            {
                                Capturing = true;
                                StopTimingButtonIsEnable = false;
                            });
                            
                            // Checks only the directory part of SrcPath. When it is missing,
                            // PathHelper.CreateTemplePath is asked to build the module's working
                            // path based on ModuleType, not on SrcPath itself.
                            if (!Directory.Exists(Path.GetDirectoryName(captureModel.SrcPath)))
                            {
                                PathHelper.CreateTemplePath(ModuleType);
                            }
                            
                            return CaptureM(captureModel, pageModelList);
                        }
                        catch (Exception e)
                        {
                            DispatcherHelper.CheckBeginInvokeOnUI(() =>
                            {
                                Capturing = false;
                                StopTimingButtonIsEnable = true;
                            });
                            DebugHelper.WriteException(e,"异步任务执行错误：");
                            return false;
                        }
                        
                    })
                    .ContinueWith(task =>
                    {
                        try
                        {
                            // Capturing is lowered on the continuation's thread before
                            // AfterCapture runs, then lowered again through the dispatcher in
                            // finally, so a bound view receives the change from the UI thread as
                            // well.
                            Capturing = false;
                            AfterCapture(captureModel, pageModelList);
                        }
                        catch (Exception e)
                        {
                            DebugHelper.WriteException(e, "任务执行返回结果错误：");
                        }
                        finally
                        {
                            // The finally block restores the stop-timing button even when
                            // AfterCapture throws, so the UI is not left with the button disabled.
                            DispatcherHelper.CheckBeginInvokeOnUI(() =>
                            {
                                Capturing = false;
                                StopTimingButtonIsEnable = true;
                            });
                        }
                        // The completion sound plays after every finished capture attempt,
                        // including ones where CaptureM returned false or threw. It needs the
                        // PlaySoundTips setting and the wav file resolved from the application's
                        // relative resource path.
                        if (App.Settings.PlaySoundTips)
                        {
                            var soundFile = Helpers.GetAbsolutePath("Resource\\Sound\\complete.wav");
                            if (File.Exists(soundFile))
                            {
                                Helpers.PlaySoundAsync(soundFile);
                            }
                        }
                    });
        }




        /// <summary>
        /// 设置采集按钮状态 强制
        /// </summary>
        /// <returns></returns>
        public virtual bool CaptrueButtonIsEnabled()
        {
            // Default implementation always returns true; modules that must force the capture
            // button state override it.
            return true;
        }

        /// <summary>
        /// 可以采集条件
        /// </summary>
        /// <returns></returns>
        public virtual bool CaptureCanExacute()
        {
            // Excute checks this gate before doing any work; the default allows every capture.
            return true;
        }
        
        /// <summary>
        /// 实时设置采集按钮状态 不强制
        /// </summary>
        /// <returns></returns>
        public virtual bool CaptureButtonCanIsEnable()
        {
            // The button is enabled only when all three conditions hold at once: the action lock
            // is in its IsLocked() state, the camera's CamSaveFlag is set and the camera is
            // connected. If any is false, the result stays false.
            bool canEnable = false;
            if (HandlerExtension.ActionLock.IsLocked() && ViewModelLocator.Instance.Camera.CamSaveFlag && ViewModelLocator.Instance.Camera.CamConnected)
            {
                canEnable = true;
            }
            return canEnable;
        }
        
        /// <summary>
        /// 更新服务端采集参数
        /// </summary>
        /// <param name="captureModel"></param>
        /// <returns></returns>
        public bool UpdateServiceModel(ref CaptureModel captureModel)
        {
            // The output prefix is validated by PathHelper.Valid with 30 as its second argument.
            // On failure a global warning is shown and false is returned before any field of
            // captureModel is touched.
            if (!PathHelper.Valid(captureModel.OutputInfo.Prefix, 30))
            {
                Growl.WarningGlobal(LangProvider.Instance.RenameCheckFailedTips);
                return false;
            }

            // Line width and thumbnail width are copied only inside this null check. The
            // assignments from DisplayParameter further down are not guarded by it.
            if (DisplayParameter != null)
            {
                captureModel.CroppLineWidth = DisplayParameter.CroppLineWidth;
                captureModel.ThumbWidth = DisplayParameter.ThumbWidth;
            }

            // The camera's current DPI is used unless CustomDPI is on, in which case
            // CustomDPIValue replaces it. Example: camera reports 300 and custom DPI is on with
            // 200, so xDPI and yDPI below are both 200.
            float dpi = ViewModelLocator.Instance.Camera.CurrentDPI();
            if (App.Settings.CustomDPI)
            {
                dpi = App.Settings.CustomDPIValue;
            }

            // Turning edge restore off clears both the restore and replace flags. When it is on,
            // whatever the factory set on the model is left unchanged.
            if (!EdgeRestoreIsEnable)
            {
                captureModel.IsEdgeRestore = false;
                captureModel.IsEdgeReplace = false;
            }

            captureModel.xDPI = dpi;
            captureModel.yDPI = dpi;
            captureModel.PreviewHeight = DisplayParameter.PreviewHeight;
            captureModel.PreviewWidth = DisplayParameter.PreviewWidth;
            // The manual free quad (angle and four corners) is copied first because the
            // SelfDefined crop case below builds its rectangle from these model fields, not from
            // DisplayParameter.
            captureModel.CroppingModel.Angle = DisplayParameter.ManualFreeAngle;
            captureModel.CroppingModel.LeftTopPointX = DisplayParameter.ManualFreeLeftTopPointX;
            captureModel.CroppingModel.LeftTopPointY = DisplayParameter.ManualFreeLeftTopPointY;
            captureModel.CroppingModel.LeftBottomPointX = DisplayParameter.ManualFreeLeftBottomPointX;
            captureModel.CroppingModel.LeftBottomPointY = DisplayParameter.ManualFreeLeftBottomPointY;
            captureModel.CroppingModel.RightTopPointX = DisplayParameter.ManualFreeRightTopPointX;
            captureModel.CroppingModel.RightTopPointY = DisplayParameter.ManualFreeRightTopPointY;
            captureModel.CroppingModel.RightBottomPointX = DisplayParameter.ManualFreeRightBottomPointX;
            captureModel.CroppingModel.RightBottomPointY = DisplayParameter.ManualFreeRightBottomPointY;
            
            // Corner points of the cropping frame, copied one-to-one from the display parameters.
            captureModel.CroppingModel.CroppingLeftTopPointX = DisplayParameter.CroppingLeftTopPointX;
            captureModel.CroppingModel.CroppingLeftTopPointY = DisplayParameter.CroppingLeftTopPointY;
            captureModel.CroppingModel.CroppingLeftBottomPointX = DisplayParameter.CroppingLeftBottomPointX;
            captureModel.CroppingModel.CroppingLeftBottomPointY = DisplayParameter.CroppingLeftBottomPointY;
            captureModel.CroppingModel.CroppingRightTopPointX = DisplayParameter.CroppingRightTopPointX;
            captureModel.CroppingModel.CroppingRightTopPointY = DisplayParameter.CroppingRightTopPointY;
            captureModel.CroppingModel.CroppingRightBottomPointX = DisplayParameter.CroppingRightBottomPointX;
            captureModel.CroppingModel.CroppingRightBottomPointY = DisplayParameter.CroppingRightBottomPointY;
            
            // Corner points of the barcode frame, copied the same way.
            captureModel.CroppingModel.BarcodeLeftTopPointX = DisplayParameter.BarcodeLeftTopPointX;
            captureModel.CroppingModel.BarcodeLeftTopPointY = DisplayParameter.BarcodeLeftTopPointY;
            captureModel.CroppingModel.BarcodeLeftBottomPointX = DisplayParameter.BarcodeLeftBottomPointX;
            captureModel.CroppingModel.BarcodeLeftBottomPointY = DisplayParameter.BarcodeLeftBottomPointY;
            captureModel.CroppingModel.BarcodeRightTopPointX = DisplayParameter.BarcodeRightTopPointX;
            captureModel.CroppingModel.BarcodeRightTopPointY = DisplayParameter.BarcodeRightTopPointY;
            captureModel.CroppingModel.BarcodeRightBottomPointX = DisplayParameter.BarcodeRightBottomPointX;
            captureModel.CroppingModel.BarcodeRightBottomPointY = DisplayParameter.BarcodeRightBottomPointY;

            // Only the top and bottom points of the book frame exist here; no left or right points
            // are copied.
            captureModel.CroppingModel.BookTopPointX = DisplayParameter.BookTopPointX;
            captureModel.CroppingModel.BookTopPointY = DisplayParameter.BookTopPointY;
            captureModel.CroppingModel.BookBottomPointX = DisplayParameter.BookBottomPointX;
            captureModel.CroppingModel.BookBottomPointY = DisplayParameter.BookBottomPointY;
            
            
            // This region is described by two opposite corners only: left-top and right-bottom.
            captureModel.CroppingModel.CroppingUrlAccessLeftTopPointX = DisplayParameter.CroppingUrlAccessLeftTopPointX;
            captureModel.CroppingModel.CroppingUrlAccessLeftTopPointY = DisplayParameter.CroppingUrlAccessLeftTopPointY;
            captureModel.CroppingModel.CroppingUrlAccessRightBottomPointX = DisplayParameter.CroppingUrlAccessRightBottomPointX;
            captureModel.CroppingModel.CroppingUrlAccessRightBottomPointY = DisplayParameter.CroppingUrlAccessRightBottomPointY;

            // The sub-camera image's placement, size and scale come from the display parameters.
            // The main camera scale is read live from the camera instead.
            captureModel.CroppingModel.SubCameraImageLeft = DisplayParameter.SubCameraLeft;
            captureModel.CroppingModel.SubCameraImageTop = DisplayParameter.SubCameraTop;
            captureModel.CroppingModel.SubCameraImageLeftTopPointX = DisplayParameter.SubCameraX;
            captureModel.CroppingModel.SubCameraImageLeftTopPointY = DisplayParameter.SubCameraY;
            captureModel.CroppingModel.SubCameraImageWidth = DisplayParameter.SubCameraWidth;
            captureModel.CroppingModel.SubCameraImageHeight = DisplayParameter.SubCameraHeight;
            captureModel.CroppingModel.SubCameraImageScale = DisplayParameter.SubCameraScale;
            captureModel.CroppingModel.CameraImageScale = ViewModelLocator.Instance.Camera.CurrentScale();
            // A page-separation mode other than None takes precedence over the cropping mode.
            // SinglePage uses SinglePageRegions, and both double-page directions use
            // MultiplePageRegions. Any other Separate value leaves ListRect as the factory set it.
            if (ModuleParameter.Separate != null && ModuleParameter.Separate.Separate != SeparateType.None)
            {
                switch (ModuleParameter.Separate.Separate)
                {
                    case SeparateType.SinglePage:
                        captureModel.CroppingModel.ListRect = ViewModelLocator.Instance.Camera.SinglePageRegions();
                        break;
                    case SeparateType.DoublePageLeftToRight:
                    case SeparateType.DoublePageRightToLeft:
                        captureModel.CroppingModel.ListRect = ViewModelLocator.Instance.Camera.MultiplePageRegions();
                        break;
                }
            }
            else
            {
                // Reached when Separate is null or None. ID_Document leaves ListRect unchanged;
                // None and any unlisted value fall back to DefaultRegions; Automatic uses
                // SingleRegions and AutomaticMulti uses MultipleRegions, all read from the camera.
                switch (ModuleParameter.Cropping.Cropping) 
                {
                    case CroppingType.ID_Document:
                        break;
                    case CroppingType.None:
                        captureModel.CroppingModel.ListRect =
                            ViewModelLocator.Instance.Camera.DefaultRegions();
                        break;
                    case CroppingType.Automatic:
                        captureModel.CroppingModel.ListRect = ViewModelLocator.Instance.Camera.SingleRegions();
                        break;
                    case CroppingType.AutomaticMulti:
                        captureModel.CroppingModel.ListRect = ViewModelLocator.Instance.Camera.MultipleRegions();
                        break;
                    // Both self-defined modes produce exactly one TransRect from the manual quad
                    // copied above. The arguments go in the order angle, left-top, right-top,
                    // right-bottom, left-bottom, walking the corners clockwise from the top-left.
                    case CroppingType.SelfDefined:
                    case CroppingType.SelfDefinedRectangle:
                        captureModel.CroppingModel.ListRect = new List<TransRect>()
                        {
                            new TransRect((float)captureModel.CroppingModel.Angle,
                                (float)captureModel.CroppingModel.LeftTopPointX,
                                (float)captureModel.CroppingModel.LeftTopPointY,
                                (float)captureModel.CroppingModel.RightTopPointX,
                                (float)captureModel.CroppingModel.RightTopPointY,
                                (float)captureModel.CroppingModel.RightBottomPointX,
                                (float)captureModel.CroppingModel.RightBottomPointY,
                                (float)captureModel.CroppingModel.LeftBottomPointX,
                                (float)captureModel.CroppingModel.LeftBottomPointY)
                        };
                        break;
                    default:
                        captureModel.CroppingModel.ListRect =
                            ViewModelLocator.Instance.Camera.DefaultRegions();
                        break;
                }
            }
            // Mosaic boxes are refreshed after the crop regions; see UpdateMosaicRect for how the
            // five slots are filled.
            UpdateMosaicRect(ref captureModel);
            // Each listed format takes its own compression setting. An output format not listed
            // here keeps whatever CompressionType the model already had.
            switch (captureModel.OutputInfo.OutputFormat)
            {
                case OutputFormat.JPG:
                    captureModel.CompressionType = App.Settings.SaveJPGImageCompression;
                    break;
                case OutputFormat.PDF:
                    captureModel.CompressionType = App.Settings.SelectPDFImageCompression;
                    break;
                case OutputFormat.PDF_Searchable:
                    captureModel.CompressionType = App.Settings.SelectPDFSearchCompression;
                    break;
                case OutputFormat.PDF_Text:
                    captureModel.CompressionType = App.Settings.SelectPDFTextCompression;
                    break;
                
            }

            // Returning true tells the caller that the model now reflects the current UI and
            // settings state.
            captureModel.IsUseIHQC = App.Settings.IsUseIHQC;
            return true;
        }
        
        /// <summary>
        /// 更新mosaic选框
        /// </summary>
        /// <param name="captureModel"></param>
        public void UpdateMosaicRect(ref CaptureModel captureModel)
        {
            // Fewer than five entries causes the whole list to be replaced by five new boxes,
            // discarding the old ones. Five or more are reused in place. Example: 3 entries become
            // 5 fresh ones; 7 entries keep their objects, with indexes 0 to 4 overwritten below
            // and 5 and 6 left untouched.
            if (captureModel.CroppingModel.MosaicRectList.Count < 5)
            {
                captureModel.CroppingModel.MosaicRectList = new List<MosaicModelRect>()
                {
                    new MosaicModelRect(),
                    new MosaicModelRect(),
                    new MosaicModelRect(),
                    new MosaicModelRect(),
                    new MosaicModelRect()
                };
            }
            // Slot 0 mirrors MosaicModel1. Each corner is copied by name: LeftBottom from
            // MosaioLeftBottom, BottomRight from MosaioRightBottom, TopLeft from MosaioLeftTop and
            // TopRight from MosaioRightTop. The slot's visibility comes from MosaicVisibility.
            captureModel.CroppingModel.MosaicRectList[0].LeftBottomX = DisplayParameter.MosaicModel1.MosaioLeftBottomPointX;
            captureModel.CroppingModel.MosaicRectList[0].LeftBottomY = DisplayParameter.MosaicModel1.MosaioLeftBottomPointY;
            captureModel.CroppingModel.MosaicRectList[0].BottomRightX = DisplayParameter.MosaicModel1.MosaioRightBottomPointX;
            captureModel.CroppingModel.MosaicRectList[0].BottomRightY = DisplayParameter.MosaicModel1.MosaioRightBottomPointY;
            captureModel.CroppingModel.MosaicRectList[0].TopLeftX = DisplayParameter.MosaicModel1.MosaioLeftTopPointX;
            captureModel.CroppingModel.MosaicRectList[0].TopLeftY = DisplayParameter.MosaicModel1.MosaioLeftTopPointY;
            captureModel.CroppingModel.MosaicRectList[0].TopRightX = DisplayParameter.MosaicModel1.MosaioRightTopPointX;
            captureModel.CroppingModel.MosaicRectList[0].TopRightY = DisplayParameter.MosaicModel1.MosaioRightTopPointY;
            captureModel.CroppingModel.MosaicRectList[0].RectVisible = DisplayParameter.MosaicModel1.MosaicVisibility;
        
            // Slot 1 mirrors MosaicModel2 with the same corner-to-field mapping as slot 0.
            captureModel.CroppingModel.MosaicRectList[1].LeftBottomX = DisplayParameter.MosaicModel2.MosaioLeftBottomPointX;
            captureModel.CroppingModel.MosaicRectList[1].LeftBottomY = DisplayParameter.MosaicModel2.MosaioLeftBottomPointY;
            captureModel.CroppingModel.MosaicRectList[1].BottomRightX = DisplayParameter.MosaicModel2.MosaioRightBottomPointX;
            captureModel.CroppingModel.MosaicRectList[1].BottomRightY = DisplayParameter.MosaicModel2.MosaioRightBottomPointY;
            captureModel.CroppingModel.MosaicRectList[1].TopLeftX = DisplayParameter.MosaicModel2.MosaioLeftTopPointX;
            captureModel.CroppingModel.MosaicRectList[1].TopLeftY = DisplayParameter.MosaicModel2.MosaioLeftTopPointY;
            captureModel.CroppingModel.MosaicRectList[1].TopRightX = DisplayParameter.MosaicModel2.MosaioRightTopPointX;
            captureModel.CroppingModel.MosaicRectList[1].TopRightY = DisplayParameter.MosaicModel2.MosaioRightTopPointY;
            captureModel.CroppingModel.MosaicRectList[1].RectVisible = DisplayParameter.MosaicModel2.MosaicVisibility;
            
            // Slot 2 mirrors MosaicModel3 with the same mapping.
            captureModel.CroppingModel.MosaicRectList[2].LeftBottomX = DisplayParameter.MosaicModel3.MosaioLeftBottomPointX;
            captureModel.CroppingModel.MosaicRectList[2].LeftBottomY = DisplayParameter.MosaicModel3.MosaioLeftBottomPointY;
            captureModel.CroppingModel.MosaicRectList[2].BottomRightX = DisplayParameter.MosaicModel3.MosaioRightBottomPointX;
            captureModel.CroppingModel.MosaicRectList[2].BottomRightY = DisplayParameter.MosaicModel3.MosaioRightBottomPointY;
            captureModel.CroppingModel.MosaicRectList[2].TopLeftX = DisplayParameter.MosaicModel3.MosaioLeftTopPointX;
            captureModel.CroppingModel.MosaicRectList[2].TopLeftY = DisplayParameter.MosaicModel3.MosaioLeftTopPointY;
            captureModel.CroppingModel.MosaicRectList[2].TopRightX = DisplayParameter.MosaicModel3.MosaioRightTopPointX;
            captureModel.CroppingModel.MosaicRectList[2].TopRightY = DisplayParameter.MosaicModel3.MosaioRightTopPointY;
            captureModel.CroppingModel.MosaicRectList[2].RectVisible = DisplayParameter.MosaicModel3.MosaicVisibility;
            
            // Slot 3 mirrors MosaicModel4 with the same mapping.
            captureModel.CroppingModel.MosaicRectList[3].LeftBottomX = DisplayParameter.MosaicModel4.MosaioLeftBottomPointX;
            captureModel.CroppingModel.MosaicRectList[3].LeftBottomY = DisplayParameter.MosaicModel4.MosaioLeftBottomPointY;
            captureModel.CroppingModel.MosaicRectList[3].BottomRightX = DisplayParameter.MosaicModel4.MosaioRightBottomPointX;
            captureModel.CroppingModel.MosaicRectList[3].BottomRightY = DisplayParameter.MosaicModel4.MosaioRightBottomPointY;
            captureModel.CroppingModel.MosaicRectList[3].TopLeftX = DisplayParameter.MosaicModel4.MosaioLeftTopPointX;
            captureModel.CroppingModel.MosaicRectList[3].TopLeftY = DisplayParameter.MosaicModel4.MosaioLeftTopPointY;
            captureModel.CroppingModel.MosaicRectList[3].TopRightX = DisplayParameter.MosaicModel4.MosaioRightTopPointX;
            captureModel.CroppingModel.MosaicRectList[3].TopRightY = DisplayParameter.MosaicModel4.MosaioRightTopPointY;
            captureModel.CroppingModel.MosaicRectList[3].RectVisible = DisplayParameter.MosaicModel4.MosaicVisibility;
            
            // Slot 4 mirrors MosaicModel5. Indexes 0 to 4 line up with MosaicModel1 to
            // MosaicModel5, so any change to the number of boxes must update both the list size
            // check above and these blocks.
            captureModel.CroppingModel.MosaicRectList[4].LeftBottomX = DisplayParameter.MosaicModel5.MosaioLeftBottomPointX;
            captureModel.CroppingModel.MosaicRectList[4].LeftBottomY = DisplayParameter.MosaicModel5.MosaioLeftBottomPointY;
            captureModel.CroppingModel.MosaicRectList[4].BottomRightX = DisplayParameter.MosaicModel5.MosaioRightBottomPointX;
            captureModel.CroppingModel.MosaicRectList[4].BottomRightY = DisplayParameter.MosaicModel5.MosaioRightBottomPointY;
            captureModel.CroppingModel.MosaicRectList[4].TopLeftX = DisplayParameter.MosaicModel5.MosaioLeftTopPointX;
            captureModel.CroppingModel.MosaicRectList[4].TopLeftY = DisplayParameter.MosaicModel5.MosaioLeftTopPointY;
            captureModel.CroppingModel.MosaicRectList[4].TopRightX = DisplayParameter.MosaicModel5.MosaioRightTopPointX;
            captureModel.CroppingModel.MosaicRectList[4].TopRightY = DisplayParameter.MosaicModel5.MosaioRightTopPointY;
            captureModel.CroppingModel.MosaicRectList[4].RectVisible = DisplayParameter.MosaicModel5.MosaicVisibility;
        }
    }
}
