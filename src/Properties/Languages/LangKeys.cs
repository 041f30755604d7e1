/*
 * Holds the program's user-facing words and messages as public static strings so that any screen
 * can read a ready value by name. Nearly every field is filled by passing a key to
 * LangConfigKit.GetValue, and each key repeats its field's name exactly. A few fields instead hold
 * a fixed literal and skip the lookup altogether. All initializers run once, in textual order,
 * when the runtime first initializes the type, and nothing in the class reads the language data
 * again afterwards. The fields are not readonly, so later code can overwrite any of them.
 */
using System;

namespace BrileRa.Properties.Languages
{
    /// <summary>
    /// Has no methods and no static constructor, only field initializers. Without a static
    /// constructor the runtime may run those initializers at any point before the first static
    /// field is read, so callers cannot count on the lookups happening at a precise moment. The
    /// runtime runs this initialization once and guards it across threads. If any GetValue call
    /// throws, the type's initialization fails, and every later access to any field in this class
    /// raises TypeInitializationException, not just access to the failing entry.
    /// </summary>
    public class LangKeys
    {
        //通用词汇表：
        public static string Error = LangConfigKit.GetValue("Error");                                //错误
        public static string Warning = LangConfigKit.GetValue("Warning");                            //警告
        public static string Ok = LangConfigKit.GetValue("Ok");                            //OK
        public static string Cancel = LangConfigKit.GetValue("Cancel");                            //取消
        public static string Select = LangConfigKit.GetValue("Select");                             //选择
        public static string Clear = LangConfigKit.GetValue("Clear");                             //清除
        public static string Scan = LangConfigKit.GetValue("Scan");                                   //扫描
        public static string Start = LangConfigKit.GetValue("Start");                                 //开始
        public static string Close = LangConfigKit.GetValue("Close");                                 //关闭
        public static string Open = LangConfigKit.GetValue("Open");                                   //打开
        public static string Devices = LangConfigKit.GetValue("Devices");                             //设备
        public static string DeviceSwitch = LangConfigKit.GetValue("DeviceSwitch");                            //设备开关
        /// <summary>
        /// Holds the looked-up text for the key "Empty". It is not string.Empty and should not be
        /// used to test whether a string has no characters. Its content is whatever the language
        /// data gives for that key.
        /// </summary>
        public static string Empty = LangConfigKit.GetValue("Empty");                                 //空
        public static string Update = LangConfigKit.GetValue("Update");                                //升级
        /// <summary>
        /// Select above and Choose here use two separate keys even though their notes give the same
        /// word. Each key gets its own entry in the language data, so the two can be translated
        /// differently and each screen can pick the one that reads best.
        /// </summary>
        public static string Choose = LangConfigKit.GetValue("Choose");                               //选择
        public static string Pencil = LangConfigKit.GetValue("Pencil");                               //画笔
        public static string Eraser = LangConfigKit.GetValue("Eraser");                               //橡皮
        public static string Abort = LangConfigKit.GetValue("Abort");                                 //终止
        public static string Retry = LangConfigKit.GetValue("Retry");                                 //重试
        public static string Ignore = LangConfigKit.GetValue("Ignore");                               //忽略
        public static string Magicpen = LangConfigKit.GetValue("Magicpen");                                    //魔术笔
        public static string Arrow = LangConfigKit.GetValue("Arrow");                                    //箭头
        public static string Rectangular = LangConfigKit.GetValue("Rectangular");                                   //矩形
        public static string Move = LangConfigKit.GetValue("Move");                                    //移动
        public static string FileOpenText = LangConfigKit.GetValue("FileOpenText");                                    //快速打开
        public static string ReOpenText = LangConfigKit.GetValue("ReOpenText");                                    //重新打开
        public static string EmailText = LangConfigKit.GetValue("EmailText");                                    //邮件
        public static string PrintText = LangConfigKit.GetValue("PrintText");                                    //打印
        public static string FileDeleteText = LangConfigKit.GetValue("FileDeleteText");                                    //文件删除
        public static string FileCopyText = LangConfigKit.GetValue("FileCopyText");                                    //文件拷贝
        public static string Exit = LangConfigKit.GetValue("Exit");                                    //退出程序
        public static string Guide = LangConfigKit.GetValue("Guide");                                    //用户向导
        public static string About = LangConfigKit.GetValue("About");                                    //关于
        public static string Help = LangConfigKit.GetValue("Help");                                    //帮助
        public static string LangComment = LangConfigKit.GetValue("LangComment");                                    //中文
        /// <summary>
        /// Has no note, but it follows the same lookup pattern with the key "LED". Its text comes
        /// from the language data and is not the literal letters.
        /// </summary>
        public static string LED = LangConfigKit.GetValue("LED");
        public static string Info = LangConfigKit.GetValue("Info");                                    //信息
        public static string ColorChoice = LangConfigKit.GetValue("ColorChoice");                                    //颜色选择
        public static string LightLevel = LangConfigKit.GetValue("LightLevel");                                    //亮度
        public static string Exposure = LangConfigKit.GetValue("Exposure");                                    //曝光
        public static string Papersize = LangConfigKit.GetValue("Papersize");                                   //纸张大小
        /// <summary>
        /// The four BarcodeScan_ entries share a prefix and each reads its own key, "BarcodeScan_"
        /// plus the suffix. The key is spelled in full each time, so there is no way to build one
        /// from a prefix and a variable part. Code that wants one of these texts has to name the
        /// exact field.
        /// </summary>
        public static string BarcodeScan_SingleBarcode = LangConfigKit.GetValue("BarcodeScan_SingleBarcode");                                   // Single massage barcode
        public static string BarcodeScan_MultiBarcode = LangConfigKit.GetValue("BarcodeScan_MultiBarcode");                                   // Multi massage barcode
        public static string BarcodeScan_URLAccess = LangConfigKit.GetValue("BarcodeScan_URLAccess");                                   //URlAccess barcode
        public static string BarcodeScan_None = LangConfigKit.GetValue("BarcodeScan_None");                                   //None barcode
        public static string Linear = LangConfigKit.GetValue("Linear");                             //线性
        public static string ManualCutting = LangConfigKit.GetValue("ManualCutting");           //手动裁剪
        public static string CropSelection = LangConfigKit.GetValue("CropSelection");           //剪切模式
        /// <summary>
        /// The CroppingType_ entries are spread through the class: SelfDefined and
        /// SelfDefinedRectangle here, ID_Document, None, AutomaticMulti, Automatic and
        /// PageFlattening further down. Field order plays no part in the lookups, so grouping the
        /// family together would not change any value.
        /// </summary>
        public static string CroppingType_SelfDefined = LangConfigKit.GetValue("CroppingType_SelfDefined");
        public static string CroppingType_SelfDefinedRectangle = LangConfigKit.GetValue("CroppingType_SelfDefinedRectangle");

