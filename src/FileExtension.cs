/*
 * Maps between output formats and file extensions without a leading dot. GetExtensionNameFromType
 * turns a format into a lower-case extension, and a flag chooses between the image and document
 * half of the combined formats. GetTypeFromExtensionName goes the other way and yields None for
 * any extension it does not know.
 */
using BrileRa.Enums;

namespace BrileRa
{
    public class FileExtension
    {
        private const string png = "png";

        /// <summary>
        /// The flag selects the image extension for the combined formats, otherwise the document
        /// extension; None takes the same branch as Excel_JPG.
        /// </summary>
        public string GetExtensionNameFromType(OutputFormat outPut, bool isImageOrExcel = false)
        {
            // Stays empty for a format with no case below, so callers must handle an empty
            // extension.
            string Ex = "";
            switch (outPut)
            {
                case OutputFormat.JPG:
                    Ex = "jpg";
                    break;
                case OutputFormat.None:
                case OutputFormat.Excel_JPG:
                    // E.g. Excel_JPG with the flag set gives "jpg", and without it gives "xlsx".
                    Ex = isImageOrExcel ? "jpg" : "xlsx";
                    break;
                case OutputFormat.Text_JPG:
                    Ex = isImageOrExcel ? "jpg" : "txt";
                    break;
                case OutputFormat.PNG:
                    Ex = "png";
                    break;
                case OutputFormat.BMP:
                    Ex = "bmp";
                    break;
                case OutputFormat.TIF:
                    Ex = "tif";
                    break;
                // All three PDF variants share one extension, so the reverse lookup cannot tell
                // them apart and returns plain PDF.
                case OutputFormat.PDF:
                case OutputFormat.PDF_Searchable:
                case OutputFormat.PDF_Text:
                    Ex = "pdf";
                    break;
                case OutputFormat.Text:
                    Ex = "txt";
                    break;
                case OutputFormat.Word:
                    Ex = "docx";
                    break;
                case OutputFormat.Excel:
                    Ex = "xlsx";
                    break;
                case OutputFormat.AVI:
                    Ex = "avi";
                    break;
                case OutputFormat.WMV:
                    Ex = "wmv";
                    break;
                case OutputFormat.FLV:
                    Ex = "flv";
                    break;
                case OutputFormat.MP4:
                    Ex = "mp4";
                    break;
                case OutputFormat.Epub:
                case OutputFormat.Epub_Text:
                    Ex = "epub";
                    break;
            }
            return Ex;
        }

        public OutputFormat GetTypeFromExtensionName(string extension)
        {
            OutputFormat type = OutputFormat.None;
            // Every dot is removed, so ".jpg" and "jpg" both give JPG. A null argument throws
            // here.
            extension = extension.Replace(".", "");
            // Matching is case-sensitive: ".JPG" becomes "JPG", matches no case and yields None.
            // "jpeg", "tiff" and "doc" also yield None.
            switch (extension)
            {
                case "jpg":
                    type = OutputFormat.JPG;
                    break;
                case "png":
                    type = OutputFormat.PNG;
                    break;
                case "bmp":
                    type = OutputFormat.BMP;
                    break;
                case "tif":
                    type = OutputFormat.TIF;
                    break;
                case "pdf":
                    type = OutputFormat.PDF;
                    break;
                case "txt":
                    type = OutputFormat.Text;
                    break;
                case "docx":
                    type = OutputFormat.Word;
                    break;
                case "xlsx":
                    type = OutputFormat.Excel;
                    break;
                case "avi":
                    type = OutputFormat.AVI;
                    break;
                case "wmv":
                    type = OutputFormat.WMV;
                    break;
                case "flv":
                    type = OutputFormat.FLV;
                    break;
                case "mp4":
                    type = OutputFormat.MP4;
                    break;
                // Epub_Text and the combined formats such as Excel_JPG are never returned, because
                // their extensions map to the plain format.
                case "epub":
                    type = OutputFormat.Epub;
                    break;
                default:
                    break;
            }
            return type;
        }
    }
}
