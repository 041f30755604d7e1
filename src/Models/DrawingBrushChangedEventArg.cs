using System;
using System.Windows.Media;

namespace BrileRa.Models
{
    /// <summary>
    /// 当前橡皮擦颜色
    /// </summary>
    public class DrawingBrushChangedEventArg : EventArgs
    {
        #region 橡皮擦颜色
        /// <summary>
        /// 橡皮擦颜色
        /// </summary>
        /// <value>The drawing brush.</value>
        public SolidColorBrush DrawingBrush { get; set; }
        #endregion
    }
}