        public static string PleaseInput = LangConfigKit.GetValue("PleaseInput");               //请输入
        /// <summary>
        /// Photo and Photograph further down read different keys, "Photo" and "Photograph", even
        /// though their notes give the same word. Changing the translation of one does not change
        /// the other.
        /// </summary>
        public static string Photo = LangConfigKit.GetValue("Photo");                           //拍照
        public static string Document = LangConfigKit.GetValue("Document");
        public static string Barcode = LangConfigKit.GetValue("Barcode");                         //条码
        public static string OCR = LangConfigKit.GetValue("OCR");
        public static string OCRLanguage = LangConfigKit.GetValue("OCRLanguage");
        public static string Textinput = LangConfigKit.GetValue("Textinput");
        public static string Lockthevideo = LangConfigKit.GetValue("Lockthevideo");               //锁定视频
        public static string Effects = LangConfigKit.GetValue("Effects");            //效果
        public static string Book = LangConfigKit.GetValue("Book");           //跟书
        public static string Apply = LangConfigKit.GetValue("Apply");           // Apply
        /// <summary>
        /// Holds the literal "MeasureCalibration" and does not pass through LangConfigKit.GetValue.
        /// Its value is the same whatever language is configured, and it matches its field name.
        /// </summary>
        public static string MeasureCalibration = "MeasureCalibration";           //测量标定
        /// <summary>
        /// Also a literal, "MeasurePerimeter", with no lookup behind it. Like MeasureCalibration,
        /// it keeps this exact text in every language.
        /// </summary>
        public static string MeasurePerimeter = "MeasurePerimeter";           //测周长
        /// <summary>
        /// Belongs with the WatermarkPosition_ family further down: TopLeft, TopCenter, TopRight,
        /// MiddleLeft, MiddleCenter, MiddleRight, BottomLeft, BottomCenter and BottomRight. Each
        /// member reads a separately named key.
        /// </summary>
        public static string WatermarkPosition_Fill = LangConfigKit.GetValue("WatermarkPosition_Fill");           //铺满
        public static string Invoice = LangConfigKit.GetValue("Invoice");           //票据
        public static string Numberofpictures = LangConfigKit.GetValue("Numberofpictures");           //张数
        public static string Doublesided = LangConfigKit.GetValue("Doublesided");//双面
        public static string DeviceOccupied = LangConfigKit.GetValue("DeviceOccupied");  //设备被占用
        public static string Stop = LangConfigKit.GetValue("Stop");
        public static string WatermarkSettingsDialog_ImageUrl = LangConfigKit.GetValue("WatermarkSettingsDialog_ImageUrl");//图片地址
        /// <summary>
        /// The OutputFormat_ entries are scattered down the class and each needs its own key in the
        /// language data. These include AVI, BMP, Epub, Excel, Excel_JPG, FLV, JPG, MP4, Word, TIF,
        /// PDF, PNG, WMV, None, Text, Text_JPG, Epub_Text, PDF_Text and PDF_Searchable. The key
        /// text is exactly the field name, underscores included.
        /// </summary>
        public static string OutputFormat_AVI = LangConfigKit.GetValue("OutputFormat_AVI");// 格式 - AVI 
        public static string OutputFormat_BMP = LangConfigKit.GetValue("OutputFormat_BMP");// 格式 - BMP
        public static string OutputFormat_Epub = LangConfigKit.GetValue("OutputFormat_Epub");// 格式 - EPUB
        /// <summary>
        /// Reads the key "Fatal" even though it sits among OutputFormat_ entries. Where a line sits
        /// has no effect on the value it gets.
        /// </summary>
        public static string Fatal = LangConfigKit.GetValue("Fatal"); //致命错误
        public static string OutputFormat_Excel = LangConfigKit.GetValue("OutputFormat_Excel");// 格式 - EXCEL
        public static string OutputFormat_Excel_JPG = LangConfigKit.GetValue("OutputFormat_Excel_JPG");// Excel-图片格式
        public static string OutputFormat_FLV = LangConfigKit.GetValue("OutputFormat_FLV");// 格式 - FLV
        public static string CroppingType_ID_Document = LangConfigKit.GetValue("CroppingType_ID_Document");// 剪切对象 - 证件
        public static string OutputFormat_JPG = LangConfigKit.GetValue("OutputFormat_JPG");// 格式 - JPG
        public static string OutputFormat_MP4 = LangConfigKit.GetValue("OutputFormat_MP4");// 格式 - MP4
        public static string Auto = LangConfigKit.GetValue("Auto");
        public static string Compression_Standard = LangConfigKit.GetValue("Compression_Standard");// 标准压缩
        public static string CroppingType_None = LangConfigKit.GetValue("CroppingType_None");// 剪切对象 - 无
        public static string SeparateType_None = LangConfigKit.GetValue("SeparateType_None");// 分隔类型 - 无
        public static string Compression_High = LangConfigKit.GetValue("Compression_High");// 高压缩
        public static string Photograph = LangConfigKit.GetValue("Photograph");// 拍照
        /// <summary>
        /// Configure_CommonTitle, like Configure_HotkeyTitle, Configure_PictureTitle and
        /// Configure_AdvancedTitle, reads a key equal to its field name. Each trailing note only
        /// repeats that name.
        /// </summary>
        public static string Configure_CommonTitle = LangConfigKit.GetValue("Configure_CommonTitle"); // Configure_CommonTitle
        public static string RecordDeleteSingleTips = LangConfigKit.GetValue("RecordDeleteSingleTips");// 记录 - 删除单挑提示 
        public static string SeparateType_SinglePage = LangConfigKit.GetValue("SeparateType_SinglePage");// 分隔类型 - 正常
        public static string ImageData_Write_Error = LangConfigKit.GetValue("ImageData_Write_Error");// 结果解析错误
        public static string BarcodeFormat_D2Barcode = LangConfigKit.GetValue("BarcodeFormat_D2Barcode");// 条码的格式
        public static string Configure_HotkeyTitle = LangConfigKit.GetValue("Configure_HotkeyTitle");// Configure_HotkeyTitle
        public static string Original = LangConfigKit.GetValue("Original");// 原图
        public static string OutputFormat_Word = LangConfigKit.GetValue("OutputFormat_Word");// 格式 - Word
        public static string DeletingTips = LangConfigKit.GetValue("DeletingTips");// 删除中。。。
        public static string Compression_Low = LangConfigKit.GetValue("Compression_Low");// 低压缩
        public static string Identitycardformat = LangConfigKit.GetValue("Identitycardformat");// 识别格式
        public static string RecordDeleteAllTips = LangConfigKit.GetValue("RecordDeleteAllTips");// 记录 - 确定删除提示
        public static string Configure_PlaySoundTips = LangConfigKit.GetValue("Configure_PlaySoundTips");// 启动摄像头时播放开机音效
        public static string Settings = LangConfigKit.GetValue("Settings");// 设置
        public static string ScanMode_ScanIdCard = LangConfigKit.GetValue("ScanMode_ScanIdCard");// 扫描模式 - 扫描身份证
        public static string Exports_Logs = LangConfigKit.GetValue("Exports_Logs");// 导出日志
        /// <summary>
        /// Has no note. Its text comes from the key "ExportTips" in the same way as the entries
        /// around it.
        /// </summary>
        public static string ExportTips = LangConfigKit.GetValue("ExportTips");
        public static string Focus = LangConfigKit.GetValue("Focus");// 对焦
        public static string Guide_NoviceGuideTitle = LangConfigKit.GetValue("Guide_NoviceGuideTitle");// 新手指导更多信息    
        public static string RestoreDefaultSettings = LangConfigKit.GetValue("RestoreDefaultSettings");// 恢复默认设置
        public static string Consecutive = LangConfigKit.GetValue("Consecutive");// 录制 - 等待间隔
        public static string BarcodeFormat_D1Barcode = LangConfigKit.GetValue("BarcodeFormat_D1Barcode");// 条码的格式
        public static string SelectAll = LangConfigKit.GetValue("SelectAll");// 全选
        public static string Amplification = LangConfigKit.GetValue("Amplification");// 放大倍数
        public static string CuttingMode = LangConfigKit.GetValue("CuttingMode");// 裁切模式
        /// <summary>
        /// Several transparency entries exist, each with its own key: Transparency50 here,
        /// Transparency0 further down and a plain Transparency near the end. A label for any other
        /// level would need a new field and a new key, because the percentage is part of the key
        /// text and is never computed.
        /// </summary>
        public static string WatermarkSettingsDialog_Transparency50 = LangConfigKit.GetValue("WatermarkSettingsDialog_Transparency50");// 透明度 - 50%
        public static string PhotoMode_Auto = LangConfigKit.GetValue("PhotoMode_Auto");// 拍照模式
        public static string Configure_AutoUpdate = LangConfigKit.GetValue("Configure_AutoUpdate");// Configure_AutoUpdate
        public static string OutputFormat_TIF = LangConfigKit.GetValue("OutputFormat_TIF");// 格式 - TIF
        public static string ScanMode_Single = LangConfigKit.GetValue("ScanMode_Single");// 扫描模式 - 单面
        public static string IdentityType_Passport = LangConfigKit.GetValue("IdentityType_Passport");// 证件类型 - 护照
        public static string Framerate = LangConfigKit.GetValue("Framerate");// 帧数
        public static string CustomCache = LangConfigKit.GetValue("CustomCache");// 自定义临时文件
        public static string FileOccupiedTips = LangConfigKit.GetValue("FileOccupiedTips");// 文件被占用提示
        public static string Adapttothescreen = LangConfigKit.GetValue("Adapttothescreen");// 适配屏幕
        public static string NameFormat_BarCode = LangConfigKit.GetValue("NameFormat_BarCode");// 条码
        public static string OutputFormat_PDF = LangConfigKit.GetValue("OutputFormat_PDF");// 格式 - PDF
        public static string CompressionOptions = LangConfigKit.GetValue("CompressionOptions");// 压缩选项
        public static string Email = LangConfigKit.GetValue("Email");// 邮箱
        public static string Tips = LangConfigKit.GetValue("Tips");// 提示
        public static string OCRWarningInfo = LangConfigKit.GetValue("OCRWarningInfo"); // 可能会导致文档大小增加

