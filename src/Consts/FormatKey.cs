/*
 * Lists the supported file extensions for each document category as hash sets, so testing whether
 * an extension belongs to a category is a constant-time lookup. Every entry is lowercase with a
 * leading dot, the form Path.GetExtension returns; the sets use the default case-sensitive string
 * comparer, so a caller must lowercase an extension such as .JPG before testing it.
 */
using System.Collections.Generic;

namespace BrileRa.Consts
{
    /// <summary>
    /// The fields are readonly, which fixes only the references: the sets are exposed as
    /// ICollection, so Add or Remove changes them for every user. As listed, no extension appears
    /// in more than one set, so a lookup gives at most one category, e.g. .et is Excel only.
    /// </summary>
    public class FormatKey
    {
        #region 文本

        /// <summary>
        /// 文本格式
        /// </summary>
        public static readonly ICollection<string> SUPPORTTEXTFORMATS = new HashSet<string>() 
        { 
            ".txt"
        };
        #endregion

        #region 图片
        /// <summary>
        /// 图片格式类型
        /// </summary>
        public static readonly ICollection<string> SUPPORTPICTUREFORMATS = new HashSet<string>() 
        { 
            ".jpg",
            ".gif",
            ".png",
            ".jpeg", 
            ".bmp"
        };
        #endregion

        #region 视频
        /// <summary>
        /// 视频文件类型
        /// </summary>
        public static readonly ICollection<string> SUPPORTVIDEOFORMATS = new HashSet<string>() 
        { 
            ".mp4",
            ".avi",
            ".flv",
            ".wmv"
        };
        #endregion

        #region Word
        /// <summary>
        /// Word格式类型
        /// </summary>
        public static readonly ICollection<string> SUPPORTWORDFORMATS = new HashSet<string>() 
        { 
            ".doc",
            ".docx"
        };
        #endregion

        #region Excel
        /// <summary>
        /// Excel格式类型
        /// </summary>
        public static readonly ICollection<string> SUPPORTEXCELFORMATS = new HashSet<string>() 
        { 
            ".xls",
            ".xlsx",
            ".et"
        };
        #endregion

        #region PPT
        /// <summary>
        /// PPT格式类型
        /// </summary>
        public static readonly ICollection<string> SUPPORTPPTFORMATS = new HashSet<string>() 
        { 
            ".ppt",
            ".pptx"
        };
        #endregion

        #region PDF
        /// <summary>
        /// PDF格式类型
        /// </summary>
        public static readonly ICollection<string> SUPPORTPDFFORMATS = new HashSet<string>() 
        { 
            ".pdf"
        };
        #endregion

        #region 电子书
        /// <summary>
        /// 电子书格式
        /// </summary>
        public static readonly ICollection<string> SUPPORTEPUBFORMATS = new HashSet<string>() 
        { 
            ".epub"
        };
        #endregion
    }
}
