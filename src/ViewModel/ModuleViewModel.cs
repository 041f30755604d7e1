/*
 * Backs the module selection bar. It exposes visibility flags for some module entries and guide
 * info whose values live in static GuideHelper fields. A RadioButton's Tag string is turned into a
 * ModuleType and broadcast as a ModuleHandleChanged message, which HandleViewModel turns into its
 * selected module. The Book entry's visibility follows the AutoFocusStatusChanged messages. A
 * separate command opens the OCR window as a modal dialog.
 */
using BrileRa.Controls;
using BrileRa.Enums;
using BrileRa.Helper;
using BrileRa.Models;
using System.Windows;
using System.Windows.Controls;
using BrileRa.ViewForms.SubForms;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;

namespace BrileRa.ViewModel
{
    public class ModuleViewModel : ViewModelBase
    {
        private Visibility _photographModuleVisibility;

        public Visibility PhotographModuleVisibility
        {
            get { return _photographModuleVisibility; }
            set
            {
                _photographModuleVisibility = value;
                RaisePropertyChanged(() => PhotographModuleVisibility);
            }
        }

        private Visibility _barcodeModuleVisibility;

        public Visibility BarcodeModuleVisibility
        {
            get { return _barcodeModuleVisibility; }
            set
            {
                _barcodeModuleVisibility = value;
                RaisePropertyChanged(() => BarcodeModuleVisibility);
            }
        }

        private Visibility _whiteboardModuleVisibility;

        public Visibility WhiteboardModuleVisibility
        {
            get { return _whiteboardModuleVisibility; }
            set
            {
                _whiteboardModuleVisibility = value;
                RaisePropertyChanged(() => WhiteboardModuleVisibility);
            }
        }

        private Visibility _bookModuleVisibility;

        public Visibility BookModuleVisibility
        {
            get { return _bookModuleVisibility; }
            set
            {
                _bookModuleVisibility = value;
                RaisePropertyChanged(() => BookModuleVisibility);
            }
        }


        /// <summary>
        /// The guide properties read and write static GuideHelper fields, so every instance shares
        /// the values. A set raises the change notification only on the instance that was written
        /// through.
        /// </summary>
        public GuideInfo PhotographModuleGuide
        {
            get { return GuideHelper.photographModuleGuide; }
            set
            {
                GuideHelper.photographModuleGuide = value;
                RaisePropertyChanged(() => PhotographModuleGuide);
            }
        }

        public GuideInfo DocumentModuleGuide
        {
            get { return GuideHelper.documentModuleGuide; }
            set
            {
                GuideHelper.documentModuleGuide = value;
                RaisePropertyChanged(() => DocumentModuleGuide);
            }
        }

        public GuideInfo BarcodeModuleGuide
        {
            get { return GuideHelper.barcodeModuleGuide; }
            set
            {
                GuideHelper.barcodeModuleGuide = value;
                RaisePropertyChanged(() => BarcodeModuleGuide);
            }
        }

        public GuideInfo WhiteboardModuleGuide
        {
            get { return GuideHelper.whiteboardModuleGuide; }
            set
            {
                GuideHelper.whiteboardModuleGuide = value;
                RaisePropertyChanged(() => WhiteboardModuleGuide);
            }
        }

        public GuideInfo BookModuleGuide
        {
            get { return GuideHelper.bookModuleGuide; }
            set
            {
                GuideHelper.bookModuleGuide = value;
                RaisePropertyChanged(() => BookModuleGuide);
            }
        }


        public ModuleViewModel()
        {
            // The backing fields are assigned directly, so no change notifications are raised
            // here. Barcode and Whiteboard visibility keep the enum default, which is Visible.
            _photographModuleVisibility = Visibility.Collapsed;
            _bookModuleVisibility = Visibility.Collapsed;
            // The Book entry's starting visibility comes from the advertise check. After that it
            // is driven only by the message below.
            BookModuleVisibility = AdvertiseHelper.CheckAdvertiseUpdate()
                ? Visibility.Visible
                : Visibility.Collapsed;
            // A true auto-focus status shows the Book entry and false hides it.
            Messenger.Default.Register<bool>(this, MessageToken.AutoFocusStatusChanged,
                args => { BookModuleVisibility = args ? Visibility.Visible : Visibility.Collapsed; });
        }

        public RelayCommand<object> ModuleSelectCommand
        {
            get { return new RelayCommand<object>(ModuleSelectHandler, CanModuleSelect); }
        }

        /// <summary>
        /// Parameters that are not RadioButtons are ignored.
        /// </summary>
        private void ModuleSelectHandler(object c)
        {
            RadioButton btn = c as RadioButton;
            if (btn != null)
            {
                // A missing Tag, a non-string Tag or an unrecognised string falls back to
                // Photograph, and the message is still sent.
                ModuleType type = ModuleType.Photograph;
                switch (btn.Tag as string)
                {
                    case "Photograph":
                        type = ModuleType.Photograph;
                        break;
                    case "Document":
                        type = ModuleType.Document;
                        break;
                    case "Barcode":
                        type = ModuleType.Barcode;
                        break;
                    case "Whiteboard":
                        type = ModuleType.Whiteboard;
                        break;
                    case "Book":
                        type = ModuleType.Book;
                        break;
                    case "Invoice":
                        type = ModuleType.Invoice;
                        break;
                    case "Upload":
                        type = ModuleType.Upload;
                        break;
                    case "Measure":
                        type = ModuleType.Measure;
                        break;
                }
                // HandleViewModel.HandleModeChanged listens on this token and swaps its
                // SelectedModule to the matching shared instance.
                Messenger.Default.Send(new ModuleHandleChangedEventArg
                {
                    ModuleType = type,
                }, MessageToken.ModuleHandleChanged);
            }
        }

        private bool CanModuleSelect(object c)
        {
            // Module selection is never disabled.
            return true;
        }

        public RelayCommand OCRButtonCommand
        {
            get { return new RelayCommand(ModuleOCRHandler); }
        }

        private void ModuleOCRHandler()
        {
            // Owned by the main window and opened with ShowDialog, which blocks this handler until
            // the OCR window closes.
            Window window = new OCRProcessingWindow();
            window.Owner = MainWindow.Instance;
            window.ShowDialog();
        }
    }
}
