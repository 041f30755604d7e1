using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using BrileRa.Enums;

namespace BrileRa.Models
{
    /// <summary>
    /// Holds one capture's settings, source and output paths, bitmaps and coordinate data. The
    /// instance owns Src and every bitmap in DstList until Dispose runs, so callers should not
    /// dispose them separately.
    /// </summary>
    public class CaptureModel
    {
        #region 图像信息
        /// <summary>
        /// 图像GUID
        /// </summary>
        /// <value>The GUID.</value>
        public string GUID { get; set; }

        /// <summary>
        /// 设置导航语言
        /// </summary>
        /// <value>The navigation.</value>
        public ModuleType Navigation { get; set; }
        /// <summary>
        /// 使用相机的预设宽高
        /// </summary>
        /// <value>The width of the preview.</value>
        public double PreviewWidth { get; set; }
        /// <summary>
        /// Whether the entry is a still image; nothing in this class reads or sets it.
        /// </summary>
        public bool IsImage { get; set; }
        /// <summary>
        /// 使用相机的预设宽高
        /// </summary>
        /// <value>The height of the preview.</value>
        public double PreviewHeight { get; set; }
        /// <summary>
        /// 设置当前的横向Dpi
        /// </summary>
        /// <value>The xdpi.</value>
        public float xDPI { get; set; }
        /// <summary>
        /// 设置当前的纵向Dpi
        /// </summary>
        /// <value>The ydpi.</value>
        public float yDPI { get; set; }
        /// <summary>
        /// 当前模块的文件夹
        /// </summary>
        /// <value>The current module folder path.</value>
        public string CurrentModuleFolderPath { get; set; }

        /// <summary>
        /// 删除文件夹的是否二级
        /// </summary>
        /// <value>The child path.</value>
        public string ChildPath { get; set; }
        /// <summary>
        /// 源路径
        /// </summary>
        /// <value>The source path.</value>
        public string SrcPath { get; set; }
        /// <summary>
        /// 原图
        /// </summary>
        /// <value>The source.</value>
        public Bitmap Src { get; set; }
        /// <summary>
        /// 采集的子摄像头路径
        /// </summary>
        /// <value>The sub camera path.</value>
        public string SubCameraSrcPath { get; set; }


        /// <summary>
        /// 目标路径
        /// </summary>
        /// <value>The destination path.</value>
        public string DstPath { get; set; }

        /// <summary>
        /// 目标路径列表
        /// </summary>
        /// <value>The DST path list.</value>
        public List<string> DstPathList { get; set; }

        /// <summary>
        /// 目标列表
        /// </summary>
        /// <value>The DST list.</value>
        public List<Bitmap> DstList { get; set; }

        /// <summary>
        /// 书籍扫描存储图片列表
        /// </summary>
        /// <value>The book page path list.</value>
        public List<string> BookPagePathList { get; set; }

        /// <summary>
        /// 选着标记路径列表
        /// </summary>
        /// <value>The SEL path list.</value>
        public List<string> DisplayPathList { get; set; }
        #endregion

        #region 相关配置
        /// <summary>
        /// 图像采集软件多语言
        /// </summary>
        /// <value>The language.</value>
        public string Language { get; set; }
        /// <summary>
        /// 是否手动翻页
        /// </summary>
        /// <value><c>true</c> if this instance is manual paging; otherwise, <c>false</c>.</value>
        public bool IsManualPaging { get; set; }
        /// <summary>
        /// 是否边缘还原
        /// </summary>
        /// <value><c>true</c> if this instance is edge restore; otherwise, <c>false</c>.</value>
        public bool IsEdgeRestore { get; set; }

        /// <summary>
        /// 是否边缘替换
        /// </summary>
        /// <value><c>true</c> if this instance is edge replace; otherwise, <c>false</c>.</value>
        public bool IsEdgeReplace { get; set; }
        /// <summary>
        /// 是否合并
        /// </summary>
        /// <value><c>true</c> if this instance is merge; otherwise, <c>false</c>.</value>
        public bool IsMergeImages { get; set; }
        /// <summary>
        /// 是否自动旋转
        /// </summary>
        /// <value><c>true</c> if this instance is automatic rotate; otherwise, <c>false</c>.</value>
        public bool IsAutoRotate { get; set; }

        /// <summary>
        /// 是否除指
        /// </summary>
        /// <value><c>true</c> if this instance is remove finger; otherwise, <c>false</c>.</value>
        public bool IsRemoveFinger { get; set; }
        /// <summary>
        /// 是否开启副摄像头
        /// </summary>
        /// <value><c>true</c> if this instance is open sub camera.; otherwise, <c>false</c>.</value>
        public bool IsOpenSubCamera { get; set; }

        /// <summary>
        /// 是否手动裁切
        /// </summary>
        /// <value><c>true</c> if this instance is manual cropping; otherwise, <c>false</c>.</value>
        public bool IsManualCropping { get; set; }
        /// <summary>
        /// 采集相关
        /// </summary>
        /// <value>The video angle.</value>
        public int VideoAngle { get; set; }
        /// <summary>
        /// 条码解析类型
        /// </summary>
        /// <value>The type of the barcode.</value>
        public BarcodeFormat BarcodeType { get; set; }
        /// <summary>
        /// 文件命名
        /// </summary>
        /// <value>The identity format.</value>
        public IdentityTypeOptionModel IdentityFormat { get; set; }

