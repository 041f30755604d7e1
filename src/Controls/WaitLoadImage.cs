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
    /// <summary>
    /// Image that takes its Source from the PathToIcon cache by ImagePath, polling up to three
    /// times, one second apart, when the entry is not there yet.
    /// </summary>
    public class WaitLoadImage : Image
    {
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

        /// <summary>
        /// Runs on the UI thread whenever ImagePath changes; an empty path or a merge-page marker
        /// clears Source instead of looking it up.
        /// </summary>
        static void ImagePathProperty_Action(DependencyObject c, DependencyPropertyChangedEventArgs d)
        {
            var obj = c as WaitLoadImage;
            if (obj != null)
            {
                if (d.NewValue is string || d.NewValue == null)
                {
                    try
                    {
                        if (string.IsNullOrEmpty(obj.ImagePath) || obj.ImagePath==DataConsts.MergePageTypeA || obj.ImagePath==DataConsts.MergePageTypeB)
                        {
                            obj.Source = null;
                            return;
                        }
                        // A cache hit is applied at once, so no background task starts for
                        // thumbnails already loaded.
                        var dic = PathToIcon.GetInstance().threadResourseDic;
                        if (dic.ContainsKey(obj.ImagePath))
                        {
                            obj.Source = dic[obj.ImagePath];
                            return;
                        }
                        // The wait runs off the UI thread so the Sleep calls never block
                        // rendering; at most about 3 s pass before giving up, leaving Source
                        // unchanged.
                        Task.Factory.StartNew(() =>
                        {
                            try
                            {
                                for (int i = 0; i < 3; i++)
                                {
                                    bool bFlag = false;
                                    //延迟3*1s,等待PathToIcon读取图像
                                    System.Threading.Thread.Sleep(1 * 1000);
                                    // The check and assignment are posted to the UI thread;
                                    // because the post is asynchronous, bFlag may still be false
                                    // when tested below, so the loop can run again after a hit.
                                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                                    {
                                        // ImagePath is reread here, so if the binding changed
                                        // during the wait the newer path is the one looked up.
                                        if (!string.IsNullOrEmpty(obj.ImagePath) && dic.ContainsKey(obj.ImagePath))
                                        {
                                            obj.Source = dic[obj.ImagePath];
                                            bFlag = true;

                                        }
                                    });
                                    if (bFlag)
                                    {
                                        break;
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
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