        public static string Watermark = LangConfigKit.GetValue("Watermark"); // Watermark
        /// <summary>
        /// Holds the literal "Save" and makes no LangConfigKit.GetValue call. Screens that show
        /// this field display that same word in every language.
        /// </summary>
        public static string Save = "Save"; // 保存
        public static string PleaseWait = LangConfigKit.GetValue("PleaseWait"); // 等待中..
        /// <summary>
        /// Holds the literal "Scanmode" with no lookup. ScanningMode further down does go through
        /// LangConfigKit.GetValue, and so do the ScanMode_ entries. Which field a screen reads
        /// therefore decides whether that label follows the configured language.
        /// </summary>
        public static string Scanmode = "Scanmode"; // 扫描模式
        public static string Fullscreen = LangConfigKit.GetValue("Fullscreen"); // 全屏
        /// <summary>
        /// Holds the literal "Barcodeformat" with no lookup. BarcodeFormat_D1Barcode and
        /// BarcodeFormat_D2Barcode are looked up under their own keys. The lowercase "f" in this
        /// field is separate from the "Format" spelling those two use, and the two spellings are
        /// not interchangeable.
        /// </summary>
        public static string Barcodeformat = "Barcodeformat"; // 条码格式
        public static string DeviceLost = LangConfigKit.GetValue("DeviceLost"); // 设备丢失
        /// <summary>
        /// Holds the literal "Identity" and reads no language data. The IdentityType_Passport and
        /// IdentityType_IDCard entries are looked up, and Identitycardformat above is a separate
        /// looked-up key.
        /// </summary>
        public static string Identity = "Identity"; // 身份证
        public static string OutputFormat_PNG = LangConfigKit.GetValue("OutputFormat_PNG"); // 格式 - PNG
        public static string PhotoMode_Manual = LangConfigKit.GetValue("PhotoMode_Manual"); // 拍照模式-手动
        public static string ScanMode_DoubleVertical = LangConfigKit.GetValue("ScanMode_DoubleVertical");// 扫描模式 - 双面
        public static string OutputFormat_Epub_Text = LangConfigKit.GetValue("OutputFormat_Epub_Text");// 公式-EPUB 扫描模式
        public static string NameFormat_DateTime = LangConfigKit.GetValue("NameFormat_DateTime");// 日期时间
        public static string NoUpdatesFound = LangConfigKit.GetValue("NoUpdatesFound");// 没有找到更新
        public static string StopRecording = LangConfigKit.GetValue("StopRecording");// 结束录制
        /// <summary>
        /// The key is this whole long identifier, and it must match the entry in the language data
        /// character for character. Shortening the field name alone would leave the key unchanged.
        /// </summary>
        public static string YourAntiVirusSoftwareOrTheControlledFolderAccessFeatureInWindows10CouldBeBlockingSystem = LangConfigKit.GetValue("YourAntiVirusSoftwareOrTheControlledFolderAccessFeatureInWindows10CouldBeBlockingSystem");// 录制失败！杀毒软件或Windows10的受控文件夹
        public static string OutputFormat_WMV = LangConfigKit.GetValue("OutputFormat_WMV");// 格式 - WMV
        public static string Guide_DocumentModuleGuideTitle = LangConfigKit.GetValue("Guide_DocumentModuleGuideTitle");// 文档扫描向导
        public static string OutputFormat_PDF_Text = LangConfigKit.GetValue("OutputFormat_PDF_Text");// 公式 - 解析打印PDF
        public static string DecodingFailed = LangConfigKit.GetValue("DecodingFailed");// 解析失败
        public static string NameThePrefix = LangConfigKit.GetValue("NameThePrefix");// 给个前缀名
        public static string NameFormat_IDCardName = LangConfigKit.GetValue("NameFormat_IDCardName");// 证件姓名
        /// <summary>
        /// CroppingType_AutomaticMulti and CroppingType_Automatic a few lines down differ only in
        /// the "Multi" suffix. They are separate keys with separate texts, so swapping the two
        /// fields swaps the labels that users see.
        /// </summary>
        public static string CroppingType_AutomaticMulti = LangConfigKit.GetValue("CroppingType_AutomaticMulti");// 剪切对象 - 自动（模式识别）
        public static string Outputeffect = LangConfigKit.GetValue("Outputeffect");// 输出特效
        public static string NameFormat_IDCardSN = LangConfigKit.GetValue("NameFormat_IDCardSN");// 证件号码
        /// <summary>
        /// The SeparateType_ entries are None, SinglePage, DoublePageRightToLeft,
        /// DoublePageLeftToRight and Automatic, and there is also a plain SeparateType heading.
        /// Each is its own key, and the direction words in the last two are part of the key text.
        /// </summary>
        public static string SeparateType_DoublePageRightToLeft = LangConfigKit.GetValue("SeparateType_DoublePageRightToLeft");// 分隔类型 - 先右后左
        public static string Configure_PictureTitle = LangConfigKit.GetValue("Configure_PictureTitle");// Configure_PictureTitle
        public static string Configure_ManualCameraProperty = LangConfigKit.GetValue("Configure_ManualCameraProperty");// Manually set camera properties

