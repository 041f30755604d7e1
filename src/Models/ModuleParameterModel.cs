/*
 * Holds one scanning module's settings as a bindable object; each setter stores its value and then
 * raises PropertyChanged through the ObservableObject base, even when the value is unchanged. Most
 * settings are nested option objects that stay null until assigned. The two static factories fill
 * ten of these objects and the file-name prefix. The factories differ only in the page-separation
 * and cropping presets and the prefix. The EdgeRestore and EdgeReplace setters call each other so
 * that, after any set, at most one of the pair is true.
 */
using GalaSoft.MvvmLight;
using DorlanoScan.Core;
using System.Collections.Generic;
using System.Security.AccessControl;

namespace BrileRa.Models
{
    /// <summary>
    /// 模块设置
    /// </summary>
    public class ModuleParameterModel : ObservableObject
    {
        /// <summary>
        /// A plain flag with no link to the other settings. Like the other bools here, it starts
        /// false unless its initializer says otherwise.
        /// </summary>
        private bool _ManualPaging = false;
        /// <summary>
        /// 程控
        /// </summary>
        public bool ManualPaging{ get => _ManualPaging; set { this._ManualPaging = value; base.RaisePropertyChanged(() => ManualPaging); } }

        /// <summary>
        /// Nested option objects such as this one are null on a bare new ModuleParameterModel().
        /// Only the factories below fill them, so reading members through them on an instance built
        /// another way can hit a null reference.
        /// </summary>
        private SeparateOptionModel _Separate;
        /// <summary>
        /// 分页设置
        /// </summary>
        public SeparateOptionModel Separate { get => _Separate; set { this._Separate = value; base.RaisePropertyChanged(() => Separate); } }

        private CroppingOptionModel _Cropping;
        /// <summary>
        /// 裁切设置
        /// </summary>
        public CroppingOptionModel Cropping { get => _Cropping; set { this._Cropping = value; base.RaisePropertyChanged(() => Cropping); } }

        private PhotoOptionModel _Photo;
        /// <summary>
        /// 照片设置
        /// </summary>
        public PhotoOptionModel Photo { get => _Photo; set { this._Photo = value; base.RaisePropertyChanged(() => Photo); } }


        private IntervalOptionModel _Interval;
        /// <summary>
        /// 等间隔
        /// </summary>
        public IntervalOptionModel Interval { get => _Interval; set { this._Interval = value; base.RaisePropertyChanged(() => Interval); } }

        private OutputFormatOptionModel _OutputFormat;
        /// <summary>
        /// 输出格式设置
        /// </summary>
        public OutputFormatOptionModel OutputFormat { get => _OutputFormat; set { this._OutputFormat = value; base.RaisePropertyChanged(() => OutputFormat); } }

        private ImageEffectOptionModel _ImageEffect;
        /// <summary>
        /// 图像设置
        /// </summary>
        public ImageEffectOptionModel ImageEffect { get => _ImageEffect; set { this._ImageEffect = value; base.RaisePropertyChanged(() => ImageEffect); } }

        private string _Prefix;
        /// <summary>
        /// 扫描-文件名前缀
        /// </summary>
        public string Prefix { get => _Prefix; set { this._Prefix = value; base.RaisePropertyChanged(() => Prefix); } }

        private NameFormatOptionModel _NameFormat;
        /// <summary>
        /// 扫描-文件名格式设置
        /// </summary>
        public NameFormatOptionModel NameFormat { get => _NameFormat; set { this._NameFormat = value; base.RaisePropertyChanged(() => NameFormat); } }

        private BarcodeFormatOptionModel _BarcodeFormat;
        /// <summary>
        /// 条码格式
        /// </summary>
        public BarcodeFormatOptionModel BarcodeFormat { get => _BarcodeFormat; set { this._BarcodeFormat = value; base.RaisePropertyChanged(() => BarcodeFormat); } }

