/*
 * Displays an image chosen by file path, reading it from the shared image dictionary of PathToIcon
 * instead of loading the file itself. Setting ImagePath clears the image for empty or merge-marker
 * paths, shows a cached entry at once, or else starts a background task that checks the dictionary
 * once a second for up to three seconds and assigns Source on the UI thread. Another component
 * must put the image into that dictionary; if it never appears, Source keeps its previous value.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using BrileRa.Consts;
using DorlanoScan.Core;
using BrileRa.Converter;
using GalaSoft.MvvmLight.Threading;

namespace BrileRa.Controls
{
    public class WaitLoadImage : Image
    {
        /// <summary>
        /// The callback runs only when the value actually changes, so setting the same path again
        /// does not retry a failed load.
        /// </summary>
        public static readonly DependencyProperty ImagePathProperty = DependencyProperty.Register("ImagePath", typeof(string), typeof(WaitLoadImage),
            new PropertyMetadata(string.Empty, ImagePathProperty_Action));

        /// <summary>
        /// 图像文件全路径
        /// </summary>
        public string ImagePath
        {
            get { return (string)GetValue(ImagePathProperty); }
            set { SetValue(ImagePathProperty, value); }
        }

        static void ImagePathProperty_Action(DependencyObject c, DependencyPropertyChangedEventArgs d)
        {
            var image = c as WaitLoadImage;
            if (image != null)
            {
                if (d.NewValue is string || d.NewValue == null)
                {
                    try
                    {
                        // Clearing Source here stops the previous page's image from staying
                        // visible when the path becomes empty or a merge marker.
                        if (string.IsNullOrEmpty(image.ImagePath) || image.ImagePath==DataConsts.MergePageTypeA || image.ImagePath==DataConsts.MergePageTypeB)
                        {
                            image.Source = null;
                            return;
                        }
                        var cache = PathToIcon.GetInstance().threadResourseDic;
                        if (cache.ContainsKey(image.ImagePath))
                        {
                            image.Source = cache[image.ImagePath];
                            return;
                        }
                        Task.Factory.StartNew(() =>
                        {
                            try
                            {
                                for (int i = 0; i < 3; i++)
                                {
                                    bool loaded = false;
                                    //延迟3*1s,等待PathToIcon读取图像
                                    System.Threading.Thread.Sleep(1 * 1000);
                                    // The check and assignment are posted to the UI thread;
                                    // because the post is asynchronous, loaded may still be false
                                    // when tested below, so the loop can run again after a hit.
                                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                                    {
                                        // ImagePath is read again inside the UI callback, so if
                                        // the path changed during the wait, the current path is
                                        // looked up rather than the one that started this task.
                                        if (!string.IsNullOrEmpty(image.ImagePath) && cache.ContainsKey(image.ImagePath))
                                        {
                                            image.Source = cache[image.ImagePath];
                                            loaded = true;

                                        }
                                    });
                                    if (loaded)
                                    {
                                        break;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // Errors inside the task are logged here, since nothing outside
                                // awaits or observes the task.
                                DebugHelper.WriteException(ex, "加载资源失败");
                            }
                        });
                    }
                    catch (Exception ex)
                    {
                        DebugHelper.WriteException(ex, "加载资源失败");
                    }
                }

            }

        }
    }
}
