using System;

namespace BrileRa.Models
{
    /// <summary>
    /// 橡皮擦尺寸更新通知
    /// </summary>
    public class DrawingBrushSizeChangedEventArg : EventArgs
    {
        #region 橡皮擦尺寸信息
        /// <summary>
        /// 橡皮擦尺寸信息
        /// </summary>
        /// <value>The size of the drawing brush.</value>
        public double DrawingBrushSize { get; set; }
        #endregion
    }
}
