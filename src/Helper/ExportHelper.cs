using DorlanoScan.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.IO;
using DorlanoScan.Engine;
using BrileRa.Enums;
using BrileRa.Models;
using BrileRa.ViewModel;
using BrileRa.ViewForms;
using HandyControl.Controls;
using HandyControl.Tools.Extension;
using BrileRa.Properties.Languages;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;

namespace BrileRa.Helper
{
    /*
     * Description: The class about exporting file, include connverting PDF, TIFF, OCR
     * Input: source file path, target file path and the capture model that are the condition of exporting
     * Output: soure file and target file
     */
    public class ExportHelper
    {
        /*
         * Flag bit: is ocr excuting successful
         */
        public static bool isProcessSuccessed = true;

       

        /// <summary>
        /// Checked in EndExport to suppress the failure warning, then reset to false there; nothing
        /// shown sets it to true.
        /// </summary>
        private static bool isPDFCompressException;


        /*
         * The entrance of exporting funcion
         * SrcPathList: source file path list
         * CaptureModel: the capture setting, include the type of the target exported file
         * IsShowProcess: is or not show export process(dialog)
         * Output: is or not export successfully
         */
        public static bool Export(List<string> srcPathList, CaptureModel captureModel, bool isShowProcess) {
            bool success = true;
            try {
                // Try to stop capture
                DispatcherHelper.UIDispatcher.Invoke(() => ViewModelLocator.Instance.Camera.PauseDevice(true));

                OutputImageModel outputInfo = captureModel.OutputInfo;
                string desPath;

                // Process dialog is shown
                if (isShowProcess) {
                    // When converting image, just copy image
                    if (captureModel.IsImage && captureModel.OutputInfo.OutputFormat != OutputFormat.TIF) {
                        // Returns as soon as the work is queued, so the true result does not mean
                        // the images were saved.
                        success = ExportImages(srcPathList, captureModel);

                        return success;
                    }

                    // Export document
                    desPath = "";
                    // A destination is only generated when none was given, and it is written back
                    // to the model so later steps see the same path.
                    if (string.IsNullOrEmpty(captureModel.DstPath)) {
                        // Set desPath
                        FileExtension fileExtension = new FileExtension();
                        // Multi-page formats ask for a different extension than single-file ones.
                        string ext = FileHelper.CheckIsMultiOutputFormat(outputInfo.OutputFormat) ? fileExtension.GetExtensionNameFromType(outputInfo.OutputFormat, true) : fileExtension.GetExtensionNameFromType(outputInfo.OutputFormat, false);
                        // An unknown format yields no extension; capture is resumed here because
                        // the dialog path never started.
                        if (string.IsNullOrEmpty(ext)) {
                            ViewModelLocator.Instance.Camera.PauseDevice(false);

                            return false;
                        }
                        desPath = PathHelper.CreateFileFullPath( captureModel, ext);
                        captureModel.DstPath = desPath;
                    } else {
                        desPath = captureModel.DstPath;
                    }

                    // Export
                    success = ExportDocument(srcPathList, desPath, captureModel);

                    return success;
                }

                // Export file direactly

                switch (outputInfo.OutputFormat) {
                    case OutputFormat.PDF:
                        success = ConvertPdfHelper.Processing(srcPathList.ToArray(), captureModel.DstPath, GetPDFQuality(captureModel.CompressionType), null);
                        break;

                    default:
                        FileExportFormat format = FileExportFormat.Pdf;
                        PDFExportMode mode = PDFExportMode.Image;
                        // Formats not listed keep the defaults, plain PDF with image mode.
                        switch (outputInfo.OutputFormat) { // OCR coverting
                            case OutputFormat.PDF_Searchable:
                                format = FileExportFormat.Pdf;
                                mode = PDFExportMode.ImageTextOverlapping;
                                break;

                            case OutputFormat.PDF_Text:
                                format = FileExportFormat.Pdf;
                                mode = PDFExportMode.Text;
                                break;

                            case OutputFormat.Text:
                                format = FileExportFormat.Txt;
                                break;

                            case OutputFormat.Word:
                                format = FileExportFormat.Word;
                                break;

                            case OutputFormat.Excel:
                                format = FileExportFormat.Excel;
                                break;
                        }

                        // Memory is trimmed before OCR, which is the heavier conversion.
                        NativeMethods.TrimMemoryUse();
                        success = ConvertOcrHelper.Processing(srcPathList.ToArray(), captureModel.DstPath, captureModel.Language, format, mode, null);
                        break;
                }

                ViewModelLocator.Instance.Camera.PauseDevice(false);

                return success;
            }
            catch (Exception ex) {
                // Capture is resumed on failure too, so the device is not left paused.
                ViewModelLocator.Instance.Camera.PauseDevice(false);

                DebugHelper.WriteException(ex, "ExportHelper");

                success = false;
                return success;
            }
        }


