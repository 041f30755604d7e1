/*
 * Defines the page objects a view binds to for each captured page. BasePageModel holds the shared
 * state: processing flags, file and source paths, crop type, four crop corner points and point
 * collections. Two subclasses add alert text and check flags for merge mode and multi-page mode.
 * Each setter stores its value and raises notification through the MvvmLight ObservableObject
 * base, with no equality check, while constructors seed defaults through fields and raise nothing.
 * MergePageModel keeps its alert text in step with the merge type, while MultiPageModel changes it
 * only through its setter.
 */
using System;
using System.Windows;
using System.Windows.Media;
using GalaSoft.MvvmLight;
using BrileRa.Consts;
using BrileRa.Enums;

namespace BrileRa.Models
{
    /// <summary>
    /// 页面数据模型基类
    /// </summary>
    public class BasePageModel : ObservableObject, IDisposable
    {
        private bool isEnabled;

        /// <summary>
        /// 是否可用
        /// </summary>
        public bool IsEnabled
        {
            get { return isEnabled; }
            set 
            {
                isEnabled = value;

                RaisePropertyChanged(() => IsEnabled);
            }
        }

        /// <summary>
        /// Null means no index has been assigned, so 0 still counts as a real index.
        /// </summary>
        private int? currentPageIndex;

        /// <summary>
        /// 当前页面索引
        /// </summary>
        public int? PageIndex
        {
            get { return currentPageIndex; }
            set
            {
                currentPageIndex = value;

                RaisePropertyChanged(() => PageIndex);
            }
        }

        /// <summary>
        /// IsProcessing and IsProcessComplate are independent flags; setting one does not change
        /// the other, so callers must keep them consistent.
        /// </summary>
        private bool isProcessing = false;

        /// <summary>
        /// 是否正在处理中
        /// </summary>
        public bool IsProcessing
        {
            get { return isProcessing; }
            set 
            {
                isProcessing = value;

                RaisePropertyChanged(() => IsProcessing);
            }
        }

        private bool isProcessComplate = false;

        /// <summary>
        /// 是否处理完成
        /// </summary>
        public bool IsProcessComplate
        {
            get { return isProcessComplate; }
            set
            {
                isProcessComplate = value;

                RaisePropertyChanged(() => IsProcessComplate);
            }
        }

        /// <summary>
        /// Dispose writes through this object, so it must be non-null by the time Dispose is
        /// called.
        /// </summary>
        private FileModel fileInformation;

        /// <summary>
        /// 文件信息
        /// </summary>
        public FileModel FileInfo
        {
            get { return fileInformation; }
            set 
            {
                fileInformation = value;

                RaisePropertyChanged(() => FileInfo);    
            }
        }

        private string srcPath;

        /// <summary>
        /// 源路径
        /// </summary>
        public string SrcPath
        {
            get { return srcPath; }
            set 
            {
                srcPath = value;

                RaisePropertyChanged(() => SrcPath);
            }
        }

        /// <summary>
        /// TopPoints and TopPointsCopy are separate properties; setting one does not update the
        /// other.
        /// </summary>
        private PointCollection topPoints;

        /// <summary>
        /// 上边沿
        /// </summary>
        public PointCollection TopPoints
        {
            get { return topPoints; }
            set 
            {
                topPoints = value;

                RaisePropertyChanged(() => TopPoints);
            }
        }

        /// <summary>
        /// Left alone, this would hold Visible, the zero value of Visibility; the constructor sets
        /// Collapsed instead.
        /// </summary>
        private Visibility exportCheckedVisibility;

        /// <summary>
        /// 导出选中体的可见性
        /// </summary>
        public Visibility ExportCheckedVisibility
        {
            get { return exportCheckedVisibility; }
            set
            {
                exportCheckedVisibility = value;

                RaisePropertyChanged(() => ExportCheckedVisibility);
            }
        }

        /// <summary>
        /// 服务上下文
        /// </summary>
        private CaptureModel serviceDataContext;
        /// <summary>
        /// JsonIgnore keeps this context out of Newtonsoft.Json serialization, while the other
        /// public properties of the page are still written.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public CaptureModel ServiceDataContext
        {
            get
            {
                return serviceDataContext;
            }
            set
            {
                serviceDataContext = value;
                RaisePropertyChanged(() => ServiceDataContext);
            }
        }

        /// <summary>
        /// 裁切信息
        /// </summary>
        private CroppingType cropping;
        /// <summary>
        /// The crop type is stored apart from the corner coordinates below; setting it does not
        /// change them.
        /// </summary>
        public CroppingType Cropping
        {
            get { return cropping; }
            set
            {
                cropping = value;

                RaisePropertyChanged(() => Cropping);
            }
        }