        private BarcodeScanOptionModel _BarcodeScan;
        /// <summary>
        /// 条码识别设置
        /// </summary>
        public BarcodeScanOptionModel BarcodeScan { get => _BarcodeScan; set { this._BarcodeScan = value; base.RaisePropertyChanged(() => BarcodeScan); } }

        private ScanOptionModel _Scan;

        /// <summary>
        /// 扫描设置
        /// </summary>
        public ScanOptionModel Scan { get => _Scan; set { this._Scan = value; base.RaisePropertyChanged(() => Scan); } }

        /// <summary>
        /// Neither factory sets Mailbox, Paper or IdentityType, so they stay null until a caller
        /// assigns them.
        /// </summary>
        private MailboxOptionModel _Mailbox;
        /// <summary>
        /// 邮箱设置
        /// </summary>
        public MailboxOptionModel Mailbox { get => _Mailbox; set { this._Mailbox = value; base.RaisePropertyChanged(() => Mailbox); } }

        private PaperOptionModel _Paper;
        /// <summary>
        /// 纸张设置
        /// </summary>
        public PaperOptionModel Paper { get => _Paper; set { this._Paper = value; base.RaisePropertyChanged(() => Paper); } }

        private IdentityTypeOptionModel _IdentityType;
        /// <summary>
        /// 原件检出方向
        /// </summary>
        public IdentityTypeOptionModel IdentityType { get => _IdentityType; set { this._IdentityType = value; base.RaisePropertyChanged(() => IdentityType); } }

        private bool _IsHaveSubCamera = false;
        /// <summary>
        /// 是否有副相机
        /// </summary>
        public bool IsHaveSubCamera { get => _IsHaveSubCamera; set { this._IsHaveSubCamera = value; base.RaisePropertyChanged(() => IsHaveSubCamera); } }

        /// <summary>
        /// Setting this to true while EdgeReplace is true turns EdgeReplace off through its setter,
        /// which raises its own change before this one. For example, from the defaults (restore
        /// false, replace true), setting EdgeRestore = true leaves restore true and replace false.
        /// Setting it to false does not turn EdgeReplace back on, so both can end up false.
        /// </summary>
        private bool _EdgeRestore = false;
        /// <summary>
        /// 边缘还原
        /// </summary>
        public bool EdgeRestore { get => _EdgeRestore; set { this._EdgeRestore = value; if (EdgeReplace && EdgeRestore) { EdgeReplace = false; } base.RaisePropertyChanged(() => EdgeRestore); } }

        /// <summary>
        /// Mirror of EdgeRestore: setting this to true clears EdgeRestore through its setter. The
        /// nested setter call cannot loop, because the cleared flag makes the other setter's
        /// condition false. It starts true, so a fresh instance has replacement on and restoration
        /// off.
        /// </summary>
        private bool _EdgeReplace = true;
        /// <summary>
        /// 边缘替换
        /// </summary>
        public bool EdgeReplace { get => _EdgeReplace; set { this._EdgeReplace = value; if (EdgeRestore && EdgeReplace) { EdgeRestore = false; } base.RaisePropertyChanged(() => EdgeReplace); } }

        private bool _MergeImages = false;
        /// <summary>
        /// 合并照片
        /// </summary>
        public bool MergeImages { get => _MergeImages; set { this._MergeImages = value; base.RaisePropertyChanged(() => MergeImages); } }

        private bool _RemoveFinger = false;
        /// <summary>
        /// 去手指
        /// </summary>
        public bool RemoveFinger { get => _RemoveFinger; set { this._RemoveFinger = value; base.RaisePropertyChanged(() => RemoveFinger); } }

        private bool _AutoRotate = false;
        /// <summary>
        /// 自动朝正
        /// </summary>
        public bool AutoRotate { get => _AutoRotate; set { this._AutoRotate = value; base.RaisePropertyChanged(() => AutoRotate); } }

