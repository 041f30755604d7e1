/*
 * Drives a main camera and an optional second camera for a WPF view. The cameraDevice object lists
 * devices, resolutions and controls, and one CameraCapture per camera streams frames. Each frame
 * callback marshals onto the UI dispatcher, draws into a CameraDisplay and hands its VideoFrame to
 * the Display view model. To take a still, a capture method clears the save flag; the next frame
 * callback then copies the raw buffer into unmanaged memory and sets a ManualResetEvent, which the
 * caller waits on for up to 1500 ms. Main-camera frames are also checked every eleventh frame for
 * document outlines (cvtrs), which the region and capture methods reuse. Optional motion checks
 * and a one-second DispatcherTimer drive automatic capture, and camera properties are loaded from
 * and saved to App.Settings.
 */
namespace BrileRa.ViewModel
{
    using DirectShowLib;
    using GalaSoft.MvvmLight;
    using GalaSoft.MvvmLight.CommandWpf;
    using GalaSoft.MvvmLight.Messaging;
    using GalaSoft.MvvmLight.Threading;
    using DorlanoScan.Core;
    using DorlanoScan.Engine;
    using DorlanoScan.Kernel;
    using DorlanoScan.Record.Audio;
    using BrileRa.Controls;
    using BrileRa.Enums;
    using BrileRa.Helper;
    using BrileRa.Models;
    using BrileRa.Properties.Languages;
    using OpenCvSharp;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows;
    using System.Windows.Interop;
    using System.Windows.Threading;
    using FontStyle = System.Drawing.FontStyle;
    using Size = System.Drawing.Size;
    using Window = System.Windows.Window;

    /// <summary>
    /// CameraViewModel
    /// </summary>
    public class CameraViewModel : ViewModelBase
    {
        /// <summary>
        /// Receives the countdown value. OnTimerTick calls it each second while counting, and
        /// ShowFrame calls it when motion settles. StartAutoCapture assigns it, and every
        /// invocation uses ?. so a null callback is skipped.
        /// </summary>
        public AutoCaptureCallback captureCallback;
        /// <summary>
        /// Set by OnReceiveFrame once a frame has been copied into imageBuffer. ManualCapture and
        /// MeasureCalibration reset it and wait on it for up to 1500 ms.
        /// </summary>
        private readonly ManualResetEvent captureSyncEvent;
        /// <summary>
        /// Counterpart of captureSyncEvent for the second camera. OnReceiveFrameEmr sets it, and
        /// the ManualCaptureSubcap overloads reset it and wait on it.
        /// </summary>
        private readonly ManualResetEvent captureSyncEventEmr;
        /// <summary>
        /// Main-camera renderer. Its Size, Stride and BufferSize describe the frame layout used
        /// every time imageBuffer or imageBufferTemp is wrapped in a Bitmap, so those buffers must
        /// match the size it was last initialised with.
        /// </summary>
        private readonly CameraDisplay cameraDisplay;
        private readonly CameraDisplay cameraDisplayEmr;
        /// <summary>
        /// Ticks every 1000 ms and runs OnTimerTick. Only StartAutoCapture starts it, and
        /// StopAutoCapture stops it.
        /// </summary>
        private readonly DispatcherTimer dispatcherTimer;
        /// <summary>
        /// Its Microphones list fills AudioDevices each time the main capture reports
        /// ConnectSuccess.
        /// </summary>
        private readonly IAudioSource iAudioSource;
        private readonly CameraCapture cameraCapture;
        private readonly CameraCapture cameraCaptureEmr;
        /// <summary>
        /// Lists devices and frame sizes and switches the main and second ("deputy") camera. It
        /// also exposes the CameraControl and VideoProcAmp interfaces, the light, and status
        /// events.
        /// </summary>
        private readonly CameraDevice cameraDevice;
        /// <summary>
        /// Latest outlines found in the main frame. ShowFrame refreshes it every eleventh frame,
        /// and ManualTransRect overwrites it. The region methods and ManualCapture() read it,
        /// treating null or empty as "no outline found".
        /// </summary>
        private TransRect[] cvtrs;
        /// <summary>
        /// One frame copied out of the capture callback. OnReceiveFrame allocates it while a
        /// capture request is pending. ManualCapture and MeasureCalibration free it and set it back
        /// to IntPtr.Zero, so Zero means no frame is waiting.
        /// </summary>
        private IntPtr imageBuffer = IntPtr.Zero;
        private IntPtr imageBufferEmr = IntPtr.Zero;
        /// <summary>
        /// Previous frame kept for motion comparison. ShowFrame reallocates it whenever the frame
        /// size changes and overwrites it after every comparison.
        /// </summary>
        private IntPtr imageBufferTemp = IntPtr.Zero;
        /// <summary>
        /// Number drawn on the overlay. In test mode it is the sharpness score; in measure mode it
        /// is the detected length divided by measureRatio and rounded to one decimal.
        /// </summary>
        private double mctp = 0.0;
        /// <summary>
        /// Set by large motion while holdMotion is on. It is cleared once the frame difference
        /// drops below 5% of the frame area.
        /// </summary>
        private bool preExist    = false;
        /// <summary>
        /// Set by large motion while holdMotion is off. When the difference later drops below 1% of
        /// the area, the flag is consumed and the countdown starts.
        /// </summary>
        private bool detectExist = false;
        /// <summary>
        /// When true, the next displayed frame is copied into imageBufferTemp as the motion
        /// baseline, and the flag is then cleared.
        /// </summary>
        private bool allowFram;
        /// <summary>
        /// True only for auto-capture type 2. Large motion then sets preExist instead of
        /// detectExist.
        /// </summary>
        private bool holdMotion;
        private bool motionDetect;
        /// <summary>
        /// True only for auto-capture type 0. OnTimerTick then restarts the countdown each time it
        /// reaches zero, instead of stopping.
        /// </summary>
        private bool timerReset;
        /// <summary>
        /// Handshake for the main camera. Each frame shown in preview sets it true. A frame
        /// arriving while camSaveFlag is false is copied only if it is true, and it is cleared
        /// straight after. Each capture request therefore allocates at most one buffer, and only
        /// after at least one preview frame.
        /// </summary>
        private bool allowDiff = false;
        /// <summary>
        /// Same handshake as allowDiff, for the second camera.
        /// </summary>
        private bool allowDiffEmr;
        /// <summary>
        /// Seconds left in the auto-capture countdown; 0 means idle. It is counted down by
        /// OnTimerTick and restarted by the motion check or by timerReset.
        /// </summary>
        private int timerCount;
        /// <summary>
        /// Countdown length in seconds set by StartAutoCapture. While it is 0, OnTimerTick does
        /// nothing.
        /// </summary>
        private int timerInterval;
        /// <summary>
        /// Counts displayed frames. Outline detection runs when it passes 10 and it is then reset,
        /// so detection runs on every eleventh frame and the stored result is drawn on the frames
        /// in between.
        /// </summary>
        private int frameCount;
        private ObservableCollection<CameraOptionModel> cameraOptionModels;
        private CameraOptionModel cameraOptionModel;
        private ObservableCollection<ResolutionOptionModel> resolutionOptionModels;
        private ResolutionOptionModel resolutionOptionModel;
        private ObservableCollection<CameraOptionModel> subcapOptionModels;
        private CameraOptionModel subcapOptionModel;
        private ObservableCollection<ResolutionOptionModel> subResolutionOptionModels;
        private ResolutionOptionModel subResolutionOptionModel;
        private ObservableCollection<AudioDeviceModel> audioDevices;
        private Visibility subcapVisibility = Visibility.Collapsed;
        private Visibility lightSwitchVisibility = Visibility.Collapsed;
        private Visibility lightLevelVisibility = Visibility.Collapsed;
        private bool lightSwitchEnable = false;
        private int lightLevel = 1;
        private bool camConnected = false;
        private bool subConnected = false;
        /// <summary>
        /// True during normal preview. The capture methods set it false to ask OnReceiveFrame for a
        /// raw copy of the next frame, then set it true again.
        /// </summary>
        private bool camSaveFlag = true;
        private bool subSaveFlag = true;
        private bool ocrIdentity;
        private bool measureMode = false;
        /// <summary>
        /// Divides the detected length in measure mode. The default of 1.0 leaves the length in
        /// pixels. MeasureCalibration computes a value of this shape.
        /// </summary>
        private double measureRatio = 1.0;
        private SeparateType separateType;
        private CroppingType croppingType;
        private bool manualThreshold = false;

        /// <summary>
        /// 
        /// </summary>
        public CameraViewModel()
        {
            // Each camera gets its own event, display, capture object and buffer. Nothing is
            // shared between the two frame paths except cameraDevice.
            this.captureSyncEvent = new ManualResetEvent(false);
            this.captureSyncEventEmr = new ManualResetEvent(false);
            this.cameraDisplay = new CameraDisplayMedia();
            this.cameraDisplayEmr = new CameraDisplayMedia();
            this.dispatcherTimer = new DispatcherTimer();
            this.iAudioSource = new NAudioSource();
            this.cameraCapture = new CameraCapture();
            this.cameraCaptureEmr = new CameraCapture();
            this.cameraDevice = new CameraDevice();
            this.imageBuffer = IntPtr.Zero;
            this.imageBufferEmr = IntPtr.Zero;
            this.imageBufferTemp = IntPtr.Zero;
            this.cameraOptionModels = new ObservableCollection<CameraOptionModel>();
            this.resolutionOptionModels = new ObservableCollection<ResolutionOptionModel>();
            this.subcapOptionModels = new ObservableCollection<CameraOptionModel>();
            this.subResolutionOptionModels = new ObservableCollection<ResolutionOptionModel>();
            this.audioDevices = new ObservableCollection<AudioDeviceModel>();
            this.subcapVisibility = Visibility.Collapsed;
            this.lightSwitchVisibility = Visibility.Collapsed;
            this.lightLevelVisibility = Visibility.Collapsed;
            this.lightLevel = 1;
            this.camSaveFlag = true;
            this.subSaveFlag = true;
            this.measureRatio = 1.0;
            // The timer is wired here but not started. Only StartAutoCapture starts it.
            this.dispatcherTimer.Tick += new EventHandler(this.OnTimerTick);
            this.dispatcherTimer.Interval = TimeSpan.FromMilliseconds(1000.0);

            // VirtualMark ends up true in every mode except WorkingMode.External.
            this.cameraDevice.HasCamera = true;
            switch (App.Settings.WorkingMode)
            {
                case WorkingMode.TestMode:
                    this.cameraDevice.VirtualMark = true;
                    break;
                case WorkingMode.Standard:
                    this.cameraDevice.VirtualMark = true;
                    break;
                case WorkingMode.External:
                    this.cameraDevice.VirtualMark = false;
                    break;
                default:
                    this.cameraDevice.VirtualMark = true;
                    break;
            }
            // Focus and exposure switches and sliders elsewhere in the UI reach the camera through
            // these Messenger tokens, not through bindings on this class.
            Messenger.Default.Register<bool>(this, MessageToken.FocusingSwitchAction, new Action<bool>(this.OnFocusingSwitch), false);
            Messenger.Default.Register<int>(this, MessageToken.FocusingChangedAction, new Action<int>(this.OnFocusingChanged), false);
            Messenger.Default.Register<bool>(this, MessageToken.ExposureSwitchAction, new Action<bool>(this.OnExposureSwitch), false);
            Messenger.Default.Register<int>(this, MessageToken.ExposureChangedAction, new Action<int>(this.OnExposureChanged), false);
            // Device-level status (device found, lost, identity failed) goes to
            // OnDeviceChangeStatus. Stream-level status from each capture goes to OnChangeStatus
            // or OnChangeStatusEmr.
            cameraDevice.OnChangeStatusEvent += new EventHandler<ChangeStatusEventArgs>(this.OnDeviceChangeStatus);

            // The main frame handler is attached here. OpenConnect(DsDevice, Size) detaches and
            // reattaches it around every restart of the stream, and SelectCamera detaches it until
            // a resolution is chosen.
            this.cameraCapture.OnChangeStatusEvent += new EventHandler<ChangeStatusEventArgs>(this.OnChangeStatus);
            this.cameraCapture.OnReceiveFrameEvent += new EventHandler<ReceiveFrameEventArgs>(this.OnReceiveFrame);
            this.cameraCaptureEmr.OnChangeStatusEvent += new EventHandler<ChangeStatusEventArgs>(this.OnChangeStatusEmr);
            this.cameraCaptureEmr.OnReceiveFrameEvent += new EventHandler<ReceiveFrameEventArgs>(this.OnReceiveFrameEmr);
        }