        public static string CroppingType_Automatic = LangConfigKit.GetValue("CroppingType_Automatic");// 剪切对象 - 自动（边缘识别）
        public static string Preview = LangConfigKit.GetValue("Preview");// 预览
        public static string OutputFormat_None = LangConfigKit.GetValue("OutputFormat_None");// 格式 - 无
        /// <summary>
        /// The key is spelled exactly as the field, "ScanMode_DoubleHorzontal". Since the lookup
        /// goes by this literal, changing the spelling in only one place, here or in the language
        /// data, stops this field from finding its entry.
        /// </summary>
        public static string ScanMode_DoubleHorzontal = LangConfigKit.GetValue("ScanMode_DoubleHorzontal");// 扫描模式 - 双张
        public static string QuickUse = LangConfigKit.GetValue("QuickUse");// 快捷使用
        public static string ImageEffect_FullColor = LangConfigKit.GetValue("ImageEffect_FullColor");// 特效 - 全彩
        public static string ScanMode_Multiple = LangConfigKit.GetValue("ScanMode_Multiple");// 扫描模式 - 连续
        public static string PhotoMode_Timer = LangConfigKit.GetValue("PhotoMode_Timer");// 拍照模式 - 定时拍摄
        public static string DeviceAdjustments = LangConfigKit.GetValue("DeviceAdjustments");// 设备调整
        public static string Guide_NoviceGuideContent = LangConfigKit.GetValue("Guide_NoviceGuideContent");// 新手指导内容
        public static string OutputFormat_Text = LangConfigKit.GetValue("OutputFormat_Text");// 格式 - TXT
        public static string ManualPaging = LangConfigKit.GetValue("ManualPaging");// 手动分段
        public static string ImageEffect_Painterly = LangConfigKit.GetValue("ImageEffect_Painterly");// 特效 - 油画
        public static string CalibrationSuccessful = LangConfigKit.GetValue("CalibrationSuccessful");// 标定成功
        public static string ManualThreshold = LangConfigKit.GetValue("ManualThreshold");// 阈值设定
        public static string Guide_BookModuleGuideTitle = LangConfigKit.GetValue("Guide_BookModuleGuideTitle");// 书籍翻拍向导
        public static string OutputFormat_Text_JPG = LangConfigKit.GetValue("OutputFormat_Text_JPG");// 格式 - JPG 文字区域
        public static string RetainColorThreshold = LangConfigKit.GetValue("RetainColorThreshold");// 保留红色的阈值
        public static string AudioSelection = LangConfigKit.GetValue("AudioSelection");// 音频选择
        /// <summary>
        /// PlsEnterContent and PleaseInput above read different keys even though their notes give
        /// the same word. PlsEnterKey and PlsEnterEmail are also separate keys that happen to share
        /// the prefix.
        /// </summary>
        public static string PlsEnterContent = LangConfigKit.GetValue("PlsEnterContent");// 请输入
        public static string NameFormat_NoSuffix = LangConfigKit.GetValue("NameFormat_NoSuffix");// 无后缀
        public static string PlsEnterKey = LangConfigKit.GetValue("PlsEnterKey");// 请输入序列号
        public static string DeviceNotFound = LangConfigKit.GetValue("DeviceNotFound");// 没有找到相关设备
        public static string HotkeysOptions = LangConfigKit.GetValue("HotkeysOptions");// 快捷键选项
        public static string OutputFormat_PDF_Searchable = LangConfigKit.GetValue("OutputFormat_PDF_Searchable");// 公式 - 可搜索PDF
        public static string NameFormat_Number = LangConfigKit.GetValue("NameFormat_Number");// 序号
        public static string JPGImageCompression = LangConfigKit.GetValue("JPGImageCompression");// JPG图片压缩质量
        public static string PDFImageCompression = LangConfigKit.GetValue("PDFImageCompression");// PDF图片压缩质量
        public static string DrawingThickness = LangConfigKit.GetValue("DrawingThickness");// 绘制粗细
        public static string Default = LangConfigKit.GetValue("Default");// 缺省
        public static string MergeImages = LangConfigKit.GetValue("MergeImages");// 整合图片进度