        /// <summary>
        /// It has no initializer and neither factory sets it, so it holds the enum's zero value
        /// until assigned.
        /// </summary>
        private Enums.BookCaptureMode _BookCapture;
        /// <summary>
        /// 书本拍摄模式
        /// </summary>
        public Enums.BookCaptureMode BookCapture { get => _BookCapture; set { this._BookCapture = value; base.RaisePropertyChanged(() => BookCapture); } }


        /// <summary>
        /// Replacing the list raises a change. Adding or removing strings in place raises nothing,
        /// because List&lt;string&gt; does not notify.
        /// </summary>
        private List<string> _Languages;
        /// <summary>
        /// 语言
        /// </summary>
        public List<string> Languages { get => _Languages; set { this._Languages = value; base.RaisePropertyChanged(() => Languages); } }

        /// <summary>
        /// Stored separately from Languages; nothing in this class derives one from the other or
        /// keeps them in step.
        /// </summary>
        private string _LanguageString;
        /// <summary>
        /// 语言字符串
        /// </summary>
        public string LanguageString { get => _LanguageString; set { this._LanguageString = value; base.RaisePropertyChanged(() => LanguageString); } }

        /// <summary>
        /// Null until assigned, because neither factory picks a device. ChildPath below is an
        /// auto-property, so unlike the rest it raises no change notification.
        /// </summary>
        private AudioDeviceModel _CurrentAudioDevice;
        /// <summary>
        /// 当前选中音频设备
        /// </summary>
        public AudioDeviceModel CurrentAudioDevice { get => _CurrentAudioDevice; set { this._CurrentAudioDevice = value; base.RaisePropertyChanged(() => CurrentAudioDevice); } }

        /// <summary>
        /// 子目录路径
        /// </summary>
        public string ChildPath { get; set; }

        /// <summary>
        /// 创建默认设置
        /// </summary>
        /// <returns></returns>
        public static ModuleParameterModel CreateOptionModel()
        {
            // Default preset. The object-initializer assignments run in order through the setters,
            // each raising PropertyChanged on an object with no subscribers yet. The bools keep
            // their field defaults: EdgeReplace true, all others false.
            return new ModuleParameterModel()
            {
                Separate = SeparateOptionModel.CreateOptionModel(),
                Cropping = CroppingOptionModel.CreateOptionModel(),
                Photo = PhotoOptionModel.CreateOptionModel(),
                Interval = IntervalOptionModel.CreateOptionModel(),
                BarcodeScan = BarcodeScanOptionModel.CreateOptionModel(),
                BarcodeFormat = BarcodeFormatOptionModel.CreateOptionModel(),
                ImageEffect = ImageEffectOptionModel.CreateOptionModel(),
                OutputFormat = OutputFormatOptionModel.CreateOptionModel(),
                NameFormat = NameFormatOptionModel.CreateOptionModel(),
                Scan = ScanOptionModel.CreateOptionModel(),
                Prefix = "PIC",
            };
        }

        /// <summary>
        /// Book preset: the same as CreateOptionModel, except that Separate and Cropping come from
        /// the book variants of their factories and the prefix is BK instead of PIC.
        /// </summary>
        public static ModuleParameterModel CreateBookOptionModel()
        {
            return new ModuleParameterModel()
            {
                Separate = SeparateOptionModel.CreateBookOptionModel(),
                Cropping = CroppingOptionModel.CreateBookOptionModel(),
                Photo = PhotoOptionModel.CreateOptionModel(),
                Interval = IntervalOptionModel.CreateOptionModel(),
                BarcodeScan = BarcodeScanOptionModel.CreateOptionModel(),
                BarcodeFormat = BarcodeFormatOptionModel.CreateOptionModel(),
                ImageEffect = ImageEffectOptionModel.CreateOptionModel(),
                OutputFormat = OutputFormatOptionModel.CreateOptionModel(),
                NameFormat = NameFormatOptionModel.CreateOptionModel(),
                Scan = ScanOptionModel.CreateOptionModel(),
                Prefix = "BK",
            };
        }
    }
}