        /// <summary>
        /// The SelectCameraCommand
        /// </summary>
        public RelayCommand SelectCameraCommand
        {
            // Each read of this property builds a new RelayCommand around SelectCamera. The same
            // pattern is used by every command property below.
            get { return new RelayCommand(new Action(this.SelectCamera), false); }
        }

        /// <summary>
        /// The SelectResolutionCommand
        /// </summary>
        public RelayCommand SelectResolutionCommand
        {
            get { return new RelayCommand(new Action(this.SelectResolution), false); }
        }

        /// <summary>
        /// The CameraSettingCommand
        /// </summary>
        public RelayCommand CameraSettingCommand
        {
            get { return new RelayCommand(new Action(this.CameraSetting), false); }
        }

        /// <summary>
        /// The LightSwitchCommand
        /// </summary>
        public RelayCommand<bool> LightSwitchCommand
        {
            get { return new RelayCommand<bool>(new Action<bool>(this.OnLightSwitch), false); }
        }

        private void OnLightSwitch(bool isOn)
        {
            // Switching on sends LightLevel cast to byte, keeping only its low 8 bits (for example
            // 260 becomes 4). Switching off sends level 0.
            var switched = isOn ? this.cameraDevice.SwitchLight((byte)this.lightLevel) : this.cameraDevice.SwitchLight(0x00);
            // The level control is shown only when the light was switched on and the device
            // reported success. A failed switch-on or any switch-off hides it.
            this.LightLevelVisibility = (switched && isOn) ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// The LightLevelValueChangedCommand
        /// </summary>
        public RelayCommand LightLevelValueChangedCommand
        {
            get { return new RelayCommand(new Action(this.OnLightLevelValueChanged), false); }
        }

        private void OnLightLevelValueChanged()
        {
            // Sends the current LightLevel with the same byte cast as OnLightSwitch. The result is
            // not checked and LightLevelVisibility is not changed.
            this.cameraDevice.SwitchLight((byte)this.lightLevel);
        }

        /// <summary>
        /// The SwitchSubcapCommand
        /// </summary>
        public RelayCommand<bool> SwitchSubcapCommand
        {
            get { return new RelayCommand<bool>(new Action<bool>(this.OnSwitchSubcap), false); }
        }

        private void OnSwitchSubcap(bool c)
        {
            // Opening needs both a second camera and a resolution selected. If either is null,
            // nothing starts and no status message is sent.
            if (c)
            {
                if (this.subcapOptionModel != null && this.subResolutionOptionModel != null)
                {
                    this.OpenSubCamera(this.subcapOptionModel.Device, this.subResolutionOptionModel.VideoFrameSize);
                    // The message is sent only after OpenSubCamera has restarted the second
                    // stream.
                    Messenger.Default.Send<bool>(true, MessageToken.SubCameraStatusChanged);
                }
            }
            else
            {
                // When closing, listeners are told first, then the second stream is stopped.
                Messenger.Default.Send<bool>(false, MessageToken.SubCameraStatusChanged);
                this.CloseSubCamera();
            }
        }

        /// <summary>
        /// The SubcapSettingCommand
        /// </summary>
        public RelayCommand SubcapSettingCommand
        {
            get { return new RelayCommand(new Action(this.SubcapSetting), false); }
        }

        /// <summary>
        /// Gets or sets the CameraOptionModels
        /// </summary>
        public ObservableCollection<CameraOptionModel> CameraOptionModels
        {
            get { return this.cameraOptionModels; }
            // Replacing the whole collection raises PropertyChanged. Adding items to the existing
            // collection relies on ObservableCollection's own notifications instead.
            set { this.cameraOptionModels = value; this.RaisePropertyChanged<ObservableCollection<CameraOptionModel>>(() => this.CameraOptionModels); }
        }

        /// <summary>
        /// Gets or sets the CameraOptionModel
        /// </summary>
        public CameraOptionModel CameraOptionModel
        {
            get { return this.cameraOptionModel; }
            set { this.cameraOptionModel = value; this.RaisePropertyChanged<CameraOptionModel>(() => this.CameraOptionModel); }
        }

        /// <summary>
        /// Gets or sets the ResolutionOptionModels
        /// </summary>
        public ObservableCollection<ResolutionOptionModel> ResolutionOptionModels
        {
            get { return this.resolutionOptionModels; }
            set { this.resolutionOptionModels = value; this.RaisePropertyChanged<ObservableCollection<ResolutionOptionModel>>(() => this.ResolutionOptionModels); }
        }

        /// <summary>
        /// Gets or sets the ResolutionOptionModel
        /// </summary>
        public ResolutionOptionModel ResolutionOptionModel
        {
            get { return this.resolutionOptionModel; }
            set { this.resolutionOptionModel = value; this.RaisePropertyChanged<ResolutionOptionModel>(() => this.ResolutionOptionModel); }
        }

        /// <summary>
        /// Gets or sets the SubcapOptionModels
        /// </summary>
        public ObservableCollection<CameraOptionModel> SubcapOptionModels
        {
            get { return this.subcapOptionModels; }
            set { this.subcapOptionModels = value; this.RaisePropertyChanged<ObservableCollection<CameraOptionModel>>(() => this.SubcapOptionModels); }
        }

        /// <summary>
        /// Gets or sets the SubcapOptionModel
        /// </summary>
        public CameraOptionModel SubcapOptionModel
        {
            get { return this.subcapOptionModel; }
            set { this.subcapOptionModel = value; this.RaisePropertyChanged<CameraOptionModel>(() => this.SubcapOptionModel); }
        }

        /// <summary>
        /// Gets or sets the SubResolutionOptionModels
        /// </summary>
        public ObservableCollection<ResolutionOptionModel> SubResolutionOptionModels
        {
            get { return this.subResolutionOptionModels; }
            set { this.subResolutionOptionModels = value; this.RaisePropertyChanged<ObservableCollection<ResolutionOptionModel>>(() => this.SubResolutionOptionModels); }
        }

        /// <summary>
        /// Gets or sets the SubResolutionOptionModel
        /// </summary>
        public ResolutionOptionModel SubResolutionOptionModel
        {
            get { return this.subResolutionOptionModel; }
            set { this.subResolutionOptionModel = value; this.RaisePropertyChanged<ResolutionOptionModel>(() => this.SubResolutionOptionModel); }
        }

        /// <summary>
        /// Gets or sets the AudioDevices
        /// </summary>
        public ObservableCollection<AudioDeviceModel> AudioDevices
        {
            get { return this.audioDevices; }
            set { this.audioDevices = value; this.RaisePropertyChanged<ObservableCollection<AudioDeviceModel>>(() => this.AudioDevices); }
        }

        /// <summary>
        /// Gets or sets the SubcapVisibility
        /// </summary>
        public Visibility SubcapVisibility
        {
            get { return this.subcapVisibility; }
            set { this.subcapVisibility = value; this.RaisePropertyChanged<Visibility>(() => this.SubcapVisibility); }
        }

        /// <summary>
        /// LightSwitchVisibility
        /// </summary>
        public Visibility LightSwitchVisibility
        {
            get { return this.lightSwitchVisibility; }
            set { this.lightSwitchVisibility = value; this.RaisePropertyChanged<Visibility>(() => this.LightSwitchVisibility); }
        }

        /// <summary>
        /// LightLevelVisibility
        /// </summary>
        public Visibility LightLevelVisibility
        {
            get { return this.lightLevelVisibility; }
            set { this.lightLevelVisibility = value; this.RaisePropertyChanged<Visibility>(() => this.LightLevelVisibility); }
        }

        /// <summary>
        /// Gets or sets the LightSwitchEnable
        /// </summary>
        public bool LightSwitchEnable
        {
            get { return this.lightSwitchEnable; }
            set { this.lightSwitchEnable = value; this.RaisePropertyChanged<bool>(() => this.LightSwitchEnable); }
        }

        /// <summary>
        /// Gets or sets the LightLevel
        /// </summary>
        public int LightLevel
        {
            get { return this.lightLevel; }
            set { this.lightLevel = value; this.RaisePropertyChanged<int>(() => this.LightLevel); }
        }

        /// <summary>
        /// Gets or sets the CamConnected
        /// </summary>
        public bool CamConnected
        {
            get { return this.camConnected; }
            // CamConnected and the plain setters that follow raise no PropertyChanged, so bound
            // views do not update when these values change.
            set { this.camConnected = value; }
        }

        /// <summary>
        /// Gets or sets the SubConnected
        /// </summary>
        public bool SubConnected
        {
            get { return this.subConnected; }
            set { this.subConnected = value; }
        }

        /// <summary>
        /// Gets or sets the CamSaveFlag
        /// </summary>
        public bool CamSaveFlag
        {
            get { return this.camSaveFlag; }
            set { this.camSaveFlag = value; }
        }

        /// <summary>
        /// Gets or sets the SubSaveFlag
        /// </summary>
        public bool SubSaveFlag
        {
            get { return this.subSaveFlag; }
            set { this.subSaveFlag = value; }
        }

        /// <summary>
        /// Gets or sets the OCRIdentity
        /// </summary>
        public bool OCRIdentity
        {
            get { return this.ocrIdentity; }
            set { this.ocrIdentity = value; }
        }

        /// <summary>
        /// Gets or sets the MeasureMode
        /// </summary>
        public bool MeasureMode
        {
            get { return this.measureMode; }
            set { this.measureMode = value; }
        }

        /// <summary>
        /// Gets or sets the MeasureRatio
        /// </summary>
        public double MeasureRatio
        {
            get { return this.measureRatio; }
            set { this.measureRatio = value; }
        }

        /// <summary>
        /// Gets or sets the SeparateType
        /// </summary>
        public SeparateType SeparateType
        {
            get { return this.separateType; }
            set { this.separateType = value; }
        }

        /// <summary>
        /// Gets or sets the CroppingType
        /// </summary>
        public CroppingType CroppingType
        {
            get { return this.croppingType; }
            set { this.croppingType = value; }
        }

        /// <summary>
        /// Gets or sets the ManualThreshold
        /// </summary>
        public bool ManualThreshold
        {
            get { return this.manualThreshold; }
            set { this.manualThreshold = value; }
        }

        /// <summary>
        /// Gets the FrameRate
        /// </summary>
        public string FrameRate
        {
            // Read straight from the main capture on every get; no change notification is raised.
            get { return cameraCapture.FrameRate; }
        }

        /// <summary>
        /// Gets the Version
        /// </summary>
        public string Version
        {
            get { return cameraDevice.Version; }
        }

        /// <summary>
        /// Gets or sets the MainCameraGuide
        /// </summary>
        public GuideInfo MainCameraGuide
        {
            // The guides are stored in static GuideHelper fields, so every instance of this view
            // model reads and writes the same values.
            get { return GuideHelper.mainCameraGuide; }
            set { GuideHelper.mainCameraGuide = value; this.RaisePropertyChanged<GuideInfo>(() => this.MainCameraGuide); }
        }

        /// <summary>
        /// Gets or sets the DeputyCameraGuide
        /// </summary>
        public GuideInfo DeputyCameraGuide
        {
            get { return GuideHelper.deputyCameraGuide; }
            set { GuideHelper.deputyCameraGuide = value; this.RaisePropertyChanged<GuideInfo>(() => this.DeputyCameraGuide); }
        }

        /// <summary>
        /// Second-camera counterpart of OnReceiveFrame. It follows the same copy handshake but
        /// draws no overlays and runs no detection.
        /// </summary>
        private void OnReceiveFrameEmr(object sender, ReceiveFrameEventArgs e)
        {
            if (!SubSaveFlag)
            {
                if (allowDiffEmr)
                {
                    // The buffer size comes from cameraDisplayEmr, so the frame copied must match
                    // the size the display was last initialised with.
                    imageBufferEmr = Marshal.AllocHGlobal(cameraDisplayEmr.BufferSize);
                    NativeMethods.CopyMemory(imageBufferEmr, e.Buffer, cameraDisplayEmr.BufferSize);
                    captureSyncEventEmr.Set();
                }
                allowDiffEmr = false;
            }
            else
            {
                // Arms the handshake, so that a capture request arriving after this frame can copy
                // the next one.
                allowDiffEmr = true;
                // Frames are dropped when the stream is stopping or the application is shutting
                // down (Application.Current is null).
                if (cameraCaptureEmr.IsRunning && Application.Current != null)
                {
                    // Invoke is synchronous, so the capture thread waits until the frame is drawn
                    // and e.Buffer is read while the callback is still running.
                    DispatcherHelper.UIDispatcher.Invoke(new Action(() =>
                    {
                        // The display is reinitialised whenever the incoming width or height
                        // differs from its current Size, for example after choosing another
                        // resolution.
                        if (e.Width != cameraDisplayEmr.Size.Width || e.Height != cameraDisplayEmr.Size.Height)
                        {
                            cameraDisplayEmr.InitFrame(e.Width, e.Height);
                        }
                        cameraDisplayEmr.DrawFrame(e.Buffer);
                        SubConnected = true;
                        // SubConnected turns true on the first drawn frame after OpenSubCamera
                        // reset it.
                        ViewModelLocator.Instance.Display.SubFrameSource = cameraDisplayEmr.VideoFrame as System.Windows.Media.ImageSource;
                    }));
                }
            }
        }

        private void OnChangeStatusEmr(object sender, ChangeStatusEventArgs e)
        {
        }

        /// <summary>
        /// true hands focus to the camera's automatic mode; false locks the value the camera is
        /// using now. With no CameraControl, ?. makes this a no-op.
        /// </summary>
        private void OnFocusingSwitch(bool c)
        {
            if (c)
            {
                this.cameraDevice.CameraControl?.SetAutoCameraControlParameter(CameraControlProperty.Focus);
            }
            else
            {
                this.cameraDevice.CameraControl?.LockCurrentParameterValue(CameraControlProperty.Focus);
            }
        }

        private void OnFocusingChanged(int c)
        {
            // Sets a manual focus value passed through the message. Like the other control calls
            // here, it is skipped when CameraControl is null.
            this.cameraDevice.CameraControl?.SetCameraControlParameter(CameraControlProperty.Focus, c, true);
        }

        /// <summary>
        /// Same switch logic as OnFocusingSwitch, applied to exposure.
        /// </summary>
        private void OnExposureSwitch(bool c)
        {
            if (c)
            {
                this.cameraDevice.CameraControl?.SetAutoCameraControlParameter(CameraControlProperty.Exposure);
            }
            else
            {
                this.cameraDevice.CameraControl?.LockCurrentParameterValue(CameraControlProperty.Exposure);
            }
        }

        private void OnExposureChanged(int c)
        {
            this.cameraDevice.CameraControl?.SetCameraControlParameter(CameraControlProperty.Exposure, c, true);
        }

        /// <summary>
        /// Main frame callback on the capture thread. While camSaveFlag is false it copies at most
        /// one frame for a pending capture request and displays nothing. Otherwise it arms the
        /// handshake and draws the frame through ShowFrame on the UI thread.
        /// </summary>
        private void OnReceiveFrame(object sender, ReceiveFrameEventArgs e)
        {
            if (!this.camSaveFlag)
            {
                if (this.allowDiff)
                {
                    // A new block the size of cameraDisplay.BufferSize is allocated for each copy.
                    // The capture method that waits on captureSyncEvent is the one that frees it.
                    this.imageBuffer = Marshal.AllocHGlobal(this.cameraDisplay.BufferSize);
                    NativeMethods.CopyMemory(this.imageBuffer, e.Buffer, this.cameraDisplay.BufferSize);
                    // Wakes the capture method waiting in WaitOne(1500).
                    this.captureSyncEvent.Set();
                }
                this.allowDiff = false;
            }
            else
            {
                this.allowDiff = true;
                if (this.cameraCapture.IsRunning && Application.Current != null)
                {
                    // ShowFrame runs synchronously on the UI dispatcher, so all display state and
                    // the overlay drawing stay on the UI thread.
                    DispatcherHelper.UIDispatcher.Invoke(new Action(() => this.ShowFrame(e)));
                }
            }
        }

        /// <summary>
        /// Draws one main frame. It reinitialises the display on a size change, runs the optional
        /// motion check, draws an overlay that depends on CroppingType, SeparateType, working mode
        /// and measure mode, then publishes the display's VideoFrame. The overlays are drawn
        /// through a Bitmap that wraps e.Buffer, so they change the frame data itself before
        /// DrawFrame copies it.
        /// </summary>
        private void ShowFrame(ReceiveFrameEventArgs e)
        {
            if (e.Width != this.cameraDisplay.Size.Width || e.Height != this.cameraDisplay.Size.Height)
            {
                // After a resize the motion baseline no longer matches the layout, so it is freed
                // and reallocated at the new BufferSize.
                this.cameraDisplay.InitFrame(e.Width, e.Height);
                if (this.imageBufferTemp != IntPtr.Zero)
                    Marshal.FreeHGlobal(this.imageBufferTemp);
                this.imageBufferTemp = Marshal.AllocHGlobal(this.cameraDisplay.BufferSize);
            }

            if (this.motionDetect)
            {
                // The first frame after StartAutoCapture seeds the baseline, so the first
                // comparison is against itself and gives no motion.
                if (this.allowFram)
                {
                    NativeMethods.CopyMemory(this.imageBufferTemp, e.Buffer, this.cameraDisplay.BufferSize);
                    this.allowFram = false;
                }

                // Both bitmaps wrap existing memory through scan0, so no pixel copy is made. They
                // assume 24-bit RGB with the display's stride.
                using (Bitmap baseImage = new Bitmap((int)this.cameraDisplay.Size.Width, (int)this.cameraDisplay.Size.Height, this.cameraDisplay.Stride, PixelFormat.Format24bppRgb, this.imageBufferTemp))
                using (Bitmap nextImage = new Bitmap((int)this.cameraDisplay.Size.Width, (int)this.cameraDisplay.Size.Height, this.cameraDisplay.Stride, PixelFormat.Format24bppRgb, e.Buffer))
                {
                    // Compares the previous and current frames with threshold 20. The result is
                    // measured against fractions of the frame area below.
                    double diff = OpenCvSharpMethods.MotionDetect(baseImage, nextImage, 20);
                    double area = this.cameraDisplay.Size.Width * this.cameraDisplay.Size.Height;
                    // Motion counts as large above 20% of the area. At 1920x1080 the area is
                    // 2,073,600 pixels, so large means a difference over 414,720; stillness means
                    // under 20,736 (1%), and preExist clears under 103,680 (5%).
                    if (diff > area * 0.2)
                    {
                        if (this.holdMotion)
                        {
                            this.preExist = true;
                        }
                        else
                        {
                            this.detectExist = true;
                        }
                    }

                    // Once large motion has been seen and the scene is nearly still (under 1%),
                    // the countdown starts from timerInterval. This happens only if no countdown
                    // is running, and the callback is told the starting value at once.
                    if (this.detectExist && diff < area * 0.01)
                    {
                        this.detectExist = false;
                        if (this.timerCount == 0)
                        {
                            this.timerCount = this.timerInterval;
                            this.captureCallback?.Invoke(this.timerCount);
                        }
                    }

                    // Under holdMotion the flag clears only when motion has dropped below 5%, a
                    // looser limit than the 1% used to start a countdown.
                    if (this.preExist && diff < area * 0.05)
                    {
                        this.preExist = false;
                    }
                }

                // The current frame becomes the baseline, so each comparison is between
                // consecutive displayed frames.
                NativeMethods.CopyMemory(this.imageBufferTemp, e.Buffer, this.cameraDisplay.BufferSize);
            }

            // These cropping types show no automatic crop outline. Test mode and measure mode
            // still draw their own diagnostics in this branch; otherwise the frame is shown as is.
            if (this.croppingType == CroppingType.None || this.croppingType == CroppingType.SelfDefined || this.croppingType == CroppingType.SelfDefinedRectangle)
            {
                if (App.Settings.WorkingMode == WorkingMode.TestMode)
                {
                    using (Bitmap nextImage = new Bitmap(e.Width, e.Height, e.Stride, PixelFormat.Format24bppRgb, e.Buffer))
                    {
                        this.frameCount++;
                        // frameCount goes 1..11; at 11 it resets to 0 and detection runs. The ten
                        // frames in between redraw the last cvtrs and mctp.
                        if (this.frameCount > 10)
                        {
                            this.frameCount = 0;
                            // Refreshes the largest-area outline and a sharpness score computed on
                            // the same frame.
                            this.cvtrs = OpenCvSharpMethods.DetectionMaxAreaPoints(nextImage, null, App.Settings.ManualThreshold, this.manualThreshold);
                            this.mctp = OpenCvSharpMethods.ArticulationSobel(nextImage);
                        }

                        // Drawing onto nextImage writes into e.Buffer, since the bitmap wraps it,
                        // so the DrawFrame call below shows the overlay.
                        using (Graphics graphics = Graphics.FromImage(nextImage))
                        {
                            using (Pen pen = new Pen(Color.FromArgb(0, 255, 0), 10))
                            {
                                // A new 96-point bold Font is built for each frame, using the
                                // family name from the string lookup.
                                Font font = new Font(KyGFIH0HSN6IKj73CP5.mVVyjd0PXD5O0ZTEZFr.WPG0DdL4f1(611168659 ^ -1352722135 ^ -1959612202), 96f, FontStyle.Bold);
                                int sX = 200;
                                // Text rows sit at fixed offsets from the bottom edge (1050, 900,
                                // 750, 600, 450 and 300 px), all at x = 200. On frames shorter
                                // than 1050 px the top rows start above the image. Green or red
                                // follows the OCRIdentity result.
                                GraphicsExtensions.DrawTextWithOutline(graphics, KyGFIH0HSN6IKj73CP5.mVVyjd0PXD5O0ZTEZFr.WPG0DdL4f1(unchecked(1030042193 + 1662340195) ^ -1602562404) + this.mctp.ToString(), new PointF(sX, e.Height - 1050), font, this.ocrIdentity ? Color.Green : Color.Red, Color.White, 0);
                                if (this.cameraCapture != null && this.cameraCapture.FrameRate != null)
                                {
                                    // The frame rate row is drawn only when the capture reports a
                                    // non-null FrameRate.
                                    GraphicsExtensions.DrawTextWithOutline(graphics, this.cameraCapture.FrameRate, new PointF(sX, e.Height - 900), font, this.ocrIdentity ? Color.Green : Color.Red, Color.White, 0);
                                }
                                GraphicsExtensions.DrawTextWithOutline(graphics, this.ocrIdentity ? KyGFIH0HSN6IKj73CP5.mVVyjd0PXD5O0ZTEZFr.WPG0DdL4f1(-2074645575 ^ -2074622985) : KyGFIH0HSN6IKj73CP5.mVVyjd0PXD5O0ZTEZFr.WPG0DdL4f1(unchecked(-(-1611901245)) ^ 1611858183), new PointF(sX, e.Height - 750), font, this.ocrIdentity ? Color.Green : Color.Red, Color.White, 0);
                                // Each outline draws its own angle and margin rows at the same
                                // positions, so with several outlines the last one drawn is what
                                // remains visible.
                                if (this.cvtrs != null && this.cvtrs.Length != 0)
                                {
                                    foreach (var rect in this.cvtrs)
                                    {
                                        graphics.DrawPolygon(pen, TransRect.ToPointF(rect.Points));
                                        // The corner with the smallest x*y product is taken as the
                                        // one nearest the top-left, and the largest as the one
                                        // nearest the bottom-right. minArea starts at the full
                                        // frame area, an upper bound for any in-frame point.
                                        double minArea = e.Width * e.Height;
                                        double maxArea = 0;
                                        PointF minPointF = new PointF(0, 0);
                                        PointF maxPointF = new PointF(0, 0);
                                        foreach (var point in rect.Points)
                                        {
                                            if (point.X * point.Y < minArea)
                                            {
                                                minArea = point.X * point.Y;
                                                minPointF = new PointF(point.X, point.Y);
                                            }
                                            if (point.X * point.Y > maxArea)
                                            {
                                                maxArea = point.X * point.Y;
                                                maxPointF = new PointF(point.X, point.Y);
                                            }
                                        }
                                        // Left margin minus right margin: minX minus (Width minus
                                        // maxX) gives Width - maxX - minX with the sign reversed.
                                        // Example at width 1920: minX 100 and maxX 1800 give 1920
                                        // - 1800 - 100 = 20, so the right margin is 20 px wider.
                                        float disX = e.Width - maxPointF.X - minPointF.X;
                                        float disY = e.Height - maxPointF.Y - minPointF.Y;
                                        int angle = App.Settings.EdgeMitigationAngle;
                                        int preset = App.Settings.EdgeMitigationValue;
                                        // The angle is green when it lies within
                                        // EdgeMitigationAngle of 90 or of 0. For example, with a
                                        // limit of 3, 88.5 and 1.2 are green and 80 is red.
                                        if (Math.Abs(rect.Angle - 90) < angle || Math.Abs(rect.Angle - 0) < angle)
                                        {
                                            GraphicsExtensions.DrawTextWithOutline(graphics, string.Format(KyGFIH0HSN6IKj73CP5.mVVyjd0PXD5O0ZTEZFr.WPG0DdL4f1(-922904559 << 1 ^ -1845782464), rect.Angle), new PointF(sX, e.Height - 600), font, Color.Green, Color.White, 0);
                                        }
                                        else
                                        {
                                            GraphicsExtensions.DrawTextWithOutline(graphics, string.Format(KyGFIH0HSN6IKj73CP5.mVVyjd0PXD5O0ZTEZFr.WPG0DdL4f1(-871242624 ^ -871281438), rect.Angle), new PointF(sX, e.Height - 600), font, Color.Red, Color.White, 0);
                                        }
                                        // A margin difference larger than EdgeMitigationValue is
                                        // drawn in red, with the text chosen by the sign of disX.
                                        // Within the limit, a fixed green text is drawn instead.
                                        if (Math.Abs(disX) > preset)
                                        {
                                            if (disX > 0)
                                            {
                                                GraphicsExtensions.DrawTextWithOutline(graphics, string.Format(KyGFIH0HSN6IKj73CP5.mVVyjd0PXD5O0ZTEZFr.WPG0DdL4f1(-1629349109 ^ -1629310087), Math.Abs(disX)), new PointF(sX, e.Height - 450), font, Color.Red, Color.White, 0);
                                            }
                                            else
                                            {
                                                GraphicsExtensions.DrawTextWithOutline(graphics, string.Format(KyGFIH0HSN6IKj73CP5.mVVyjd0PXD5O0ZTEZFr.WPG0DdL4f1(-34880017 ^ 746827717 ^ -781663558), Math.Abs(disX)), new PointF(sX, e.Height - 450), font, Color.Red, Color.White, 0);
                                            }
                                        }
                                        else
                                        {
                                            GraphicsExtensions.DrawTextWithOutline(graphics, KyGFIH0HSN6IKj73CP5.mVVyjd0PXD5O0ZTEZFr.WPG0DdL4f1(1001103474 ^ 1001064668), new PointF(sX, e.Height - 450), font, Color.Green, Color.White, 0);
                                        }
                                        // Same check vertically: disY = Height - maxY - minY
                                        // compares the top margin with the bottom margin against
                                        // the same EdgeMitigationValue.
                                        if (Math.Abs(disY) > preset)
                                        {
                                            if (disY > 0)
                                            {
                                                GraphicsExtensions.DrawTextWithOutline(graphics, string.Format(KyGFIH0HSN6IKj73CP5.mVVyjd0PXD5O0ZTEZFr.WPG0DdL4f1(2107582066 ^ 2107608760), Math.Abs(disY)), new PointF(sX, e.Height - 300), font, Color.Red, Color.White, 0);
                                            }
                                            else
                                            {
                                                GraphicsExtensions.DrawTextWithOutline(graphics, string.Format(KyGFIH0HSN6IKj73CP5.mVVyjd0PXD5O0ZTEZFr.WPG0DdL4f1(-1867721665 ^ -452577094 ^ 1974092909), Math.Abs(disY)), new PointF(sX, e.Height - 300), font, Color.Red, Color.White, 0);
                                            }
                                        }
                                        else
                                        {
                                            GraphicsExtensions.DrawTextWithOutline(graphics, KyGFIH0HSN6IKj73CP5.mVVyjd0PXD5O0ZTEZFr.WPG0DdL4f1(-34880017 ^ 746827717 ^ -781663444), new PointF(sX, e.Height - 300), font, Color.Green, Color.White, 0);
                                        }
                                    }
                                }
                            }
                        }

                        this.cameraDisplay.DrawFrame(e.Buffer);
                    }
                }
                else
                {
                    // Measure mode: every eleventh frame it finds the longest object and draws
                    // that length, scaled by measureRatio.
                    if (this.measureMode)
                    {
                        using (Bitmap nextImage = new Bitmap(e.Width, e.Height, e.Stride, PixelFormat.Format24bppRgb, e.Buffer))
                        {
                            this.frameCount++;
                            if (this.frameCount > 10)
                            {
                                this.frameCount = 0;
                                double length;
                                // The length comes back in pixels and is divided by measureRatio,
                                // then rounded to one decimal. For example, 500 px with a ratio of
                                // 2.5 gives 200.0.
                                this.cvtrs = OpenCvSharpMethods.DetectionMaxObjectLength(nextImage, out length, App.Settings.ManualThreshold, 0d);
                                this.mctp = Math.Round(length / this.measureRatio, 1);
                            }

                            using (Graphics graphics = Graphics.FromImage(nextImage))
                            {
                                using (Pen pen = new Pen(Color.FromArgb(0, 255, 0), 10))
                                {
                                    if (this.cvtrs != null && this.cvtrs.Length != 0)
                                    {
                                        // The label is drawn at (100, 100) in 48-point bold, and
                                        // only while outlines exist.
                                        Font font = new Font(KyGFIH0HSN6IKj73CP5.mVVyjd0PXD5O0ZTEZFr.WPG0DdL4f1(-871242624 ^ -871236372), 48, FontStyle.Bold);
                                        int sX = 100;
                                        GraphicsExtensions.DrawTextWithOutline(graphics, string.Format(KyGFIH0HSN6IKj73CP5.mVVyjd0PXD5O0ZTEZFr.WPG0DdL4f1(-1628766624 ^ -1628772840), this.mctp), new PointF(sX, sX), font, Color.Red, Color.White, 0);
                                        foreach (var rect in this.cvtrs)
                                        {
                                            graphics.DrawPolygon(pen, TransRect.ToPointF(rect.Points));
                                        }
                                    }
                                }
                            }

                            this.cameraDisplay.DrawFrame(e.Buffer);
                        }
                    }
                    else
                    {
                        // Plain preview with no analysis or overlay.
                        this.cameraDisplay.DrawFrame(e.Buffer);
                    }
                }
            }
            else
            {
                // Automatic cropping types: outlines are refreshed every eleventh frame and drawn
                // in green on each frame.
                using (Bitmap image = new Bitmap(e.Width, e.Height, e.Stride, PixelFormat.Format24bppRgb, e.Buffer))
                {
                    this.frameCount++;
                    if (this.frameCount > 10)
                    {
                        this.frameCount = 0;
                        // Page separation overrides cropping and clears cvtrs, so the region
                        // methods and ManualCapture() fall back to full-frame or fixed-page
                        // regions.
                        if (this.separateType != SeparateType.None)
                        {
                            switch (this.separateType)
                            {
                                case SeparateType.SinglePage:
                                    this.cvtrs = null;
                                    break;
                                case SeparateType.DoublePageLeftToRight:
                                case SeparateType.DoublePageRightToLeft:
                                    this.cvtrs = null;
                                    break;
                            }
                        }
                        else
                        {
                            switch (this.croppingType)
                            {
                                // AutomaticMulti does not refresh cvtrs, so whatever outlines were
                                // stored last keep being drawn.
                                case CroppingType.AutomaticMulti:
                                    break;
                                case CroppingType.Automatic:
                                    this.cvtrs = OpenCvSharpMethods.DetectionMaxAreaPoints(image, null, App.Settings.ManualThreshold, this.manualThreshold);
                                    break;
                                default:
                                    this.cvtrs = OpenCvSharpMethods.DetectionMaxAreaPoints(image, null, App.Settings.ManualThreshold, this.manualThreshold);
                                    break;
                            }
                        }
                    }

                    using (Graphics graphics = Graphics.FromImage(image))
                    {
                        using (Pen pen = new Pen(Color.FromArgb(0, 255, 0), 10))
                        {
                            if (this.cvtrs != null && this.cvtrs.Length != 0)
                            {
                                foreach (var rect in this.cvtrs)
                                {
                                    graphics.DrawPolygon(pen, TransRect.ToPointF(rect.Points));
                                }
                            }
                        }
                    }

                    this.cameraDisplay.DrawFrame(e.Buffer);
                }
            }

            // Marks the main camera as connected after each displayed frame; OpenConnect and
            // CloseConnect reset it.
            this.camConnected = true;
            // The Display view model reads the image through this assignment.
            ViewModelLocator.Instance.Display.FrameSource = this.cameraDisplay.VideoFrame as System.Windows.Media.ImageSource;
        }

        /// <summary>
        /// Stream status from the main capture. It is logged first, then handled on the UI thread.
        /// ConnectSuccess hides the loading overlay and runs the post-connect setup; any other
        /// status shows the "device occupied" overlay with a reopen button.
        /// </summary>
        private void OnChangeStatus(object sender, ChangeStatusEventArgs e)
        {
            DebugHelper.WriteLine(e.Status + KyGFIH0HSN6IKj73CP5.mVVyjd0PXD5O0ZTEZFr.WPG0DdL4f1(-842152842 ^ -842149278) + e.Message);
            DispatcherHelper.UIDispatcher.Invoke(new Action(() =>
            {
                if (e.Status == ChangeStatus.ConnectSuccess)
                {
                    ViewModelLocator.Instance.Display.LoadingVisibility = Visibility.Collapsed;
                    if (App.Settings.WorkingMode == WorkingMode.TestMode)
                    {
                        // In test mode the device version is checked, and the result colours the
                        // test overlay in ShowFrame.
                        this.OCRIdentity = DeviceCertification.Checking(this.cameraDevice.Version);
                    }

                    // The audio list is rebuilt on every successful connect. Key 0 is a fixed
                    // entry whose name comes from the string lookup, and microphones follow with
                    // keys 1, 2, and so on in the order Microphones returns them.
                    this.AudioDevices = new ObservableCollection<AudioDeviceModel>();

                    var key = 0;
                    this.AudioDevices.Add(new AudioDeviceModel
                    {
                        Key = key,
                        DisplayName = KyGFIH0HSN6IKj73CP5.mVVyjd0PXD5O0ZTEZFr.WPG0DdL4f1(unchecked(919857889 - -1647666437) ^ -1727444184)
                    });
                    key++;
                    foreach (var microphone in this.iAudioSource.Microphones)
                    {
                        this.AudioDevices.Add(new AudioDeviceModel
                        {
                            Key = key,
                            DisplayName = microphone.Name
                        });
                        key++;
                    }

                    // Camera properties are applied only after the stream is up, so that
                    // CameraControl and VideoProcAmp belong to the opened device.
                    this.LoadCameraProperty();
                    return;
                }

                ViewModelLocator.Instance.Display.LoadingVisibility = Visibility.Visible;
                ViewModelLocator.Instance.Display.ReOpenVisibility = Visibility.Visible;
                ViewModelLocator.Instance.Display.SwitchVisibility = Visibility.Hidden;
                ViewModelLocator.Instance.Display.LoadingText = LangProvider.Instance.DeviceOccupied;
                ViewModelLocator.Instance.Display.LoadingDetails = "";
            }));
        }

        /// <summary>
        /// Device-level status. Statuses ordered after ConnectSuccess in the enum trigger
        /// OpenConnect(false), which refreshes the lists without starting capture. IdentityFailed
        /// clears the main selections and stops capture. Both cases then send 1 on
        /// CuerrentDeviceChanged.
        /// </summary>
        private void OnDeviceChangeStatus(object sender, ChangeStatusEventArgs e)
        {
            DispatcherHelper.UIDispatcher.Invoke(new Action(() =>
            {
                if (e.Status > ChangeStatus.ConnectSuccess)
                {
                    this.OpenConnect(false);
                    Messenger.Default.Send(1, MessageToken.CuerrentDeviceChanged);
                }
                else if (e.Status == ChangeStatus.IdentityFailed)
                {
                    ViewModelLocator.Instance.Display.LoadingVisibility = Visibility.Visible;
                    ViewModelLocator.Instance.Display.ReOpenVisibility = Visibility.Hidden;
                    ViewModelLocator.Instance.Display.SwitchVisibility = Visibility.Hidden;
                    ViewModelLocator.Instance.Display.LoadingText = LangProvider.Instance.DeviceNotFound;
                    ViewModelLocator.Instance.Display.LoadingDetails = LangProvider.Instance.DeviceDetails;
                    this.CameraOptionModels.Clear();
                    this.CameraOptionModel = null;
                    this.ResolutionOptionModels.Clear();
                    this.ResolutionOptionModel = null;
                    // CloseConnect saves the camera properties before stopping the stream, after
                    // the selections above have been cleared.
                    this.CloseConnect();
                    Messenger.Default.Send(1, MessageToken.CuerrentDeviceChanged);
                }
            }));
        }

        /// <summary>
        /// Runs once a second, and only while the main stream is running with a non-zero interval.
        /// It counts timerCount down, telling the callback each new value. At zero it restarts only
        /// when timerReset is set. For type 0 with interval 3 the callback sees 3, 2, 1, 0, 3, 2,
        /// 1, 0, and so on; after a motion trigger it sees 3, 2, 1, 0 and then stops.
        /// </summary>
        private void OnTimerTick(object sender, EventArgs e)
        {
            if (this.cameraCapture.IsRunning && this.timerInterval > 0)
            {
                if (this.timerCount > 0)
                {
                    this.timerCount--;
                    this.captureCallback?.Invoke(this.timerCount);
                }
                else if (this.timerReset)
                {
                    this.timerCount = this.timerInterval;
                    this.captureCallback?.Invoke(this.timerCount);
                }
            }
        }

        /// <summary>
        /// Manual mode writes every stored value and flag back to the camera and returns, so the
        /// automatic focus and exposure settings below are skipped. Otherwise only focus and
        /// exposure are set to auto or locked, following App.Settings.
        /// </summary>
        private void LoadCameraProperty()
        {
            if (App.Settings.ManualCameraProperty)
            {
                this.cameraDevice.CameraControl?.SetCameraControlParameter(CameraControlProperty.Pan, App.Settings.CameraPanValue, (CameraControlFlags)App.Settings.CameraPanFlags);
                this.cameraDevice.CameraControl?.SetCameraControlParameter(CameraControlProperty.Tilt, App.Settings.CameraTiltValue, (CameraControlFlags)App.Settings.CameraTiltFlags);
                this.cameraDevice.CameraControl?.SetCameraControlParameter(CameraControlProperty.Roll, App.Settings.CameraRollValue, (CameraControlFlags)App.Settings.CameraRollFlags);
                this.cameraDevice.CameraControl?.SetCameraControlParameter(CameraControlProperty.Zoom, App.Settings.CameraZoomValue, (CameraControlFlags)App.Settings.CameraZoomFlags);
                this.cameraDevice.CameraControl?.SetCameraControlParameter(CameraControlProperty.Exposure, App.Settings.CameraExposureValue, (CameraControlFlags)App.Settings.CameraExposureFlags);
                this.cameraDevice.CameraControl?.SetCameraControlParameter(CameraControlProperty.Iris, App.Settings.CameraIrisValue, (CameraControlFlags)App.Settings.CameraIrisFlags);
                this.cameraDevice.CameraControl?.SetCameraControlParameter(CameraControlProperty.Focus, App.Settings.CameraFocusValue, (CameraControlFlags)App.Settings.CameraFocusFlags);
                this.cameraDevice.VideoProcAmp?.SetVideoProcAmpParameter(VideoProcAmpProperty.Brightness, App.Settings.VideoBrightnessValue, (VideoProcAmpFlags)App.Settings.VideoBrightnessFlags);
                this.cameraDevice.VideoProcAmp?.SetVideoProcAmpParameter(VideoProcAmpProperty.Contrast, App.Settings.VideoContrastValue, (VideoProcAmpFlags)App.Settings.VideoContrastFlags);
                this.cameraDevice.VideoProcAmp?.SetVideoProcAmpParameter(VideoProcAmpProperty.Hue, App.Settings.VideoHueValue, (VideoProcAmpFlags)App.Settings.VideoHueFlags);
                this.cameraDevice.VideoProcAmp?.SetVideoProcAmpParameter(VideoProcAmpProperty.Saturation, App.Settings.VideoSaturationValue, (VideoProcAmpFlags)App.Settings.VideoSaturationFlags);
                this.cameraDevice.VideoProcAmp?.SetVideoProcAmpParameter(VideoProcAmpProperty.Sharpness, App.Settings.VideoSharpnessValue, (VideoProcAmpFlags)App.Settings.VideoSharpnessFlags);
                this.cameraDevice.VideoProcAmp?.SetVideoProcAmpParameter(VideoProcAmpProperty.Gamma, App.Settings.VideoGammaValue, (VideoProcAmpFlags)App.Settings.VideoGammaFlags);
                this.cameraDevice.VideoProcAmp?.SetVideoProcAmpParameter(VideoProcAmpProperty.ColorEnable, App.Settings.VideoColorEnableValue, (VideoProcAmpFlags)App.Settings.VideoColorEnableFlags);
                this.cameraDevice.VideoProcAmp?.SetVideoProcAmpParameter(VideoProcAmpProperty.WhiteBalance, App.Settings.VideoWhiteBalanceValue, (VideoProcAmpFlags)App.Settings.VideoWhiteBalanceFlags);
                this.cameraDevice.VideoProcAmp?.SetVideoProcAmpParameter(VideoProcAmpProperty.BacklightCompensation, App.Settings.VideoBacklightCompensationValue, (VideoProcAmpFlags)App.Settings.VideoBacklightCompensationFlags);
                this.cameraDevice.VideoProcAmp?.SetVideoProcAmpParameter(VideoProcAmpProperty.Gain, App.Settings.VideoGainValue, (VideoProcAmpFlags)App.Settings.VideoGainFlags);
                return;
            }

            if (App.Settings.FocusAutoControl)
            {
                this.cameraDevice.CameraControl?.SetAutoCameraControlParameter(CameraControlProperty.Focus);
            }
            else
            {
                this.cameraDevice.CameraControl?.LockCurrentParameterValue(CameraControlProperty.Focus);
            }

            if (App.Settings.ExposureAutoControl)
            {
                this.cameraDevice.CameraControl?.SetAutoCameraControlParameter(CameraControlProperty.Exposure);
            }
            else
            {
                this.cameraDevice.CameraControl?.LockCurrentParameterValue(CameraControlProperty.Exposure);
            }
        }

        /// <summary>
        /// Reads each property back from the camera into App.Settings, but only when
        /// ManualCameraProperty is on. A setting changes only when GetParameterValue returns true,
        /// so a property the camera cannot report keeps its stored value.
        /// </summary>
        private void SaveCameraProperty()
        {
            int value = 0;
            CameraControlFlags flags = default(CameraControlFlags);
            int ampValue = 0;
            VideoProcAmpFlags ampFlags = default(VideoProcAmpFlags);
            if (App.Settings != null && App.Settings.ManualCameraProperty)
            {
                if (this.cameraDevice.CameraControl != null)
                {
                    if (this.cameraDevice.CameraControl.GetParameterValue(CameraControlProperty.Pan, ref value, ref flags))
                    {
                        App.Settings.CameraPanValue = value;
                        App.Settings.CameraPanFlags = (int)flags;
                    }
                    if (this.cameraDevice.CameraControl.GetParameterValue(CameraControlProperty.Tilt, ref value, ref flags))
                    {
                        App.Settings.CameraTiltValue = value;
                        App.Settings.CameraTiltFlags = (int)flags;
                    }
                    if (this.cameraDevice.CameraControl.GetParameterValue(CameraControlProperty.Roll, ref value, ref flags))
                    {
                        App.Settings.CameraRollValue = value;
                        App.Settings.CameraRollFlags = (int)flags;
                    }
                    if (this.cameraDevice.CameraControl.GetParameterValue(CameraControlProperty.Zoom, ref value, ref flags))
                    {
                        App.Settings.CameraZoomValue = value;
                        App.Settings.CameraZoomFlags = (int)flags;
                    }
                    if (this.cameraDevice.CameraControl.GetParameterValue(CameraControlProperty.Exposure, ref value, ref flags))
                    {
                        App.Settings.CameraExposureValue = value;
                        App.Settings.CameraExposureFlags = (int)flags;
                    }
                    if (this.cameraDevice.CameraControl.GetParameterValue(CameraControlProperty.Iris, ref value, ref flags))
                    {
                        App.Settings.CameraIrisValue = value;
                        App.Settings.CameraIrisFlags = (int)flags;
                    }
                    if (this.cameraDevice.CameraControl.GetParameterValue(CameraControlProperty.Focus, ref value, ref flags))
                    {
                        App.Settings.CameraFocusValue = value;
                        App.Settings.CameraFocusFlags = (int)flags;
                    }
                    if (this.cameraDevice.CameraControl.GetParameterValue(CameraControlProperty.Focus, ref value, ref flags))
                    {
                        App.Settings.CameraFocusValue = value;
                        App.Settings.CameraFocusFlags = (int)flags;
                    }
                }

                if (this.cameraDevice.VideoProcAmp != null)
                {
                    if (this.cameraDevice.VideoProcAmp.GetParameterValue(VideoProcAmpProperty.Brightness, ref ampValue, ref ampFlags))
                    {
                        App.Settings.VideoBrightnessValue = ampValue;
                        App.Settings.VideoBrightnessFlags = (int)ampFlags;
                    }
                    if (this.cameraDevice.VideoProcAmp.GetParameterValue(VideoProcAmpProperty.Contrast, ref ampValue, ref ampFlags))
                    {
                        App.Settings.VideoContrastValue = ampValue;
                        App.Settings.VideoContrastFlags = (int)ampFlags;
                    }
                    if (this.cameraDevice.VideoProcAmp.GetParameterValue(VideoProcAmpProperty.Hue, ref ampValue, ref ampFlags))
                    {
                        App.Settings.VideoHueValue = ampValue;
                        App.Settings.VideoHueFlags = (int)ampFlags;
                    }
                    if (this.cameraDevice.VideoProcAmp.GetParameterValue(VideoProcAmpProperty.Saturation, ref ampValue, ref ampFlags))
                    {
                        App.Settings.VideoSaturationValue = ampValue;
                        App.Settings.VideoSaturationFlags = (int)ampFlags;
                    }
                    if (this.cameraDevice.VideoProcAmp.GetParameterValue(VideoProcAmpProperty.Sharpness, ref ampValue, ref ampFlags))
                    {
                        App.Settings.VideoSharpnessValue = ampValue;
                        App.Settings.VideoSharpnessFlags = (int)ampFlags;
                    }
                    if (this.cameraDevice.VideoProcAmp.GetParameterValue(VideoProcAmpProperty.Gamma, ref ampValue, ref ampFlags))
                    {
                        App.Settings.VideoGammaValue = ampValue;
                        App.Settings.VideoGammaFlags = (int)ampFlags;
                    }
                    if (this.cameraDevice.VideoProcAmp.GetParameterValue(VideoProcAmpProperty.ColorEnable, ref ampValue, ref ampFlags))
                    {
                        App.Settings.VideoColorEnableValue = ampValue;
                        App.Settings.VideoColorEnableFlags = (int)ampFlags;
                    }
                    if (this.cameraDevice.VideoProcAmp.GetParameterValue(VideoProcAmpProperty.WhiteBalance, ref ampValue, ref ampFlags))
                    {
                        App.Settings.VideoWhiteBalanceValue = ampValue;
                        App.Settings.VideoWhiteBalanceFlags = (int)ampFlags;
                    }
                    if (this.cameraDevice.VideoProcAmp.GetParameterValue(VideoProcAmpProperty.BacklightCompensation, ref ampValue, ref ampFlags))
                    {
                        App.Settings.VideoBacklightCompensationValue = ampValue;
                        App.Settings.VideoBacklightCompensationFlags = (int)ampFlags;
                    }
                    if (this.cameraDevice.VideoProcAmp.GetParameterValue(VideoProcAmpProperty.Gain, ref ampValue, ref ampFlags))
                    {
                        App.Settings.VideoGainValue = ampValue;
                        App.Settings.VideoGainFlags = (int)ampFlags;
                    }
                }
            }
        }

        /// <summary>
        /// Detaches the main frame handler before switching, so the preview stops drawing until
        /// SelectResolution goes through OpenConnect and reattaches it. On a successful switch, the
        /// first reported frame size becomes the selection.
        /// </summary>
        public void SelectCamera()
        {
            cameraCapture.OnReceiveFrameEvent -= new EventHandler<ReceiveFrameEventArgs>(this.OnReceiveFrame);
            if (this.cameraOptionModel != null)
            {
                if (this.cameraDevice.SwitchDevice(this.cameraOptionModel.Device))
                {
                    OutputEntity[] frameSizes = this.cameraDevice.SupportedDeviceFrameSizes();
                    ObservableCollection<ResolutionOptionModel> resolutionOptions = new ObservableCollection<ResolutionOptionModel>();
                    if (frameSizes.Length != 0)
                    {
                        foreach (OutputEntity outputEntity in frameSizes)
                        {
                            resolutionOptions.Add(new ResolutionOptionModel
                            {
                                DisplayKey = outputEntity.Area.ToString(),
                                DisplayName = outputEntity.ToString(),
                                VideoFrameSize = outputEntity.VideoFrameSize,
                                ImageFrameSize = outputEntity.ImageFrameSize
                            });
                        }
                    }
                    if (frameSizes.Length != 0)
                    {
                        // The selected item is assigned before the collection is replaced. If the
                        // device reports no sizes, the previous resolution list stays in place.
                        this.ResolutionOptionModel = resolutionOptions[0];
                        this.ResolutionOptionModels = resolutionOptions;
                    }
                    // Listeners are told about the device change only when SwitchDevice succeeded.
                    Messenger.Default.Send(new DeviceChangedEventArg { CurDeviceModel = this.cameraOptionModel }, MessageToken.CuerrentDeviceChanged);
                }
            }
        }

        /// <summary>
        /// Restarts the main stream at the chosen size, and only when both a camera and a
        /// resolution are selected.
        /// </summary>
        public void SelectResolution()
        {
            if (this.cameraOptionModel != null && this.resolutionOptionModel != null)
            {
                this.OpenConnect(this.cameraOptionModel.Device, this.resolutionOptionModel.VideoFrameSize);
            }
        }

        /// <summary>
        /// OpenConnect
        /// </summary>
        public void OpenConnect(bool first = false)
        {
            // The "device not found" overlay is shown up front. OnChangeStatus hides it when the
            // stream reports ConnectSuccess.
            ViewModelLocator.Instance.Display.LoadingVisibility = Visibility.Visible;
            ViewModelLocator.Instance.Display.ReOpenVisibility = Visibility.Hidden;
            ViewModelLocator.Instance.Display.SwitchVisibility = Visibility.Hidden;
            ViewModelLocator.Instance.Display.LoadingText = LangProvider.Instance.DeviceNotFound;
            ViewModelLocator.Instance.Display.LoadingDetails = LangProvider.Instance.DeviceDetails;
            // Rebuilds the camera list. With no devices the list becomes empty, nothing is
            // selected or opened, and the second-camera controls are hidden.
            DeviceEntity[] devices = cameraDevice.SupportedDevices(true);
            ObservableCollection<CameraOptionModel> cameraOptions = new ObservableCollection<CameraOptionModel>();
            if (devices.Length != 0)
            {
                foreach (DeviceEntity deviceEntity in devices)
                {
                    cameraOptions.Add(new CameraOptionModel
                    {
                        DisplayKey = deviceEntity.Index.ToString(),
                        DisplayName = deviceEntity.Name,
                        Index = deviceEntity.Index,
                        Series = deviceEntity.Series,
                        VenderId = deviceEntity.VenderId,
                        ProductId = deviceEntity.ProductId,
                        DotsPerInch = deviceEntity.DotsPerInch,
                        ImageFormat = deviceEntity.ImageFormat,
                        Device = deviceEntity.Device
                    });
                }
            }
            CameraOptionModels = cameraOptions;
            if (cameraOptions.Count > 0)
            {
                // With several devices the master device is preferred, matched by DevicePath. If
                // there is no master or no match, the first listed device is used.
                if (devices.Length > 1)
                {
                    var masterDevice = cameraDevice.GetMasterDevice();
                    if (masterDevice != null)
                    {
                        CameraOptionModel = cameraOptions.FirstOrDefault(x => x.Device.DevicePath == masterDevice.Device.DevicePath);
                        if (CameraOptionModel == null)
                        {
                            CameraOptionModel = CameraOptionModels[0];
                        }
                    }
                    else
                    {
                        CameraOptionModel = CameraOptionModels[0];
                    }
                }
                else
                {
                    CameraOptionModel = CameraOptionModels[0];
                }
                // Only with first = true does this select a resolution and start the stream. With
                // false it just refreshes the lists, as used by OnDeviceChangeStatus.
                if (first)
                {
                    if (cameraDevice.SwitchDevice(CameraOptionModel.Device))
                    {
                        OutputEntity[] frameSizes = cameraDevice.SupportedDeviceFrameSizes();
                        ObservableCollection<ResolutionOptionModel> resolutionOptions = new ObservableCollection<ResolutionOptionModel>();
                        if (frameSizes.Length != 0)
                        {
                            foreach (OutputEntity outputEntity in frameSizes)
                            {
                                resolutionOptions.Add(new ResolutionOptionModel
                                {
                                    DisplayKey = outputEntity.Area.ToString(),
                                    DisplayName = outputEntity.ToString(),
                                    VideoFrameSize = outputEntity.VideoFrameSize,
                                    ImageFrameSize = outputEntity.ImageFrameSize
                                });
                            }
                        }
                        if (frameSizes.Length != 0)
                        {
                            ResolutionOptionModel = resolutionOptions[0];
                            ResolutionOptionModels = resolutionOptions;
                            // With IsHistory on, the saved FrameSize is restored when the device
                            // still offers it; otherwise the first size is used.
                            if (App.Settings.IsHistory)
                            {
                                ResolutionOptionModel = resolutionOptions.FirstOrDefault(x => x.VideoFrameSize == App.Settings.FrameSize);
                                if (ResolutionOptionModel == null)
                                {
                                    ResolutionOptionModel = resolutionOptions[0];
                                }
                            }
                            OpenConnect(CameraOptionModel.Device, ResolutionOptionModel.VideoFrameSize);
                        }
                    }
                    else
                    {
                        // If the device cannot be switched, the "not found" overlay stays visible
                        // and no stream is started.
                        ViewModelLocator.Instance.Display.LoadingVisibility = Visibility.Visible;
                        ViewModelLocator.Instance.Display.ReOpenVisibility = Visibility.Hidden;
                        ViewModelLocator.Instance.Display.SwitchVisibility = Visibility.Hidden;
                        ViewModelLocator.Instance.Display.LoadingText = LangProvider.Instance.DeviceNotFound;
                        ViewModelLocator.Instance.Display.LoadingDetails = LangProvider.Instance.DeviceDetails;
                    }
                }
            }
            // With more than one device, every device except the main one, compared by DevicePath,
            // becomes a second-camera candidate. The first candidate is switched in as deputy and
            // its sizes are listed, but its stream is not started here.
            if (devices.Length > 1)
            {
                SubcapVisibility = Visibility.Visible;
                if (CameraOptionModel != null)
                {
                    // The chained assignment makes the bound property and the local the same
                    // collection, so the items added below appear in the bound list.
                    ObservableCollection<CameraOptionModel> subcapOptions = (SubcapOptionModels = new ObservableCollection<CameraOptionModel>());
                    using (IEnumerator<CameraOptionModel> enumerator = CameraOptionModels.Where((CameraOptionModel s) => s.Device.DevicePath != CameraOptionModel.Device.DevicePath).ToArray().AsEnumerable().GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            CameraOptionModel option = enumerator.Current;
                            subcapOptions.Add(option);
                        }
                    }

                    if (subcapOptions.Count > 0)
                    {
                        SubcapOptionModel = subcapOptions[0];
                        if (cameraDevice.SwitchDeputy(SubcapOptionModel.Device))
                        {
                            OutputEntity[] frameSizes = cameraDevice.SupportedDeputyFrameSizes();
                            ObservableCollection<ResolutionOptionModel> subResolutionOptions = new ObservableCollection<ResolutionOptionModel>();
                            if (frameSizes.Length != 0)
                            {
                                foreach (OutputEntity outputEntity in frameSizes)
                                {
                                    subResolutionOptions.Add(new ResolutionOptionModel
                                    {
                                        DisplayKey = outputEntity.Area.ToString(),
                                        DisplayName = outputEntity.ToString(),
                                        VideoFrameSize = outputEntity.VideoFrameSize,
                                        ImageFrameSize = outputEntity.ImageFrameSize
                                    });
                                }
                            }
                            if (frameSizes.Length != 0)
                            {
                                SubResolutionOptionModel = subResolutionOptions[0];
                                SubResolutionOptionModels = subResolutionOptions;
                            }
                        }
                    }
                }
            }
            else
            {
                SubcapVisibility = Visibility.Collapsed;
            }
        }
        
