using BrileRa.Enums;
using System;

namespace BrileRa.Models
{
    /// <summary>
    /// Class info for ModuleHandleChangedEventArg
    /// </summary>
    public class ModuleHandleChangedEventArg : EventArgs
    {
        #region Public Property Region

        /// <summary>
        /// Gets or sets the ModuleType
        /// </summary>
        public ModuleType ModuleType { get; set; }

        #endregion Public Property Region
    }
}
