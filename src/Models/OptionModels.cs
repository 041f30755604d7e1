/*
 * Defines the option objects that lists in the view bind to for page splitting, photo capture,
 * scan mode, watermark position and style, preview scale, paper mode and resolution, plus a plain
 * settings holder for output images. Each option class keeps one enum value or size in a field and
 * raises change notification through RaisePropertyChanged. Where a class has DisplayName, it reads
 * that enum value through the ValueString extension. Static CreateOptionModel methods build one
 * default item, and CreateOptionModels methods build a fresh ObservableCollection on every call,
 * so each caller owns its list. OutputImageModel stands apart: its setters raise no notifications,
 * and it maps OutputFormat to an integer code.
 */
using System.Collections.ObjectModel;
using System.Drawing;
using DorlanoScan.Core;
using BrileRa.Consts;
using BrileRa.Enums;
using BrileRa.Extension;

namespace BrileRa.Models
{
    /// <summary>
    /// 分割选项数据绑定模型
    /// </summary>
    public class SeparateOptionModel : BaseOptionModel
    {
        /// <summary>
        /// Holds the split type; it stays at the enum's default value until a factory method or a
        /// binding sets it.
        /// </summary>
        private SeparateType separate;

        /// <summary>
        /// 分割类型
        /// </summary>
        public SeparateType Separate
        {
            get { return separate; }
            set 
            {
                // The value is stored and announced on every set, even when it equals the current
                // value, because there is no equality check.
                separate = value;

                RaisePropertyChanged(() => Separate);
            }
        }

        /// <summary>
        /// 显示名称
        /// </summary>
        public string DisplayName
        {
            // Computed from Separate on each read. Setting Separate announces only Separate, so a
            // view showing DisplayName refreshes it only when something else makes it read the
            // property again.
            get { return Separate.ValueString(); }
        }

        /// <summary>
        /// 创建
        /// </summary>
        /// <returns></returns>
        public static SeparateOptionModel CreateOptionModel()
        {
            // Returns a new instance set to None, separate from the None item in
            // CreateOptionModels. Whether the two match as a selection depends on how the base
            // type compares instances.
            return new SeparateOptionModel
            {
                Separate = SeparateType.None
            };
        }

        /// <summary>
        /// 创建图书
        /// </summary>
        /// <returns></returns>
        public static SeparateOptionModel CreateBookOptionModel()
        {
            // The book default starts at DoublePageLeftToRight, which is also the third entry of
            // CreateOptionModels.
            return new SeparateOptionModel
            {
                Separate = SeparateType.DoublePageLeftToRight
            };
        }

        /// <summary>
        /// 创建选项模型
        /// </summary>
        /// <returns></returns>
        public static ObservableCollection<SeparateOptionModel> CreateOptionModels() 
        {  
            // A new collection is built on each call, so two views never share items. The four
            // split types are enumerated in the order written here.
            return new ObservableCollection<SeparateOptionModel> 
            {
                new SeparateOptionModel 
                {
                    Separate = SeparateType.None,
                },
                new SeparateOptionModel 
                {
                    Separate = SeparateType.SinglePage,
                },
                new SeparateOptionModel 
                {
                    Separate = SeparateType.DoublePageLeftToRight,
                },
                new SeparateOptionModel 
                {
                    Separate = SeparateType.DoublePageRightToLeft,
                }
            };
        }
    }

    /// <summary>
    /// 纸张选项数据绑定模型
    /// </summary>
    public class PaperOptionModel : BaseOptionModel
    {
        /// <summary>
        /// Unlike most option models here, PaperOptionModel has no display text or factory method;
        /// whoever creates it must set the mode.
        /// </summary>
        private PaperMode paperMode;

        /// <summary>
        /// 纸张模式
        /// </summary>
        public PaperMode PaperMode
        {
            get { return paperMode; }
            set 
            {
                paperMode = value;

                RaisePropertyChanged(() => PaperMode);
            }
        }
    }

    /// <summary>
    /// 拍照选项数据绑定模型
    /// </summary>
    public class PhotoOptionModel : BaseOptionModel
    {
        /// <summary>
        /// Holds the photo mode; the factory methods below set it to Manual, Auto or Timer.
        /// </summary>
        private PhotoMode photoMode;

        /// <summary>
        /// 拍照模式
        /// </summary>
        public PhotoMode PhotoMode
        {
            get { return photoMode; }
            set
            {
                photoMode = value;

                RaisePropertyChanged(() => PhotoMode);
            }
        }

