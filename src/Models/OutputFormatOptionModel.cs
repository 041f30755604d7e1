/*
 * Wraps an output file format as a bindable option with a numeric key, a visibility flag and a
 * label from the enum's ValueString extension. Factories build the lists for each context: general
 * images, documents, OCR, barcode, whiteboard and upload. Keys number each list from 1 in order,
 * so the same format can carry different keys across lists, and the standalone default pairs JPG
 * with Key 1.
 */
using BrileRa.Enums;
using BrileRa.Extension;
using System.Collections.ObjectModel;
using System.Windows;

namespace BrileRa.Models
{
    public class OutputFormatOptionModel : BaseOptionModel
    {
        private OutputFormat mOutputFormatMode;
        /// <summary>
        /// Position of the entry within the list that created it, starting at 1; for example JPG is
        /// 3 in every list except the upload list, where it is 1.
        /// </summary>
        private int mKey;
        /// <summary>
        /// No factory sets this, so every created option keeps default(Visibility), which is
        /// Visible, until a caller changes it.
        /// </summary>
        private Visibility mIsVisible;
        public OutputFormat OutputFormatMode
        {
            get { return mOutputFormatMode; }
            set
            {
                mOutputFormatMode = value;
                RaisePropertyChanged(() => OutputFormatMode);
            }
        }

        public int Key
        {
            get { return mKey; }
            set
            {
                mKey = value;
                RaisePropertyChanged(() => Key);
            }
        }

        public Visibility IsVisible
        {
            get { return mIsVisible; }
            set
            {
                mIsVisible = value;
                RaisePropertyChanged(() => IsVisible);
            }
        }

        /// <summary>
        /// Hides the base DisplayName and follows OutputFormatMode on each read.
        /// </summary>
        public string DisplayName
        {
            get { 
                return OutputFormatMode.ValueString(); 
            }            
        }

        /// <summary>
        /// Key 1 here matches JPG's key only in the upload list; elsewhere Key 1 is BMP, so locate
        /// the default in a list by OutputFormatMode.
        /// </summary>
        public static OutputFormatOptionModel CreateOptionModel()
        {
            return new OutputFormatOptionModel() { Key = 1, OutputFormatMode = OutputFormat.JPG };
        }

