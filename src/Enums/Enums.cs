/*
 * Defines the option sets shared across capture, cropping, barcode, output, naming, merging,
 * drawing and queue handling. Enums without explicit numbers count from zero in declaration order,
 * so their default is the first member. Several enums pin their numbers instead, and one integer
 * constant sits in a static class beside them.
 */
using System;

namespace BrileRa.Enums
{
    public enum BarcodeFormat
    {
        D1Barcode,
        D2Barcode
    }

    /// <summary>
    /// Numbering starts at 1 (None 1 through URLAccess 4), so default(BarcodeScan) is 0, which
    /// matches no named member; an unset field is not None.
    /// </summary>
    public enum BarcodeScan
    {
        None = 1, // 1
        SingleBarcode,// 2
        MultiBarcode, //3
        URLAccess // 4
    }

    public enum BookCaptureMode
    {
        Normal,
        Cover
    }

    public enum Compression
    {
        Standard,
        Low,
        High,
        Disable_IHQC
    }

    public enum CroppingType
    {
        /// <summary>
        /// 不矫正
        /// </summary>
        None,
        /// <summary>
        /// 自动矫正单张
        /// </summary>
        Automatic,
        /// <summary>
        /// 自动矫正多张
        /// </summary>
        AutomaticMulti,
        /// <summary>
        /// 四边形矫正
        /// </summary>
        SelfDefined,
        /// <summary>
        /// 身份证矫正
        /// </summary>
        ID_Document,
        /// <summary>
        /// 拉框矫正
        /// </summary>
        SelfDefinedRectangle,
        /// <summary>
        /// 砯平矫正
        /// </summary>
        PageFlattening
    }

    /// <summary>
    /// Each member has an explicit value, 0 through 11, so adding or reordering members leaves the
    /// existing numbers unchanged.
    /// </summary>
    public enum DrawType
    {
        None = 0,
        Rectangle = 1,
        StraightLine = 2,
        Arrow = 3,
        Pencil = 4,
        InputText = 5,
        Eraser = 6,
        Magnifier = 7,
        CallBack = 8,
        Select = 9,
        Clear = 10,
        Move = 11,
    }

    public enum FileType
    {
        Video,
        PPT,
        Excel,
        Word,
        Text,
        Picture,
        PDF,
        Epub,
        Unknown,
        Error
    }

    public enum IdentityType
    {
        IDCard,//身份证
        Passport//护照
    }

    public enum ImageEffect
    {
        Original,
        GrayColor,
        BlackAndWhite,
        Painterly,
        Nostalgia,
        Sketch,
        Negative,
        Mosaic,
        Blurry,
        GlowingEdge,
        ColdBlue,
        FilterColor
    }

    public enum MailboxType
    {
        Outlook
    }

    /// <summary>
    /// None is declared last and gets 3, so default(MergeMode) is DoubleHorizontal rather than
    /// None.
    /// </summary>
    public enum MergeMode
    {
        DoubleHorizontal,
        DoubleVertical,
        Multiple,
        None
    }

    public enum MergePageType
    {
        MergePageType_A,
        MergePageType_B
    }

    /// <summary>
    /// None comes last and gets 10, so default(ModuleType) is Photograph (0), not None.
    /// </summary>
    public enum ModuleType
    {
        Photograph, // 拍照
        Document, // 文档扫描
        Whiteboard, // 白板处理
        Email, // 邮箱发送
        Barcode, // 条码识别
        Identity, // 身份证识别
        Book,
        Invoice, // 发票识别
        Upload, // 上传到云盘
        Measure, // 印章测量
        None
    }

    /// <summary>
    /// Starting at 1 gives DateTime 1 up to NoSuffix 6; as with BarcodeScan, the zero default names
    /// no member.
    /// </summary>
    public enum NameFormat
    {
        DateTime = 1, // 以当前时间格式命名
        Number, // 以数字格式命名
        BarCode, // 以条码命名
        IDCardName, // 以姓名命名
        IDCardSN,// 以身份证号命名
        NoSuffix // 以数据库自动生成的无后缀名命名
    }

