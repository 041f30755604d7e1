/*
 * Builds a thumbnail synchronously from a file path and an optional FileModel during conversion,
 * caching the result for each path in threadResourseDic. The DataConsts marker values yield no
 * image. Missing files yield a default picture, or FileToIconConverter's shared image for Single
 * models. Any exception is logged and yields null. GetInstance and DeleteValue let other code
 * reach the XAML-declared instance and evict a path so its file is read again.
 */
#region using

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using DorlanoScan.Core;
using BrileRa.Consts;
using BrileRa.Enums;
using BrileRa.Helper;
using BrileRa.Models;

#endregion

namespace BrileRa.Converter
{
    /// <summary>
    /// PathToIcon
    /// </summary>
    [ValueConversion(typeof(string), typeof(ImageSource))]
    public class PathToIcon : IMultiValueConverter
    {
        /// <summary>
        /// Path-to-thumbnail cache, read and written without any locking.
        /// </summary>
        public Dictionary<string, ImageSource> threadResourseDic;
        public PathToIcon()
        {
            threadResourseDic = new Dictionary<string, ImageSource>();
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (values[0] == null)
                {
                    return null;
                }
                string filePath = values[0].ToString();
                FileModel fileModel = null;
                if (values.Length > 1)
                {
                    fileModel = values[1] as FileModel;
                }
                // These DataConsts markers are not file paths, so no image is produced for them.
                if (filePath == DataConsts.MergePageTypeA || filePath == DataConsts.MergePageTypeB || filePath == DataConsts.BookCover)
                {
                    return null;
                }
                if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
                {
                    if (fileModel == null)
                    {
                        return new WriteableBitmap(FileTypeHelper.LoadDefaultThumbnail(FileType.Picture) as BitmapSource);

                    }
                    else if(fileModel.ModelType==NetModelType.Single)
                    {
                        return FileToIconConverter.SrcImageSouce;
                    }
                    else
                    {
                        return new WriteableBitmap(FileTypeHelper.LoadDefaultThumbnail(FileType.Picture) as BitmapSource);
                    }
                }

                // A cached path returns the same instance every time, unlike FileToIconConverter,
                // which hands out copies.
                if (threadResourseDic.ContainsKey(filePath))
                {
                    //判断是否有缓存记录
                    if (threadResourseDic.ContainsKey(filePath))
                    {
                        return threadResourseDic[filePath];
                    }
                }
                using (System.Drawing.Image image = ImageHelpers.FileToImage(filePath))
                {
                    int _imageHeight = 0;
                    int _imageWidth = 0;
                    // Images wider than 1.2:1 get a fixed width of 120 and the rest a fixed height
                    // of 100, with the other side scaled by integer math: 3000x2000 gives 120x80,
                    // 1200x1000 (exactly 1.2) gives 120x100, and 800x1000 gives 80x100.
                    if ((double)image.Width / image.Height > 1.2)
                    {
                        _imageWidth = 120;
                        _imageHeight = image.Height * 120 / image.Width;
                    }
                    else
                    {
                        _imageHeight = 100;
                        _imageWidth = image.Width * 100 / image.Height;
                    }
                    // The model receives the original pixel size rather than the thumbnail size,
                    // and records this path as its processed thumbnail.
                    if (fileModel != null)
                    {
                        fileModel.Width = image.Width;
                        fileModel.Height = image.Height;
                        fileModel.ProcessThumbnailImage = filePath;
                    }
                    Image tImage = image.GetThumbnailImage(_imageWidth, _imageHeight, new System.Drawing.Image.GetThumbnailImageAbort(() => false), IntPtr.Zero);
                    using (MemoryStream ms = new MemoryStream())
                    {
                        tImage.Save(ms, ImageFormat.Png);
                        ms.Position = 0;
                        System.Windows.Media.Imaging.BitmapImage thumbnail = new System.Windows.Media.Imaging.BitmapImage();
                        thumbnail.BeginInit();
                        thumbnail.StreamSource = ms;
                        // DecodePixelWidth 100 caps the decoded width, so a 120-wide thumbnail is
                        // decoded at 100 with a proportional height; OnLoad lets the stream be
                        // disposed after EndInit.
                        thumbnail.DecodePixelWidth = 100;
                        //设置缓存
                        thumbnail.CacheOption = BitmapCacheOption.OnLoad;
                        thumbnail.EndInit();
                        tImage.Dispose();
                        // Add cannot meet an existing key here, because any cached path has
                        // already returned above.
                        threadResourseDic.Add(filePath, thumbnail);
                        return thumbnail;
                    }
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteException(ex, "PathToIcon Convert 错误");
                return null;
            }

        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
        static PathToIcon _converter;
        /// <summary>
        /// 返回静态对象
        /// </summary>
        /// <returns></returns>
        public static PathToIcon GetInstance()
        {
            if (_converter == null)
            {
                // Resolves lazily to the application resource keyed "PathToIcon", so callers share
                // the cache used by bindings.
                _converter = (PathToIcon)System.Windows.Application.Current.FindResource("PathToIcon");
            }
            return _converter;
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="path"></param>
        public void DeleteValue(string path)
        {
            if (!string.IsNullOrEmpty(path))
            {


                // Evicting the path makes the next Convert reload and rescale the file.
                if (threadResourseDic.ContainsKey(path))
                {
                    threadResourseDic.Remove(path);
                }
            }
        }
    }
}