        /*
         * When the converting process includes saving images: Convert src images to target images by the resoultion setting of target image
         * SrcPathList: source images path
         * CaptureModel: the capture setting, include the type of target images
         * Output: whether save images successfully
         */
        static bool ExportImages(List<string> srcPathList, CaptureModel captureModel) {
            bool success = true;

            Dialog dialog = HandyControl.Controls.Dialog.Show<ProgressDialogs>(MessageToken.MainWindow);
            dialog.Initialize<ProgressViewModel>(vm => {
                vm.Message = LangProvider.Instance.ProcessingTips;
                vm.MaxCount = 1;
                vm.ProIndex = 0;
            });

            // Images are processed on a worker thread; the continuation runs even if that work
            // throws and always resumes capture and closes the dialog on the UI thread.
            Task.Factory.StartNew(() => {
                ProcessingImages(srcPathList, captureModel, dialog);
            }).ContinueWith((task) => DispatcherHelper.UIDispatcher.Invoke(() => {
                // Close dialog
                ViewModelLocator.Instance.Camera.PauseDevice(false);
                dialog.Close();
                // Forces command CanExecute to be re-evaluated now that the export has ended.
                CommandManager.InvalidateRequerySuggested();
            }));
            return success;

        }


        /*
         * When converting src file to target file: plus the file conveting function
         * SrcPathList: source file path list
         * DesPath: Target export file path
         * CaptureModel: the capture setting, include the type of target file
         * Output: is or not export successfully
         */
        static bool ExportDocument(List<string> srcPathList, string desPath, CaptureModel captureModel) {
            bool success = true;

            // Show process dialog
            Dialog dialog = HandyControl.Controls.Dialog.Show<ProgressDialogs>(MessageToken.MainWindow);
            dialog.Initialize<ProgressViewModel>(vm => {
                vm.Message = LangProvider.Instance.ProcessingTips;
                vm.MaxCount = 1;
                vm.ProIndex = 0;
            });

            SetPDFCompression(captureModel.OutputInfo.OutputFormat, captureModel.IsUseIHQC, captureModel.CompressionType);

            // Export file
            Task.Factory.StartNew(() => {
                try {
                    // Convert document
                    ExcuteExport(captureModel.OutputInfo.OutputFormat, srcPathList, desPath, captureModel.CompressionType, captureModel.Language, dialog);
                   

                }
                catch (Exception ex) {
                    DebugHelper.WriteException(ex, "ExportHelper");
                    isProcessSuccessed = false;
                }
            }).ContinueWith((task) => {
                EndExport(captureModel.Navigation, dialog, desPath, srcPathList);
            });

            return success;
        }


