/*
 * Holds the record view's current folder path as a single bindable string that starts null and
 * raises PropertyChanged on every set.
 */
using GalaSoft.MvvmLight;

namespace BrileRa.Models
{
    /// <summary>
    /// 记录参数模型
    /// </summary>
    public class RecordParameterModel : ObservableObject
    {
        private string _CurrentFolderPath;
        /// <summary>
        /// 当前文件夹
        /// </summary>
        public string CurrentFolderPath { get => _CurrentFolderPath; set { this._CurrentFolderPath = value; base.RaisePropertyChanged(() => CurrentFolderPath); } }
    }
}