        /// <summary>
        /// 名称
        /// </summary>
        public string DisplayName
        {
            // Computed from PhotoMode on each read and not announced when PhotoMode changes.
            get { return PhotoMode.ValueString(); }
        }

        /// <summary>
        /// 获取模型
        /// </summary>
        /// <returns></returns>
        public static PhotoOptionModel CreateOptionModel()
        {
            // Manual is the default and also the first entry of CreateOptionModels.
            return new PhotoOptionModel
            {
                PhotoMode = PhotoMode.Manual
            };
        }

        /// <summary>
        /// 获取模型列表
        /// </summary>
        /// <returns></returns>
        public static ObservableCollection<PhotoOptionModel> CreateOptionModels()
        {
            // Three modes in the order Manual, Auto, Timer, built anew on each call.
            return new ObservableCollection<PhotoOptionModel>
            {
                new PhotoOptionModel 
                {
                    PhotoMode = PhotoMode.Manual                    
                },
                new PhotoOptionModel 
                {
                    PhotoMode = PhotoMode.Auto                    
                },
                new PhotoOptionModel 
                {
                    PhotoMode = PhotoMode.Timer                    
                },
            };
        }
    }

    /// <summary>
    /// 分辨率选项数据绑定模型
    /// </summary>
    public class ResolutionOptionModel : BaseOptionModel
    {
        /// <summary>
        /// Size of the captured video frames; together with imageFrameSize it feeds the text, Area
        /// and Scale values below.
        /// </summary>
        private Size videoFrameSize;

        private Size imageFrameSize;

        /// <summary>
        /// 视频采集分辨率大小
        /// </summary>
        public Size VideoFrameSize
        {
            get { return videoFrameSize; }
            set 
            {
                // VideoFrameText and Scale depend on this size but are not announced here, so
                // bindings on them must be refreshed separately.
                videoFrameSize = value;

                RaisePropertyChanged(() => VideoFrameSize);
            }
        }

        /// <summary>
        /// 图片生成分辨率大小
        /// </summary>
        public Size ImageFrameSize
        {
            get { return imageFrameSize; }
            set 
            {
                // ImageFrameText, Area and Scale also depend on this size and are not announced
                // when it changes.
                imageFrameSize = value;

                RaisePropertyChanged(() => ImageFrameSize);
            }
        }

        /// <summary>
        /// 视频采集分辨率显示文本
        /// </summary>
        public string VideoFrameText
        {
            // Formats the width, then an x, then the height; for example, a 1920 by 1080 frame
            // gives 1920x1080.
            get { return string.Format("{0}x{1}", VideoFrameSize.Width, VideoFrameSize.Height); }
        }

        /// <summary>
        /// 图像生成分辨率显示文本
        /// </summary>
        public string ImageFrameText
        {
            get { return string.Format("{0}x{1}", ImageFrameSize.Width, ImageFrameSize.Height); }
        }

        /// <summary>
        /// 面积
        /// </summary>
        public int Area
        {
            // Pixel count of the generated image, for example 3264 by 2448 gives 7990272. The
            // product is computed in int, so it must stay within int range.
            get { return ImageFrameSize.Width * ImageFrameSize.Height; }
        }

        /// <summary>
        /// 比例
        /// </summary>
        public float Scale 
        { 
            // Ratio of image width to video width, with the cast forcing float division: 3264 over
            // 1632 gives 2.0. Only widths are compared. A video width of 0 gives infinity or NaN
            // rather than an exception.
            get { return (float)ImageFrameSize.Width / VideoFrameSize.Width; }
        }
    }

    /// <summary>
    /// 比例选项数据绑定模型
    /// </summary>
    public class ScaleOptionModel : BaseOptionModel
    {
        /// <summary>
        /// 创建选项列表
        /// </summary>
        /// <returns></returns>
        public static ObservableCollection<ScaleOptionModel> CreateOptionModels()
        {
            // ScaleOptionModel has no members of its own, so each entry sets the inherited
            // DisplayKey and DisplayName from paired DataConsts values. The list order is Five,
            // Two, Three, Four, Six, as written.
            return new ObservableCollection<ScaleOptionModel> 
            {
                new ScaleOptionModel 
                {
                    DisplayKey = DataConsts.PreviewScaleFive,
                    DisplayName = DataConsts.PreviewScaleFiveDis,
                },

                new ScaleOptionModel 
                {
                    DisplayKey = DataConsts.PreviewScaleTwo,
                    DisplayName = DataConsts.PreviewScaleTwoDis,
                },

                new ScaleOptionModel 
                {
                    DisplayKey = DataConsts.PreviewScaleThree,
                    DisplayName = DataConsts.PreviewScaleThreeDis,
                },

                new ScaleOptionModel 
                {
                    DisplayKey = DataConsts.PreviewScaleFour,
                    DisplayName = DataConsts.PreviewScaleFourDis,
                },

                new ScaleOptionModel 
                {
                    DisplayKey = DataConsts.PreviewScaleSix,
                    DisplayName = DataConsts.PreviewScaleSixDis,
                },
            };
        }
    }