        /// <summary>
        /// Restarts the main stream on a device at a given size. The frame handler is detached so
        /// no frames are processed during stop and start, then reattached. The size and the
        /// device's autofocus support are recorded in App.Settings and sent to listeners. Detaching
        /// with a new delegate works because delegates with the same target and method compare
        /// equal.
        /// </summary>
        public void OpenConnect(DsDevice dsDevice, Size frameSize)
        {
            this.cameraCapture.OnReceiveFrameEvent -= new EventHandler<ReceiveFrameEventArgs>(this.OnReceiveFrame);
            if (this.cameraDevice.LedEnable)
            {
                this.LightSwitchVisibility = Visibility.Visible;
            }
            else
            {
                this.LightSwitchVisibility = Visibility.Collapsed;
            }

            // The chosen size is stored in App.Settings, and OpenConnect(true) restores it from
            // there when IsHistory is on.
            App.Settings.FrameSize = frameSize;
            App.Settings.AutoFocus = this.cameraDevice.FicEnable;
            Messenger.Default.Send<bool>(this.cameraDevice.FicEnable, MessageToken.AutoFocusStatusChanged);
            Messenger.Default.Send(new ResolutionChangedEventArg { PreWidth = frameSize.Width, PreHeight = frameSize.Height }, MessageToken.CuerrentResolutionChanged);

            this.cameraCapture.StopCapture();
            this.cameraCapture.StartCapture(dsDevice, frameSize.Width, frameSize.Height);

            // Reset so that CamConnected turns true again only after the first frame at the new
            // size is drawn.
            this.camConnected = false;
            this.cameraCapture.OnReceiveFrameEvent += new EventHandler<ReceiveFrameEventArgs>(this.OnReceiveFrame);
        }

