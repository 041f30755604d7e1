/*
 * Extends FileModel with per-row state for a record list: a key, editing, processing and selection
 * flags, and a pending new name. Each setter raises PropertyChanged through the inherited
 * RaisePropertyChanged.
 */
using GalaSoft.MvvmLight.CommandWpf;
using BrileRa.Enums;
using System.Windows;

namespace BrileRa.Models
{
    /// <summary>
    /// 记录列表项目模型
    /// </summary>
    public class RecordItemModel : FileModel
    {
        /// <summary>
        /// Empty constructor, so all flags start false and the strings start null.
        /// </summary>
        public RecordItemModel()
        {
        }

        private string fileListItemKey;
        /// <summary>
        /// Key
        /// </summary>
        public string FileListItemKey { get => fileListItemKey; set { this.fileListItemKey = value; base.RaisePropertyChanged(() => FileListItemKey); } }

        private bool isEditable;
        /// <summary>
        /// 是否可编辑
        /// </summary>
        public bool IsEditable { get => isEditable; set { this.isEditable = value; base.RaisePropertyChanged(() => IsEditable); } }

        private bool isProcessing;
        /// <summary>
        /// 是否处理中
        /// </summary>
        public bool IsProcessing { get => isProcessing; set { this.isProcessing = value; base.RaisePropertyChanged(() => IsProcessing); } }

        private bool isSelected;
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelected { get => isSelected; set { this.isSelected = value; base.RaisePropertyChanged(() => IsSelected); } }

        /// <summary>
        /// Stored on its own. Nothing in this class applies it to the file, so it stays a pending
        /// value until a caller uses it.
        /// </summary>
        private string _NewName;
        /// <summary>
        /// 修改后的名字
        /// </summary>
        public string NewName { get => _NewName; set { this._NewName = value; base.RaisePropertyChanged(() => NewName); } }
    }
}