        public static string WatermarkSettingsDialog_Content = LangConfigKit.GetValue("WatermarkSettingsDialog_Content");// 内容
        public static string CroppingType_PageFlattening = LangConfigKit.GetValue("CroppingType_PageFlattening");// 剪切对象 - 书页拉平
        public static string Configure_UseGPURendering = LangConfigKit.GetValue("Configure_UseGPURendering");// 使用GPU渲染模式
        public static string WatermarkStyle_Vertical = LangConfigKit.GetValue("WatermarkStyle_Vertical");// 贴图排列 - 垂直
        public static string WatermarkSettingsDialog_AddWatermark = LangConfigKit.GetValue("WatermarkSettingsDialog_AddWatermark");// 添加贴图
        public static string WatermarkStyle_Horizontal = LangConfigKit.GetValue("WatermarkStyle_Horizontal");// 贴图排列 - 水平
        public static string ProcessingTips = LangConfigKit.GetValue("ProcessingTips");// 处理中。。。
        public static string SeparateType = LangConfigKit.GetValue("SeparateType");// 分隔类型
        /// <summary>
        /// Yes is looked up, but its counterpart No further down holds the literal "No". A dialog
        /// that shows both may therefore mix a translated word with a fixed one.
        /// </summary>
        public static string Yes = LangConfigKit.GetValue("Yes");
        public static string ImageEffect_BlackAndWhite = LangConfigKit.GetValue("ImageEffect_BlackAndWhite");// 特效 - 黑白
        /// <summary>
        /// Guide_Next is the only Guide_ entry above the large Guide_ block further down.
        /// Guide_Skip sits inside that block.
        /// </summary>
        public static string Guide_Next = LangConfigKit.GetValue("Guide_Next");// 下一步
        public static string WatermarkPosition_MiddleRight = LangConfigKit.GetValue("WatermarkPosition_MiddleRight");// 贴图位置 - 正右
        public static string WatermarkPosition_TopCenter = LangConfigKit.GetValue("WatermarkPosition_TopCenter");// 贴图位置 - 正上
        public static string WatermarkPosition_BottomLeft = LangConfigKit.GetValue("WatermarkPosition_BottomLeft");// 贴图位置 - 左下
        public static string WatermarkStyle_Diagonal1 = LangConfigKit.GetValue("WatermarkStyle_Diagonal1");// 贴图排列 - 包括平铺
        public static string ImageEffect_Original = LangConfigKit.GetValue("ImageEffect_Original");// 特效 - 原图
        public static string Recording = LangConfigKit.GetValue("Recording");// 录制中
        public static string IdentityType_IDCard = LangConfigKit.GetValue("IdentityType_IDCard");// 证件类型 - 身份证
        public static string ImageEffect_Blurry = LangConfigKit.GetValue("ImageEffect_Blurry");// 特效 - 模糊
        public static string ImageEffect_ColdBlue = LangConfigKit.GetValue("ImageEffect_ColdBlue");// 特效 - 冷蓝
        public static string ImageEffect_GlowingEdge = LangConfigKit.GetValue("ImageEffect_GlowingEdge");// 特效 - 发光
        public static string EnableManualThreshold = LangConfigKit.GetValue("EnableManualThreshold");// 启用手动阈值
        public static string ImageEffect_Nostalgia = LangConfigKit.GetValue("ImageEffect_Nostalgia");// 特效 - 怀旧
        /// <summary>
        /// Holds the fixed text "SwitchLanguage" and reads no language data. Its note describes a
        /// sentence, but the field's value is only the literal shown.
        /// </summary>
        public static string SwitchLanguage = "SwitchLanguage";// 语言已从简体中文切换为 English。
        public static string ImageEffect_Mosaic = LangConfigKit.GetValue("ImageEffect_Mosaic");// 特效 - 马赛克
        public static string ImageEffect_Sketch = LangConfigKit.GetValue("ImageEffect_Sketch");// 特效 - 素描  
        public static string WatermarkPosition_BottomRight = LangConfigKit.GetValue("WatermarkPosition_BottomRight");// 贴图位置 - 右下
        public static string FileOccupied = LangConfigKit.GetValue("FileOccupied");// 文件被占用
        public static string FreezeChoice = LangConfigKit.GetValue("FreezeChoice");// 冻结选择
        public static string ScanningMode = LangConfigKit.GetValue("ScanningMode");// 扫描方式
        public static string WatermarkSettingsDialog_Style = LangConfigKit.GetValue("WatermarkSettingsDialog_Style");// 贴图排列
        public static string WatermarkSettingsDialog_Color = LangConfigKit.GetValue("WatermarkSettingsDialog_Color");// 字体颜色
        public static string ImageEffect_GrayColor = LangConfigKit.GetValue("ImageEffect_GrayColor");// 特效 - 灰色
        public static string Poptip = LangConfigKit.GetValue("Poptip");// 图片传送
        public static string TempFileDeleteAllTips = LangConfigKit.GetValue("TempFileDeleteAllTips");// 确定清除缓存?
        public static string WatermarkSettingsDialog_Title = LangConfigKit.GetValue("WatermarkSettingsDialog_Title");// 文字设置
        public static string Browse = LangConfigKit.GetValue("Browse");// 浏览
        public static string WatermarkPosition_TopRight = LangConfigKit.GetValue("WatermarkPosition_TopRight");// 贴图位置 - 右上
        /// <summary>
        /// Holds the literal "ImageEffect_FilterColor" with no lookup. It is the only ImageEffect_
        /// entry built this way. The other ImageEffect_ names, such as FullColor, Painterly,
        /// BlackAndWhite, Original, Blurry, ColdBlue, GlowingEdge, Nostalgia, Mosaic, Sketch,
        /// GrayColor and Negative, all call LangConfigKit.GetValue.
        /// </summary>
        public static string ImageEffect_FilterColor = "ImageEffect_FilterColor";// 特效-颜色滤镜
        public static string WatermarkSettingsDialog_Addto = LangConfigKit.GetValue("WatermarkSettingsDialog_Addto");// 添加内容
        public static string ImageEffect_Negative = LangConfigKit.GetValue("ImageEffect_Negative");// 特效 - 底片
        public static string RecordingFormat = LangConfigKit.GetValue("RecordingFormat");// 录制格式
        public static string Exports_Conf = LangConfigKit.GetValue("Exports_Conf");// 导出配置
        public static string Configure_AdvancedTitle = LangConfigKit.GetValue("Configure_AdvancedTitle");// Configure_AdvancedTitle
        public static string SeparateType_Automatic = LangConfigKit.GetValue("SeparateType_Automatic");// 分隔类型 - 自动
        public static string DeviceDetails = LangConfigKit.GetValue("DeviceDetails");// 设备详情
        public static string SeparateType_DoublePageLeftToRight = LangConfigKit.GetValue("SeparateType_DoublePageLeftToRight");// 分隔类型 - 先左后右
        public static string WatermarkStyle_Diagonal2 = LangConfigKit.GetValue("WatermarkStyle_Diagonal2");// 贴图排列 - 斜排
        /// <summary>
        /// Has no note. The key is the field name as written, "AreplaceThreshold", and the lookup
        /// needs that exact spelling in the language data. Threshold-related text also appears
        /// under ManualThreshold, EnableManualThreshold, AdvancedThreshold, RetainColorThreshold
        /// and ThresholdOptions, each with its own key.
        /// </summary>
        public static string AreplaceThreshold = LangConfigKit.GetValue("AreplaceThreshold");
        public static string FileRenameText = LangConfigKit.GetValue("FileRenameText");// 重命名
        public static string AttributeText = LangConfigKit.GetValue("AttributeText");// 属性文字
        public static string Right90degrees = LangConfigKit.GetValue("Right90degrees");// 右90度
        /// <summary>
        /// SkinType_Dark, SkinType_Header and SkinType_Default further down are three separate
        /// keys. A new skin label needs its own field and an entry in the language data.
        /// </summary>
        public static string SkinType_Dark = LangConfigKit.GetValue("SkinType_Dark");// 灰黑模式
        public static string SkinType_Header = LangConfigKit.GetValue("SkinType_Header");// 暖颜模式
        public static string WatermarkSettingsDialog_Size = LangConfigKit.GetValue("WatermarkSettingsDialog_Size");// 字体大小
        public static string WatermarkSettingsDialog_Nothing = LangConfigKit.GetValue("WatermarkSettingsDialog_Nothing");// 暂无图片
        public static string WatermarkSettingsDialog_Font = LangConfigKit.GetValue("WatermarkSettingsDialog_Font");// 字体
        public static string WatermarkPosition_MiddleCenter = LangConfigKit.GetValue("WatermarkPosition_MiddleCenter");// 贴图位置 - 正中
        public static string Resolutions = LangConfigKit.GetValue("Resolutions");// 分辨率
        public static string WatermarkPosition_MiddleLeft = LangConfigKit.GetValue("WatermarkPosition_MiddleLeft");// 贴图位置 - 正左
        public static string CustomDPI = LangConfigKit.GetValue("CustomDPI");// 自定义DPI
        public static string Hotkeys_ActivateForm = LangConfigKit.GetValue("Hotkeys_ActivateForm");// 激活窗体摄像头快捷键
        public static string WatermarkPosition_TopLeft = LangConfigKit.GetValue("WatermarkPosition_TopLeft");// 贴图位置 - 左上
        public static string WatermarkPosition_BottomCenter = LangConfigKit.GetValue("WatermarkPosition_BottomCenter");// 贴图位置 - 正下
        public static string Export = LangConfigKit.GetValue("Export");// 导出
        /// <summary>
        /// Holds the literal "Upload" and makes no LangConfigKit.GetValue call. The UploadTask_
        /// entries at the end are looked up.
        /// </summary>
        public static string Upload = "Upload";// 上传
        public static string PDFTextCompression = LangConfigKit.GetValue("PDFTextCompression");// PDF文档压缩
        /// <summary>
        /// Holds the literal "No", while Yes is looked up. The two do not follow the configured
        /// language in the same way.
        /// </summary>
        public static string No = "No";
        public static string Magnifier = LangConfigKit.GetValue("Magnifier");
        /// <summary>
        /// Holds the literal "Off", while On further down is looked up with the key "On". A toggle
        /// that shows both gets one fixed word and one from the language data.
        /// </summary>
        public static string Off = "Off";// 关
        public static string WatermarkSettingsDialog_Transparency0 = LangConfigKit.GetValue("WatermarkSettingsDialog_Transparency0");// 透明度 - 0%
        public static string WatermarkSettingsDialog_Position = LangConfigKit.GetValue("WatermarkSettingsDialog_Position");// 贴图位置
        public static string PDFSearchCompression = LangConfigKit.GetValue("PDFSearchCompression");// PDF搜索压缩