        /// <summary>
        /// 左上点X值
        /// </summary>
        private double leftTopPointX;
        /// <summary>
        /// The four corners are stored as eight independent coordinates. Moving one corner takes
        /// two sets and raises two notifications, and nothing here keeps the points ordered or
        /// inside the image.
        /// </summary>
        public double LeftTopPointX
        {
            get { return leftTopPointX; }
            set 
            {
                leftTopPointX = value;
                RaisePropertyChanged(() => LeftTopPointX);
            }
        }

        /// <summary>
        /// 左上点Y值
        /// </summary>
        private double leftTopPointY;
        public double LeftTopPointY
        {
            get { return leftTopPointY; }
            set 
            { 
                leftTopPointY = value;

                RaisePropertyChanged(() => LeftTopPointY);
            }
        }


        /// <summary>
        /// 右上点X值
        /// </summary>
        private double rightTopPointX;
        public double RightTopPointX
        {
            get { return rightTopPointX; }
            set
            {
                rightTopPointX = value;

                RaisePropertyChanged(() => RightTopPointX);
            }
        }

        /// <summary>
        /// 右上点Y值
        /// </summary>
        private double rightTopPointY;
        public double RightTopPointY
        {
            get { return rightTopPointY; }
            set 
            { 
                rightTopPointY = value;

                RaisePropertyChanged(() => RightTopPointY);
            }
        }

        /// <summary>
        /// 右下点X值
        /// </summary>
        private double rightBottomPointX;
        public double RightBottomPointX
        {
            get { return rightBottomPointX; }
            set 
            { 
                rightBottomPointX = value;

                RaisePropertyChanged(() => RightBottomPointX);
            }
        }

        /// <summary>
        /// 右下点Y值
        /// </summary>
        private double rightBottomPointY;
        public double RightBottomPointY
        {
            get { return rightBottomPointY; }
            set 
            { 
                rightBottomPointY = value;

                RaisePropertyChanged(() => RightBottomPointY);
            }
        }

        /// <summary>
        /// 左下点X值
        /// </summary>
        private double leftBottomPointX;
        public double LeftBottomPointX
        {
            get { return leftBottomPointX; }
            set 
            { 
                leftBottomPointX = value;

                RaisePropertyChanged(() => LeftBottomPointX);
            }
        }

        /// <summary>
        /// 左下点Y值
        /// </summary>
        private double leftBottomPointY;
        public double LeftBottomPointY
        {
            get { return leftBottomPointY; }
            set 
            { 
                leftBottomPointY = value;

                RaisePropertyChanged(() => LeftBottomPointY);
            }
        }

        /// <summary>
        /// 显示路径
        /// </summary>
        private string displayPath;
        /// <summary>
        /// Stored apart from SrcPath; setting one leaves the other unchanged, and Dispose clears
        /// both.
        /// </summary>
        public string DisplayPath
        {
            get { return displayPath; }
            set 
            { 
                displayPath = value;

                RaisePropertyChanged(() => DisplayPath);
            }
        }

        /// <summary>
        /// Held apart from TopPoints; nothing in this class copies one into the other.
        /// </summary>
        private PointCollection topPointsCopy;
        /// <summary>
        /// 顶部
        /// </summary>
        public PointCollection TopPointsCopy
        {
            set 
            {
                topPointsCopy = value;

                RaisePropertyChanged(() => TopPointsCopy);
            }
            get { return topPointsCopy; }
        }


        /// <summary>
        /// Backs BottomPointsCopy. There is no separate BottomPoints property.
        /// </summary>
        private PointCollection bottomPointsCopy;
        /// <summary>
        /// 底部
        /// </summary>
        public PointCollection BottomPointsCopy
        {
            set 
            {
                bottomPointsCopy = value;

                RaisePropertyChanged(() => BottomPointsCopy);
            }
            get { return bottomPointsCopy; }
        }

        private bool isHasConvertVoice = false;

        /// <summary>
        /// 是否已转语音
        /// </summary>
        public bool IsHasConvertVoice
        {
            get { return isHasConvertVoice; }
            // Same store-then-notify pattern as the other setters, written on one line.
            set { isHasConvertVoice = value;this.RaisePropertyChanged(() => IsHasConvertVoice); }
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            // Dispose clears only path strings: SrcPath and DisplayPath through their notifying
            // setters, and the Path of FileInfo. It releases nothing else. FileInfo must not be
            // null here, or the call throws a NullReferenceException.
            SrcPath = null;
            FileInfo.Path = null;
            DisplayPath = null;
        }

