/*
 * Makes WPF thumbnails from GDI+ images. Resize fits the image within 180 by 135 while keeping its
 * ratio. GainThumbnailImage draws the image at that size, encodes it as PNG in memory, and decodes
 * it into a frozen-in-memory BitmapImage.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace BrileRa.Helper
{
    /// <summary>
    /// 缩略图工具类
    /// </summary>
    public static class ThumbnailHelper
    {
        /// <summary>
        /// The bounding box that every thumbnail is scaled to fit.
        /// </summary>
        private static Size _nSize = new Size(180, 135);

        /// <summary>
        /// 获取等比例缩放的缩略图
        /// </summary>
        /// <param name="image">源图</param>
        /// <returns>等比例缩放的缩略图</returns>
        public static ImageSource GainThumbnailImage(Image image)
        {
            ImageSource imageSource;
            // The parameter is reassigned to the new thumbnail below, so the Dispose call later
            // frees the thumbnail and not the caller's image.
            var size = Resize(image.Width, image.Height);
            //获取缩略图  
            image = image.GetThumbnailImage(size.Width, size.Height, () => false, IntPtr.Zero);

            using (var stream = new MemoryStream())
            {
                //将图片保存为png
                image.Save(stream, ImageFormat.Png);
                // The stream is rewound so the decoder reads from the start of the PNG data.
                stream.Position = 0;
                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.StreamSource = stream;
                // Only the width is set, so the image decodes 80 pixels wide with its height
                // scaled to match, regardless of the 180 by 135 size above.
                bitmapImage.DecodePixelWidth = 80;
                // OnLoad reads all the pixels during EndInit, which lets the image outlive the
                // stream disposed right after.
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.EndInit();
                imageSource = bitmapImage;
                image.Dispose();
                stream.Dispose();
            }
            return imageSource;
        }

        /// <summary>
        /// //计算缩放后的size
        /// </summary>
        /// <param name="width">原始图片宽度</param>
        /// <param name="height">原始图片高度</param>
        public static Size Resize(int width, int height)
        {
            Size _tSize = new Size();
            // Compares the image's aspect ratio with the box's ratio of 180 to 135 to decide which
            // side limits the scale.
            double imageRatio = (double)width / (double)height;
            double thumbnailRatio = (double)_nSize.Width / (double)_nSize.Height;
            // A relatively wider image is fitted to the box width. Example: 1800 by 900 has ratio
            // 2, above the box ratio, so the scale is 10 and the result is 180 by 90.
            if (imageRatio > thumbnailRatio)
            {
                //按照缩略图的宽度来缩放
                double scale = (double)width / (double)_nSize.Width;
                //高也得等比例缩小               
                _tSize.Height = (int)(height / scale);
                _tSize.Width = _nSize.Width;
            }
            else
            {
                //按照缩略图的高度来缩放
                double scale = (double)height / (double)_nSize.Height;
                // Example: 1350 by 1350 has ratio 1, so the scale is 10 and the result is 135 by
                // 135.
                _tSize.Width = (int)(width / scale);
                _tSize.Height = _nSize.Height;
            }
            return _tSize;
        }
    }
}
