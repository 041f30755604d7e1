/*
 * Backs a full-screen preview window for the currently selected module. A full-screen message
 * makes it copy the current frame and the selected module from the locator, and reset that
 * module's scale buttons and the drawing tools. Focus and exposure commands send step or switch
 * messages through the default messenger, and keep their auto flags in App.Settings. Zoom,
 * rotation and drawing-tool commands only change bound properties. The window reference is static:
 * it is captured when the window loads and closed when a device-changed message carrying 1
 * arrives.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using BrileRa.Controls;
using BrileRa.Enums;
using BrileRa.Models;
using BrileRa.ViewModel.Modular;
using System.Windows;
using System.Windows.Media;

namespace BrileRa.ViewModel.SubForms
{
    /// <summary>
    /// 全屏查看器视图模型
    /// </summary>
    public class FullScreenViewModel : ViewModelBase
    {
        /// <summary>
        /// Static, so every instance shares it; the last window passed to Loaded replaces any
        /// earlier one, and the device-changed handler closes whatever it holds.
        /// </summary>
        private static Window fullScreenWindow;
        /// <summary>
        /// Module that was selected when the last full-screen message arrived; its
        /// FullScreenParameter is the object whose visibilities OriginalScaleJob swaps.
        /// </summary>
        private BaseModuleViewModel mainBase;
        private FullScreenParameter fullScreenParameter;
        private ImageSource frameSource;
        private string previewScale;
        private double currentScale;
        /// <summary>
        /// Signed count of zoom presses in one direction: positive after amplify presses, negative
        /// after shrink presses, and it restarts when the direction changes.
        /// </summary>
        private int scaleFlag;
        /// <summary>
        /// Degrees; the rotate commands keep it in 0, 90, 180 or 270 as long as it starts at a
        /// multiple of 90.
        /// </summary>
        private double rotateAngle;
        private bool originalFlag;
        private Visibility drawingVisibility;
        private DrawingType drawingType;
        private SolidColorBrush drawingBrush;
        private double drawingBrushSize;
        private double drawingFontSize;

        /// <summary>
        /// 构造函数
        /// </summary>
        public FullScreenViewModel()
        {
            // Defaults that apply until drawing-parameter messages arrive; the drawing area stays
            // hidden until a whiteboard module is shown.
            DrawingVisibility = Visibility.Collapsed;
            DrawingBrushSize = 5;
            DrawingFontSize = 24;
            // The payload is ignored; the message only triggers FullScreenParameterChanged to
            // re-read the frame and the selected module.
            Messenger.Default.Register<object>(this, MessageToken.FullScreenParameter, c => this.FullScreenParameterChanged(c));
            Messenger.Default.Register<int>(this, MessageToken.CuerrentDeviceChanged, type =>
            {
                // Only the value 1 closes the window; any other value, or a window that has not
                // loaded yet, does nothing.
                if (type == 1 && null != fullScreenWindow)
                {
                    fullScreenWindow.Close();
                }
            });
            // All three handlers share one token; the messenger dispatches on the message type, so
            // each handler receives only its own argument type.
            Messenger.Default.Register<DrawingBrushChangedEventArg>(this, MessageToken.DrawingParameterChanged, c => this.DrawingBrushChanged(c));
            Messenger.Default.Register<DrawingBrushSizeChangedEventArg>(this, MessageToken.DrawingParameterChanged, c => this.DrawingBrushSizeChanged(c));
            Messenger.Default.Register<DrawingFontSizeChangedEventArg>(this, MessageToken.DrawingParameterChanged, c => this.DrawingFontSizeChanged(c));
        }

        /// <summary>
        /// 页面加载事件命令
        /// </summary>
        public RelayCommand<object> LoadedCommand
        {
            get
            {
                // A new command object is built each time this property is read.
                return new RelayCommand<object>(Loaded);
            }
        }

        private void Loaded(object c)
        {
            // The command parameter is expected to be the window itself; anything else leaves the
            // static field null and skips the sizing below.
            fullScreenWindow = c as Window;
            if (null != fullScreenWindow)
            {
                // The limits are the work area plus 14 in each direction, with the window placed
                // at (7,7) before maximizing; a 1920x1040 work area gives a maximum size of
                // 1934x1054.
                fullScreenWindow.MaxHeight = SystemParameters.WorkArea.Height + 14;
                fullScreenWindow.MaxWidth = SystemParameters.WorkArea.Width + 14;
                fullScreenWindow.Left = 7;
                fullScreenWindow.Top = 7;
                fullScreenWindow.WindowState = WindowState.Maximized;
            }
        }

        /// <summary>
        /// 对焦-自动切换命令
        /// </summary>
        public RelayCommand FocusAutoControlCommand
        {
            get
            {
                return new RelayCommand(ChangeFocusAutoControlJob);
            }
        }

        private void ChangeFocusAutoControlJob()
        {
            // Sends the flag currently stored in App.Settings; this method does not flip it
            // itself.
            Messenger.Default.Send<bool>(this.FocusAutoControl, MessageToken.FocusingSwitchAction);
        }

        /// <summary>
        /// 对焦-减少命令
        /// </summary>
        public RelayCommand FocusReduceCommand
        {
            get
            {
                return new RelayCommand(FocusReduceJob);
            }
        }

        private void FocusReduceJob()
        {
            // Sends a manual step of -1 first, then turns auto focus off, which writes
            // App.Settings and notifies the view.
            Messenger.Default.Send<int>(-1, MessageToken.FocusingChangedAction);
            this.FocusAutoControl = false;
        }

        /// <summary>
        /// 对焦-增加命令
        /// </summary>
        public RelayCommand FocusAddCommand
        {
            get
            {
                return new RelayCommand(FocusAddJob);
            }
        }

        private void FocusAddJob()
        {
            // Same as the reduce step but with +1; any manual step also turns auto focus off.
            Messenger.Default.Send<int>(1, MessageToken.FocusingChangedAction);
            this.FocusAutoControl = false;
        }

        /// <summary>
        /// 曝光-自动切换命令
        /// </summary>
        public RelayCommand ExposureAutoControlCommand
        {
            get
            {
                return new RelayCommand(ChangeExposureAutoControlJob);
            }
        }

        private void ChangeExposureAutoControlJob()
        {
            // Sends the current auto-exposure setting as stored in App.Settings.
            Messenger.Default.Send<bool>(this.ExposureAutoControl, MessageToken.ExposureSwitchAction);
        }

        /// <summary>
        /// 曝光-减少命令
        /// </summary>
        public RelayCommand ExposureReduceCommand
        {
            get
            {
                return new RelayCommand(ExposureReduceJob);
            }
        }

        private void ExposureReduceJob()
        {
            // Sends a manual step of -1, then turns auto exposure off.
            Messenger.Default.Send<int>(-1, MessageToken.ExposureChangedAction);
            this.ExposureAutoControl = false;
        }

        /// <summary>
        /// 曝光-增加命令
        /// </summary>
        public RelayCommand ExposureAddCommand
        {
            get
            {
                return new RelayCommand(ExposureAddJob);
            }
        }

        private void ExposureAddJob()
        {
            // Sends a manual step of +1, then turns auto exposure off.
            Messenger.Default.Send<int>(1, MessageToken.ExposureChangedAction);
            this.ExposureAutoControl = false;
        }

        /// <summary>
        /// 向左翻站命令
        /// </summary>
        public RelayCommand LeftRotateCommand
        {
            get
            {
                return new RelayCommand(LeftRotateJob);
            }
        }

        private void LeftRotateJob()
        {
            // Adding 270 turns left by 90 without going negative: 0 becomes 270, then 180, then
            // 90.
            this.RotateAngle = (this.RotateAngle + 270) % 360;
        }

        /// <summary>
        /// 向右翻站命令
        /// </summary>
        public RelayCommand RightRotateCommand
        {
            get
            {
                return new RelayCommand(RightRotateJob);
            }
        }

        private void RightRotateJob()
        {
            // Wraps at a full turn: 270 plus 90 is 360, and 360 % 360 gives 0.
            this.RotateAngle = (this.RotateAngle + 90) % 360;
        }

        /// <summary>
        /// 放大命令
        /// </summary>
        public RelayCommand AmplifyCommand
        {
            get
            {
                return new RelayCommand(AmplifyJob);
            }
        }

        private void AmplifyJob()
        {
            // A negative count is reset before adding, so one amplify press after shrinking goes
            // from -3 to 1, not to -2.
            if (ScaleFlag < 0)
            {
                ScaleFlag = 0;
            }
            ScaleFlag += 1;
        }

        /// <summary>
        /// 缩小命令
        /// </summary>
        public RelayCommand ShrinkCommand
        {
            get
            {
                return new RelayCommand(ShrinkJob);
            }
        }

        private void ShrinkJob()
        {
            // Mirrors AmplifyJob: a positive count resets first, so one shrink press goes from 2
            // to -1.
            if (ScaleFlag > 0)
            {
                ScaleFlag = 0;
            }
            ScaleFlag -= 1;
        }

        /// <summary>
        /// 适应屏幕/原始比例命令
        /// </summary>
        public RelayCommand OriginalScaleCommand
        {
            get
            {
                return new RelayCommand(OriginalScaleJob);
            }
        }

        private void OriginalScaleJob()
        {
            // FullScreenParameter must already have been set by a full-screen message, because the
            // field is read here without a check. Each call swaps the two visibilities so that
            // exactly one button shows.
            if (fullScreenParameter.FitScreenVisibility == Visibility.Collapsed)
            {
                this.FullScreenParameter.OriginalVisibility = Visibility.Collapsed;
                this.FullScreenParameter.FitScreenVisibility = Visibility.Visible;
            }
            else
            {
                this.FullScreenParameter.OriginalVisibility = Visibility.Visible;
                this.FullScreenParameter.FitScreenVisibility = Visibility.Collapsed;
            }
            // Flips once per call and is not reset by FullScreenParameterChanged. On a new
            // instance the first call shows FitScreen and sets this flag to true.
            OriginalFlag = !OriginalFlag;
        }

        /// <summary>
        /// 关闭软件命令
        /// </summary>
        public RelayCommand<object> CloseCommand
        {
            get
            {
                return new RelayCommand<object>(CloseJob);
            }
        }

        private void CloseJob(object c)
        {
            Window window = c as Window;
            // Closes the window only if it is a Window and is active; any other parameter is
            // ignored.
            if (null != window && window.IsActive)
            {
                window.Close();
            }
        }

        /// <summary>
        /// 暂停图像命令
        /// </summary>
        public RelayCommand LockingVideoCommand
        {
            get
            {
                return new RelayCommand(LockingVideoJob);
            }
        }

        private void LockingVideoJob()
        {
            // Pausing is delegated to the camera view model, and this class keeps no paused state
            // of its own.
            ViewModelLocator.Instance.Camera.PauseDevice(true);
        }

        /// <summary>
        /// 继续图像命令
        /// </summary>
        public RelayCommand UnLockingVideoCommand
        {
            get
            {
                return new RelayCommand(UnLockingVideoJob);
            }
        }

        private void UnLockingVideoJob()
        {
            // Resumes the same camera device that LockingVideoJob paused.
            ViewModelLocator.Instance.Camera.PauseDevice(false);
        }

        /// <summary>
        /// 放大镜命令
        /// </summary>
        public RelayCommand MagnifierCommand
        {
            get
            {
                return new RelayCommand(MagnifierJob);
            }
        }

        private void MagnifierJob()
        {

        }

        /// <summary>
        /// 移动绘图命令
        /// </summary>
        public RelayCommand DrawMoveCommand
        {
            get
            {
                return new RelayCommand(DrawingTypeMove);
            }
        }

        private void DrawingTypeMove()
        {
            // The move tool uses DrawingType.None, the same value FullScreenParameterChanged sets
            // as its reset.
            DrawingType = DrawingType.None;
        }

        /// <summary>
        /// 区域选择绘图命令
        /// </summary>
        public RelayCommand DrawChoiceCommand
        {
            get
            {
                return new RelayCommand(DrawingTypeChoice);
            }
        }

        private void DrawingTypeChoice()
        {
            // Each tool command below only sets DrawingType; the drawing itself is done by
            // whatever binds to that property.
            DrawingType = DrawingType.Select;
        }

        /// <summary>
        /// 矩形绘图命令
        /// </summary>
        public RelayCommand DarwRectangleCommand
        {
            get
            {
                return new RelayCommand(DrawingTypeRectangle);
            }
        }

        private void DrawingTypeRectangle()
        {
            DrawingType = DrawingType.Rectangle;
        }

        /// <summary>
        /// 直线绘图命令
        /// </summary>
        public RelayCommand DarwLineCommand
        {
            get
            {
                return new RelayCommand(DrawingTypeLine);
            }
        }

        private void DrawingTypeLine()
        {
            DrawingType = DrawingType.Line;
        }

        /// <summary>
        /// 箭头绘图命令
        /// </summary>
        public RelayCommand DarwArrowCommand
        {
            get
            {
                return new RelayCommand(DrawingTypeArrow);
            }
        }

        private void DrawingTypeArrow()
        {
            DrawingType = DrawingType.Arrow;
        }

        /// <summary>
        /// 画笔绘图命令
        /// </summary>
        public RelayCommand DarwBrushCommand
        {
            get
            {
                return new RelayCommand(DrawingTypeBrush);
            }
        }

        private void DrawingTypeBrush()
        {
            DrawingType = DrawingType.Pen;
        }

        /// <summary>
        /// 文字绘图命令
        /// </summary>
        public RelayCommand DarwTextContentCommand
        {
            get
            {
                return new RelayCommand(DrawingTypeText);
            }
        }

        private void DrawingTypeText()
        {
            DrawingType = DrawingType.Text;
        }

        /// <summary>
        /// 橡皮擦绘图命令
        /// </summary>
        public RelayCommand DarwEraserCommand
        {
            get
            {
                return new RelayCommand(DrawingTypeEraser);
            }
        }

        private void DrawingTypeEraser()
        {
            DrawingType = DrawingType.Erase;
        }

        /// <summary>
        /// 清除绘图命令
        /// </summary>
        public RelayCommand DarwClearCommand
        {
            get
            {
                return new RelayCommand(DrawingTypeClear);
            }
        }

        private void DrawingTypeClear()
        {
            // Clear is stored like any other tool and stays set afterwards; choosing it again
            // still raises PropertyChanged, because the setter does not compare values.
            DrawingType = DrawingType.Clear;
        }

        /// <summary>
        /// 自动对焦
        /// </summary>
        public bool FocusAutoControl
        {
            get
            {
                // Reads and writes App.Settings instead of a field, so the value is shared with
                // anything else that uses those settings.
                return App.Settings.FocusAutoControl;
            }
            set
            {
                App.Settings.FocusAutoControl = value;
                RaisePropertyChanged(() => FocusAutoControl);
            }
        }

        /// <summary>
        /// 自动曝光
        /// </summary>
        public bool ExposureAutoControl
        {
            get
            {
                // Same pattern as FocusAutoControl: the value is kept in App.Settings, and the
                // reduce and add commands set it to false.
                return App.Settings.ExposureAutoControl;
            }
            set
            {
                App.Settings.ExposureAutoControl = value;
                RaisePropertyChanged(() => ExposureAutoControl);
            }
        }

        /// <summary>
        /// 主模块
        /// </summary>
        public BaseModuleViewModel MainBase
        {
            get
            {
                return mainBase;
            }
            set
            {
                mainBase = value;
                RaisePropertyChanged(() => MainBase);
            }
        }

        /// <summary>
        /// 控制按钮显隐全局参数
        /// </summary>
        public FullScreenParameter FullScreenParameter
        {
            get
            {
                return fullScreenParameter;
            }
            set
            {
                fullScreenParameter = value;
                RaisePropertyChanged(() => FullScreenParameter);
            }
        }

        /// <summary>
        /// 画面数据源
        /// </summary>
        public ImageSource FrameSource
        {
            get
            {
                return frameSource;
            }
            set
            {
                frameSource = value;
                RaisePropertyChanged(() => FrameSource);
            }
        }

        /// <summary>
        /// 预览区缩放比率
        /// </summary>
        public string PreviewScale
        {
            get
            {
                return previewScale;
            }
            set
            {
                previewScale = value;
                RaisePropertyChanged(() => PreviewScale);
            }
        }

        /// <summary>
        /// 当前预览缩放比
        /// </summary>
        public double CurrentScale
        {
            get
            {
                return currentScale;
            }
            set
            {
                currentScale = value;
                RaisePropertyChanged(() => CurrentScale);
            }
        }

        /// <summary>
        /// 缩放标记
        /// </summary>
        public int ScaleFlag
        {
            get
            {
                return scaleFlag;
            }
            set
            {
                // Raises a change notification on every assignment, even an unchanged one, so
                // repeated amplify or shrink presses always notify.
                scaleFlag = value;
                RaisePropertyChanged(() => ScaleFlag);
            }
        }

        /// <summary>
        /// 翻转角度
        /// </summary>
        public double RotateAngle
        {
            get
            {
                return rotateAngle;
            }
            set
            {
                rotateAngle = value;
                RaisePropertyChanged(() => RotateAngle);
            }
        }

        /// <summary>
        /// 原始比例标记位
        /// </summary>
        public bool OriginalFlag
        {
            get
            {
                return originalFlag;
            }
            set
            {
                originalFlag = value;
                RaisePropertyChanged(() => OriginalFlag);
            }
        }

        /// <summary>
        /// 绘图按键区域显隐
        /// </summary>
        public Visibility DrawingVisibility
        {
            get
            {
                return drawingVisibility;
            }
            set
            {
                drawingVisibility = value;
                RaisePropertyChanged(() => DrawingVisibility);
            }
        }

        /// <summary>
        /// 绘图类型
        /// </summary>
        public DrawingType DrawingType
        {
            get
            {
                return drawingType;
            }
            set
            {
                drawingType = value;
                RaisePropertyChanged(() => DrawingType);
            }
        }

        /// <summary>
        /// 笔刷颜色
        /// </summary>
        public SolidColorBrush DrawingBrush
        {
            get
            {
                return drawingBrush;
            }
            set
            {
                drawingBrush = value;
                RaisePropertyChanged(() => DrawingBrush);
            }
        }

        /// <summary>
        /// 笔刷大小
        /// </summary>
        public double DrawingBrushSize
        {
            get
            {
                return drawingBrushSize;
            }
            set
            {
                drawingBrushSize = value;
                RaisePropertyChanged(() => DrawingBrushSize);
            }
        }

        /// <summary>
        /// 字体大小
        /// </summary>
        public double DrawingFontSize
        {
            get
            {
                return drawingFontSize;
            }
            set
            {
                drawingFontSize = value;
                RaisePropertyChanged(() => DrawingFontSize);
            }
        }

        /// <summary>
        /// 全屏数据监视
        /// </summary>
        /// <param name="c"></param>
        private void FullScreenParameterChanged(object c)
        {
            // The frame is copied once for each full-screen message; later changes in Display do
            // not reach this property unless another message arrives.
            FrameSource = ViewModelLocator.Instance.Display.FrameSource;
            // Handle.SelectedModule must be non-null here, because its FullScreenParameter is read
            // on the next line.
            MainBase = ViewModelLocator.Instance.Handle.SelectedModule;
            FullScreenParameter = MainBase.FullScreenParameter;
            // Each time full screen opens, the scale buttons start with Original shown and
            // FitScreen hidden; this is the state OriginalScaleJob swaps from.
            FullScreenParameter.OriginalVisibility = Visibility.Visible;
            FullScreenParameter.FitScreenVisibility = Visibility.Collapsed;
            // Only whiteboard modules show the drawing area; both branches reset the tool to None,
            // so no tool carries over from a previous session.
            if (MainBase.ModuleType == ModuleType.Whiteboard)
            {
                DrawingVisibility = Visibility.Visible;
                DrawingType = DrawingType.None;
            }
            else
            {
                DrawingVisibility = Visibility.Collapsed;
                DrawingType = DrawingType.None;
            }
        }

        /// <summary>
        /// 画笔颜色接受消息处理
        /// </summary>
        /// <param name="c"></param>
        private void DrawingBrushChanged(DrawingBrushChangedEventArg c)
        {
            // Replaces the brush with the one the message carries.
            DrawingBrush = c.DrawingBrush;
        }

        /// <summary>
        /// 笔刷大小接受消息处理
        /// </summary>
        /// <param name="c"></param>
        private void DrawingBrushSizeChanged(DrawingBrushSizeChangedEventArg c)
        {
            // Copies the brush size from the message, replacing the default of 5.
            DrawingBrushSize = c.DrawingBrushSize;
        }

        /// <summary>
        /// 字体大小接受消息处理
        /// </summary>
        /// <param name="c"></param>
        private void DrawingFontSizeChanged(DrawingFontSizeChangedEventArg c)
        {
            // Copies the font size from the message, replacing the default of 24.
            DrawingFontSize = c.DrawingFontSize;
        }
    }
}
