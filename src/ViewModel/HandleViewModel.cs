/*
 * Keeps one shared list of eight module view models and tracks which one is selected. It also
 * keeps each module's preview size in step with the camera's current video frame size. Size
 * changes and selection changes come in through the messenger or the view's commands. They lead to
 * PushEvent, which hands the selected module's parameter objects to listeners and then sends that
 * module's own initialize message. A capture request is passed to the selected module on the UI
 * dispatcher.
 */
using BrileRa.Enums;
using BrileRa.Helper;
using BrileRa.Models;
using BrileRa.ViewModel.Modular;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;

namespace BrileRa.ViewModel
{
    public class HandleViewModel : ViewModelBase
    {
        public HandleViewModel()
        {
            // The entries are the shared instances from ViewModelLocator, so HandleModeChanged can
            // select them by reference and the same objects are edited here and elsewhere.
            ModuleViewModels = new ObservableCollection<BaseModuleViewModel>
            {
                ViewModelLocator.Instance.Photograph,
                ViewModelLocator.Instance.Document,
                ViewModelLocator.Instance.Barcode,
                ViewModelLocator.Instance.Whiteboard,
                ViewModelLocator.Instance.Book,
                ViewModelLocator.Instance.Invoice,
                ViewModelLocator.Instance.Upload,
                ViewModelLocator.Instance.Measure,
            };

            // Index 1 is the Document entry in the list above, so Document is the starting
            // selection.
            SelectedModule = ModuleViewModels[1];

            Messenger.Default.Register<DeviceChangedEventArg>(this, MessageToken.CuerrentDeviceChanged, args =>
            {
                // Device changes that arrive before the main window exists or has loaded are
                // ignored. Otherwise the command CanExecute states are asked to re-evaluate.
                if (Application.Current.MainWindow == null || !Application.Current.MainWindow.IsLoaded)
                    return;
                CommandManager.InvalidateRequerySuggested();
            });
            Messenger.Default.Register<ResolutionChangedEventArg>(this, MessageToken.CuerrentResolutionChanged, ResolutionChanged);
            Messenger.Default.Register<ModuleHandleChangedEventArg>(this, MessageToken.ModuleHandleChanged, HandleModeChanged);
            Messenger.Default.Register<object>(this, MessageToken.ModuleHandleCapture, Capture);
        }

        public RelayCommand LoadedCommand
        {
            // Each read builds a new RelayCommand wrapping the same handler.
            get { return new RelayCommand(LoadedHandler); }
        }

        private void LoadedHandler()
        {
            // Sizes for every module are seeded before PushEvent, which resizes only the selected
            // one.
            CalculationAllPreSize();
            PushEvent();
        }

        public RelayCommand SelectionChangedCommand
        {
            get { return new RelayCommand(SelectionChangedHandler); }
        }

        private void SelectionChangedHandler()
        {
            PushEvent();
        }

        private ObservableCollection<BaseModuleViewModel> _moduleViewModels;

        public ObservableCollection<BaseModuleViewModel> ModuleViewModels
        {
            get { return _moduleViewModels; }
            set
            {
                _moduleViewModels = value;
                RaisePropertyChanged(() => ModuleViewModels);
            }
        }

        private BaseModuleViewModel _selectedModule;

        public BaseModuleViewModel SelectedModule
        {
            get { return _selectedModule; }
            set
            {
                _selectedModule = value;
                RaisePropertyChanged(() => SelectedModule);
            }
        }

        /// <summary>
        /// Stops without sizing anything if the camera has no resolution model or its frame height
        /// is 0. Otherwise each module gets the current frame size.
        /// </summary>
        private void CalculationAllPreSize()
        {
            foreach (var module in ModuleViewModels)
            {
                ResolutionOptionModel model = ViewModelLocator.Instance.Camera.ResolutionOptionModel;
                // Both this break and the return below end the loop for every module, not only the
                // current one.
                if (model == null)
                    break;
                if (model.VideoFrameSize.Height == 0)
                    return;
                // The frame height is passed first because CalculationOnePreSize takes height
                // before width.
                CalculationOnePreSize(module, model.VideoFrameSize.Height, model.VideoFrameSize.Width);
            }
        }

        /// <summary>
        /// 计算模块预览尺寸
        /// </summary>
        /// <param name="module">模块Vm</param>
        /// <param name="preWidth">预览宽度</param>
        /// <param name="preHeight">预览高度</param>
        private void CalculationOnePreSize(BaseModuleViewModel module, double preHeight, double preWidth)
        {
            // An existing positive preview size is kept, and only the Old value is refreshed. A
            // size of 0 or less is seeded from the passed value. For example, PreviewWidth 0 with
            // preWidth 1920 sets both widths to 1920, while PreviewWidth 1280 stays 1280 with
            // OldPreviewWidth 1280.
            if (module.DisplayParameter.PreviewWidth > 0)
            {
                module.DisplayParameter.OldPreviewWidth = module.DisplayParameter.PreviewWidth;
            }
            else
            {
                module.DisplayParameter.OldPreviewWidth = preWidth;
                module.DisplayParameter.PreviewWidth = preWidth;
            }
            if (module.DisplayParameter.PreviewHeight > 0)
            {
                module.DisplayParameter.OldPreviewHeight = module.DisplayParameter.PreviewHeight;
            }
            else
            {
                module.DisplayParameter.OldPreviewHeight = preHeight;
                module.DisplayParameter.PreviewHeight = preHeight;
            }
            // Border sizes are recomputed from the preview size that was just settled, then all
            // cut edges are hidden.
            module.DisplayParameter.CalculationAllBorderSize();
            //强制隐藏所有切边
            module.DisplayParameter.HiddenAll();
            // This always takes the passed width, even when the existing preview width was kept
            // above.
            module.DisplayParameter.InkCanvasResolution = preWidth;

        }