        /// <summary>
        /// Properties are saved while the device is still open, before the stream is stopped.
        /// </summary>
        public void CloseConnect()
        {
            this.SaveCameraProperty();
            this.cameraCapture.StopCapture();
            this.camConnected = false;
        }

        /// <summary>
        /// Pausing stops the main stream. Resuming trims memory and blocks the calling thread for 5
        /// seconds, then restarts with the selected camera and resolution, both of which must be
        /// set.
        /// </summary>
        public void PauseDevice(bool pause)
        {
            if (pause)
            {
                this.cameraCapture.StopCapture();
            }
            else
            {
                NativeMethods.TrimMemoryUse();
                Thread.Sleep(5000);
                this.cameraCapture.StartCapture(this.cameraOptionModel.Device, this.resolutionOptionModel.VideoFrameSize.Width, this.resolutionOptionModel.VideoFrameSize.Height);
            }
        }

        /// <summary>
        /// CameraSetting
        /// </summary>
        public void CameraSetting()
        {
            // The property pages are parented to the main window's handle when it has a window,
            // otherwise to IntPtr.Zero.
            var window = Window.GetWindow(MainWindow.Instance);
            var handle = IntPtr.Zero;
            if (window != null)
            {
                handle = new WindowInteropHelper(window).Handle;
            }
            this.cameraDevice.ShowCaptureDevicePropertyPages(handle);
            // Saved after the pages return, so that manual settings survive the next
            // LoadCameraProperty; this does nothing unless ManualCameraProperty is on.
            this.SaveCameraProperty();
        }

