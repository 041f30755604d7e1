/*
 * Drives the live display view: it exposes the main and secondary camera frames, zoom, rotation,
 * crop overlays, progress, loading text and whiteboard drawing tools as bindable properties.
 * Toolbar commands turn into property changes, calls on the shared camera, or Messenger
 * broadcasts. Incoming state arrives through messages registered in the constructor. A
 * module-selection message swaps in the DisplayParameterModel and DrawingParameterModel that the
 * other handlers then edit in place. DrawingParameter starts null, so the rotate, original-size
 * and watermark commands depend on such a message having arrived first, and the focus and exposure
 * switches read and write App.Settings rather than fields of this class.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using DorlanoScan.Engine;
using BrileRa.Configs;
using BrileRa.Controls;
using BrileRa.Enums;
using BrileRa.Helper;
using BrileRa.Models;
using BrileRa.ViewForms.SubForms;
using BrileRa.ViewModel.SubForms;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Media;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace BrileRa.ViewModel
{
    /// <summary>
    /// Each command property below builds a new RelayCommand on every read, bound to a private
    /// handler. The handlers carry all the behaviour, and most end in a property setter that raises
    /// change notification for the view.
    /// </summary>
    public class DisplayViewModel : ViewModelBase
    {

        #region Command

        /// <summary>
        /// 切换镜头
        /// </summary>
        public RelayCommand SwitchCommand { get => new RelayCommand(OnSwitchCommand); }

        private void OnSwitchCommand()
        {
        }

        /// <summary>
        /// 重置连接
        /// </summary>
        public RelayCommand ReStartCommand { get => new RelayCommand(OnReStartCommand); }

        /// <summary>
        /// Reopens the camera connection through the shared camera object from ViewModelLocator,
        /// passing false to OpenConnect.
        /// </summary>
        private void OnReStartCommand()
        {
            // CheckBeginInvokeOnUI runs the action at once when called on the UI thread and
            // otherwise queues it on the dispatcher, so OpenConnect is always invoked on the UI
            // thread.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                ViewModelLocator.Instance.Camera.OpenConnect(false);
            });
        }

        /// <summary>
        /// 自动对焦开关
        /// </summary>
        public RelayCommand FocusAutoControlCommand { get => new RelayCommand(FocusAuto); }

        /// <summary>
        /// Broadcasts the auto-focus switch as a bool on the focusing-switch token; receivers get
        /// whatever value App.Settings holds through FocusAutoControl at the moment the command
        /// fires.
        /// </summary>
        private void FocusAuto()
        {
            Messenger.Default.Send(this.FocusAutoControl, MessageToken.FocusingSwitchAction);
        }

        /// <summary>
        /// 对焦减命令
        /// </summary>
        public RelayCommand FocusReduceCommand { get => new RelayCommand(FocusReduce); }

        private void FocusReduce()
        {
            // Sends a step of -1 on the focusing token; FocusAdd sends +1 on the same token, so
            // receivers tell the direction by the sign alone.
            Messenger.Default.Send(-1, MessageToken.FocusingChangedAction);
            // Any manual step turns auto focus off; the setter writes false into App.Settings and
            // notifies the view so the switch shows the change.
            this.FocusAutoControl = false;
        }

        /// <summary>
        /// 对焦加命令
        /// </summary>
        public RelayCommand FocusAddCommand { get => new RelayCommand(FocusAdd); }

        private void FocusAdd()
        {
            // Mirror of FocusReduce with +1, and it also forces auto focus off.
            Messenger.Default.Send(1, MessageToken.FocusingChangedAction);
            this.FocusAutoControl = false;
        }

        /// <summary>
        /// 自动曝光
        /// </summary>
        public RelayCommand ExposureAutoControlCommand { get => new RelayCommand(ExposureAuto); }

        private void ExposureAuto()
        {
            // Same pattern as the focus switch: the current App.Settings value is broadcast on the
            // exposure-switch token.
            Messenger.Default.Send(this.ExposureAutoControl, MessageToken.ExposureSwitchAction);
        }

        /// <summary>
        /// 曝光减命令
        /// </summary>
        public RelayCommand ExposureReduceCommand { get => new RelayCommand(ExposureReduce); }

        private void ExposureReduce()
        {
            // Sends -1 on the exposure token; ExposureAdd sends +1, and both then switch auto
            // exposure off through the settings-backed property.
            Messenger.Default.Send(-1, MessageToken.ExposureChangedAction);
            this.ExposureAutoControl = false;
        }

        /// <summary>
        /// 曝光加命令
        /// </summary>
        public RelayCommand ExposureAddCommand { get => new RelayCommand(ExposureAdd); }

        private void ExposureAdd()
        {
            Messenger.Default.Send(1, MessageToken.ExposureChangedAction);
            // Turning auto exposure off after the step is saved in App.Settings by the property
            // setter.
            this.ExposureAutoControl = false;
        }

        /// <summary>
        /// 左旋转命令
        /// </summary>
        public RelayCommand LeftRotateCommand { get => new RelayCommand(Rotate_Left); }

        private void Rotate_Left()
        {
            // Adding 270 and wrapping at 360 turns a quarter turn the other way without ever going
            // negative: 0 becomes 270, 90 becomes 0, 180 becomes 90.
            DrawingParameter.Angle += 270;
            DrawingParameter.Angle %= 360;
            // RotateAngle is only a bindable copy; DrawingParameter.Angle keeps the value, and
            // DrawingParameter must already be set or this handler throws on the first line.
            this.RotateAngle = DrawingParameter.Angle;
        }

        /// <summary>
        /// 右旋转命令
        /// </summary>
        public RelayCommand RightRotateCommand { get => new RelayCommand(Rotate_Right); }

        private void Rotate_Right()
        {
            // A quarter turn forward: 270 + 90 = 360, and the modulo folds it back to 0.
            DrawingParameter.Angle += 90;
            DrawingParameter.Angle %= 360;
            this.RotateAngle = DrawingParameter.Angle;
        }

        /// <summary>
        /// 放大命令
        /// </summary>
        public RelayCommand AmplifyCommand { get => new RelayCommand(OnAmplifyCommand); }

        /// <summary>
        /// 放大动作
        /// </summary>
        private void OnAmplifyCommand()
        {
            // ScaleFlag counts consecutive steps in one direction: a pending shrink count is
            // dropped before zooming in, so after two shrinks (-2) one amplify gives 1, not -1.
            if (this.ScaleFlag < 0)
            {
                this.ScaleFlag = 0;
            }
            this.ScaleFlag++;
        }

        /// <summary>
        /// 缩小命令
        /// </summary>
        public RelayCommand ShrinkCommand { get => new RelayCommand(OnShrinkCommand); }

        /// <summary>
        /// 缩小动作
        /// </summary>
        private void OnShrinkCommand()
        {
            // Mirror of the amplify rule: after three amplify steps (3), one shrink resets to 0
            // and then gives -1.
            if (this.ScaleFlag > 0)
            {
                this.ScaleFlag = 0;
            }
            this.ScaleFlag--;
        }

        /// <summary>
        /// 原始尺寸
        /// </summary>
        public RelayCommand OriginalScaleCommand { get => new RelayCommand(OnOriginalScaleCommand); }

        /// <summary>
        /// 原始尺寸
        /// </summary>
        private void OnOriginalScaleCommand()
        {
            // FitScreenVisibility and OriginalVisibility are always set opposite to each other
            // here: whichever of the two is collapsed becomes visible and the other is collapsed.
            if (DrawingParameter.FitScreenVisibility == Visibility.Collapsed)
            {
                DrawingParameter.OriginalVisibility = Visibility.Collapsed;
                DrawingParameter.FitScreenVisibility = Visibility.Visible;
            }
            else
            {
                DrawingParameter.OriginalVisibility = Visibility.Visible;
                DrawingParameter.FitScreenVisibility = Visibility.Collapsed;
            }
            // OriginalFlag flips on every call in step with the visibility swap above, so two
            // presses return both the flag and the visibilities to where they started.
            this.OriginalFlag = !this.OriginalFlag;
        }

        /// <summary>
        /// 水印命令
        /// </summary>
        public RelayCommand WatermarkCommand { get => new RelayCommand(OnWatermarkCommand); }

        /// <summary>
        /// 水印命令动作
        /// </summary>
        private void OnWatermarkCommand()
        {
            // The dialog's DataContext is cast to WatermarkSettingsViewModel; its parameter is
            // assigned before ShowDialog so the dialog opens with the current watermark settings.
            var win = new WatermarkSettingsDialog();
            var vm = win.DataContext as WatermarkSettingsViewModel;

            // A watermark model is created on first use so the dialog always receives a non-null
            // parameter.
            if (DrawingParameter.Watermark == null)
                DrawingParameter.Watermark = new WatermarkParameterModel();

            DrawingParameter.Watermark.IsEnable = DrawingParameter.Watermark.IsEnable;

            vm.WatermarkParameter = DrawingParameter.Watermark;

            // ShowDialog blocks until the dialog is closed.
            win.ShowDialog();
        }

        /// <summary>
        /// 全屏命令
        /// </summary>
        public RelayCommand FullScreenCommand { get => new RelayCommand(OnFullScreenCommand); }

        private void OnFullScreenCommand()
        {
            // A fresh full-screen window is created on each command.
            var win = new FullScreenWindow();


            // Setting Owner ties the full-screen window to the main window, so it stays above it
            // and is minimised with it.
            win.Owner = MainWindow.Instance;

            // The null is cast to object so the message is sent with type object on the
            // FullScreenParameter token; MvvmLight matches receivers by both type and token. It
            // goes out before ShowDialog because ShowDialog does not return until the window
            // closes.
            Messenger.Default.Send((object)null, MessageToken.FullScreenParameter);

            win.ShowDialog();
        }

        /// <summary>
        /// 锁定视频命令
        /// </summary>
        public RelayCommand LockingVideoCommand { get => new RelayCommand(OnLockingVideoCommand); }

        private void OnLockingVideoCommand()
        {
            // Passing true pauses the camera device; the unlock command passes false to the same
            // method.
            ViewModelLocator.Instance.Camera.PauseDevice(true);
        }

        /// <summary>
        /// 解除锁定命令
        /// </summary>
        public RelayCommand UnLockingVideoCommand { get => new RelayCommand(OnUnLockingVideoCommand); }

        private void OnUnLockingVideoCommand()
        {
            // Passing false to PauseDevice resumes the camera paused by the lock command.
            ViewModelLocator.Instance.Camera.PauseDevice(false);
        }

        /// <summary>
        /// 放大镜命令
        /// </summary>
        public RelayCommand MagnifierCommand { get => new RelayCommand(OnMagnifierCommand); }

        private void OnMagnifierCommand()
        {
        }

        /// <summary>
        /// 漫游命令
        /// </summary>
        public RelayCommand DrawMoveCommand { get => new RelayCommand(OnDrawMoveCommand); }

        private void OnDrawMoveCommand()
        {
            // None leaves no drawing tool selected; each drawing command below selects exactly one
            // DrawingType and nothing else.
            this.DrawingType = Controls.DrawingType.None;
        }

        /// <summary>
        /// 选中命令
        /// </summary>
        public RelayCommand DrawChoiceCommand { get => new RelayCommand(OnDrawChoiceCommand); }

        private void OnDrawChoiceCommand()
        {
            // Select mode is stored like any other tool in DrawingType.
            this.DrawingType = Controls.DrawingType.Select;
        }

        /// <summary>
        /// 矩形命令
        /// </summary>
        public RelayCommand DarwRectangleCommand { get => new RelayCommand(OnDrawRectangleCommand); }

        /// <summary>
        /// 矩形动作
        /// </summary>
        private void OnDrawRectangleCommand()
        {
            this.DrawingType = Controls.DrawingType.Rectangle;
        }

        /// <summary>
        /// 直线命令
        /// </summary>
        public RelayCommand DarwLineCommand { get => new RelayCommand(OnDrawLineCommand); }

        private void OnDrawLineCommand()
        {
            this.DrawingType = Controls.DrawingType.Line;
        }

        /// <summary>
        /// 箭头命令
        /// </summary>
        public RelayCommand DarwArrowCommand { get => new RelayCommand(OnDrawArrowCommand); }

        private void OnDrawArrowCommand()
        {
            this.DrawingType = Controls.DrawingType.Arrow;
        }

        /// <summary>
        /// 画笔命令
        /// </summary>
        public RelayCommand DarwBrushCommand { get => new RelayCommand(OnDrawBrushCommand); }

        private void OnDrawBrushCommand()
        {
            this.DrawingType = Controls.DrawingType.Pen;
        }

        /// <summary>
        /// 文字命令
        /// </summary>
        public RelayCommand DarwTextContentCommand { get => new RelayCommand(OnDrawTextContentCommand); }

        private void OnDrawTextContentCommand()
        {
            this.DrawingType = Controls.DrawingType.Text;
        }

        /// <summary>
        /// 橡皮擦命令
        /// </summary>
        public RelayCommand DarwEraserCommand { get => new RelayCommand(OnDrawEraserCommand); }

        private void OnDrawEraserCommand()
        {
            this.DrawingType = Controls.DrawingType.Erase;
        }

        /// <summary>
        /// 清除命令
        /// </summary>
        public RelayCommand DarwClearCommand { get => new RelayCommand(OnDrawClearCommand); }

        private void OnDrawClearCommand()
        {
            // Clear is stored as a tool type like the others; the setter raises PropertyChanged on
            // every assignment without comparing, so selecting the same tool twice still notifies
            // the view.
            this.DrawingType = Controls.DrawingType.Clear;
        }

        #endregion
        #region Parameters

        /// <summary>
        /// 自动对焦
        /// </summary>
        public bool FocusAutoControl
        {
            // There is no backing field: the value is read from and written to App.Settings, so
            // the setting is shared rather than held by this view model.
            get => App.Settings.FocusAutoControl;
            set
            {
                App.Settings.FocusAutoControl = value;
                this.RaisePropertyChanged(() => FocusAutoControl);
            }
        }

        /// <summary>
        /// 自动曝光
        /// </summary>
        public bool ExposureAutoControl
        {
            // Backed by App.Settings in the same way as FocusAutoControl; the manual exposure
            // steps set it to false.
            get => App.Settings.ExposureAutoControl;
            set
            {
                App.Settings.ExposureAutoControl = value;
                this.RaisePropertyChanged(() => ExposureAutoControl);
            }
        }

        /// <summary>
        /// 主摄像头数据
        /// </summary>
        private ImageSource _FrameSource;

        public ImageSource FrameSource
        {
            get => _FrameSource;
            set
            {
                // Frame sources are assigned from outside this class, and each assignment raises
                // change notification even when the same image is set again.
                _FrameSource = value;
                this.RaisePropertyChanged(() => FrameSource);
            }
        }

        /// <summary>
        /// 副摄像头数据
        /// </summary>
        private ImageSource _SubFrameSource;

        public ImageSource SubFrameSource
        {
            get => _SubFrameSource;
            set
            {
                _SubFrameSource = value;
                this.RaisePropertyChanged(() => SubFrameSource);
            }
        }

        /// <summary>
        /// 显示比例带%
        /// </summary>
        private string _DisplayScale;

        public string DisplayScale
        {
            get => _DisplayScale;
            set
            {
                _DisplayScale = value;
                this.RaisePropertyChanged(() => DisplayScale);
                // Every assignment, even of an unchanged string, is rebroadcast on
                // DisplayScaleChanged after the view is notified.
                Messenger.Default.Send(value, MessageToken.DisplayScaleChanged);
            }
        }

        /// <summary>
        /// 显示比例
        /// </summary>
        private double _CurrentScale;

        public double CurrentScale
        {
            get => _CurrentScale;
            set
            {
                _CurrentScale = value;
                this.RaisePropertyChanged(() => CurrentScale);
            }
        }

        /// <summary>
        /// 放大、缩小标记
        /// </summary>
        private int _ScaleFlag;

        /// <summary>
        /// Positive values count consecutive zoom-in steps and negative values consecutive zoom-out
        /// steps, as kept by the amplify and shrink handlers.
        /// </summary>
        public int ScaleFlag
        {
            get => _ScaleFlag;
            set
            {
                _ScaleFlag = value;
                this.RaisePropertyChanged(() => ScaleFlag);
            }
        }

        /// <summary>
        /// 旋转角度
        /// </summary>
        private double _RotateAngle;

        /// <summary>
        /// Copy of DrawingParameter.Angle for binding. Under the rotate commands it stays a
        /// multiple of 90 as long as the starting angle was one.
        /// </summary>
        public double RotateAngle
        {
            get => _RotateAngle;
            set
            {
                _RotateAngle = value;
                this.RaisePropertyChanged(() => RotateAngle);
            }
        }

        /// <summary>
        /// 原始图像
        /// </summary>
        private bool _OriginalFlag;

        public bool OriginalFlag
        {
            get => _OriginalFlag;
            set
            {
                _OriginalFlag = value;
                this.RaisePropertyChanged(() => OriginalFlag);
            }
        }

        /// <summary>
        /// 绘图工具可见性
        /// </summary>
        private Visibility _DrawingVisibility = Visibility.Collapsed;

        /// <summary>
        /// Starts collapsed; only a module selection whose ModuleType is Whiteboard makes the
        /// drawing tools visible.
        /// </summary>
        public Visibility DrawingVisibility
        {
            get => _DrawingVisibility;
            set
            {
                _DrawingVisibility = value;
                this.RaisePropertyChanged(() => DrawingVisibility);
            }
        }

        /// <summary>
        /// 绘图类型
        /// </summary>
        private DrawingType _DrawingType;

        public DrawingType DrawingType
        {
            get => _DrawingType;
            set
            {
                _DrawingType = value;
                this.RaisePropertyChanged(() => DrawingType);
            }
        }

        /// <summary>
        /// 绘图画笔
        /// </summary>
        private SolidColorBrush _DrawingBrush;

        public SolidColorBrush DrawingBrush
        {
            get => _DrawingBrush;
            set
            {
                _DrawingBrush = value;
                this.RaisePropertyChanged(() => DrawingBrush);
            }
        }

        /// <summary>
        /// 绘图画笔大小
        /// </summary>
        private double _DrawingBrushSize = 5;

        /// <summary>
        /// The default of 5 is also assigned in the constructor, and brush-size messages overwrite
        /// it later.
        /// </summary>
        public double DrawingBrushSize
        {
            get => _DrawingBrushSize;
            set
            {
                _DrawingBrushSize = value;
                this.RaisePropertyChanged(() => DrawingBrushSize);
            }
        }

        /// <summary>
        /// 绘图文字大小
        /// </summary>
        private double _DrawingFontSize = 24;

        public double DrawingFontSize
        {
            get => _DrawingFontSize;
            set
            {
                _DrawingFontSize = value;
                this.RaisePropertyChanged(() => DrawingFontSize);
            }
        }

        /// <summary>
        /// 处理进度
        /// </summary>
        private int? _ProcessValue;

        /// <summary>
        /// Nullable so the value can be cleared entirely; OnProcessValueChangedEvent sets null for
        /// zero or negative progress.
        /// </summary>
        public int? ProcessValue
        {
            get => _ProcessValue;
            set
            {
                _ProcessValue = value;
                this.RaisePropertyChanged(() => ProcessValue);
            }
        }

        /// <summary>
        /// 处理进度可见性
        /// </summary>
        private Visibility _ProcessVisibility;

        public Visibility ProcessVisibility
        {
            get => _ProcessVisibility;
            set
            {
                _ProcessVisibility = value;
                this.RaisePropertyChanged(() => ProcessVisibility);
            }
        }

        /// <summary>
        /// 显示参数
        /// </summary>
        private DisplayParameterModel _DisplayParameter = new DisplayParameterModel();

        /// <summary>
        /// Replaced wholesale on module selection; the cropping, paging and sub-camera handlers
        /// then call methods on whichever instance is current.
        /// </summary>
        public DisplayParameterModel DisplayParameter
        {
            get => _DisplayParameter;
            set
            {
                _DisplayParameter = value;
                this.RaisePropertyChanged(() => DisplayParameter);
            }
        }

        /// <summary>
        /// 绘图参数
        /// </summary>
        private DrawingParameterModel _DrawingParameter = null;

        /// <summary>
        /// Null until the first module-selection message. The rotate, original-size and watermark
        /// commands dereference it without a check.
        /// </summary>
        public DrawingParameterModel DrawingParameter
        {
            get => _DrawingParameter;
            set
            {
                _DrawingParameter = value;
                this.RaisePropertyChanged(() => DrawingParameter);
            }
        }

        /// <summary>
        /// 绘图显示新手指引
        /// </summary>
        public GuideInfo DrawingDisplayGuide
        {
            // Backed by a static field on GuideHelper, so every reader of that helper sees the
            // same guide state.
            get => GuideHelper.drawingDisplayGuide;
            set
            {
                GuideHelper.drawingDisplayGuide = value;
                this.RaisePropertyChanged(() => DrawingDisplayGuide);
            }
        }


        /// <summary>
        /// 操作栏新手指引
        /// </summary>
        public GuideInfo OperateDisplayGuide
        {
            // Same static-backed pattern as DrawingDisplayGuide, using GuideHelper's operate
            // guide.
            get => GuideHelper.operateDisplayGuide;
            set
            {
                GuideHelper.operateDisplayGuide = value;
                this.RaisePropertyChanged(() => OperateDisplayGuide);
            }
        }

        /// <summary>
        /// 加载文本
        /// </summary>
        private string _LoadingText;

        public string LoadingText
        {
            get => _LoadingText;
            set
            {
                _LoadingText = value;
                this.RaisePropertyChanged(() => LoadingText);
            }
        }

        /// <summary>
        /// 加载详细文本
        /// </summary>
        private string _LoadingDetails;

        public string LoadingDetails
        {
            get => _LoadingDetails;
            set
            {
                _LoadingDetails = value;
                this.RaisePropertyChanged(() => LoadingDetails);
            }
        }

        /// <summary>
        /// 加载可见性
        /// </summary>
        private Visibility _LoadingVisibility;

        public Visibility LoadingVisibility
        {
            get => _LoadingVisibility;
            set
            {
                _LoadingVisibility = value;
                this.RaisePropertyChanged(() => LoadingVisibility);
            }
        }

        /// <summary>
        /// 重新打开按钮可见性
        /// </summary>
        private Visibility _ReOpenVisibility;

        public Visibility ReOpenVisibility
        {
            get => _ReOpenVisibility;
            set
            {
                _ReOpenVisibility = value;
                this.RaisePropertyChanged(() => ReOpenVisibility);
            }
        }


        /// <summary>
        /// 切换按钮可见性
        /// </summary>
        private Visibility _SwitchVisibility;

        public Visibility SwitchVisibility
        {
            get => _SwitchVisibility;
            set
            {
                _SwitchVisibility = value;
                this.RaisePropertyChanged(() => SwitchVisibility);
            }
        }

        /// <summary>
        /// 自动对焦控件可见性
        /// </summary>
        private Visibility _FocusingVisibility;

        public Visibility FocusingVisibility
        {
            get => _FocusingVisibility;
            set
            {
                _FocusingVisibility = value;
                this.RaisePropertyChanged(() => FocusingVisibility);
            }
        }

        #endregion

        /// <summary>
        /// Applies display defaults through the setters, so the view is notified, and then
        /// subscribes this instance to the messages that feed it.
        /// </summary>
        public DisplayViewModel()
        {
            this.DrawingVisibility = Visibility.Collapsed;

            this.DrawingBrushSize = 5;
            this.DrawingFontSize = 24;
            this.ProcessVisibility = Visibility.Collapsed;

            this.DisplayParameter = new DisplayParameterModel();

            this.FocusingVisibility = Visibility.Collapsed;

            // Module selection is what supplies DisplayParameter and DrawingParameter; most other
            // handlers act on the objects it delivers.
            Messenger.Default.Register<ModuleSelectionChangedEventArgs>(this, MessageToken.TransferParameter, OnModuleSelectionChangedEvent);
            // The three drawing registrations share one token and are told apart by message type,
            // so each handler receives only its own argument class.
            Messenger.Default.Register<DrawingBrushChangedEventArg>(this, MessageToken.DrawingParameterChanged, OnDrawingBrushChangedEvent);
            Messenger.Default.Register<DrawingBrushSizeChangedEventArg>(this, MessageToken.DrawingParameterChanged, OnDrawingBrushSizeChangedEvent);
            Messenger.Default.Register<DrawingFontSizeChangedEventArg>(this, MessageToken.DrawingParameterChanged, OnDrawingFontSizeChangedEvent);
            Messenger.Default.Register<CroppingType>(this, MessageToken.SelectedCroppingChanged, OnSelectedCroppingChangedEvent);
            Messenger.Default.Register<bool>(this, MessageToken.ManualPagingChanged, OnManualPagingChangedEvent);
            Messenger.Default.Register<int>(this, MessageToken.ProcessValueChanged, OnProcessValueChangedEvent);
            // Sub-camera status messages can arrive at any time after construction and toggle the
            // secondary view on the current DisplayParameter.
            Messenger.Default.Register<bool>(this, MessageToken.SubCameraStatusChanged, OnSubCameraStatusChangedEvent);
        }

        /// <summary>
        /// 设置手动裁剪范围
        /// </summary>
        private void SetWindowRect()
        {
            // Returns early when the camera has no manual transform rectangle, leaving the earlier
            // corner values in DisplayParameter unchanged.
            var transRect = ViewModelLocator.Instance.Camera.ManualTransRect();

            if (transRect == null)
                return;

            var points = new ObservableCollection<Point>();
            // The corners are copied into Point values for sorting; the reads up to
            // sortedPoints[3] below need at least four points.
            for (int i = 0; i < transRect.Points.Length; i++)
            {
                points.Add(new Point(transRect.Points[i].X, transRect.Points[i].Y));
            }

            // Sorting by X puts the two leftmost points first and the two rightmost last. Within
            // each pair, the point closer to (0,0) is taken as the top one.
            var sortedPoints = points.OrderBy(p => p.X).ToList();

            //计算第一个点和第二个点的距离，判断哪个点是左上，哪个点是左下
            var p0 = sortedPoints[0];
            // Distance from the origin; for example p0 (10,200) gives about 200.2 and p1 (20,30)
            // gives about 36.1, so p1 becomes left-top and p0 left-bottom.
            var lenP0 = Math.Sqrt(Math.Pow(p0.X, 2) + Math.Pow(p0.Y, 2));
            var p1 = sortedPoints[1];
            var lenP1 = Math.Sqrt(Math.Pow(p1.X, 2) + Math.Pow(p1.Y, 2));

            // The angle is copied as a double independently of how the corners are ordered.
            this.DisplayParameter.ManualFreeAngle = (double)transRect.Angle;
            if (lenP0 < lenP1)
            {
                this.DisplayParameter.ManualFreeLeftTopPointX = ConvertNumber(p0.X);
                this.DisplayParameter.ManualFreeLeftTopPointY = ConvertNumber(p0.Y);

                this.DisplayParameter.ManualFreeLeftBottomPointX = ConvertNumber(p1.X);
                this.DisplayParameter.ManualFreeLeftBottomPointY = ConvertNumber(p1.Y);
            }
            else
            {
                this.DisplayParameter.ManualFreeLeftBottomPointX = ConvertNumber(p0.X);
                this.DisplayParameter.ManualFreeLeftBottomPointY = ConvertNumber(p0.Y);

                this.DisplayParameter.ManualFreeLeftTopPointX = ConvertNumber(p1.X);
                this.DisplayParameter.ManualFreeLeftTopPointY = ConvertNumber(p1.Y);
            }

            //计算第二个点和第三个点的距离，判断哪个点是右上，哪个点是右下
            var p2 = sortedPoints[2];
            // The right pair follows the same rule: p2 (300,40) gives about 302.7 and p3 (310,220)
            // about 380.1, so p2 becomes right-top and p3 right-bottom.
            var lenP2 = Math.Sqrt(Math.Pow(p2.X, 2) + Math.Pow(p2.Y, 2));

            var p3 = sortedPoints[3];
            var lenP3 = Math.Sqrt(Math.Pow(p3.X, 2) + Math.Pow(p3.Y, 2));

            if (lenP2 < lenP3)
            {
                this.DisplayParameter.ManualFreeRightTopPointX = ConvertNumber(p2.X);
                this.DisplayParameter.ManualFreeRightTopPointY = ConvertNumber(p2.Y);

                this.DisplayParameter.ManualFreeRightBottomPointX = ConvertNumber(p3.X);
                this.DisplayParameter.ManualFreeRightBottomPointY = ConvertNumber(p3.Y);
            }
            else
            {
                this.DisplayParameter.ManualFreeRightTopPointX = ConvertNumber(p3.X);
                this.DisplayParameter.ManualFreeRightTopPointY = ConvertNumber(p3.Y);

                this.DisplayParameter.ManualFreeRightBottomPointX = ConvertNumber(p2.X);
                this.DisplayParameter.ManualFreeRightBottomPointY = ConvertNumber(p2.Y);
            }
        }

        /// <summary>
        /// 转换数值
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        private double ConvertNumber(double c)
        {
            // Clamps negatives to zero: -5 and 0 give 0, while 3.2 stays 3.2. NaN also gives 0
            // because the comparison is false.
            if (c > 0)
                return c;
            return 0d;
        }

        /// <summary>
        /// 模块选择改变事件
        /// </summary>
        /// <param name="model"></param>
        private void OnModuleSelectionChangedEvent(ModuleSelectionChangedEventArgs model)
        {
            // Both parameter objects come from the message; everything after this reads or edits
            // the new instances.
            this.DisplayParameter = model.DisplayParameter;
            this.DrawingParameter = model.DrawingParameter;
            // The message's DrawingParameter must be non-null, since its Angle is read here at
            // once to resync the rotation binding.
            this.RotateAngle = this.DrawingParameter.Angle;

            // Switching modules drops any active drawing tool.
            this.DrawingType = DrawingType.None;

            if (model.ModuleType == ModuleType.Whiteboard)
                this.DrawingVisibility = Visibility.Visible;
            else
                this.DrawingVisibility = Visibility.Collapsed;

            // The sub-camera view follows the camera's connection state at the time of selection;
            // later changes arrive through OnSubCameraStatusChangedEvent.
            if (ViewModelLocator.Instance.Camera.SubConnected)
            {
                this.DisplayParameter.ShowSubCamera();
            }
            else
            {
                this.DisplayParameter.HiddenSubCamera();
            }

            // Focus controls are shown only when the camera configuration reports auto focus as
            // enabled.
            FocusingVisibility = DeviceConfigFactory.GetCameraConfig().IsAutoFocusEnabled() ? Visibility.Visible : Visibility.Collapsed;

            // This registration sits in this handler, not the constructor, so
            // AutoFocusStatusChanged messages are handled only after the first module selection,
            // and the call runs again on each selection.
            Messenger.Default.Register<bool>(this, MessageToken.AutoFocusStatusChanged, AutoFocusStatusChangedEvent);
        }

        private void AutoFocusStatusChangedEvent(bool isAutoFocusEnabled)
        {
            // Later auto-focus status messages override the visibility set from the camera
            // configuration.
            FocusingVisibility = isAutoFocusEnabled ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// 画笔颜色修改事件
        /// </summary>
        /// <param name="drawingBrush"></param>
        private void OnDrawingBrushChangedEvent(DrawingBrushChangedEventArg drawingBrush)
        {
            // Brush, brush-size and font-size messages each replace one drawing property and
            // nothing else.
            this.DrawingBrush = drawingBrush.DrawingBrush;
        }

        /// <summary>
        /// 画笔大小修改事件
        /// </summary>
        /// <param name="drawingBrushSize"></param>
        private void OnDrawingBrushSizeChangedEvent(DrawingBrushSizeChangedEventArg drawingBrushSize)
        {
            this.DrawingBrushSize = drawingBrushSize.DrawingBrushSize;
        }

        /// <summary>
        /// 字体大小修改事件
        /// </summary>
        /// <param name="drawingFontSize"></param>
        private void OnDrawingFontSizeChangedEvent(DrawingFontSizeChangedEventArg drawingFontSize)
        {
            this.DrawingFontSize = drawingFontSize.DrawingFontSize;
        }

        /// <summary>
        /// 画面裁剪类型修改
        /// </summary>
        /// <param name="croppingType"></param>
        private void OnSelectedCroppingChangedEvent(CroppingType croppingType)
        {
            // The camera receives the new cropping type before the overlays are updated.
            ViewModelLocator.Instance.Camera.CroppingType = croppingType;

            switch (croppingType)
            {
                case CroppingType.None:
                    // None, Automatic, AutomaticMulti, ID_Document and any unlisted type all hide
                    // every overlay; only the two self-defined types show the manual-free overlay.
                    this.DisplayParameter.HiddenAll();
                    break;

                case CroppingType.Automatic:
                    this.DisplayParameter.HiddenAll();
                    break;

                case CroppingType.AutomaticMulti:
                    this.DisplayParameter.HiddenAll();
                    break;

                case CroppingType.SelfDefined:
                    // The corners are read from the camera before the overlay is shown, so
                    // ShowManualFree works with the current values. Passing false here and true
                    // for SelfDefinedRectangle is the only difference between the two cases.
                    this.SetWindowRect();
                    this.DisplayParameter.ShowManualFree(false);
                    break;

                case CroppingType.SelfDefinedRectangle:
                    this.SetWindowRect();
                    this.DisplayParameter.ShowManualFree(true);
                    break;

                case CroppingType.ID_Document:
                    this.DisplayParameter.HiddenAll();
                    break;

                default:
                    this.DisplayParameter.HiddenAll();
                    break;
            }
        }

        /// <summary>
        /// 书页类型修改
        /// </summary>
        /// <param name="ObjIsManualPaging"></param>
        private void OnManualPagingChangedEvent(bool ObjIsManualPaging)
        {
            // True shows the manual book overlay and false hides the book overlay on the current
            // DisplayParameter.
            if (ObjIsManualPaging)
                this.DisplayParameter.ShowManualBook();
            else
                this.DisplayParameter.HiddenBook();
        }

        /// <summary>
        /// 进度改变会触发
        /// </summary>
        /// <param name="processValue"></param>
        private void OnProcessValueChangedEvent(int processValue)
        {
            // Above 1 shows the bar. Exactly 1 stores the value but hides the bar after a delay.
            // Zero or below hides it at once and clears the value. For example, 40 then 80 keep it
            // visible, and a following 1 hides it about 0.5 s later.
            if (processValue > 0)
            {
                this.ProcessValue = processValue;
                if (this.ProcessValue > 1)
                {
                    this.ProcessVisibility = Visibility.Visible;
                }
                else
                {
                    //延迟一定的时间
                    Task.Factory.StartNew(() =>
                    {
                        // The wait runs on a pool thread so the UI thread is not blocked. The hide
                        // is then marshalled back through the dispatcher because ProcessVisibility
                        // is bound to the view.
                        System.Threading.Thread.Sleep(500);
                        DispatcherHelper.CheckBeginInvokeOnUI(() =>
                        {
                            //0.5秒后才隐藏
                            this.ProcessVisibility = Visibility.Collapsed;
                        });
                    });
                }
            }
            else
            {
                // Zero or negative progress clears both the bar and its value immediately.
                this.ProcessVisibility = Visibility.Collapsed;
                this.ProcessValue = null;
            }
        }

        /// <summary>
        /// 副焦镜头事件
        /// </summary>
        /// <param name="isSubCameraOpen"></param>
        private void OnSubCameraStatusChangedEvent(bool isSubCameraOpen)
        {
            // Shows or hides the secondary camera view on whichever DisplayParameter is current,
            // the same calls the module-selection handler makes from the connection state.
            if (isSubCameraOpen)
                this.DisplayParameter.ShowSubCamera();
            else
                this.DisplayParameter.HiddenSubCamera();
        }
    }
}
