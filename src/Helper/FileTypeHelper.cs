/*
 * Classifies a path into a FileType by its lower-cased suffix, testing the FormatKey lists in a
 * fixed order, and maps each FileType to a default thumbnail from DefaultThumbnails. Only a file
 * that exists is also checked for its attributes; a path that does not exist is classified by its
 * name alone. The suffix tests never open or read the file.
 */
using System;
using System.Linq;
using System.Windows.Media;
using System.IO;
using BrileRa.Enums;
using BrileRa.Consts;

namespace BrileRa.Helper
{
    public static class FileTypeHelper
    {
        /// <summary>
        /// The first matching category wins, in the order picture, text, PDF, Word, video, Excel,
        /// PPT, Epub, so a suffix present in two lists is reported as the earlier one. A null path
        /// makes File.Exists return false and then throws from ToLowerInvariant inside CheckImage.
        /// </summary>
        public static FileType CheckFileType(string path)
        {
            if (File.Exists(path))
            {
                // The attributes must equal exactly Hidden plus Archive; a file that also carries
                // ReadOnly or any other flag is not caught here and goes on to the suffix checks.
                if (File.GetAttributes(path) == (FileAttributes.Hidden | FileAttributes.Archive))
                    return FileType.Unknown;
                else if (CheckImage(path))
                    return FileType.Picture;
                else if (CheckText(path))
                    return FileType.Text;
                else if (CheckPDF(path))
                    return FileType.PDF;
                else if (CheckWord(path))
                    return FileType.Word;
                else if (CheckVideo(path))
                    return FileType.Video;
                else if (CheckExcel(path))
                    return FileType.Excel;
                else if (CheckPPT(path))
                    return FileType.PPT;
                else if (CheckEpub(path))
                    return FileType.Epub;
                // Reached when no list holds a matching suffix, for example a path without an
                // extension.
                return FileType.Unknown;
            }
            else
            {
                // Same order as the branch above, but without the attribute test, since a missing
                // file has no attributes to read.
                if (CheckImage(path))
                    return FileType.Picture;
                else if (CheckText(path))
                    return FileType.Text;
                else if (CheckPDF(path))
                    return FileType.PDF;
                else if (CheckWord(path))
                    return FileType.Word;
                else if (CheckVideo(path))
                    return FileType.Video;
                else if (CheckExcel(path))
                    return FileType.Excel;
                else if (CheckPPT(path))
                    return FileType.PPT;
                else if (CheckEpub(path))
                    return FileType.Epub;
                return FileType.Unknown;
            }

        }

        /// <summary>
        /// The same test as the loop-based checks below, written with Any.
        /// </summary>
        public static bool CheckEpub(string path)
        {
            // Suffixes are matched against the lower-cased path with EndsWith, as FormatKey's
            // entries are lower case.
            return FormatKey.SUPPORTEPUBFORMATS.Any(s => path.ToLowerInvariant().EndsWith(s));
        }
        /// <summary>
        /// Lower-cases the whole path on each iteration and returns on the first matching suffix;
        /// an empty list gives false.
        /// </summary>
        public static bool CheckText(string path)
        {
            foreach (var textFormat in FormatKey.SUPPORTTEXTFORMATS)
                if (path.ToLowerInvariant().EndsWith(textFormat))
                    return true;

            return false;
        }

        /// <summary>
        /// Tried first by CheckFileType, so a suffix in the picture list decides the type before
        /// any other list is tried.
        /// </summary>
        public static bool CheckImage(string path)
        {
            foreach (var picFormat in FormatKey.SUPPORTPICTUREFORMATS)
                if (path.ToLowerInvariant().EndsWith(picFormat))
                    return true;

            return false;
        }
        /// <summary>
        /// Public like CheckImage and CheckText, so it can be called on its own without the
        /// ordering of CheckFileType.
        /// </summary>
        public static bool CheckPDF(string path)
        {
            foreach (var pdfFormat in FormatKey.SUPPORTPDFFORMATS)
                if (path.ToLowerInvariant().EndsWith(pdfFormat))
                    return true;

            return false;
        }
        /// <summary>
        /// The Word, video, Excel and PPT checks are private and reachable only through
        /// CheckFileType, after the picture, text and PDF checks have failed.
        /// </summary>
        private static bool CheckWord(string path)
        {
            foreach (var wordtFormat in FormatKey.SUPPORTWORDFORMATS)
                if (path.ToLowerInvariant().EndsWith(wordtFormat))
                    return true;

            return false;
        }
        private static bool CheckVideo(string path)
        {
            foreach (var videoFormat in FormatKey.SUPPORTVIDEOFORMATS)
                if (path.ToLowerInvariant().EndsWith(videoFormat))
                    return true;

            return false;
        }
        private static bool CheckExcel(string path)
        {
            foreach (var excelFormat in FormatKey.SUPPORTEXCELFORMATS)
                if (path.ToLowerInvariant().EndsWith(excelFormat))
                    return true;

            return false;
        }

        private static bool CheckPPT(string path)
        {
            foreach (var pptFormat in FormatKey.SUPPORTPPTFORMATS)
                if (path.ToLowerInvariant().EndsWith(pptFormat))
                    return true;

            return false;
        }
        /// <summary>
        /// Unknown and any value without its own case, such as Text, fall back to TextThumbnail;
        /// Error gets ErrorThumbnail.
        /// </summary>
        public static ImageSource LoadDefaultThumbnail(FileType formatType)
        {
            switch (formatType)
            {
                case FileType.Video:
                    {
                        return DefaultThumbnails.VideoThumbnail;
                    }
                case FileType.PPT:
                    {
                        return DefaultThumbnails.PPTThumbnail;
                    }
                case FileType.Excel:
                    {
                        return DefaultThumbnails.ExcelThumbnail;
                    }
                case FileType.Word:
                    {
                        return DefaultThumbnails.WordThumbnail;
                    }
                case FileType.Picture:
                    {
                        return DefaultThumbnails.PictureThumbnail;
                    }
                case FileType.PDF:
                    {
                        return DefaultThumbnails.PDFThumbnail;
                    }
                case FileType.Epub:
                    {
                        return DefaultThumbnails.EPubThumbnail;
                    }
                case FileType.Unknown:
                    {
                        return DefaultThumbnails.TextThumbnail;
                    }
                case FileType.Error:
                    {
                        return DefaultThumbnails.ErrorThumbnail;
                    }
                default:
                    {
                        return DefaultThumbnails.TextThumbnail;
                    }
            }
        }
    }
}