        /// <summary>
        /// From here to Focusing, every line reads a key equal to its field name, including Debugs
        /// and DisplayScale. None of these have notes.
        /// </summary>
        public static string AdvancedThreshold = LangConfigKit.GetValue("AdvancedThreshold");
        public static string Configure_EnableLoadLocalFiles = LangConfigKit.GetValue("Configure_EnableLoadLocalFiles");
        public static string Configure_IsHistory = LangConfigKit.GetValue("Configure_IsHistory");
        public static string Configure_MoreAdditionalOption = LangConfigKit.GetValue("Configure_MoreAdditionalOption");
        public static string Debugs = LangConfigKit.GetValue("Debugs");
        public static string DisplayScale = LangConfigKit.GetValue("DisplayScale");
        public static string EdgeReplace = LangConfigKit.GetValue("EdgeReplace");
        public static string EdgeRestore = LangConfigKit.GetValue("EdgeRestore");
        public static string FailedToSaveSettings = LangConfigKit.GetValue("FailedToSaveSettings");
        public static string Focusing = LangConfigKit.GetValue("Focusing");

        /// <summary>
        /// The Guide_ block mostly pairs a ...Title field with a ...Content field for the same
        /// topic, each reading its own key. Guide_BookModuleGuideTitle,
        /// Guide_DocumentModuleGuideTitle, Guide_NoviceGuideTitle and Guide_NoviceGuideContent are
        /// declared earlier in the class, so some halves of a pair live far apart.
        /// </summary>
        public static string Guide_ActionHandleGuideContent = LangConfigKit.GetValue("Guide_ActionHandleGuideContent");
        public static string Guide_ActionHandleGuideTitle = LangConfigKit.GetValue("Guide_ActionHandleGuideTitle");
        public static string Guide_BarcodeModuleGuideContent = LangConfigKit.GetValue("Guide_BarcodeModuleGuideContent");
        public static string Guide_BarcodeModuleGuideTitle = LangConfigKit.GetValue("Guide_BarcodeModuleGuideTitle");
        public static string Guide_BookModuleGuideContent = LangConfigKit.GetValue("Guide_BookModuleGuideContent");
        public static string Guide_CaptureIntervalGuideContent = LangConfigKit.GetValue("Guide_CaptureIntervalGuideContent");
        public static string Guide_CaptureIntervalGuideTitle = LangConfigKit.GetValue("Guide_CaptureIntervalGuideTitle");
        public static string Guide_CaptureModeGuideContent = LangConfigKit.GetValue("Guide_CaptureModeGuideContent");
        public static string Guide_CaptureModeGuideTitle = LangConfigKit.GetValue("Guide_CaptureModeGuideTitle");
        public static string Guide_CropAdvancedGuideContent = LangConfigKit.GetValue("Guide_CropAdvancedGuideContent");
        public static string Guide_CropAdvancedGuideTitle = LangConfigKit.GetValue("Guide_CropAdvancedGuideTitle");
        public static string Guide_CroppingTypeGuideContent = LangConfigKit.GetValue("Guide_CroppingTypeGuideContent");
        public static string Guide_CroppingTypeGuideTitle = LangConfigKit.GetValue("Guide_CroppingTypeGuideTitle");
        public static string Guide_DeputyCameraGuideContent = LangConfigKit.GetValue("Guide_DeputyCameraGuideContent");
        public static string Guide_DeputyCameraGuideTitle = LangConfigKit.GetValue("Guide_DeputyCameraGuideTitle");
        public static string Guide_DocumentModuleGuideContent = LangConfigKit.GetValue("Guide_DocumentModuleGuideContent");
        public static string Guide_DrawingDisplayGuideContent = LangConfigKit.GetValue("Guide_DrawingDisplayGuideContent");
        public static string Guide_DrawingDisplayGuideTitle = LangConfigKit.GetValue("Guide_DrawingDisplayGuideTitle");
        public static string Guide_HelpGuideContent = LangConfigKit.GetValue("Guide_HelpGuideContent");
        public static string Guide_HelpGuideTitle = LangConfigKit.GetValue("Guide_HelpGuideTitle");
        public static string Guide_LanguageGuideContent = LangConfigKit.GetValue("Guide_LanguageGuideContent");
        public static string Guide_LanguageGuideTitle = LangConfigKit.GetValue("Guide_LanguageGuideTitle");
        public static string Guide_MainCameraGuideContent = LangConfigKit.GetValue("Guide_MainCameraGuideContent");
        public static string Guide_MainCameraGuideTitle = LangConfigKit.GetValue("Guide_MainCameraGuideTitle");
        public static string Guide_MergeImagesGuideContent = LangConfigKit.GetValue("Guide_MergeImagesGuideContent");
        public static string Guide_MergeImagesGuideTitle = LangConfigKit.GetValue("Guide_MergeImagesGuideTitle");
        public static string Guide_NamingFormatGuideContent = LangConfigKit.GetValue("Guide_NamingFormatGuideContent");
        public static string Guide_NamingFormatGuideTitle = LangConfigKit.GetValue("Guide_NamingFormatGuideTitle");
        public static string Guide_NamingPrefixGuideContent = LangConfigKit.GetValue("Guide_NamingPrefixGuideContent");
        public static string Guide_NamingPrefixGuideTitle = LangConfigKit.GetValue("Guide_NamingPrefixGuideTitle");
        public static string Guide_OperateDisplayGuideContent = LangConfigKit.GetValue("Guide_OperateDisplayGuideContent");
        public static string Guide_OperateDisplayGuideTitle = LangConfigKit.GetValue("Guide_OperateDisplayGuideTitle");
        public static string Guide_OutputEffectGuideContent = LangConfigKit.GetValue("Guide_OutputEffectGuideContent");
        public static string Guide_OutputEffectGuideTitle = LangConfigKit.GetValue("Guide_OutputEffectGuideTitle");
        public static string Guide_OutputFormatGuideContent = LangConfigKit.GetValue("Guide_OutputFormatGuideContent");
        public static string Guide_OutputFormatGuideTitle = LangConfigKit.GetValue("Guide_OutputFormatGuideTitle");
        public static string Guide_PhotographModuleGuideContent = LangConfigKit.GetValue("Guide_PhotographModuleGuideContent");
        public static string Guide_PhotographModuleGuideTitle = LangConfigKit.GetValue("Guide_PhotographModuleGuideTitle");
        public static string Guide_PreviewDisplayGuideContent = LangConfigKit.GetValue("Guide_PreviewDisplayGuideContent");
        public static string Guide_PreviewDisplayGuideTitle = LangConfigKit.GetValue("Guide_PreviewDisplayGuideTitle");
        public static string Guide_RecordGuideContent = LangConfigKit.GetValue("Guide_RecordGuideContent");
        public static string Guide_RecordGuideTitle = LangConfigKit.GetValue("Guide_RecordGuideTitle");
        public static string Guide_SettingsGuideContent = LangConfigKit.GetValue("Guide_SettingsGuideContent");
        public static string Guide_SettingsGuideTitle = LangConfigKit.GetValue("Guide_SettingsGuideTitle");
        /// <summary>
        /// Guide_Skip sits in this block, while Guide_Next is declared well above it. Both are
        /// plain lookups, and where each one sits has no effect.
        /// </summary>
        public static string Guide_Skip = LangConfigKit.GetValue("Guide_Skip");
        public static string Guide_WhiteboardModuleGuideContent = LangConfigKit.GetValue("Guide_WhiteboardModuleGuideContent");
        public static string Guide_WhiteboardModuleGuideTitle = LangConfigKit.GetValue("Guide_WhiteboardModuleGuideTitle");

