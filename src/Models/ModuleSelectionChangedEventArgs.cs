using BrileRa.Enums;
using System;

namespace BrileRa.Models
{
    /// <summary>
    /// Class info for ModuleSelectionChangedEventArgs
    /// </summary>
    public class ModuleSelectionChangedEventArgs : EventArgs
    {
        #region Public Property Region

        /// <summary>
        /// Gets or sets the ModuleType
        /// 在启用的模块类型
        /// </summary>
        public ModuleType ModuleType { get; set; }

        /// <summary>
        /// Gets or sets the SelectedHotkeyNavigation
        /// 模块类型
        /// </summary>
        public ModuleType SelectedHotkeyNavigation { get; set; }

        #endregion Public Property Region

        #region Public Property Data Region

        /// <summary>
        /// Gets or sets the DisplayParameter
        /// 显示参数
        /// </summary>
        public DisplayParameterModel DisplayParameter { get; set; }

        /// <summary>
        /// Gets or sets the ModuleParameter
        /// 模块参数
        /// </summary>
        public ModuleParameterModel ModuleParameter { get; set; }

        /// <summary>
        /// Gets or sets the DrawingParameter
        /// 绘画参数
        /// </summary>
        public DrawingParameterModel DrawingParameter { get; set; }

        /// <summary>
        /// Gets or sets the QueueParameter
        /// 队列参数
        /// </summary>
        public QueueParameterModel QueueParameter { get; set; }

        /// <summary>
        /// Gets or sets the RecordParameter
        /// 记录参数
        /// </summary>
        public RecordParameterModel RecordParameter { get; set; }

        #endregion Public Property Data Region
    }
}