        public BasePageModel()
        {
            // Set through the field, so construction raises no notification.
            exportCheckedVisibility = Visibility.Collapsed;
        }
    }

    /// <summary>
    /// 拼图模式页面数据模型
    /// </summary>
    public class MergePageModel : BasePageModel
    {
        /// <summary>
        /// CreateAlertText writes this field directly, so a bound view sees the new text only once
        /// AlertText is announced.
        /// </summary>
        private string alertText;

        /// <summary>
        /// 提示文本
        /// </summary>
        public string AlertText
        {
            get { return alertText; }
            set 
            { 
                alertText = value;
                RaisePropertyChanged(() => AlertText);
            }
        }

        /// <summary>
        /// BeamChecked and IsExportChecked are separate flags; neither setter changes the other.
        /// </summary>
        private bool beamChecked;

        /// <summary>
        /// 是否已经选中
        /// </summary>
        public bool BeamChecked
        {
            get { return beamChecked; }
            set 
            { 
                beamChecked = value;
                RaisePropertyChanged(() => BeamChecked);
            }
        }

        private bool isExportChecked;

        /// <summary>
        /// 导出是否选中
        /// </summary>
        public bool IsExportChecked
        {
            get { return isExportChecked; }
            set 
            { 
                isExportChecked = value;

                RaisePropertyChanged(() => IsExportChecked);
            }
        }

        /// <summary>
        /// The type field starts at the enum's default value, while alertText starts with the type
        /// A text.
        /// </summary>
        private MergePageType mergePageType;

        /// <summary>
        /// 拼图类型
        /// </summary>
        public MergePageType MergePageType
        {
            get { return mergePageType; }
            set 
            { 
                // Setting the same type again still recomputes the text and raises both
                // notifications.
                mergePageType = value;

                // The alert text is recalculated before MergePageType is announced.
                // CreateAlertText writes the field directly, so AlertText is announced here.
                CreateAlertText(mergePageType);
                RaisePropertyChanged(() => AlertText);

                RaisePropertyChanged(() => MergePageType);
            }
        }

        /// <summary>
        /// 生成提示文本
        /// </summary>
        /// <param name="mergePageType"></param>
        private void CreateAlertText(MergePageType mergePageType)
        {
            // Switches on the parameter, which hides the field of the same name. MergePageType_A
            // gives DataConsts.MergePageTypeA, and MergePageType_B gives
            // DataConsts.MergePageTypeB.
            switch (mergePageType)
            {
                case MergePageType.MergePageType_A:
                    {
                        alertText = DataConsts.MergePageTypeA;
                    }
                    break;
                case MergePageType.MergePageType_B:
                    {
                        alertText = DataConsts.MergePageTypeB;
                    }
                    break;

                // Any other type leaves alertText as it was, so the previous text stays in place.
                default:
                    break;
            }
        }

        /// <summary>
        /// 创建实例
        /// </summary>
        public MergePageModel()
        {
            // Starts with the type A text, written to the field so no notification is raised.
            alertText = DataConsts.MergePageTypeA;
        }
    }

    /// <summary>
    /// 多页模式页面数据模型
    /// </summary>
    public class MultiPageModel : BasePageModel
    {
        /// <summary>
        /// MultiPageModel has no merge type, so this text changes only through the AlertText
        /// setter.
        /// </summary>
        private string alertText;

        /// <summary>
        /// 提示文本
        /// </summary>
        public string AlertText
        {
            get { return alertText; }
            set 
            { 
                alertText = value;

                RaisePropertyChanged(() => AlertText);
            }
        }

        private bool beamChecked;

        /// <summary>
        /// 是否已经选中
        /// </summary>
        public bool BeamChecked
        {
            get { return beamChecked; }
            set 
            {
                beamChecked = value;

                RaisePropertyChanged(() => BeamChecked);
            }
        }

        private bool isExportChecked;

        /// <summary>
        /// 导出是否选中
        /// </summary>
        public bool IsExportChecked
        {
            get { return isExportChecked; }
            set 
            { 
                isExportChecked = value;

                RaisePropertyChanged(() => IsExportChecked);
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public MultiPageModel()
        {
            // Uses the same type A constant as MergePageModel. IsExportChecked starts true here,
            // whereas in MergePageModel it starts false. Both writes go to fields and raise no
            // notification.
            alertText = DataConsts.MergePageTypeA; 
            isExportChecked = true;
        }
    }
}