        /*
         * To convert target file: switch the various file converion method by export type
         * OutputFormat: the type of target file
         */
        public static void ExcuteExport(OutputFormat outputFormat, List<string> srcList, string dstPath, Compression compression, string language, Dialog dialog) {
            // Shared static flag, reset at the start of every run; concurrent exports would
            // overwrite each other's result.
            isProcessSuccessed = true;

            #region Format Export
            FileExportFormat format = FileExportFormat.Pdf;
            PDFExportMode mode = PDFExportMode.Image;
            switch (outputFormat) {
                case OutputFormat.None:
                    return;

                case OutputFormat.PDF:
                    // The callback runs on the converter's thread, so progress updates are
                    // marshalled to the UI dispatcher.
                    if (ConvertPdfHelper.Processing(srcList.ToArray(), dstPath, GetPDFQuality(compression), (index) => {
                        DispatcherHelper.UIDispatcher.Invoke(() => {
                            dialog.Initialize<ProgressViewModel>(vm => {
                                vm.Message = string.Format(LangProvider.Instance.ExportTips, index, srcList.Count());
                                vm.MaxCount = srcList.Count();
                                vm.ProIndex = index;
                            });
                        });
                    })) {
                        // Only a successful conversion is added to the file history; a failure
                        // just clears the success flag.
                        AddFolder( dstPath, false);
                        return;
                    }

                    isProcessSuccessed = false;
                    return;

                case OutputFormat.TIF:
                    if (ConvertTiffHelper.Processing(srcList.ToArray(), dstPath, (index) => {
                        DispatcherHelper.UIDispatcher.Invoke(() => {
                            dialog.Initialize<ProgressViewModel>(vm => {
                                vm.Message = string.Format(LangProvider.Instance.ExportTips, index, srcList.Count());
                                vm.MaxCount = srcList.Count();
                                vm.ProIndex = index;
                            });
                        });
                    })) {
                        AddFolder(dstPath, false);
                        return;
                    }

                    isProcessSuccessed = false;
                    return;

                case OutputFormat.PDF_Searchable:
                    format = FileExportFormat.Pdf;
                    mode = PDFExportMode.ImageTextOverlapping;
                    break;

                case OutputFormat.PDF_Text:
                    format = FileExportFormat.Pdf;
                    mode = PDFExportMode.Text;
                    break;

                case OutputFormat.Text:
                    format = FileExportFormat.Txt;
                    break;

                case OutputFormat.Word:
                    format = FileExportFormat.Word;
                    break;

                case OutputFormat.Excel:
                    format = FileExportFormat.Excel;
                    break;
                    
                    
                // Plain image formats are handled by ExportImages, so there is nothing to convert
                // here.
                case OutputFormat.JPG:
                case OutputFormat.BMP:
                case OutputFormat.PNG:
                    return;
            }

            #endregion

            NativeMethods.TrimMemoryUse();
            if (ConvertOcrHelper.Processing(srcList.ToArray(), dstPath, language, format, mode, (index) => {
                DispatcherHelper.UIDispatcher.Invoke(() => {
                    dialog.Initialize<ProgressViewModel>(vm => {
                        vm.Message = string.Format(LangProvider.Instance.ExportTips, index, srcList.Count());
                        vm.MaxCount = srcList.Count();
                        vm.ProIndex = index;
                    });
                });
            })) {
                AddFolder(dstPath, false);
                return;
            }

            isProcessSuccessed = false;
        }


        /*
         * The tasks to execute after ocr finishing : the method is used for close dialog, and show the warning infomation
         * navigation:The current screen navigation
         * dailog:The dialog of ocr refining
         * dstPath:The target file path of ocr
         * srcList:The source file list to convert to target file
         */
        public static void EndExport(ModuleType navigation, Dialog dialog, string dstPath, List<string> srcList) {
            DispatcherHelper.UIDispatcher.Invoke(() => {
                try {
                    ViewModelLocator.Instance.Camera.PauseDevice(false);
                    dialog.Close();
                    CommandManager.InvalidateRequerySuggested();

                    // The warning is shown once, then the flag is set back to true for the next
                    // export.
                    if (!isProcessSuccessed && !isPDFCompressException) {
                        Growl.Warning(LangProvider.Instance.OCRWarningInfo);
                        isProcessSuccessed = true;
                    }
                    isPDFCompressException = false;
                }
                catch (Exception ex) {
                    DebugHelper.WriteException(ex);
                    isPDFCompressException = false;
                    return;
                }
            });
        }