    /// <summary>
    /// 扫描选项数据绑定模型
    /// </summary>
    public class ScanOptionModel : BaseOptionModel
    {
        /// <summary>
        /// The namespace qualifier names the BrileRa.Enums type explicitly, because the property
        /// has the same name, ScanMode.
        /// </summary>
        private Enums.ScanMode scanMode;

        /// <summary>
        /// 扫描模式
        /// </summary>
        public Enums.ScanMode ScanMode
        {
            get { return scanMode; }
            set 
            {
                scanMode = value;

                RaisePropertyChanged(() => ScanMode);
            }
        }

        /// <summary>
        /// 名称
        /// </summary>
        public string DisplayName
        {
            // Computed from ScanMode on each read and not announced when ScanMode changes.
            get { return ScanMode.ValueString(); }
        }

        /// <summary>
        /// 创建模式
        /// </summary>
        /// <returns></returns>
        public static ScanOptionModel CreateOptionModel()
        {
            // Single is the default and the first entry of both lists below.
            return new ScanOptionModel
            {
                ScanMode = Enums.ScanMode.Single,
            };
        }

        /// <summary>
        /// 获取模式列表
        /// </summary>
        /// <returns></returns>
        public static ObservableCollection<ScanOptionModel> CreateOptionModels()
        {
            // Full list of five scan modes, built anew on each call.
            return new ObservableCollection<ScanOptionModel>
            {
                new ScanOptionModel 
                {
                    ScanMode = Enums.ScanMode.Single
                },
                new ScanOptionModel 
                {
                    ScanMode = Enums.ScanMode.Multiple
                },
                new ScanOptionModel 
                {
                    ScanMode = Enums.ScanMode.ScanIdCard
                },
                new ScanOptionModel 
                {
                    ScanMode = Enums.ScanMode.DoubleHorzontal
                },
                new ScanOptionModel 
                {
                    ScanMode = Enums.ScanMode.DoubleVertical
                }
            };
        }

        /// <summary>
        /// 获取模式列表
        /// </summary>
        /// <returns></returns>
        public static ObservableCollection<ScanOptionModel> CreateBookOptionModels()
        {
            // Book scanning offers only the first two modes of the full list, Single and Multiple.
            return new ObservableCollection<ScanOptionModel>
            {
                new ScanOptionModel 
                {
                    ScanMode = Enums.ScanMode.Single
                },
                new ScanOptionModel 
                {
                    ScanMode = Enums.ScanMode.Multiple
                },
            };
        }
    }

    /// <summary>
    /// 水印位置选项数据绑定模型
    /// </summary>
    public class WatermarkLocationOptionModel : BaseOptionModel
    {
        private WatermarkPosition position;

        /// <summary>
        /// 位置
        /// </summary>
        public WatermarkPosition Position
        {
            get { return position; }
            set 
            {
                position = value;

                RaisePropertyChanged(() => Position);
            }
        }

        /// <summary>
        /// 名称
        /// </summary>
        public string DisplayName
        {
            // Computed from Position on each read and not announced when Position changes.
            get { return Position.ValueString(); }
        }

        /// <summary>
        /// 创建选项
        /// </summary>
        /// <returns></returns>
        public static WatermarkLocationOptionModel CreateOptionModel()
        {
            // The default is WPNW, which is the second entry of the list below, not the first.
            return new WatermarkLocationOptionModel
            {
                Position = WatermarkPosition.WPNW
            };
        }

        /// <summary>
        /// 创建选项列表
        /// </summary>
        /// <returns></returns>
        public static ObservableCollection<WatermarkLocationOptionModel> CreateOptionModels()
        {
            // Ten positions in the fixed order written here, built anew on each call.
            return new ObservableCollection<WatermarkLocationOptionModel> 
            {
                new WatermarkLocationOptionModel 
                {
                    Position = WatermarkPosition.WPTL
                },
                new WatermarkLocationOptionModel 
                {
                    Position = WatermarkPosition.WPNW
                },
                new WatermarkLocationOptionModel 
                {
                    Position = WatermarkPosition.WPTR
                },
                new WatermarkLocationOptionModel 
                {
                    Position = WatermarkPosition.WPML
                },
                new WatermarkLocationOptionModel 
                {
                    Position = WatermarkPosition.WPNH
                },
                 new WatermarkLocationOptionModel 
                {
                    Position = WatermarkPosition.WPMR
                },
                 new WatermarkLocationOptionModel 
                {
                    Position = WatermarkPosition.WPBL
                },
                 new WatermarkLocationOptionModel 
                {
                    Position = WatermarkPosition.WPSW
                },
                 new WatermarkLocationOptionModel 
                {
                    Position = WatermarkPosition.WPSH
                },
                 new WatermarkLocationOptionModel 
                {
                    Position = WatermarkPosition.WPBR
                },
            };
        }
    }

