using System;

namespace BrileRa.Models
{
    /// <summary>
    /// 摄像头变更通知
    /// </summary>
    public class DeviceChangedEventArg : EventArgs
    {
        #region 当前摄像头
        /// <summary>
        /// 当前摄像头
        /// </summary>
        /// <value>The current device model.</value>
        public CameraOptionModel CurDeviceModel { get; set; }
        #endregion
    }
}