        /*
         * The tasks to execute concurrent: include copy src images to target choices, export target images
         * SrcPathList: source file path list
         * CaptureModel: a model include image setting to export
         * Output: save src images to target folder 
         */
        static void ProcessingImages(List<string> SrcPathList, CaptureModel captureModel, Dialog dialog) {
            // A file that fails is logged and skipped without a progress update, so the count can
            // stop short of the total.
            for (int i = 0; i < SrcPathList.Count(); i++) {
                try {
                    AddFolder(ImageOutputFormatService.ImageOutputFormatByPath(SrcPathList[i], captureModel.CurrentModuleFolderPath, 
                        captureModel.OutputInfo.Prefix, captureModel.OutputInfo.NameFormat, captureModel.CompressionType, captureModel.OutputInfo.OutputFormat,
                        captureModel.xDPI, captureModel.yDPI), true);
                }
                catch (Exception ex) {
                    DebugHelper.WriteException(ex);

                    continue;
                }

                DispatcherHelper.UIDispatcher.Invoke(() => {
                    dialog.Initialize<ProgressViewModel>(vm => {
                        // Progress is one-based: after the first of 4 files the text shows 1 of 4.
                        vm.Message = string.Format(LangProvider.Instance.ExportTips, i + 1, SrcPathList.Count());
                        vm.MaxCount = SrcPathList.Count();
                        vm.ProIndex = (i + 1);
                    });
                });
            }
        }


        /*
         * Convert the conpression type enum to relative value for ocr.
         * CompressionType:Compression Type enum(Compression.Hight/Standard/Low/Disable_IHQC) 
         * Output:Back a relative image quilty value representing the compression level
         */
        public static int GetPDFQuality(Enums.Compression compressionType) {
            int quality = 75;
            switch (compressionType) {
                case Enums.Compression.High:
                    quality = 50;
                    break;

                case Enums.Compression.Standard:
                    quality = 75;
                    break;

                case Enums.Compression.Low:
                    quality = 90;
                    break;

                case Enums.Compression.Disable_IHQC:
                    quality = 100;
                    break;
            }

            return quality;
        }


        /*
         * Set whether the target file is compressed, and the way of compression: This only work for ocr PDF file
         * IsIHQC:choice whether compress prarameter
         * CompressionType: if IsIHQC is true, it is specific compression level 
         */
        public static void SetPDFCompression(Enums.OutputFormat outputFormat, bool isIHQC, Compression compressionType) {
            // Only searchable PDF is considered here; every other format returns at once.
            if (outputFormat != Enums.OutputFormat.PDF_Searchable)
                return;

            if (isIHQC && (compressionType == Compression.Disable_IHQC)) {
                return;
            }
            else {
                switch (compressionType) {
                    case Enums.Compression.Standard:
                        break;
                    case Enums.Compression.Low:
                        break;
                    case Enums.Compression.High:
                        break;
                }
            }
        }

        /*
         * After export file to system, add it to the record when it is not in the current record folder
         */
        public static void AddFolder(string desPath, bool isImage) {
            var fullPath = Path.GetFullPath(desPath);

            // A path equal to the current record folder is not added to the history; the
            // comparison is an exact ordinal string compare of the full path.
            if (ViewModelLocator.Instance.Record.RecordParameter.CurrentFolderPath.CompareTo(fullPath)!=0) {
                DispatcherHelper.UIDispatcher.Invoke(() => {
                    // The history item is built and sent on the UI thread because record listeners
                    // update the view.
                    var addItemArgs = new RecordAddItemEventArg(string.Empty);
                    addItemArgs.InitalizationWhenExistFile(desPath, isImage);
                    Messenger.Default.Send(addItemArgs, MessageToken.RecordAddItem);
                });
            }
        }
    }
}