        /// <summary>
        /// Switches the deputy to the chosen second camera and lists its sizes, selecting the
        /// first. It does not start the second stream.
        /// </summary>
        public void SelectSubcap()
        {
            if (this.subcapOptionModel != null && this.cameraDevice.SwitchDeputy(this.subcapOptionModel.Device))
            {
                OutputEntity[] frameSizes = this.cameraDevice.SupportedDeputyFrameSizes();
                ObservableCollection<ResolutionOptionModel> subResolutionOptions = new ObservableCollection<ResolutionOptionModel>();
                if (frameSizes.Length != 0)
                {
                    foreach (OutputEntity outputEntity in frameSizes)
                    {
                        subResolutionOptions.Add(new ResolutionOptionModel
                        {
                            DisplayKey = outputEntity.Area.ToString(),
                            DisplayName = outputEntity.ToString(),
                            VideoFrameSize = outputEntity.VideoFrameSize,
                            ImageFrameSize = outputEntity.ImageFrameSize
                        });
                    }
                }
                if (frameSizes.Length != 0)
                {
                    this.SubResolutionOptionModel = subResolutionOptions[0];
                    this.SubResolutionOptionModels = subResolutionOptions;
                }
            }
        }

        public void SelectSubResolution()
        {
            if (this.subcapOptionModel != null && this.subResolutionOptionModel != null)
            {
                this.OpenSubCamera(this.subcapOptionModel.Device, this.subResolutionOptionModel.VideoFrameSize);
            }
        }

