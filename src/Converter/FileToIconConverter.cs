/*
 * Turns a file path plus its FileModel into a thumbnail ImageSource for WPF multi-bindings. It
 * returns a placeholder at once and builds the real picture thumbnail on a background worker.
 * Convert records the model in _generatedResourceDic and hands off to LoadImage, which caches a
 * default image for each picture path and queues the path in _fileCacheList. WorkStart takes paths
 * off the queue, scales each file with System.Drawing, then on the UI thread replaces the cached
 * entry with a BitmapImage and raises LoadedIcon. DeleteValue and UpdateImageCache let callers
 * drop or rebuild an entry through the shared instance from GetInstance.
 */
#region using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BrileRa.Models;
using GalaSoft.MvvmLight.Threading;
using DorlanoScan.Core;
using BrileRa.Helper;
using BrileRa.Enums;

#endregion

namespace BrileRa.Converter
{
    /// <summary>
    /// FileToIconConverter
    /// </summary>
    public class FileToIconConverter : IMultiValueConverter
    {
        /// <summary>
        /// Shared image returned for models whose ModelType is NetModelType.Single while no real
        /// thumbnail is shown; PathToIcon returns it too.
        /// </summary>
        public static ImageSource SrcImageSouce;
        public static ImageSource SubSrcImageSource;
        /// <summary>
        /// 需要处理图片的队列
        /// </summary>
        private List<string> _fileCacheList;
        /// <summary>
        /// 缩略图缓存
        /// </summary>
        private Dictionary<string, ImageSource> _threadResourseDic;

        /// <summary>
        /// 待处理文件对应的模型
        /// </summary>
        private Dictionary<string, FileModel> _generatedResourceDic;

        /// <summary>
        /// 异步处理队列
        /// </summary>
        private BackgroundWorker worker;
        /// <summary>
        /// While true, WorkStart leaves queued paths alone and polls every 500 ms instead.
        /// </summary>
        public static bool IsDeleteing = false;

        static FileToIconConverter _converter;

