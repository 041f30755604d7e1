/*
 * Serves as the binding entry point for view models: the constructor registers each view-model
 * type with MvvmLight's shared SimpleIoc.Default container, and each property asks that container
 * for the type's default instance. Because GetInstance without a key hands back one cached
 * instance per type, every view binding to the same property, and any code reaching it through
 * Instance, shares one view model. The constructor must run before any property is read, since an
 * unregistered type cannot be resolved. ExceptionStatus is the only state the locator itself
 * holds.
 */
using GalaSoft.MvvmLight.Ioc;
using BrileRa.ViewModel.Modular;
using BrileRa.ViewModel.SubForms;
using System;
using System.Collections.Generic;
using System.Windows;

namespace BrileRa.ViewModel
{
    /// <summary>
    /// This class contains static references to all the view models in the
    /// application and provides an entry point for the bindings.
    /// </summary>
    public class ViewModelLocator
    {
        /// <summary>
        /// Initializes a new instance of the ViewModelLocator class.
        /// </summary>
        public ViewModelLocator()
        {
            // Registration only records the type; SimpleIoc creates each instance on its first
            // GetInstance call, running that view model's constructor then.
            SimpleIoc.Default.Register<MainViewModel>();
            SimpleIoc.Default.Register<NonClientAreaViewModel>();
            SimpleIoc.Default.Register<DialogViewModel>();
            SimpleIoc.Default.Register<ProgressViewModel>();

            SimpleIoc.Default.Register<CameraViewModel>();
            SimpleIoc.Default.Register<DisplayViewModel>();
            SimpleIoc.Default.Register<ModuleViewModel>();
            SimpleIoc.Default.Register<HandleViewModel>();
            SimpleIoc.Default.Register<RecordViewModel>();
            SimpleIoc.Default.Register<QueueViewModel>();

            SimpleIoc.Default.Register<PhotographModuleViewModel>();
            SimpleIoc.Default.Register<DocumentModuleViewModel>();
            SimpleIoc.Default.Register<BarcodeModuleViewModel>();
            SimpleIoc.Default.Register<WhiteboardModuleViewModel>();
            SimpleIoc.Default.Register<BookModuleViewModel>();
            SimpleIoc.Default.Register<InvoiceModuleViewModel>();
            SimpleIoc.Default.Register<UploadModuleViewModel>();
            SimpleIoc.Default.Register<MeasureModuleViewModel>();
            SimpleIoc.Default.Register<FullScreenViewModel>();
            SimpleIoc.Default.Register<WatermarkSettingsViewModel>();
            SimpleIoc.Default.Register<ConfigureWindowViewModel>();
            SimpleIoc.Default.Register<OCRProcessingViewModel>();
        }

        /// <summary>
        /// Each read builds a new Lazy and looks up the application resource keyed
        /// viewModelLocator, so the result is whichever locator the XAML resources hold, or null
        /// when that key is missing or holds another type.
        /// </summary>
        public static ViewModelLocator Instance => 
            new Lazy<ViewModelLocator>(() => Application.Current.TryFindResource("viewModelLocator") as ViewModelLocator).Value;

        public MainViewModel Main => SimpleIoc.Default.GetInstance<MainViewModel>();
        /// <summary>
        /// NoUser resolves NonClientAreaViewModel; binding paths must use these property names, not
        /// the type names.
        /// </summary>
        public NonClientAreaViewModel NoUser => SimpleIoc.Default.GetInstance<NonClientAreaViewModel>();
        public DialogViewModel Dialog => SimpleIoc.Default.GetInstance<DialogViewModel>();
        public ProgressViewModel Progress => SimpleIoc.Default.GetInstance<ProgressViewModel>();

        public CameraViewModel Camera => SimpleIoc.Default.GetInstance<CameraViewModel>();
        public DisplayViewModel Display => SimpleIoc.Default.GetInstance<DisplayViewModel>();
        public ModuleViewModel Module => SimpleIoc.Default.GetInstance<ModuleViewModel>();
        public HandleViewModel Handle => SimpleIoc.Default.GetInstance<HandleViewModel>();
        public RecordViewModel Record => SimpleIoc.Default.GetInstance<RecordViewModel>();
        public QueueViewModel Queue => SimpleIoc.Default.GetInstance<QueueViewModel>();

        /// <summary>
        /// Module view models resolved below are created only when first read, so their
        /// constructors, and any failure in them, happen at that moment.
        /// </summary>
        public PhotographModuleViewModel Photograph => SimpleIoc.Default.GetInstance<PhotographModuleViewModel>();
        public DocumentModuleViewModel Document => SimpleIoc.Default.GetInstance<DocumentModuleViewModel>();
        public BarcodeModuleViewModel Barcode => SimpleIoc.Default.GetInstance<BarcodeModuleViewModel>();
        public WhiteboardModuleViewModel Whiteboard => SimpleIoc.Default.GetInstance<WhiteboardModuleViewModel>();
        public BookModuleViewModel Book => SimpleIoc.Default.GetInstance<BookModuleViewModel>();
        public InvoiceModuleViewModel Invoice => SimpleIoc.Default.GetInstance<InvoiceModuleViewModel>();
        public UploadModuleViewModel Upload => SimpleIoc.Default.GetInstance<UploadModuleViewModel>();
        public MeasureModuleViewModel Measure => SimpleIoc.Default.GetInstance<MeasureModuleViewModel>();

        public WatermarkSettingsViewModel WatermarkSettings => SimpleIoc.Default.GetInstance<WatermarkSettingsViewModel>();
        public FullScreenViewModel FullScreen => SimpleIoc.Default.GetInstance<FullScreenViewModel>();
        public ConfigureWindowViewModel Configure => SimpleIoc.Default.GetInstance<ConfigureWindowViewModel>();
        public OCRProcessingViewModel OCRProcessing => SimpleIoc.Default.GetInstance<OCRProcessingViewModel>();

        /// <summary>
        /// Set when a module's first initialization failed.
        /// </summary>
        public bool ExceptionStatus { get; set; }

    }
}
