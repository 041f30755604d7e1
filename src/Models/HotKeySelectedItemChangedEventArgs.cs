using System;

namespace BrileRa.Models
{
    /// <summary>
    /// Class info for HotKeySelectedItemChangedEventArgs
    /// </summary>
    public class HotKeySelectedItemChangedEventArgs : EventArgs
    {
        #region Public Property Region

        /// <summary>
        /// Gets or sets the ModuleParameter
        /// </summary>
        public ModuleParameterModel ModuleParameter { get; set; }

        /// <summary>
        /// Gets or sets the QueueParameter
        /// </summary>
        public QueueParameterModel QueueParameter { get; set; }

        #endregion Public Property Region
    }
}