        public FileToIconConverter()
        {
            // Queue of picture paths awaiting a real thumbnail; this list instance is also the
            // lock taken around writes to _threadResourseDic.
            _fileCacheList = new List<string>();
            _threadResourseDic = new Dictionary<string, ImageSource>();
            // Path-to-model map; an entry lives until the worker has processed that path, and
            // UpdateImageCache reads it by indexer.
            _generatedResourceDic = new Dictionary<string, FileModel>();
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // values[0] is the path and values[1] the FileModel; a missing model yields null and
            // starts no work.
            string filepath = values[0] as string;
            FileModel fileModel = values[1] as FileModel;
            if (fileModel == null)
            {
                return null;
            }
            if (string.IsNullOrEmpty(filepath))
            {
                // With no path, Single models get the shared SrcImageSouce and every other model
                // gets a fresh copy of the default picture thumbnail.
                if (fileModel.ModelType != NetModelType.Single)
                {
                    WriteableBitmap image = new WriteableBitmap(FileTypeHelper.LoadDefaultThumbnail(FileType.Picture) as BitmapSource);
                    return image;
                }
                else 
                {
                    return SrcImageSouce;
                }
            }
            // The model must be registered first because LoadImage indexes _generatedResourceDic
            // by this path and would throw without it; the first model seen for a path is kept and
            // later ones are ignored.
            SetFileCache(filepath, fileModel);            
            var img = LoadImage(filepath, fileModel);
            return img;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        private void SetFileCache(string filepath, FileModel fileModel)
        {
            lock (_generatedResourceDic)
            {
                if (!_generatedResourceDic.ContainsKey(filepath))
                {
                    _generatedResourceDic.Add(filepath, fileModel);
                }
            }
        }

        private ImageSource LoadImage(string filepath, FileModel fileModel)
        {
            // Only picture paths are ever cached, so other file types repeat CheckFileType and get
            // a new default thumbnail on each conversion.
            if (!_threadResourseDic.ContainsKey(filepath))
            {
                FileType fileType = FileTypeHelper.CheckFileType(filepath);
                lock (_generatedResourceDic)
                {
                    _generatedResourceDic[filepath].IsImage = fileType == FileType.Picture;
                }
                ImageSource bitmapSource = new WriteableBitmap(FileTypeHelper.LoadDefaultThumbnail(fileType) as BitmapSource);
                if (fileType == FileType.Picture)
                {
                    //载入默认图，异步加入缓存
                    lock (_fileCacheList)
                    {
                        // The default thumbnail is cached as a placeholder, so conversions made
                        // before the worker finishes hit the cache branch and never queue the path
                        // twice.
                        _threadResourseDic.Add(filepath, bitmapSource);
                        _fileCacheList.Add(filepath);
                    }
                    RunMethod();
                    // Single models show SrcImageSouce while waiting; others show the default
                    // picture thumbnail.
                    if (fileModel.ModelType == Enums.NetModelType.Single)
                    {
                        return SrcImageSouce;
                    }
                    return bitmapSource;
                }
                else
                {
                    return bitmapSource;
                }
            }
            else
            {
                // Each hit returns a new WriteableBitmap built from the cached source, whether
                // placeholder or finished thumbnail, so callers never receive the cached instance
                // itself.
                return new WriteableBitmap(_threadResourseDic[filepath] as BitmapSource);
            }
        }

        /// <summary>
        /// 异步处理队列
        /// </summary>
        private void RunMethod()
        {
            // The worker is created once; later calls start it again only when it is not busy, and
            // since WorkStart loops without end that happens only after its loop has exited.
            if (worker == null)
            {
                worker = new BackgroundWorker();
                worker.DoWork += new DoWorkEventHandler(WorkStart);
                worker.WorkerSupportsCancellation = true;
                worker.RunWorkerAsync();
            }
            else
            {
                if (!worker.IsBusy)
                {
                    worker.RunWorkerAsync();
                }
            }
        }

        private void WorkStart(object sndr, DoWorkEventArgs e)
        {
            while (true)
            {
                // Count is read here without the lock, so it is checked again inside the lock
                // before the first path is taken.
                if (_fileCacheList.Count > 0 && !IsDeleteing)
                {
                    string filepath = string.Empty;
                    lock (_fileCacheList)
                    {
                        if (_fileCacheList.Count == 0)
                        {
                            continue;
                        }
                        filepath = _fileCacheList[0];
                        _fileCacheList.Remove(filepath);
                    }

                    // DeleteValue may have removed the model after the path was dequeued; the
                    // path is then skipped.
                    FileModel fm;
                    lock (_generatedResourceDic)
                    {
                        if (!_generatedResourceDic.TryGetValue(filepath, out fm))
                        {
                            continue;
                        }
                    }
                    System.Drawing.Bitmap bitmap = null;
                    Image tImage = null;
                    try
                    {
                        bitmap = new System.Drawing.Bitmap(filepath);
                        int _imageWidth = 0;
                        int _imageHeight = 0;
                        // Dimensions come from a separate stream opened with FileShare.ReadWrite,
                        // and ThumbnailHelper.Resize turns them into the thumbnail size.
                        using (FileStream fs = new FileStream(filepath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                        {
                            if (fs.Length == 0)
                            {
                                break;
                            }
                            Image image = Image.FromStream(fs);
                            _imageWidth = image.Width;
                            _imageHeight = image.Height;
                            fs.Dispose();
                            image.Dispose();
                        }
                        System.Drawing.Size thumbnailSize = ThumbnailHelper.Resize(_imageWidth, _imageHeight);
                        tImage = bitmap.GetThumbnailImage(thumbnailSize.Width, thumbnailSize.Height, new System.Drawing.Image.GetThumbnailImageAbort(() => false), IntPtr.Zero);
                        // The WPF image is built on the UI thread; encoding to PNG in a
                        // MemoryStream with OnLoad caching lets the stream be disposed once
                        // EndInit has decoded it at 80 pixels wide.
                        DispatcherHelper.CheckBeginInvokeOnUI(() =>
                        {
                            using (MemoryStream ms = new MemoryStream())
                            {
                                tImage.Save(ms, ImageFormat.Png);
                                ms.Position = 0;
                                BitmapImage image = new BitmapImage();
                                image.BeginInit();
                                image.StreamSource = ms;
                                image.DecodePixelWidth = 80;
                                //设置缓存
                                image.CacheOption = BitmapCacheOption.OnLoad;
                                image.EndInit();
                                // The finished thumbnail replaces the placeholder under the same
                                // lock that LoadImage and DeleteValue take when writing the cache.
                                lock (_fileCacheList)
                                {
                                    _threadResourseDic[filepath] = image;
                                }
                                tImage.Dispose();
                                bitmap.Dispose();
                                ms.Dispose();
                            }
                            // Raising LoadedIcon lets a binding that depends on it run Convert
                            // again, which then reaches the cache branch of LoadImage and gets the
                            // finished thumbnail.
                            fm.RaisePropertyChanged("LoadedIcon");
                        });
                        // The model is dropped on the worker thread, possibly before the queued UI
                        // callback runs; the callback keeps its own reference in fm.
                        lock (_generatedResourceDic)
                        {
                            _generatedResourceDic.Remove(filepath);
                        }
                    }
                    catch (Exception ex)
                    {
                        // A file that fails to open or scale is logged and skipped, and its cache
                        // entry keeps the placeholder.
                        DebugHelper.WriteException(ex, "WorkStart出错");
                        continue;
                    }

                }
                else
                {
                    Thread.Sleep(500);
                }
            }
        }
        /// <summary>
        /// 返回静态对象
        /// </summary>
        /// <returns></returns>
        public static FileToIconConverter GetInstance()
        {
            // Resolves lazily to the application resource keyed "FileToIconConverter", so
            // code-behind shares the cache used by XAML bindings; FindResource throws if the key
            // is absent.
            if (_converter == null)
            {
                _converter = (FileToIconConverter)System.Windows.Application.Current.FindResource("FileToIconConverter");
            }
            return _converter;
        }
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="name"></param>
        public void DeleteValue(string name)
        {
            // Removes the path from all three collections; the two locks are taken one after the
            // other, never nested.
            if (!string.IsNullOrEmpty(name))
            {


                lock (_generatedResourceDic)
                {
                    if (_generatedResourceDic.ContainsKey(name))
                    {
                        _generatedResourceDic.Remove(name);
                    }
                }
                lock (_fileCacheList)
                {
                    if (_fileCacheList.Contains(name))
                    {
                        _fileCacheList.Remove(name);
                    }
                    if (_threadResourseDic.ContainsKey(name))
                    {
                        _threadResourseDic.Remove(name);
                    }
                }
            }
        }
        /// <summary>
        /// 更新图片的缓存
        /// </summary>
        /// <param name="imagePath"></param>
        public void UpdateImageCache(string imagePath)
        {
            try
            {
                // The indexer throws when the path is not registered, for example after the worker
                // has finished it; the catch logs this and nothing changes.
                FileModel fileModel = _generatedResourceDic[imagePath];
                System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(imagePath);
                int _imageWidth = 0;
                int _imageHeight = 0;
                long fileLength = 0;
                using (FileStream fs = new FileStream(imagePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    fileLength = fs.Length;
                    if (fileLength == 0)
                    {
                        // An empty file leaves both cache and model untouched.
                        return;
                    }
                    Image image = Image.FromStream(fs);
                    _imageWidth = image.Width;
                    _imageHeight = image.Height;
                }
                System.Drawing.Size thumbnailSize = ThumbnailHelper.Resize(_imageWidth, _imageHeight);
                Image tImage = bitmap.GetThumbnailImage(thumbnailSize.Width, thumbnailSize.Height,
                            new System.Drawing.Image.GetThumbnailImageAbort(() => false), IntPtr.Zero);
                // Unlike WorkStart, this also refreshes the model's Height, Width, Size and
                // description from the measured file, all on the UI thread.
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        tImage.Save(ms, ImageFormat.Png);
                        ms.Position = 0;
                        BitmapImage image = new BitmapImage();
                        image.BeginInit();
                        image.StreamSource = ms;
                        image.DecodePixelWidth = 80;
                        //设置缓存
                        image.CacheOption = BitmapCacheOption.OnLoad;
                        image.EndInit();
                        lock (_fileCacheList)
                        {
                            _threadResourseDic[imagePath] = image;
                        }
                        tImage.Dispose();
                        bitmap.Dispose();

                    }
                    fileModel.RaisePropertyChanged("LoadedIcon");
                    fileModel.Height = _imageHeight;
                    fileModel.Width = _imageWidth;
                    fileModel.Size = fileLength;
                    fileModel.SetFileDescription();

                });
            }
            catch (Exception ex)
            {
                DebugHelper.WriteException(ex, "UpdateImageCache 错误");
            }
        }
    }
}