        /// <summary>
        /// Nothing happens with no selection. The selected module is resized only if the camera
        /// already has a resolution model.
        /// </summary>
        public void PushEvent()
        {
            if (SelectedModule != null)
            {
                if (ViewModelLocator.Instance.Camera.ResolutionOptionModel != null)
                {
                    CalculationOnePreSize(SelectedModule, ViewModelLocator.Instance.Camera.ResolutionOptionModel.VideoFrameSize.Height, ViewModelLocator.Instance.Camera.ResolutionOptionModel.VideoFrameSize.Width);
                }
                ModuleSelectionChangedEventArgs args = new ModuleSelectionChangedEventArgs
                {
                    ModuleType = SelectedModule.ModuleType,
                    DisplayParameter = SelectedModule.DisplayParameter,
                    ModuleParameter = SelectedModule.ModuleParameter,
                    RecordParameter = SelectedModule.RecordParameter,
                    DrawingParameter = SelectedModule.DrawingParameter,
                    QueueParameter = SelectedModule.QueueParameter,
                };
                // Manual threshold on the camera is switched off each time a module is pushed.
                ViewModelLocator.Instance.Camera.ManualThreshold = false;
                // The parameter bundle is sent before the module-specific initialize message, so
                // listeners receive the parameters first.
                Messenger.Default.Send(args, MessageToken.TransferParameter);
                //对应模块不同的初始化Token
                string token = "";
                switch (SelectedModule.ModuleType)
                {
                    case ModuleType.Photograph:
                        token = MessageToken.PhotographInitialize;
                        break;
                    case ModuleType.Document:
                        token = MessageToken.DocumentInitialize;
                        break;
                    case ModuleType.Whiteboard:
                        token = MessageToken.WhiteboardInitialize;
                        break;
                    case ModuleType.Barcode:
                        token = MessageToken.BarcodeInitialize;
                        break;
                    case ModuleType.Book:
                        token = MessageToken.BookInitialize;
                        break;
                    case ModuleType.Invoice:
                        token = MessageToken.InvoiceInitialize;
                        break;
                    case ModuleType.Upload:
                        token = MessageToken.UploadInitialize;
                        break;
                    case ModuleType.Measure:
                        token = MessageToken.MeasureInitialize;
                        break;

                    default:
                        break;
                }
                // The initialize message carries no payload. Receivers tell modules apart only by
                // the token chosen above.
                Messenger.Default.Send<object>(null, token);
            }
        }

        /// <summary>
        /// Resets every module, not just the selected one, to the camera's current frame size.
        /// </summary>
        private void ResolutionChanged(ResolutionChangedEventArg arg)
        {
            foreach (var module in ModuleViewModels)
            {
                module.DisplayParameter.PreviewHeight = ViewModelLocator.Instance.Camera.ResolutionOptionModel.VideoFrameSize.Height;
                module.DisplayParameter.PreviewWidth = ViewModelLocator.Instance.Camera.ResolutionOptionModel.VideoFrameSize.Width;
                module.DisplayParameter.OldPreviewHeight = module.DisplayParameter.PreviewHeight;
                module.DisplayParameter.OldPreviewWidth = module.DisplayParameter.PreviewWidth;
                // Because the preview size was just set from the camera, it is kept whenever it is
                // positive. The event's PreWidth then only sets InkCanvasResolution, unless the
                // frame size was 0 and the event values seed it.
                CalculationOnePreSize(module, arg.PreHeight, arg.PreWidth);
                // Each module is marked as scaled to the device after a resolution change.
                module.DisplayParameter.IsDeviceScale = true;
            }
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Only changes the selection, which raises the property change. PushEvent is not called
        /// here.
        /// </summary>
        private void HandleModeChanged(ModuleHandleChangedEventArg arg)
        {
            switch (arg.ModuleType)
            {
                case ModuleType.Photograph:
                    SelectedModule = ViewModelLocator.Instance.Photograph;
                    break;
                case ModuleType.Document:
                    SelectedModule = ViewModelLocator.Instance.Document;
                    break;
                case ModuleType.Whiteboard:
                    SelectedModule = ViewModelLocator.Instance.Whiteboard;
                    break;
                case ModuleType.Barcode:
                    SelectedModule = ViewModelLocator.Instance.Barcode;
                    break;
                case ModuleType.Book:
                    SelectedModule = ViewModelLocator.Instance.Book;
                    break;
                case ModuleType.Invoice:
                    SelectedModule = ViewModelLocator.Instance.Invoice;
                    break;
                case ModuleType.Upload:
                    SelectedModule = ViewModelLocator.Instance.Upload;
                    break;
                case ModuleType.Measure:
                    SelectedModule = ViewModelLocator.Instance.Measure;
                    break;
                // Unlisted module types leave the current selection unchanged.
                default:
                    break;
            }
        }

        private void Capture(object arg)
        {
            // Invoke runs OperationModule on the UI thread and blocks the sending thread until it
            // finishes.
            if (SelectedModule != null)
                DispatcherHelper.UIDispatcher.Invoke(OperationModule);
        }

        private void OperationModule()
        {
            SelectedModule.ExcuteAction(SelectedModule.ModuleType, SelectedModule.ModuleParameter,
                SelectedModule.DrawingParameter);
            // Re-queries CanExecute, since the module action may have changed what the commands
            // allow.
            CommandManager.InvalidateRequerySuggested();
        }
    }
}