        /// <summary>
        /// 表格名
        /// </summary>
        /// <value>The name of the excel.</value>
        public string ExcelName { get; set; }
        /// <summary>
        /// 条码扫描模式
        /// </summary>
        /// <value>The barcode scan model.</value>
        public BarcodeScan BarcodeScanModel { get; set; }
        /// <summary>
        /// 扫描模式（C01是平板 C02是书籍 C03是证件 C04是Mosaic 文件预览也是C01）
        /// </summary>
        /// <value>The scan model.</value>
        public ScanMode ScanModel { get; set; }
        /// <summary>
        /// 采集压缩率。 各大视频厂商提供的SDK在这块可能的压缩效果不一样、所以要做个客户端配置
        /// </summary>
        /// <value>The compression type.</value>
        public Compression CompressionType { get; set; }
        /// <summary>
        /// 是否使用内部的彩色增强
        /// </summary>
        /// <value><c>true</c> if this instance is use IHQC; otherwise, <c>false</c>.</value>
        public bool IsUseIHQC { get; set; }
        /// <summary>
        /// Mosaic断片拆分
        /// </summary>
        /// <value>The name of the multi cropping file.</value>
        public string MultiCroppingFileName { get; set; }

        /// <summary>
        /// Clear 是清除 Skip 是跳过
        /// </summary>
        /// <value>The type of the separate.</value>
        public SeparateType SeparateType { get; set; }


        #endregion

        #region 模块功能编辑
        /// <summary>
        /// 各自模块详细坐标数据
        /// </summary>
        /// <value>The cropping model.</value>
        public CroppingNormalModel CroppingModel { get; set; }
        /// <summary>
        /// 输出
        /// </summary>
        /// <value>The output information.</value>
        public OutputImageModel OutputInfo { get; set; }
        /// <summary>
        /// 水印设置
        /// </summary>
        /// <value>The watermark parameter.</value>
        public WatermarkParameterModel WatermarkParameter { get; set; }
        #endregion

        #region UI
        /// <summary>
        /// 缩略图宽度
        /// </summary>
        /// <value>The width of the thumb.</value>
        public double ThumbWidth { get; set; }
        /// <summary>
        /// 图像边缘线宽度
        /// </summary>
        /// <value>The width of the cropp line.</value>
        public double CroppLineWidth { get; set; }
        #endregion

        #region 摄像头摄像音频绑定
        /// <summary>
        /// 搜索摄像头音频源
        /// </summary>
        public string AudioSource
        {
            // Plain auto-property; this class never reads or writes the audio source.
            get;
            set;
        }
        #endregion

        #region CaptureModel
        /// <summary>
        /// The instance subscribes to CaptureImage messages as soon as it is constructed. The
        /// registration is never removed in the code shown, so an instance may keep receiving them
        /// after Dispose.
        /// </summary>
        public CaptureModel()
        {
            // Each CaptureImage message replaces the source path, source bitmap and destination
            // path. The previous Src bitmap is overwritten without being disposed here.
            Messenger.Default.Register<Message<HandleSelModel>>(this, MessageToken.CaptureImage, m =>
            {
                SrcPath = m.Data.SrcFilName;
                // From here Src points at the bitmap carried in the message, so Dispose will
                // release that same object.
                Src = m.Data.SrcImage;
                DstPath = m.Data.DesFilName;
            });
            // All four lists start empty so that Dispose and callers can read Count without a null
            // check. DstList and DstPathList are paired by index.
            DstPathList = new List<string>();
            BookPagePathList = new List<string>();
            DisplayPathList = new List<string>();
            DstList = new List<Bitmap>();
        }
        #endregion

        /// <summary>
        /// Writes each pending output bitmap to disk, announces it to the queue, and then releases
        /// it. This is an ordinary method, not IDisposable, so a using block will not call it.
        /// </summary>
        public void Dispose()
        {
            // Src may never have been set if no CaptureImage message arrived, so it is checked for
            // null first.
            if (Src != null)
                Src.Dispose();

            // DstPathList must hold at least as many entries as DstList. For example, three
            // bitmaps with only two paths would throw on the third entry.
            for (int i = 0; i < DstList.Count; i++)
            {
                var image = DstList[i];
                // An existing file at the target path is never overwritten, and its queue entry is
                // still enabled. New files are always written as JPEG, whatever the path's
                // extension.
                if (!File.Exists(DstPathList[i]))
                    image.Save(DstPathList[i], ImageFormat.Jpeg);

                // Invoke runs synchronously on the UI thread, so the queue is updated before the
                // bitmap is disposed. Queue handlers therefore work with the path, not the bitmap.
                DispatcherHelper.UIDispatcher.Invoke(() => { Messenger.Default.Send(new QueueChangIsEnabledEventArg(DstPathList[i]) { IsEnabled = true }, MessageToken.QueueIsEnabledChanged); });
                // Disposing inside the loop frees each bitmap as soon as it is saved. The list
                // keeps the disposed references, so a second call would fail when saving them
                // again.
                image.Dispose();
            }
        }
    }
}