    /// <summary>
    /// 水印样式选项数据绑定模型
    /// </summary>
    public class WatermarkStyleOptionModel : BaseOptionModel
    {
        private WatermarkStyle style;

        /// <summary>
        /// 样式
        /// </summary>
        public WatermarkStyle Style
        {
            get { return style; }
            set
            {
                style = value;

                RaisePropertyChanged(() => Style);
            }
        }

        /// <summary>
        /// 名称
        /// </summary>
        public string DisplayName
        {
            // Computed from Style on each read and not announced when Style changes.
            get { return Style.ValueString(); }
        }

        /// <summary>
        /// 创建选项
        /// </summary>
        /// <returns></returns>
        public static WatermarkStyleOptionModel CreateOptionModel()
        {
            // WSOblique is both the default and the first entry of CreateOptionModels.
            return new WatermarkStyleOptionModel
            {
                Style = WatermarkStyle.WSOblique,
            };
        }

        /// <summary>
        /// 创建选项列表
        /// </summary>
        /// <returns></returns>
        public static ObservableCollection<WatermarkStyleOptionModel> CreateOptionModels()
        {
            // Four styles in the order written, built anew on each call.
            return new ObservableCollection<WatermarkStyleOptionModel> 
            {
                new WatermarkStyleOptionModel 
                {
                    Style = WatermarkStyle.WSOblique
                },
                new WatermarkStyleOptionModel 
                {
                    Style = WatermarkStyle.WSHorzontal
                },
                new WatermarkStyleOptionModel 
                {
                    Style = WatermarkStyle.WSHorzontalDouble
                },
                new WatermarkStyleOptionModel 
                {
                    Style = WatermarkStyle.WSHorzontalTriple
                },
            };
        }
    }

    /// <summary>
    /// 输出图片设置模型
    /// </summary>
    public class OutputImageModel
    {
        /// <summary>
        /// OutputImageModel does not derive from BaseOptionModel, and its setters raise no change
        /// notifications, so a bound view does not see later writes.
        /// </summary>
        private ImageEffect imageEffect;

        private NameFormat nameFormat;

        private OutputFormat outputFormat;

        /// <summary>
        /// Stored as given, with no check for null or empty.
        /// </summary>
        private string prefix;

        /// <summary>
        /// 影像方案
        /// </summary>
        public ImageEffect ImageSetting
        {
            // The property name ImageSetting differs from its backing field imageEffect; both
            // refer to the same ImageEffect value.
            get { return imageEffect; }
            set { imageEffect = value; }
        }

        /// <summary>
        /// 命名方式
        /// </summary>
        public NameFormat NameFormat
        {
            get { return nameFormat; }
            set { nameFormat = value; }
        }

        /// <summary>
        /// 输出格式
        /// </summary>
        public OutputFormat OutputFormat
        {
            get { return outputFormat; }
            set { outputFormat = value; }
        }

        /// <summary>
        /// 前缀或者是文件名称
        /// </summary>
        public string Prefix
        {
            get { return prefix; }
            set { prefix = value; }
        }

        /// <summary>
        /// 视频导出格式转换
        /// </summary>
        public int VideoOutputFormatConvert()
        {
            // Starts at 0, so any format not listed below returns 0.
            int videoFormatCode = 0;
            // Maps AVI to 1, MP4 to 2 and FLV to 3, and any other OutputFormat value to 0. For
            // example, OutputFormat.MP4 yields 2.
            switch (OutputFormat)
            {
                case OutputFormat.AVI:
                    {
                        videoFormatCode = 1;
                    }
                    break;
                case OutputFormat.MP4:
                    {
                        videoFormatCode = 2;
                    }
                    break;
                case OutputFormat.FLV:
                    {
                        videoFormatCode = 3;
                    }
                    break;
                default:
                    {
                        videoFormatCode = 0;
                    }
                    break;
            }
            return videoFormatCode;
        }
    }
}