        /// <summary>
        /// The four image formats BMP, PNG, JPG and TIF, keyed 1 to 4; the document, OCR and
        /// whiteboard lists keep these same keys for them.
        /// </summary>
        public static ObservableCollection<OutputFormatOptionModel> CreateOptionModels()
        {
            return new ObservableCollection<OutputFormatOptionModel>() {
            new OutputFormatOptionModel(){ Key = 1, OutputFormatMode = OutputFormat.BMP},
            new OutputFormatOptionModel(){ Key = 2, OutputFormatMode = OutputFormat.PNG},
            new OutputFormatOptionModel(){ Key = 3, OutputFormatMode = OutputFormat.JPG},
            new OutputFormatOptionModel(){ Key = 4, OutputFormatMode = OutputFormat.TIF}};
        }
        /// <summary>
        /// The general list plus PDF as Key 5.
        /// </summary>
        public static ObservableCollection<OutputFormatOptionModel> CreateDocumentDefaultOptionModels()
        {
            return new ObservableCollection<OutputFormatOptionModel>() {
            new OutputFormatOptionModel(){ Key = 1, OutputFormatMode = OutputFormat.BMP},
            new OutputFormatOptionModel(){ Key = 2, OutputFormatMode = OutputFormat.PNG},
            new OutputFormatOptionModel(){ Key = 3, OutputFormatMode = OutputFormat.JPG},
            new OutputFormatOptionModel(){ Key = 4, OutputFormatMode = OutputFormat.TIF},
            new OutputFormatOptionModel(){ Key = 5, OutputFormatMode = OutputFormat.PDF}};
        }
        /// <summary>
        /// Eight entries keyed 1 to 8; with more set, PDF_Searchable and PDF_Text are appended as 9
        /// and 10, giving ten, while the default false gives eight.
        /// </summary>
        public static ObservableCollection<OutputFormatOptionModel> CreateDocumentOCROptionModels(bool more = false)
        {
            var values = new ObservableCollection<OutputFormatOptionModel>() {
            new OutputFormatOptionModel(){ Key = 1, OutputFormatMode = OutputFormat.BMP},
            new OutputFormatOptionModel(){ Key = 2, OutputFormatMode = OutputFormat.PNG},
            new OutputFormatOptionModel(){ Key = 3, OutputFormatMode = OutputFormat.JPG},
            new OutputFormatOptionModel(){ Key = 4, OutputFormatMode = OutputFormat.TIF},
            new OutputFormatOptionModel(){ Key = 5, OutputFormatMode = OutputFormat.PDF},
            new OutputFormatOptionModel(){ Key = 6, OutputFormatMode = OutputFormat.Text},
            new OutputFormatOptionModel(){ Key = 7, OutputFormatMode = OutputFormat.Excel},
            new OutputFormatOptionModel(){ Key = 8, OutputFormatMode = OutputFormat.Word},};
            if (more)
            {
                values.Add(new OutputFormatOptionModel() { Key = 9, OutputFormatMode = OutputFormat.PDF_Searchable });
                values.Add(new OutputFormatOptionModel() { Key = 10, OutputFormatMode = OutputFormat.PDF_Text });
            }

            return values; 
        }
        /// <summary>
        /// Drops TIF, so PDF moves to Key 4 and Text to 5, one lower than in the OCR list; each
        /// _JPG variant follows its base format.
        /// </summary>
        public static ObservableCollection<OutputFormatOptionModel> CreateBarcodeOptionModels()
        {
            return new ObservableCollection<OutputFormatOptionModel>() {
            new OutputFormatOptionModel(){ Key = 1, OutputFormatMode = OutputFormat.BMP},
            new OutputFormatOptionModel(){ Key = 2, OutputFormatMode = OutputFormat.PNG},
            new OutputFormatOptionModel(){ Key = 3, OutputFormatMode = OutputFormat.JPG},
            new OutputFormatOptionModel(){ Key = 4, OutputFormatMode = OutputFormat.PDF},
            new OutputFormatOptionModel(){ Key = 5, OutputFormatMode = OutputFormat.Text},
            new OutputFormatOptionModel(){ Key = 6, OutputFormatMode = OutputFormat.Text_JPG},
            new OutputFormatOptionModel(){ Key = 7, OutputFormatMode = OutputFormat.Excel},
            new OutputFormatOptionModel(){ Key = 8, OutputFormatMode = OutputFormat.Excel_JPG}};
        }
        /// <summary>
        /// Image formats keep keys 1 to 4 as in the general list, and the three video formats
        /// follow as 5 to 7.
        /// </summary>
        public static ObservableCollection<OutputFormatOptionModel> CreateWhiteboardOptionModels()
        {
            // 格式：存文件用JPG、PNG、TIF、BMP，存视频用MP4、FLV、AVI
            return new ObservableCollection<OutputFormatOptionModel>() {
            new OutputFormatOptionModel(){ Key = 1, OutputFormatMode = OutputFormat.BMP},
            new OutputFormatOptionModel(){ Key = 2, OutputFormatMode = OutputFormat.PNG},
            new OutputFormatOptionModel(){ Key = 3, OutputFormatMode = OutputFormat.JPG},
            new OutputFormatOptionModel(){ Key = 4, OutputFormatMode = OutputFormat.TIF},
            new OutputFormatOptionModel(){ Key = 5, OutputFormatMode = OutputFormat.AVI},
            new OutputFormatOptionModel(){ Key = 6, OutputFormatMode = OutputFormat.MP4},
            new OutputFormatOptionModel(){ Key = 7, OutputFormatMode = OutputFormat.FLV} };
        }
        /// <summary>
        /// JPG leads as Key 1, followed by the plain and _JPG variants of Text and Excel; there is
        /// no PDF, PNG, BMP or TIF entry.
        /// </summary>
        public static ObservableCollection<OutputFormatOptionModel> CreateUploadOptionModels()
        {
            return new ObservableCollection<OutputFormatOptionModel>() {
            new OutputFormatOptionModel(){ Key = 1, OutputFormatMode = OutputFormat.JPG},
            new OutputFormatOptionModel(){ Key = 2, OutputFormatMode = OutputFormat.Text},
            new OutputFormatOptionModel(){ Key = 3, OutputFormatMode = OutputFormat.Text_JPG},
            new OutputFormatOptionModel(){ Key = 4, OutputFormatMode = OutputFormat.Excel},
            new OutputFormatOptionModel(){ Key = 5, OutputFormatMode = OutputFormat.Excel_JPG}};
        }
    }
}