        /// <summary>
        /// Rebuilds the second-camera list from every device whose Index differs from the main
        /// camera's. With no main camera selected, the list stays empty and is not assigned. With
        /// first = true it also switches the deputy, picks its first size and starts the stream.
        /// </summary>
        public void OpenSubCamera(bool first = false)
        {
            DeviceEntity[] devices = this.cameraDevice.SupportedDevices(true);
            ObservableCollection<CameraOptionModel> subcapOptions = new ObservableCollection<CameraOptionModel>();
            if (devices.Length != 0)
            {
                foreach (DeviceEntity deviceEntity in devices)
                {
                    if (this.cameraOptionModel != null && this.cameraOptionModel.Index != deviceEntity.Index)
                    {
                        subcapOptions.Add(new CameraOptionModel
                        {
                            DisplayKey = deviceEntity.Index.ToString(),
                            DisplayName = deviceEntity.Name,
                            Index = deviceEntity.Index,
                            Series = deviceEntity.Series,
                            VenderId = deviceEntity.VenderId,
                            ProductId = deviceEntity.ProductId,
                            DotsPerInch = deviceEntity.DotsPerInch,
                            ImageFormat = deviceEntity.ImageFormat,
                            Device = deviceEntity.Device
                        });
                    }
                }
            }
            // The candidate list and its selection are replaced only when at least one candidate
            // exists.
            if (subcapOptions.Count > 0)
            {
                SubcapOptionModel = subcapOptions[0];
                SubcapOptionModels = subcapOptions;
                if (first && cameraDevice.SwitchDeputy(SubcapOptionModel.Device))
                {
                    OutputEntity[] frameSizes = cameraDevice.SupportedDeputyFrameSizes();
                    ObservableCollection<ResolutionOptionModel> subResolutionOptions = new ObservableCollection<ResolutionOptionModel>();
                    if (frameSizes.Length != 0)
                    {
                        foreach (OutputEntity outputEntity in frameSizes)
                        {
                            subResolutionOptions.Add(new ResolutionOptionModel
                            {
                                DisplayKey = outputEntity.Area.ToString(),
                                DisplayName = outputEntity.ToString(),
                                VideoFrameSize = outputEntity.VideoFrameSize,
                                ImageFrameSize = outputEntity.ImageFrameSize
                            });
                        }
                    }
                    if (frameSizes.Length != 0)
                    {
                        SubResolutionOptionModel = subResolutionOptions[0];
                        SubResolutionOptionModels = subResolutionOptions;

                        OpenSubCamera(SubcapOptionModel.Device, SubResolutionOptionModel.VideoFrameSize);
                    }
                }
            }
        }