        public static string Hotkeys_Capture = LangConfigKit.GetValue("Hotkeys_Capture");
        public static string Howtonameit = LangConfigKit.GetValue("Howtonameit");
        public static string Index = LangConfigKit.GetValue("Index");
        public static string Insert = LangConfigKit.GetValue("Insert");
        public static string Left90degrees = LangConfigKit.GetValue("Left90degrees");
        /// <summary>
        /// Mailbox reads the key "Mailbox", Email above reads "Email", and PlsEnterEmail reads its
        /// own key. The three are separate entries in the language data even where the words
        /// overlap.
        /// </summary>
        public static string Mailbox = LangConfigKit.GetValue("Mailbox");
        public static string Measure = LangConfigKit.GetValue("Measure");
        public static string Narrow = LangConfigKit.GetValue("Narrow");
        /// <summary>
        /// On is looked up, unlike Off, which holds the literal "Off". Its text follows the
        /// configured language as it stood when the class was first initialized.
        /// </summary>
        public static string On = LangConfigKit.GetValue("On");
        public static string Outputformat = LangConfigKit.GetValue("Outputformat");
        public static string ParameterException = LangConfigKit.GetValue("ParameterException");
        public static string PlsEnterEmail = LangConfigKit.GetValue("PlsEnterEmail");
        public static string RecordDeleteMultipleTips = LangConfigKit.GetValue("RecordDeleteMultipleTips");
        public static string RenameCheckFailedTips = LangConfigKit.GetValue("RenameCheckFailedTips");
        public static string RestoreDefaultTips = LangConfigKit.GetValue("RestoreDefaultTips");
        public static string RotateAngleTips = LangConfigKit.GetValue("RotateAngleTips");
        public static string SkinType_Default = LangConfigKit.GetValue("SkinType_Default");
        public static string StartRecording = LangConfigKit.GetValue("StartRecording");
        public static string SubCamera = LangConfigKit.GetValue("SubCamera");
        public static string SubCameraSettings = LangConfigKit.GetValue("SubCameraSettings");

