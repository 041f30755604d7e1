using System;

namespace BrileRa.Models
{
    /// <summary>
    /// 实时图像是否开始调入标志
    /// </summary>
    public class CaptureStatusChangedEventArg : EventArgs
    {
        #region 是否使用实时图像
        /// <summary>
        /// 是否使用实时图像
        /// </summary>
        public bool IsBegin { get; set; }
        #endregion
    }
}
