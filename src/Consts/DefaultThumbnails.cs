/*
 * Holds one shared default thumbnail image per file category plus an error image. The static
 * constructor loads every image from a pack URI in the BrileRa assembly before any property is
 * first read, so callers see loaded images rather than the initial nulls. All setters are public,
 * so assigning a property replaces that image for every later reader in the program, and assigning
 * null makes the getter return null. The categories parallel the extension sets in FormatKey,
 * though nothing here links them.
 */
using System;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows;

namespace BrileRa.Consts
{
    public static class DefaultThumbnails
    {
        #region 属性及成员变量

        /// <summary>
        /// Backing fields are null only until the static constructor runs; the same pattern repeats
        /// for each property below.
        /// </summary>
        private static ImageSource _PictureThumbnail = null;
        /// <summary>
        /// 获取 默认图片缩略图
        /// </summary>
        public static ImageSource PictureThumbnail
        {
            get { return _PictureThumbnail;}
            set { _PictureThumbnail = value;}
        }

        private static ImageSource _EPubThumbnail = null;
        /// <summary>
        /// 获取 默认电子书图片缩略图
        /// </summary>
        public static ImageSource EPubThumbnail
        {
            get { return _EPubThumbnail; }
            set { _EPubThumbnail = value; }
        }

        private static ImageSource _TextThumbnail = null;
        /// <summary>
        /// 获取 默认TXT缩略图
        /// </summary>
        public static ImageSource TextThumbnail
        {
            get { return _TextThumbnail; }
            set { _TextThumbnail = value; }
        }


        private static ImageSource _ExcelThumbnail = null;
        /// <summary>
        /// 获取 默认EXCEL缩略图
        /// </summary>
        public static ImageSource ExcelThumbnail
        {
            get { return _ExcelThumbnail; }
            set { _ExcelThumbnail = value; }
        }

        private static ImageSource _PDFThumbnail = null;
        /// <summary>
        /// 获取 默认PDF缩略图
        /// </summary>
        public static ImageSource PDFThumbnail
        {
            get { return _PDFThumbnail; }
            set { _PDFThumbnail = value; }
        }


        private static ImageSource _PPTThumbnail = null;
        /// <summary>
        /// 获取 默认PPT缩略图
        /// </summary>
        public static ImageSource PPTThumbnail
        {
            get { return _PPTThumbnail; }
            set { _PPTThumbnail = value; }
        }

        private static ImageSource _VideoThumbnail = null;
        /// <summary>
        /// 获取 默认视频缩略图
        /// </summary>
        public static ImageSource VideoThumbnail
        {
            get { return _VideoThumbnail; }
            set { _VideoThumbnail = value; }
        }

        private static ImageSource _WordThumbnail = null;
        /// <summary>
        /// 获取 默认Word缩略图
        /// </summary>
        public static ImageSource WordThumbnail
        {
            get { return _WordThumbnail; }
            set { _WordThumbnail = value; }
        }


        /// <summary>
        /// Error image, kept apart from the category images; it loads a .jpg while the others load
        /// .png files.
        /// </summary>
        private static ImageSource _ErrorThumbnail = null;
        /// <summary>
        /// 获取 默认错误缩略图
        /// </summary>
        public static ImageSource ErrorThumbnail
        {
            get { return _ErrorThumbnail; }
            set { _ErrorThumbnail = value; }
        }

        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数初始化把默认值赋给这几个属性的默认值
        /// </summary>
        static DefaultThumbnails()
        {
            // new BitmapImage(Uri) starts loading at construction; if a resource path is missing,
            // the exception escapes the static constructor and surfaces as
            // TypeInitializationException, leaving the whole class unusable for the rest of the
            // process. The images are unfrozen WPF objects tied to the thread that first touches
            // this class, so reading them from another thread throws.
            PictureThumbnail = new BitmapImage(new Uri("pack://application:,,,/BrileRa;component/Resources/CoverFormats/picture.png"));
            ExcelThumbnail = new BitmapImage(new Uri("pack://application:,,,/BrileRa;component/Resources/CoverFormats/excel.png"));
            PDFThumbnail = new BitmapImage(new Uri("pack://application:,,,/BrileRa;component/Resources/CoverFormats/pdf.png"));
            PPTThumbnail = new BitmapImage(new Uri("pack://application:,,,/BrileRa;component/Resources/CoverFormats/ppt.png"));
            VideoThumbnail = new BitmapImage(new Uri("pack://application:,,,/BrileRa;component/Resources/CoverFormats/video.png"));
            WordThumbnail = new BitmapImage(new Uri("pack://application:,,,/BrileRa;component/Resources/CoverFormats/word.png"));
            TextThumbnail = new BitmapImage(new Uri("pack://application:,,,/BrileRa;component/Resources/CoverFormats/text.png"));
            ErrorThumbnail = new BitmapImage(new Uri("pack://application:,,,/BrileRa;component/Resources/CoverFormats/appDamage.jpg"));
            // Each assignment is independent, so the order of these lines does not matter.
            EPubThumbnail = new BitmapImage(new Uri("pack://application:,,,/BrileRa;component/Resources/CoverFormats/epub.png"));
        }
        #endregion
    }
}
