/*
 * Holds the view state of a scan queue as bindable properties. These include visibility flags for
 * UI regions and buttons, the first and last image paths, progress counters and selection flags.
 * They also include the module settings in use and two page collections, one for multi-page mode
 * and one for merge mode, each with a current item. Every setter stores its value and raises
 * PropertyChanged without comparing it to the old value. The constructor guarantees that both
 * collections exist, while other references start null. No setter here changes another property,
 * so any consistency between these values is left to callers.
 */
using GalaSoft.MvvmLight;
using BrileRa.Enums;
using System.Collections.ObjectModel;
using System.Windows;

namespace BrileRa.Models
{
    /// <summary>
    /// 队列参数模型
    /// </summary>
    public class QueueParameterModel : ObservableObject
    {
        /// <summary>
        /// Sets again four values the field initializers already give, going through the setters so
        /// each raises PropertyChanged. It also creates the two empty collections, which the field
        /// declarations leave null.
        /// </summary>
        public QueueParameterModel()
        {
            MergePreviewLeftIsVisibility = true;
            MergePreviewRightIsVisibility = true;
            MainVisibility = Visibility.Collapsed;
            TempFileStatus = QueueStatus.Normal;
            // From here on the collections are non-null unless a caller assigns null. Adding items
            // to them raises their own CollectionChanged, not this object's PropertyChanged.
            MultiFileCollection = new ObservableCollection<MultiPageModel>();
            MergeFileCollection = new ObservableCollection<MergePageModel>();
        }

        private bool _MergePreviewLeftIsVisibility = true;
        /// <summary>
        /// 正背合并预览左
        /// </summary>
        public bool MergePreviewLeftIsVisibility { get => _MergePreviewLeftIsVisibility; set { this._MergePreviewLeftIsVisibility = value; base.RaisePropertyChanged(() => MergePreviewLeftIsVisibility); } }

        private bool _MergePreviewRightIsVisibility = true;
        /// <summary>
        /// 正背合并预览右
        /// </summary>
        public bool MergePreviewRightIsVisibility { get => _MergePreviewRightIsVisibility; set { this._MergePreviewRightIsVisibility = value; base.RaisePropertyChanged(() => MergePreviewRightIsVisibility); } }

        /// <summary>
        /// FirstImagePath and LastImagePath are independent strings; nothing here checks that
        /// either file exists or that both are set.
        /// </summary>
        private string _FirstImagePath;
        /// <summary>
        /// 正面图像路径
        /// </summary>
        public string FirstImagePath { get => _FirstImagePath; set { this._FirstImagePath = value; base.RaisePropertyChanged(() => FirstImagePath); } }

        private string _LastImagePath;
        /// <summary>
        /// 背面图像路径
        /// </summary>
        public string LastImagePath { get => _LastImagePath; set { this._LastImagePath = value; base.RaisePropertyChanged(() => LastImagePath); } }

        private Visibility _MainVisibility = Visibility.Collapsed;
        /// <summary>
        /// 主页的显示
        /// </summary>
        public Visibility MainVisibility { get => _MainVisibility; set { this._MainVisibility = value; base.RaisePropertyChanged(() => MainVisibility); } }

        /// <summary>
        /// Visibility fields without an initializer, like this one, start at Visibility.Visible,
        /// the enum's zero value, whereas MainVisibility starts Collapsed.
        /// </summary>
        private Visibility _NormalMultiVisiBility;
        /// <summary>
        /// 常规多页
        /// </summary>
        public Visibility NormalMultiVisiBility { get => _NormalMultiVisiBility; set { this._NormalMultiVisiBility = value; base.RaisePropertyChanged(() => NormalMultiVisiBility); } }

        private Visibility _NoramlMergeVisibility;
        /// <summary>
        /// 合并页
        /// </summary>
        public Visibility NoramlMergeVisibility { get => _NoramlMergeVisibility; set { this._NoramlMergeVisibility = value; base.RaisePropertyChanged(() => NoramlMergeVisibility); } }

        private Visibility _ClearVisibility;
        /// <summary>
        /// 清除按钮的显示
        /// </summary>
        public Visibility ClearVisibility { get => _ClearVisibility; set { this._ClearVisibility = value; base.RaisePropertyChanged(() => ClearVisibility); } }

        /// <summary>
        /// Set to QueueStatus.Normal both here and again in the constructor.
        /// </summary>
        private QueueStatus _TempFileStatus = QueueStatus.Normal;
        /// <summary>
        /// 临时状态
        /// </summary>
        public QueueStatus TempFileStatus { get => _TempFileStatus; set { this._TempFileStatus = value; base.RaisePropertyChanged(() => TempFileStatus); } }

        private bool _IsHorizontal = false;
        /// <summary>
        /// 横竖板
        /// </summary>
        public bool IsHorizontal { get => _IsHorizontal; set { this._IsHorizontal = value; base.RaisePropertyChanged(() => IsHorizontal); } }

        private bool _IsScanIdCard;
        /// <summary>
        /// 是否扫描身份证
        /// </summary>
        public bool IsScanIdCard { get => _IsScanIdCard; set { this._IsScanIdCard = value; base.RaisePropertyChanged(() => IsScanIdCard); } }

        /// <summary>
        /// Null until assigned, because the constructor does not create a ModuleParameterModel. The
        /// queue has no settings until a caller supplies one, for instance from one of that class's
        /// factories.
        /// </summary>
        private ModuleParameterModel _ModuleParameter;
        /// <summary>
        /// 扫描参数
        /// </summary>
        public ModuleParameterModel ModuleParameter { get => _ModuleParameter; set { this._ModuleParameter = value; base.RaisePropertyChanged(() => ModuleParameter); } }

