using System;

namespace BrileRa.Models
{
    /// <summary>
    /// 水印文字尺寸更新通知
    /// </summary>
    public class DrawingFontSizeChangedEventArg : EventArgs
    {
        #region 水印文字
        /// <summary>
        /// 水印文字尺寸
        /// </summary>
        /// <value>The size of the drawing font.</value>
        public double DrawingFontSize { get; set; }
        #endregion
    }
}