        /// <summary>
        /// Same detach, stop, start, reattach sequence as OpenConnect(DsDevice, Size), for the
        /// second camera. SubConnected turns true on its first drawn frame.
        /// </summary>
        public void OpenSubCamera(DsDevice dsDevice, Size frameSize)
        {
            this.cameraCaptureEmr.OnReceiveFrameEvent -= new EventHandler<ReceiveFrameEventArgs>(this.OnReceiveFrameEmr);
            this.cameraCaptureEmr.StopCapture();
            this.cameraCaptureEmr.StartCapture(dsDevice, frameSize.Width, frameSize.Height);

            this.subConnected = false;
            this.cameraCaptureEmr.OnReceiveFrameEvent += new EventHandler<ReceiveFrameEventArgs>(this.OnReceiveFrameEmr);
        }       

        /// <summary>
        /// Stops the second stream but leaves its frame handler attached.
        /// </summary>
        public void CloseSubCamera()
        {
            this.cameraCaptureEmr.StopCapture();
            this.subConnected = false;
        }

        /// <summary>
        /// SubcapSetting
        /// </summary>
        public void SubcapSetting()
        {
            // Unlike CameraSetting, nothing is saved after these property pages close.
            var window = Window.GetWindow(MainWindow.Instance);
            var handle = IntPtr.Zero;
            if (window != null)
            {
                handle = new WindowInteropHelper(window).Handle;
            }
            this.cameraDevice.ShowCaptureDeputyPropertyPages(handle);
        }

        /// <summary>
        /// One full-frame region at angle 90, with corners inclusive of the last pixel. At
        /// 1920x1080 they are (0,0), (1919,0), (1919,1079) and (0,1079).
        /// </summary>
        public List<TransRect> DefaultRegions()
        {
            var vs = new List<TransRect>();
            vs.Add(new TransRect
            {
                Angle = 90,
                Points = new Point2f[]
                {
                    new Point2f(0, 0),
                    new Point2f((float)this.cameraDisplay.Size.Width - 1, 0),
                    new Point2f((float)this.cameraDisplay.Size.Width - 1, (float)this.cameraDisplay.Size.Height - 1),
                    new Point2f(0, (float)this.cameraDisplay.Size.Height - 1)
                }
            });
            return vs;
        }

        /// <summary>
        /// Returns the detected outlines when there are any, otherwise the full-frame region.
        /// </summary>
        public List<TransRect> SingleRegions()
        {
            var vs = new List<TransRect>();
            vs.Add(new TransRect
            {
                Angle = 90,
                Points = new Point2f[]
                {
                    new Point2f(0, 0),
                    new Point2f((float)this.cameraDisplay.Size.Width - 1, 0),
                    new Point2f((float)this.cameraDisplay.Size.Width - 1, (float)this.cameraDisplay.Size.Height - 1),
                    new Point2f(0, (float)this.cameraDisplay.Size.Height - 1)
                }
            });
            var result = vs;
            if (this.cvtrs != null && this.cvtrs.Length != 0)
            {
                result = this.cvtrs.ToList();
            }
            return result;
        }

        /// <summary>
        /// Same logic as SingleRegions: detected outlines win over the full-frame region.
        /// </summary>
        public List<TransRect> MultipleRegions()
        {
            var vs = new List<TransRect>();
            vs.Add(new TransRect
            {
                Angle = 90,
                Points = new Point2f[]
                {
                    new Point2f(0, 0),
                    new Point2f((float)this.cameraDisplay.Size.Width - 1, 0),
                    new Point2f((float)this.cameraDisplay.Size.Width - 1, (float)this.cameraDisplay.Size.Height - 1),
                    new Point2f(0, (float)this.cameraDisplay.Size.Height - 1)
                }
            });
            var result = vs;
            if (this.cvtrs != null && this.cvtrs.Length != 0)
            {
                result = this.cvtrs.ToList();
            }
            return result;
        }

        /// <summary>
        /// Runs an outline detection on the current preview image (threshold 20, manual flag
        /// false), stores the result in cvtrs and returns the first outline. It returns an inset
        /// rectangle when nothing is found or when the PointPolygonTest check against the
        /// full-frame rectangle returns true. Returns null when there is no preview image.
        /// </summary>
        public TransRect ManualTransRect()
        {
            TransRect result = null;
            using (Bitmap bitmap = this.PreviewImage())
            {
                if (bitmap != null)
                {
                    this.cvtrs = OpenCvSharpMethods.DetectionMaxAreaPoints(bitmap, null, 20, false);
                    if (this.cvtrs != null && this.cvtrs.Length != 0)
                    {
                        result = this.cvtrs[0];
                    }
                    if (result != null)
                    {
                        if (OpenCvSharpMethods.PointPolygonTest(new TransRect(90, 0, 0, bitmap.Width, 0, bitmap.Width, bitmap.Height, 0, bitmap.Height), result))
                        {
                            // The inset rectangle's corners are (30,30), (W-60,30), (W-60,H-60)
                            // and (30,H-60). At 1920x1080 that is (30,30) to (1860,1020), leaving
                            // 30 px at the left and top and 60 px at the right and bottom.
                            result = new TransRect(90, 30, 30, bitmap.Width - 60, 30, bitmap.Width - 60, bitmap.Height - 60, 30, bitmap.Height - 60);
                        }
                    }
                    else
                    {
                        result = new TransRect(90, 30, 30, bitmap.Width - 60, 30, bitmap.Width - 60, bitmap.Height - 60, 30, bitmap.Height - 60);
                    }
                    bitmap.Dispose();
                }
            }
            return result;
        }