        /// <summary>
        /// Not checked against MultiFileCollection, so it can point at an item outside the
        /// collection, or be null while the collection has items. The same holds for
        /// MergeCurrentFile and MergeFileCollection.
        /// </summary>
        private MultiPageModel _MultiCurrentFile;
        /// <summary>
        /// 多页模式的当前文件
        /// </summary>
        public MultiPageModel MultiCurrentFile { get => _MultiCurrentFile; set { this._MultiCurrentFile = value; base.RaisePropertyChanged(() => MultiCurrentFile); } }

        private MergePageModel _MergeCurrentFile;
        /// <summary>
        /// 合并模式的当前文件
        /// </summary>
        public MergePageModel MergeCurrentFile { get => _MergeCurrentFile; set { this._MergeCurrentFile = value; base.RaisePropertyChanged(() => MergeCurrentFile); } }

        /// <summary>
        /// Assigning a new collection raises PropertyChanged for this property. Handlers attached
        /// to the old collection's CollectionChanged stay on the old instance.
        /// </summary>
        private ObservableCollection<MultiPageModel> _MultiFileCollection;
        /// <summary>
        /// 多页模式的文件集合
        /// </summary>
        public ObservableCollection<MultiPageModel> MultiFileCollection { get => _MultiFileCollection; set { this._MultiFileCollection = value; base.RaisePropertyChanged(() => MultiFileCollection); } }

        private ObservableCollection<MergePageModel> _MergeFileCollection;
        /// <summary>
        /// 合并模式的文件集合
        /// </summary>
        public ObservableCollection<MergePageModel> MergeFileCollection { get => _MergeFileCollection; set { this._MergeFileCollection = value; base.RaisePropertyChanged(() => MergeFileCollection); } }


        private Visibility _PreviewVisibility;
        /// <summary>
        /// 预览区域
        /// </summary>
        public Visibility PreviewVisibility { get => _PreviewVisibility; set { this._PreviewVisibility = value; base.RaisePropertyChanged(() => PreviewVisibility); } }

        /// <summary>
        /// SelectAllCheck and UnSelectAllCheck are separate flags whose setters do not exclude each
        /// other, so both can be true at once.
        /// </summary>
        private bool _SelectAllCheck;
        /// <summary>
        /// 全选
        /// </summary>
        public bool SelectAllCheck { get => _SelectAllCheck; set { this._SelectAllCheck = value; base.RaisePropertyChanged(() => SelectAllCheck); } }

        private Visibility _CleanUpVisibility;
        /// <summary>
        /// 整理的显示
        /// </summary>
        public Visibility CleanUpVisibility { get => _CleanUpVisibility; set { this._CleanUpVisibility = value; base.RaisePropertyChanged(() => CleanUpVisibility); } }

        private Visibility _SelectAllCheckVisible;
        /// <summary>
        /// 全选
        /// </summary>
        public Visibility SelectAllCheckVisible { get => _SelectAllCheckVisible; set { this._SelectAllCheckVisible = value; base.RaisePropertyChanged(() => SelectAllCheckVisible); } }

        private bool _UnSelectAllCheck;
        /// <summary>
        /// 全选
        /// </summary>
        public bool UnSelectAllCheck { get => _UnSelectAllCheck; set { this._UnSelectAllCheck = value; base.RaisePropertyChanged(() => UnSelectAllCheck); } }

        private Visibility _UnSelectAllCheckVisible;
        /// <summary>
        /// 全选
        /// </summary>
        public Visibility UnSelectAllCheckVisible { get => _UnSelectAllCheckVisible; set { this._UnSelectAllCheckVisible = value; base.RaisePropertyChanged(() => UnSelectAllCheckVisible); } }

        private Visibility _AdjustVisibility;
        /// <summary>
        /// 调整的显示
        /// </summary>
        public Visibility AdjustVisibility { get => _AdjustVisibility; set { this._AdjustVisibility = value; base.RaisePropertyChanged(() => AdjustVisibility); } }

        private Visibility _ProcessVisibility;
        /// <summary>
        /// 进度的显示
        /// </summary>
        public Visibility ProcessVisibility { get => _ProcessVisibility; set { this._ProcessVisibility = value; base.RaisePropertyChanged(() => ProcessVisibility); } }

        /// <summary>
        /// Neither ProcessTotal nor ProcessValue is clamped; nothing here keeps the value between 0
        /// and ProcessTotal, and both start at 0.
        /// </summary>
        private int _ProcessTotal;
        /// <summary>
        /// 进度条的Max值
        /// </summary>
        public int ProcessTotal { get => _ProcessTotal; set { this._ProcessTotal = value; base.RaisePropertyChanged(() => ProcessTotal); } }

        private int _ProcessValue;
        /// <summary>
        /// 进度条的Value值
        /// </summary>
        public int ProcessValue { get => _ProcessValue; set { this._ProcessValue = value; base.RaisePropertyChanged(() => ProcessValue); } }

        /// <summary>
        /// Bools without an initializer start false, so the insert button starts disabled and the
        /// export button hidden until these are set.
        /// </summary>
        private bool _InsertButtonIsEnabled;
        /// <summary>
        /// 插入按钮的是否可用
        /// </summary>
        public bool InsertButtonIsEnabled { get => _InsertButtonIsEnabled; set { this._InsertButtonIsEnabled = value; base.RaisePropertyChanged(() => InsertButtonIsEnabled); } }

        private bool _IsShowExportButton;
        /// <summary>
        /// 是否显示导出按钮
        /// </summary>
        public bool IsShowExportButton { get => _IsShowExportButton; set { this._IsShowExportButton = value; base.RaisePropertyChanged(() => IsShowExportButton); } }
    }
}