        /// <summary>
        /// The SupportedLanguage_ names are Automatic plus thirteen languages, and each is read
        /// once under its own key like every other field. So they show in whatever language was
        /// configured when the class was first initialized. Nothing in this class refreshes them,
        /// or any other field, if the language changes later.
        /// </summary>
        public static string SupportedLanguage_Automatic = LangConfigKit.GetValue("SupportedLanguage_Automatic");
        public static string SupportedLanguage_Czech = LangConfigKit.GetValue("SupportedLanguage_Czech");
        public static string SupportedLanguage_Dutch = LangConfigKit.GetValue("SupportedLanguage_Dutch");
        public static string SupportedLanguage_English = LangConfigKit.GetValue("SupportedLanguage_English");
        public static string SupportedLanguage_French = LangConfigKit.GetValue("SupportedLanguage_French");
        public static string SupportedLanguage_German = LangConfigKit.GetValue("SupportedLanguage_German");
        public static string SupportedLanguage_Italian = LangConfigKit.GetValue("SupportedLanguage_Italian");
        public static string SupportedLanguage_Japanese = LangConfigKit.GetValue("SupportedLanguage_Japanese");
        public static string SupportedLanguage_Korean = LangConfigKit.GetValue("SupportedLanguage_Korean");
        public static string SupportedLanguage_Portuguese = LangConfigKit.GetValue("SupportedLanguage_Portuguese");
        public static string SupportedLanguage_Russian = LangConfigKit.GetValue("SupportedLanguage_Russian");
        public static string SupportedLanguage_SimplifiedChinese = LangConfigKit.GetValue("SupportedLanguage_SimplifiedChinese");
        public static string SupportedLanguage_Spanish = LangConfigKit.GetValue("SupportedLanguage_Spanish");
        public static string SupportedLanguage_TraditionalChinese = LangConfigKit.GetValue("SupportedLanguage_TraditionalChinese");

        /// <summary>
        /// From here to UnSelectAll the pattern stays the same: one lookup per field, with the
        /// field name as the key. UnSelectAll and SelectAll are separate keys.
        /// </summary>
        public static string ThresholdOptions = LangConfigKit.GetValue("ThresholdOptions");
        public static string Timedinterval = LangConfigKit.GetValue("Timedinterval");
        public static string UnableToAccessFile = LangConfigKit.GetValue("UnableToAccessFile");
        public static string UnableToCreateFolder = LangConfigKit.GetValue("UnableToCreateFolder");
        public static string UnSelectAll = LangConfigKit.GetValue("UnSelectAll");

        /// <summary>
        /// The UploadTask_ entries put a routine-like name inside the key, such as
        /// Prepare_Preparing or Stop_Stopping. The lookup still reads that whole string as a single
        /// key and never splits it on the underscores.
        /// </summary>
        public static string UploadTask_DoAfterCaptureJobs_Choose_a_folder_to_save = LangConfigKit.GetValue("UploadTask_DoAfterCaptureJobs_Choose_a_folder_to_save");
        public static string UploadTask_OnUploadCompleted_Done = LangConfigKit.GetValue("UploadTask_OnUploadCompleted_Done");
        public static string UploadTask_OnUploadCompleted_Stopped = LangConfigKit.GetValue("UploadTask_OnUploadCompleted_Stopped");
        public static string UploadTask_Prepare_Preparing = LangConfigKit.GetValue("UploadTask_Prepare_Preparing");
        public static string UploadTask_Prepare_Starting = LangConfigKit.GetValue("UploadTask_Prepare_Starting");
        public static string UploadTask_Stop_Stopping = LangConfigKit.GetValue("UploadTask_Stop_Stopping");

        public static string WatermarkSettingsDialog_AutoSize = LangConfigKit.GetValue("WatermarkSettingsDialog_AutoSize");
        public static string WatermarkSettingsDialog_Transparency = LangConfigKit.GetValue("WatermarkSettingsDialog_Transparency");
        /// <summary>
        /// The last initializer in the class, and it runs last of all the lookups because the
        /// initializers run in textual order. Since no field reads another, adding new entries
        /// after it changes nothing about the ones before.
        /// </summary>
        public static string Whiteboard = LangConfigKit.GetValue("Whiteboard");
    }
}
