/*
 * Static file utilities for a scan and capture workflow: extension comparison, name checks,
 * collision-free renaming, output-format tests, and copy and delete that never throw. Barcode
 * results are written in two steps: an append first makes sure the target file exists, through
 * NPOIExcelHelper for a workbook or as an empty text file. It writes only when that step reports
 * success. Copy, delete and text-file creation log failures through DebugHelper instead of
 * rethrowing, so callers see no error.
 */
using DorlanoScan.Core;
using DorlanoScan.Engine;
using BrileRa.Enums;
using BrileRa.Models;
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace BrileRa.Helper
{
    public class FileHelper
    {
        /// <summary>
        /// Compares the extensions ordinally, dot included and case-sensitive, so "a.JPG" and
        /// "b.jpg" do not match, while two names without an extension both give "" and match.
        /// </summary>
        public static bool MatchExtentName(string firstName, string lastName)
        {
            var firstExt = Path.GetExtension(firstName);
            var lastExt = Path.GetExtension(lastName);
            return string.Equals(firstExt, lastExt);
        }
        /// <summary>
        /// A null or empty name counts as valid, so callers must reject blanks themselves; a name
        /// longer than maxLength fails before Helpers.CheckFileNameValidity is consulted.
        /// </summary>
        public static bool Valid(string name, int maxLength)
        {
            if (string.IsNullOrEmpty(name))
            {
                return true;
            }
            if (name.Length > maxLength)
            {
                return false;
            }
            return Helpers.CheckFileNameValidity(name);
        }

        /// <summary>
        /// Returns a bare file name, not a full path, that does not yet exist in path, calling
        /// itself with each new candidate until one is free.
        /// </summary>
        public static string CheckRenameRule(string path, string file)
        {
            if (File.Exists(Path.Combine(path, file)))
            {
                string name = Path.GetFileNameWithoutExtension(file);
                string extension = Path.GetExtension(file);
                // Matches a base name ending in a parenthesised number, such as "scan(2)" or
                // "a(1)(2)".
                Regex rx = new Regex(@"^.*(\(\d+\))+$");
                if (rx.Match(name).Success)
                {
                    // Works on the last bracket pair: for "scan(2).jpg", numberStart is 5 and
                    // numberEnd 6, giving nextNumber 3, baseName "scan" and the candidate
                    // "scan(3).jpg"; "a(1)(2)" becomes "a(1)(3)".
                    int numberStart = name.LastIndexOf("(") + 1;
                    int numberEnd = name.LastIndexOf(")");
                    int nextNumber = int.Parse(name.Substring(numberStart, numberEnd - numberStart)) + 1;
                    string baseName = name.Substring(0, numberStart - 1);
                    name = string.Format(@"{0}({1}){2}", baseName, nextNumber, extension);
                    return CheckRenameRule(path, name);
                }
                else
                {
                    // A first collision adds "(1)", so "scan.jpg" becomes "scan(1).jpg" and later
                    // collisions take the numbered branch.
                    name = (name += "(1)") + extension;
                    return CheckRenameRule(path, name);
                }
            }
            return file;
        }

        /// <summary>
        /// True only for the raster formats JPG, TIF, BMP and PNG; every other output format gives
        /// false.
        /// </summary>
        public static bool CheckIsImage(CaptureModel captureModel)
        {
            bool result;
            switch (captureModel.OutputInfo.OutputFormat)
            {
                case OutputFormat.JPG:
                case OutputFormat.TIF:
                case OutputFormat.BMP:
                case OutputFormat.PNG:
                    result = true;
                    break;
                default:
                    result = false;
                    break;
            }
            return result;
        }

        public static void Copy(string srcImage, string destImage)
        {
            try
            {
                // File.Copy without the overwrite flag throws when the destination exists, so the
                // old file is removed first.
                if (File.Exists(destImage))
                {
                    File.Delete(destImage);
                }
                File.Copy(srcImage, destImage);
            }
            catch (Exception ex)
            {
                DebugHelper.WriteException(ex);
            }
        }

        public static bool CheckIsMultiOutputFormat(OutputFormat outputFormat)
        {
            return outputFormat == OutputFormat.PDF_Searchable || outputFormat == OutputFormat.Word;
        }

        public static void DeleteFile(string path)
        {
            try
            {
                // Null, empty and missing paths are skipped without logging.
                if (!string.IsNullOrEmpty(path) && File.Exists(path))
                {
                    File.Delete(path);
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteException(ex);
            }
        }

        /// <summary>
        /// Checks for a file named name in currentFolderPath; an existing file returns true
        /// unopened, otherwise NPOIExcelHelper.CreateExcel's result with the given headers decides.
        /// </summary>
        public static bool CreateExcelFolderWhenNotExist(string currentFolderPath, string name, string[] headers)
        {
            bool result = true;
            string destFileName = Path.Combine(currentFolderPath, name);
            if (!File.Exists(destFileName))
            {
                result = NPOIExcelHelper.CreateExcel(destFileName, headers);
            }
            return result;
        }

        /// <summary>
        /// Writes one barcode with its image path, only after the creation check succeeds.
        /// </summary>
        public static void AppentExcel(string currentFolderPath, string barcode, string imagePath, string name, string[] headers)
        {
            string destFileName = Path.Combine(currentFolderPath, name);
            if (FileHelper.CreateExcelFolderWhenNotExist(currentFolderPath, name, headers))
            {
                NPOIExcelHelper.AppendExcel(destFileName, barcode, imagePath);
            }
        }

        public static void AppentExcel(string currentFolderPath, string[] barcodes, string imagePath, string name, string[] headers)
        {
            string destFileName = Path.Combine(currentFolderPath, name);
            if (FileHelper.CreateExcelFolderWhenNotExist(currentFolderPath, name, headers))
            {
                NPOIExcelHelper.AppendExcel(destFileName, barcodes, imagePath);
            }
        }

        public static bool CreateTxtFolderWhenNotExist(string currentFolderPath, string name)
        {
            bool result = true;
            string destFileName = Path.Combine(currentFolderPath, name);
            if (!File.Exists(destFileName))
            {
                try
                {
                    // Dispose releases the handle at once so AppentText's append stream can open
                    // the file.
                    File.Create(destFileName).Dispose();
                    result = true;
                }
                catch (Exception ex)
                {
                    DebugHelper.WriteException(ex);
                    result = false;
                }
            }
            return result;
        }

        public static void AppentText(string currentFolderPath, string name, string barcode)
        {
            string destFileName = Path.Combine(currentFolderPath, name);
            if (FileHelper.CreateTxtFolderWhenNotExist(currentFolderPath, name))
            {
                try
                {
                    // Each call adds one line at the end; only IOException is caught, so other
                    // exception types reach the caller.
                    using (FileStream fileStream = new FileStream(destFileName, FileMode.Append))
                    {
                        using (StreamWriter streamWriter = new StreamWriter(fileStream, System.Text.Encoding.Default))
                        {
                            streamWriter.WriteLine(barcode);
                        }
                    }
                }
                catch (IOException ex)
                {
                    DebugHelper.WriteException(ex);
                }
            }
        }
    }
}