    public enum OperationType
    {
        Add,
        Update,
        Delete,
        SelectLast,
        DeleteAll,
        DeleteByPath
    }

    /// <summary>
    /// Only None through PDF (1 to 6) are pinned. The rest continue from 7, so PDF_Searchable is 7,
    /// Text is 9, MP4 is 15 and JPE is 21, and inserting a member mid-list shifts every later
    /// value.
    /// </summary>
    public enum OutputFormat
    {
        None = 1, // 不处理
        JPG = 2, // 图片格式：JPG
        BMP = 3, // 图片格式：BMP
        PNG = 4, // 图片格式：PNG
        TIF = 5,//  图片格式：TIFF
        PDF = 6, // 图片格式：PDF
        PDF_Searchable, // 可搜索PDF
        PDF_Text, // 文字PDF
        Text, // 生成Txt文本文件
        Word, // 生成Word文档
        Excel, // 生成Excel文档
        AVI, // 视频格式：AVI
        WMV, // 视频格式：WMV
        FLV, // 视频格式：FLV
        MP4, // 视频格式：MP4
        Excel_JPG, // 图片格式：JPG + Excel文件
        Text_JPG, // 图片格式：JPG + txt文本文件
        Epub, // Epub 文件
        Epub_Text, // 电子书 再加上文字被
        JPEG,
        JPE
    }

    public enum PaperMode
    {
        BlackAndWhite = 0,
        FullColor
    }

    public enum PhotoMode
    {
        Manual,
        Auto,
        Timer
    }

    public enum PointEnableType
    {
        AllCan, 
        LeftCan,//只有左边的点可移动
        RightCan//只有右边的点可移动
        
    }

    public enum QueueStatus
    {
        Disable,
        Normal
    }

    public enum QueueType
    {
        SrcType,
        ProcessType,
        BookSinglePageType,
        DisplayType
    }

    public enum ScanMode
    {
        Single,
        DoubleHorzontal,
        DoubleVertical,
        Multiple,
        ScanIdCard  //身份证模式
    }

    public enum SeparateType
    {
        /// <summary>
        /// 不拆分
        /// </summary>
        None,
        /// <summary>
        /// 拆成单页
        /// </summary>
        SinglePage,
        /// <summary>
        /// 双页，从左到右
        /// </summary>
        DoublePageLeftToRight,
        /// <summary>
        /// 双页，从右到左
        /// </summary>
        DoublePageRightToLeft
    }

    public enum ThreeStatusScale
    {
        None, // 无
        Mini, // 小
        Mid, // 中
        Max // 大
    }

    /// <summary>
    /// Uses ThreeStatusScale's member names, but ThreeStatusScale.Mini is 1 while VPFontEnum.Mini
    /// is 24, so converting between the two works by name, not by a numeric cast.
    /// </summary>
    public enum VPFontEnum
    {
        None = 0,
        Mini = 24,
        Mid = 48,
        Max = 56
    }

    /// <summary>
    /// Declared from Max down, so numeric order (Min 22, Mid 35, Max 50) runs opposite to
    /// declaration order; the smallest member is Min, not Mini.
    /// </summary>
    public enum VPLineWeight
    {
        None = 0,
        Max = 50,
        Mid = 35,
        Min = 22
    }

    public enum WorkingMode
    {
        TestMode,
        Standard,
        External
    }

    /// <summary>
    /// File model kinds: Single is a one-capture record item.
    /// </summary>
    public static class NetModelType
    {
        /// <summary>
        /// As a const rather than an enum member, the value is compiled into each referencing site,
        /// so a change takes effect only where callers are rebuilt.
        /// </summary>
        public const int Single = 1;
    }
}