        /// <summary>
        /// Single-page mode always uses the whole frame, whatever outlines were detected.
        /// </summary>
        public List<TransRect> SinglePageRegions()
        {
            var vs = new List<TransRect>();
            vs.Add(new TransRect
            {
                Angle = 90,
                Points = new Point2f[]
                {
                    new Point2f(0, 0),
                    new Point2f((float)this.cameraDisplay.Size.Width - 1, 0),
                    new Point2f((float)this.cameraDisplay.Size.Width - 1, (float)this.cameraDisplay.Size.Height - 1),
                    new Point2f(0, (float)this.cameraDisplay.Size.Height - 1)
                }
            });
            return vs;
        }

        /// <summary>
        /// Two side-by-side halves split at Width/2. At width 1920 the left page spans x 0 to 960
        /// and the right page spans 960 to 1919, so the pages share the column at 960.
        /// </summary>
        public List<TransRect> MultiplePageRegions()
        {
            var vs = new List<TransRect>();
            vs.Add(new TransRect
            {
                Angle = 90,
                Points = new Point2f[]
                {
                    new Point2f(0, 0),
                    new Point2f((float)this.cameraDisplay.Size.Width / 2, 0),
                    new Point2f((float)this.cameraDisplay.Size.Width / 2, (float)this.cameraDisplay.Size.Height - 1),
                    new Point2f(0, (float)this.cameraDisplay.Size.Height - 1)
                }
            });
            vs.Add(new TransRect
            {
                Angle = 90,
                Points = new Point2f[]
                {
                    new Point2f((float)this.cameraDisplay.Size.Width / 2, 0),
                    new Point2f((float)this.cameraDisplay.Size.Width - 1, 0),
                    new Point2f((float)this.cameraDisplay.Size.Width - 1, (float)this.cameraDisplay.Size.Height - 1),
                    new Point2f((float)this.cameraDisplay.Size.Width / 2, (float)this.cameraDisplay.Size.Height - 1)
                }
            });
            return vs;
        }

        /// <summary>
        /// PreviewImage
        /// </summary>
        /// <returns></returns>
        public Bitmap PreviewImage()
        {
            if (this.cameraDisplay != null)
            {
                // Returns whatever the display exposes as ImageFrame; callers such as
                // ManualTransRect dispose what they get.
                return this.cameraDisplay.ImageFrame;
            }
            return null;
        }

        public Bitmap SubPreviewImage()
        {
            if (this.cameraDisplayEmr != null)
            {
                return this.cameraDisplayEmr.ImageFrame;
            }
            return null;
        }

        public float CurrentDPI()
        {
            // ImageFrameSize.Width and 12 are both integers, so the division truncates before the
            // float conversion; 4000 gives 333. A resolution must be selected.
            return this.resolutionOptionModel.ImageFrameSize.Width / 12;
        }

        public float CurrentScale()
        {
            // Falls back to 1 when no resolution is selected.
            if (this.resolutionOptionModel != null)
            {
                return this.resolutionOptionModel.Scale;
            }
            return 1;
        }

        /// <summary>
        /// Saves one main frame as a JPEG at quality 100. It asks for a copy through the save-flag
        /// handshake and waits up to 1.5 s. It returns false when no frame arrives, leaving
        /// imageBuffer at Zero. A pending copy is freed after saving.
        /// </summary>
        public bool ManualCapture(string srcPath)
        {
            if (this.cameraDisplay != null)
            {
                this.camSaveFlag = false;
                this.captureSyncEvent.Reset();
                this.captureSyncEvent.WaitOne(1500);
                this.camSaveFlag = true;
                if (this.imageBuffer != IntPtr.Zero)
                {
                    using (Bitmap image = new Bitmap((int)this.cameraDisplay.Size.Width, (int)this.cameraDisplay.Size.Height, this.cameraDisplay.Stride, PixelFormat.Format24bppRgb, this.imageBuffer))
                    {
                        // The image is resized to ImageFrameSize only with no cropping, no
                        // separation and measure mode off, and only when both width and height
                        // differ from it. If just one side differs, it is saved at preview size.
                        if (this.croppingType == CroppingType.None && this.separateType == SeparateType.None && this.cameraDisplay.Size.Width != this.resolutionOptionModel.ImageFrameSize.Width && this.cameraDisplay.Size.Height != this.resolutionOptionModel.ImageFrameSize.Height && !this.measureMode)
                        {
                            using (Bitmap resized = OpenCvSharpMethods.ResizeImage(image, this.resolutionOptionModel.ImageFrameSize.Width, this.resolutionOptionModel.ImageFrameSize.Height))
                            {
                                var encoder = ImageProcessMethods.GetEncoder(ImageFormat.Jpeg);
                                var encoderParameters = new EncoderParameters(1);
                                encoderParameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 100L);
                                resized.Save(srcPath, encoder, encoderParameters);
                                resized.Dispose();
                            }
                        }
                        else
                        {
                            var encoder = ImageProcessMethods.GetEncoder(ImageFormat.Jpeg);
                            var encoderParameters = new EncoderParameters(1);
                            encoderParameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 100L);
                            image.Save(srcPath, encoder, encoderParameters);
                            image.Dispose();
                        }
                        image.Dispose();
                    }
                    Marshal.FreeHGlobal(this.imageBuffer);
                    this.imageBuffer = IntPtr.Zero;
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Takes one main frame through the same handshake. It returns one perspective-corrected
        /// image per stored outline, each scaled by the resolution's Scale, or the whole frame
        /// resized to ImageFrameSize when there are no outlines. Returns null when no frame arrives
        /// within 1.5 s.
        /// </summary>
        public Image[] ManualCapture()
        {
            if (this.cameraDisplay != null)
            {
                this.camSaveFlag = false;
                this.captureSyncEvent.Reset();
                this.captureSyncEvent.WaitOne(1500);
                this.camSaveFlag = true;
                if (this.imageBuffer != IntPtr.Zero)
                {
                    var result = new List<Image>();
                    using (Bitmap bitmap = new Bitmap((int)this.cameraDisplay.Size.Width, (int)this.cameraDisplay.Size.Height, this.cameraDisplay.Stride, PixelFormat.Format24bppRgb, this.imageBuffer))
                    {
                        if (this.cvtrs != null && this.cvtrs.Length != 0)
                        {
                            foreach (var rect in this.cvtrs)
                            {
                                using (Bitmap transformed = OpenCvSharpMethods.PerspectiveTransformation(bitmap, rect.Angle, rect.Points, 1f))
                                using (Bitmap scaled = OpenCvSharpMethods.ResizeImage(transformed, this.resolutionOptionModel.Scale))
                                {
                                    // Cloned because transformed and scaled are disposed at the
                                    // end of the using block, while the returned images must
                                    // outlive it.
                                    result.Add((Image)scaled.Clone());
                                }
                            }
                        }
                        else
                        {
                            using (Bitmap resized = OpenCvSharpMethods.ResizeImage(bitmap, this.resolutionOptionModel.ImageFrameSize.Width, this.resolutionOptionModel.ImageFrameSize.Height))
                            {
                                result.Add((Image)resized.Clone());
                            }
                        }
                        bitmap.Dispose();
                    }
                    // The source buffer is freed only after every result has been cloned out of
                    // it.
                    Marshal.FreeHGlobal(this.imageBuffer);
                    this.imageBuffer = IntPtr.Zero;
                    return result.ToArray();
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// Second-camera version of ManualCapture(string). It saves the frame unchanged as a
        /// quality-100 JPEG, with no resizing or cropping.
        /// </summary>
        public bool ManualCaptureSubcap(string srcPath)
        {
            if (this.cameraDisplayEmr != null)
            {
                this.subSaveFlag = false;
                this.captureSyncEventEmr.Reset();
                this.captureSyncEventEmr.WaitOne(1500);
                this.subSaveFlag = true;
                if (this.imageBufferEmr != IntPtr.Zero)
                {
                    using (Bitmap image = new Bitmap((int)this.cameraDisplayEmr.Size.Width, (int)this.cameraDisplayEmr.Size.Height, this.cameraDisplayEmr.Stride, PixelFormat.Format24bppRgb, this.imageBufferEmr))
                    {
                        var encoder = ImageProcessMethods.GetEncoder(ImageFormat.Jpeg);
                        var encoderParameters = new EncoderParameters(1);
                        encoderParameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, 100L);
                        image.Save(srcPath, encoder, encoderParameters);
                        image.Dispose();
                    }
                    Marshal.FreeHGlobal(this.imageBufferEmr);
                    this.imageBufferEmr = IntPtr.Zero;
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Returns a clone of one second-camera frame, made before the unmanaged buffer is freed.
        /// Returns null when no frame arrives within 1.5 s.
        /// </summary>
        public Image ManualCaptureSubcap()
        {
            if (this.cameraDisplayEmr != null)
            {
                this.subSaveFlag = false;
                this.captureSyncEventEmr.Reset();
                this.captureSyncEventEmr.WaitOne(1500);
                this.subSaveFlag = true;
                if (this.imageBufferEmr != IntPtr.Zero)
                {
                    Image result = null;
                    using (Bitmap image = new Bitmap((int)this.cameraDisplayEmr.Size.Width, (int)this.cameraDisplayEmr.Size.Height, this.cameraDisplayEmr.Stride, PixelFormat.Format24bppRgb, this.imageBufferEmr))
                    {
                        result = (Bitmap)image.Clone();
                        image.Dispose();
                    }
                    Marshal.FreeHGlobal(this.imageBufferEmr);
                    this.imageBufferEmr = IntPtr.Zero;
                    return result;
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// type 0 repeats the timer countdown with no motion check. type 1 starts a countdown when
        /// motion settles. type 2 sets holdMotion, so large motion sets preExist instead of
        /// detectExist. total is the countdown length in seconds, and the method always returns
        /// true.
        /// </summary>
        public bool StartAutoCapture(int type, int total, AutoCaptureCallback callback)
        {
            this.timerReset = type == 0;
            this.motionDetect = type >= 1;
            this.allowFram = type >= 1;
            this.holdMotion = type == 2;
            this.timerInterval = total;
            // Starting at 0 means type 0 begins on the first tick, while the motion types wait for
            // a trigger.
            this.timerCount = 0;
            this.captureCallback = callback;
            this.dispatcherTimer.Start();
            return true;
        }

        /// <summary>
        /// Clears the timer and motion state and stops the timer. holdMotion, allowFram and
        /// captureCallback keep their values until the next StartAutoCapture. Always returns true.
        /// </summary>
        public bool StopAutoCapture()
        {
            this.timerReset = false;
            this.motionDetect = false;
            this.timerInterval = 0;
            this.timerCount = 0;
            this.dispatcherTimer.Stop();
            return true;
        }

        /// <summary>
        /// Grabs one frame through the handshake and returns the longest detected length in pixels
        /// divided by the known perimeter. For example, 600 px over 150 gives 4, and dividing a
        /// later pixel length by 4 converts it into the perimeter's unit. Returns -1 when no frame
        /// arrives.
        /// </summary>
        public double MeasureCalibration(double perimeter)
        {
            var result = -1d;
            if (this.cameraDisplay != null)
            {
                this.camSaveFlag = false;
                this.captureSyncEvent.Reset();
                this.captureSyncEvent.WaitOne(1500);
                this.camSaveFlag = true;
                if (this.imageBuffer != IntPtr.Zero)
                {
                    using (Bitmap nextImage = new Bitmap((int)this.cameraDisplay.Size.Width, (int)this.cameraDisplay.Size.Height, this.cameraDisplay.Stride, PixelFormat.Format24bppRgb, this.imageBuffer))
                    {
                        OpenCvSharpMethods.DetectionMaxObjectLength(nextImage, out var lineLength, App.Settings.ManualThreshold, 0d);
                        result = lineLength / perimeter;
                        nextImage.Dispose();
                    }
                    Marshal.FreeHGlobal(this.imageBuffer);
                    this.imageBuffer = IntPtr.Zero;
                }
            }
            return result;
        }

        /// <summary>
        /// Signature of the auto-capture callback; value is the current countdown in seconds.
        /// </summary>
        public delegate void AutoCaptureCallback(int value);
    }
}
