/*
 * Lays out the scan cache under a root folder, which is the system temp path or a custom cache
 * path followed by DorlanoScan, and builds file paths inside it and in output folders.
 * CreateTemplePath makes one folder per module with SrcPreview, ProcessPreview and Display below
 * it, and Book gets an extra 00000 folder; the Create*TempleImageFilePath methods then return
 * GUID-named .jpg paths in those folders without creating the files. CreateFileFullPath picks a
 * free output name by naming rule. It keeps per-folder counters in the static _dict and pending
 * numbered paths in _itemlist, and UpdateNumber advances a counter once the chosen file exists.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using BrileRa.Enums;
using BrileRa.Models;
using BrileRa.Properties;
using System.Linq;
using BrileRa.ViewModel;
using DorlanoScan.Core;

namespace BrileRa.Helper
{
    //文件夹与路径帮助类
    public static class PathHelper
    {
        static PathHelper()
        { }


        //本次方式添加文件中的 随时 添加当前 序列化的cache Path到本地文件中 供 下次启动时候使用
        public static void CreateDictByNavigationPath(string navigationPath)
        {
            // Seeds a folder's counter at 1 only if it has none, so an existing count is never
            // reset; null or empty paths are ignored.
            if (!string.IsNullOrEmpty(navigationPath) && !_dict.ContainsKey(navigationPath))
            {
                _dict.Add(navigationPath, 1);
            }
        }

        ////全局 一直保存
        private static Dictionary<string, int> _dict = new Dictionary<string, int>();
        /// <summary>
        /// Holds numbered paths that were free when returned and still await UpdateNumber.
        /// </summary>
        private static List<string> _itemlist = new List<string>();
        /// <summary>
        /// Maps each module to its ProcessPreview path, filled only by CreateSubDirectory.
        /// </summary>
        private static Dictionary<ModuleType, string> _ProcessDict = new Dictionary<ModuleType, string>();

        //通过传入的导航名称 获取Process 下面的路径  (直接写死)
        public static string GetProcessDirByNavigationEnum(ModuleType navigation)
        {
            // Stays empty until CreateTemplePath has run for this module.
            if (_ProcessDict.ContainsKey(navigation))
            {
                return _ProcessDict[navigation];
            }

            return string.Empty;
        }

        /// <summary>
        ///     生成一个临时文件全路径(jpg)
        ///     临时目录/DorlanoScan/GUID文件名
        /// </summary>
        public static string GenerateTempFileName(string ex=".jpg")
        {
            // The extension is appended as given, so callers pass it with its dot. This uses the
            // system temp path, not GetRootPath, so a custom cache setting does not apply here,
            // and the folder is not created.
            var fileName = Guid.NewGuid().ToString().ToUpper() + ex;
            return Path.Combine(Path.GetTempPath(), GetAppDirName(), fileName);
        }

        /// <summary>
        ///     创建临时文件夹(需要转成对应的枚举类型)=并 创建子目录Display SrcPreview ProcessPreview
        ///     和顶层目录 partName：album  idcard  book 0000
        ///     DorlanoScan/idcard
        ///     在book ：book 里面 有 00000单页
        /// </summary>
        public static bool CreateTemplePath(ModuleType navigation)
        {
            try
            {
                var parentModulePath = GetRootPath();
                // An empty spec name gives just the module name, so this is
                // Root/DorlanoScan/<ModuleType>.
                var caturePath = Path.Combine(parentModulePath, GetNavigationPath(navigation, string.Empty));
                var directory = new DirectoryInfo(caturePath);
                // DirectoryInfo.Create does nothing when the folder exists, so calling this again
                // for a module does no harm.
                directory.Create();
                CreateSubDirectory(navigation, caturePath);

                //book 里面会 多创建一个 单页的临时文件夹
                if (navigation == ModuleType.Book)
                {
                    // Book pages split into single pages need the extra 00000 folder, e.g.
                    // Root/DorlanoScan/Book/00000.
                    var bookSTirectory =
                        new DirectoryInfo(Path.Combine(caturePath, GetDirNameByQueueType(QueueType.BookSinglePageType)));
                    bookSTirectory.Create();
                }

                return true;
            }
            catch (Exception ex)
            {
                // Any IO failure is logged and reported as false; folders created before the
                // failure remain.
                DebugHelper.WriteException(ex, "Temple path create failed.");
                return false;
            }
        }

        /// <summary>
        /// 判断导航对应的临时文件夹是否存在
        /// </summary>
        public static bool IsExistDir(ModuleType navigationEnum)
        {
            // Checks only the module folder, not its SrcPreview, ProcessPreview or Display
            // subfolders.
            if (Directory.Exists(Path.Combine(GetRootPath(), GetNavigationPath(navigationEnum, string.Empty))))
            {
                return true;
            }

            return false;
        }

        //创建子目录
        private static void CreateSubDirectory(ModuleType navigation, string captureFullPath)
        {
            var srcPreviewDirectory = new DirectoryInfo(Path.Combine(captureFullPath, GetDirNameByQueueType(QueueType.SrcType)));
            srcPreviewDirectory.Create();

            var processClipPath = Path.Combine(captureFullPath, GetDirNameByQueueType(QueueType.ProcessType));
            var aCutPreviewDirectory = new DirectoryInfo(processClipPath);
            aCutPreviewDirectory.Create();


            //本次方式添加文件中的 随时 添加当前 序列化的cache Path到本地文件中 供 下次启动时候使用   
            if (!_ProcessDict.ContainsKey(navigation))
            {
                // The first recorded path wins, so if the cache root changes later, the map still
                // returns the path recorded first.
                _ProcessDict.Add(navigation, processClipPath);
            }

            var displayPreviewDirectory =
                new DirectoryInfo(Path.Combine(captureFullPath, GetDirNameByQueueType(QueueType.DisplayType)));
            displayPreviewDirectory.Create();
        }

        /// <summary>
        ///     启动程序时清空temple文件夹
        /// </summary>
        public static bool DeleteTemplePath()
        {
            try
            {
                var captureRootPath = GetRootPath();
                if (Directory.Exists(captureRootPath))
                {
                    // Removes the whole cache tree for every module; _ProcessDict is not cleared
                    // here.
                    Directory.Delete(captureRootPath, true);
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteException(ex, "Temple path delete failed.");
                return false;
            }

            return true;
        }
        //清空 temple 根目录中扩展名不为 ImageType.JPG 的文件
        public static bool DeleteTempleFile()
        {
            try
            {
                // Looks only at entries directly in the root, not inside module folders.
                var directory = new DirectoryInfo(GetRootPath());
                var allFiles = directory.GetFileSystemInfos();
                foreach (var file in allFiles)
                {
                    var info = file as FileInfo;                    
                    // Directories are skipped; only loose files whose extension differs from
                    // ImageType.JPG are deleted.
                    if (info == null) continue;
                    if (file.Extension == ImageType.JPG) continue;
                    File.Delete(file.FullName);
                }
            }
            catch (Exception ex)
            {
                // The first failed delete stops the loop, so earlier files are already gone when
                // false comes back.
                DebugHelper.WriteException(ex, "Temple file delete failed.");
                return false;
            }

            return true;
        }


        private static string CreateCaptureNavigationPath(ModuleType navigation,string partName,string specName)
        {
            // Builds Root/DorlanoScan/Module[/specName]/partName/GUID.jpg; no folder on that path
            // is created here, and CreateTemplePath does not make the specName level.
            var tmp = Guid.NewGuid().ToString().ToUpper()+ ".jpg";
           
            //完整路径下包含 四段
            return Path.Combine(GetRootPath(),
                       GetNavigationPath(navigation, specName),partName, tmp);
        }
        /// <summary>
        /// 安全获取文件名（避免判空）
        /// </summary>
        /// <param name="strPath">文件路径</param>
        public static string GetFileNameByFullPath(string strPath)
        {
            return Path.GetFileName(strPath);
        }

        public static string GetDirByFullPath(string fullPath)
        {
            return Path.GetDirectoryName(fullPath);
        }

        /// <summary>
        /// 生成缓存文件（src方式）  
        /// 生成缓存文件 名称相对固定 DorlanoScan/idcard/00001/SrcPreview/LAPSHZJJKLJLKH.jpg
        /// 将全部的详细缓存图片存储在 cache/DorlanoScan/album/007878/ProcessPreview/9090.jpg
        /// </summary>
        public static string CreateSrcTempleImageFilePath(ModuleType navigation,string specPath)
        {
            // Example: module Book with specPath 0001 gives
            // Root/DorlanoScan/Book/0001/SrcPreview/GUID.jpg.
            return InternalCreateTempleImageFilePath(navigation, QueueType.SrcType,specPath);
        }

        public static string CreateDisplayTempleImageFilePath(ModuleType navigation, string specPath)
        {
            return InternalCreateTempleImageFilePath(navigation, QueueType.DisplayType, specPath);
        }
        /// <summary>
        /// 临时文件夹存储全路径
        /// </summary>
        //创建临时文件是显示图 还是 源文件
        private static string InternalCreateTempleImageFilePath(ModuleType navigation, QueueType queueType,string specPath)
        {
            return CreateCaptureNavigationPath(navigation,GetDirNameByQueueType(queueType),specPath);
        }

        public static string CreateDstTempleImageFilePath(string strSrc)
        {
            // Takes the folder two levels above the file, i.e. the module folder when the source
            // lies in SrcPreview or a similar subfolder.
            var moduleFolder = Path.GetDirectoryName(Path.GetDirectoryName(strSrc));
            var processDirName = GetDirNameByQueueType(QueueType.ProcessType);

            // A non-empty source keeps its base name with a GUID appended, so several outputs of
            // one source do not collide; an empty source gives a GUID alone.
            var noEx = strSrc != "" ? Path.GetFileNameWithoutExtension(strSrc) + "_" + Guid.NewGuid().ToString().ToUpper() : Guid.NewGuid().ToString().ToUpper();
            var filename = noEx + ".jpg";

            // Path.Combine drops earlier parts when a later part is rooted, so for an absolute
            // source the result is ModuleFolder/ProcessPreview/name_GUID.jpg, not a path under the
            // root.
            var captureFullPath = Path.Combine(GetRootPath(),moduleFolder, processDirName, filename);

            return captureFullPath;
        }

        /// <summary>
        /// 创建 后期处理之后要保存的图路径
        /// </summary>
        public static string CreateDstTempleImageFilePath(ModuleType navigation, string specPath)
        {
            return CreateCaptureNavigationPath(navigation, GetDirNameByQueueType(QueueType.ProcessType), specPath);
        }

        /// <summary>
        /// 返回一个 根据当前左右页来看的 返回的是temp path为主path
        /// </summary>
        public static string GetBookTempFilePath(string str, bool isLeft,bool isSrc,bool isShow)
        {
            var strFileName = Path.GetFileNameWithoutExtension(str);
            var lr = "_right";
            if (isLeft)
            {
                lr = "_left";
            }

            // With neither isShow nor isSrc false, the page goes to the 00000 single-page folder;
            // isShow is tested first, then a false isSrc selects ProcessPreview.
            var queueType = QueueType.BookSinglePageType;
            if (isShow)
            {
                queueType = QueueType.DisplayType;
            }
            else if (!isSrc)
            {
                queueType = QueueType.ProcessType;
            }

            var newDir = GetDirNameByQueueType(queueType);
            strFileName = strFileName+ lr + ".jpg";
            // Example: "abc.jpg" with isLeft and isShow gives
            // Root/DorlanoScan/Book/Display/abc_left.jpg; isShow wins over isSrc.
            return Path.Combine(GetRootPath(), GetNavigationPath(ModuleType.Book, string.Empty), newDir, strFileName);             
        }
        
        public static string GetFinalFilePath(CaptureModel captureModel, bool isImageOrExcel=false)
        {
            // Reset first so every non-image format returns with IsImage false.
            captureModel.IsImage = false;
            switch (captureModel.OutputInfo.OutputFormat)
            {
                case OutputFormat.JPG:
                case OutputFormat.TIF:
                case OutputFormat.BMP:
                case OutputFormat.PNG:
                    captureModel.IsImage = true;
                    return GetSavedPictureFullPath(captureModel);
                case OutputFormat.Excel:
                default:
                    FileExtension fileEx = new FileExtension();
                    // Excel and every other non-image format take their extension from
                    // FileExtension, which also receives isImageOrExcel.
                    var fileExtension = fileEx.GetExtensionNameFromType(captureModel.OutputInfo.OutputFormat, isImageOrExcel);                    
                    return CreateFileFullPath(captureModel, fileExtension);
            }
        }

        public static bool IsNeedOCRFormat(OutputFormat value)
        {
            // True for the formats whose output needs OCR: searchable PDF, text PDF, Word, plain
            // text and Excel.
            if ((value == OutputFormat.PDF_Searchable) || 
                (value == OutputFormat.PDF_Text) || 
                (value == OutputFormat.Word) ||
                (value == OutputFormat.Text) || 
                (value == OutputFormat.Excel)
                )
            {
                return true;
            }
            return false;
        }
        private static string GetSavedPictureFullPath(CaptureModel value)
        {
            // The lowercased enum name is used as the extension, e.g. PNG becomes "png".
            var ofString = value.OutputInfo.OutputFormat.ToString().ToLower();
            return CreateFileFullPath(value, ofString);
        }

        /// <summary>
        ///     当前组合要保存的文件名称 返回全名 路径 等 做中间处理  当前操作的是book这边的名称变更
        ///     当一个check时候的 分段数量起到一个新的分段增加作用
        /// </summary>
        public static string CreateNewNameIsExistSameFileName(string filePath)
        {
            // A free path comes back as is; otherwise it tries name_0_, name_1_ and so on.
            // Example: if C:\out\scan.pdf exists, it tries C:\out\scan_0_.pdf next.
            var newFilePath = filePath;

            if (!File.Exists(filePath))
            {
                return newFilePath;
            }

            var strDirectoryName = Path.GetDirectoryName(filePath);
            var filenameWithoutExtension = Path.GetFileNameWithoutExtension(filePath);
            
            if (string.IsNullOrEmpty(strDirectoryName))
            {
                // A bare file name with no folder part is returned unchanged even when it exists.
                return newFilePath;
            }

            var i = 0;
            // The extension is whatever follows the last dot anywhere in the path.
            var strEx = filePath.Split('.');
            while (File.Exists(newFilePath))
            {
                var number = filenameWithoutExtension + "_" + i + "_";
                newFilePath = Path.Combine(strDirectoryName, number + "." + strEx[strEx.Length - 1]);
                i++;
            }

            return newFilePath;
        }

        public static string CreateFileFullPath(CaptureModel captureModel, string fileEx)
        {
            // Loops until it builds a path that does not exist, creating the output folder first.
            // Example under Number with prefix Scan and JPG: the counter is 1, and if Scan1.jpg
            // exists the counter becomes 2 and Scan2.jpg is returned if free.
            if (!Directory.Exists(captureModel.CurrentModuleFolderPath))
            {
                Directory.CreateDirectory(captureModel.CurrentModuleFolderPath);
            }

            var fileName = string.Empty;
            var prefix = captureModel.OutputInfo.Prefix;
            var namerule = captureModel.OutputInfo.NameFormat;
            var multiNumber = 0;
            string finalString;

            while (true)
            {
                switch (namerule)
                {
                    case NameFormat.DateTime:
                        if (!string.IsNullOrEmpty(captureModel.MultiCroppingFileName))
                        {
                            multiNumber++;
                            fileName = captureModel.MultiCroppingFileName + GetMultiNumberSuffix(multiNumber);
                        }
                        else
                        {
                            // Each retry rereads the clock, so a collision clears only when the
                            // formatted time changes.
                            fileName = DateTime.Now.ToString(Properties.Languages.Language.YYYYMMDDHHMMSS);
                        }
                        break;
                    case NameFormat.Number:
                        // GetCountByDictName seeds the folder at 1 on first use, so the increment
                        // on a collision below always finds the key.
                        fileName = string.Format("{0}", GetCountByDictName(captureModel.CurrentModuleFolderPath));
                        break;
                    case NameFormat.NoSuffix:
                        // The first try has an empty name, so the file is prefix plus suffix plus
                        // extension; collisions then give _1, _2 and so on.
                        if (multiNumber != 0)
                        {
                            fileName = GetMultiNumberSuffix(multiNumber);
                        }
                        break;
                    default:
                        fileName = DateTime.Now.ToString(Properties.Languages.Language.YYYYMMDDHHMMSS);
                        break;
                }

                var suffix = GetSuffixByFormat(captureModel.OutputInfo.OutputFormat);

                var fileNameR = (string.IsNullOrEmpty(captureModel.MultiCroppingFileName)==false && namerule== NameFormat.DateTime)
                    ? fileName + suffix + "." + fileEx
                    : prefix + fileName + suffix + "." + fileEx;

                // Joined with a backslash rather than Path.Combine, so the folder path should not
                // end with a separator.
                finalString = captureModel.CurrentModuleFolderPath + @"\" + fileNameR;

                // Recorded as pending so UpdateNumber can advance the counter once the file is
                // really written.
                if(namerule==NameFormat.Number)
                    _itemlist.Add(finalString);

                var isExist = File.Exists(finalString);
                if (!isExist)
                {
                    break;
                }

                // Moves the counter past a taken number so the next pass tries the next one.
                if(namerule == NameFormat.Number)
                    _dict[captureModel.CurrentModuleFolderPath]++; 
                       
                if (namerule == NameFormat.NoSuffix)
                {
                    multiNumber++;
                }

                // A taken path is no longer pending, so it is dropped from the list.
                if (_itemlist.Contains(finalString))
                {
                    _itemlist.Remove(finalString);
                }

            }
            // A returned Number path stays in _itemlist and the counter is unchanged until
            // UpdateNumber sees the file.
            return finalString;
        }

        //序号后缀
        private static string GetMultiNumberSuffix(int number)
        {
            // Example: 3 gives _3.
            return string.Format("_{0}", number);
        }

        /// <summary>
        /// 创建带文件名称的规则文件夹
        /// </summary>
        public static string CreateFileFullPath(string navigationPath, string prefix, NameFormat nameFormat,OutputFormat outputFormat, string fileEx)
        {
            // Works like the CaptureModel overload, except that the prefix is always used, BarCode
            // also draws on the folder counter, and DateTime names carry that counter.
            if (!Directory.Exists(navigationPath))
            {
                Directory.CreateDirectory(navigationPath);
            }

            var fileName = string.Empty;
            var suffix = string.Empty;
            var multiNumber = 0;
            string finalString;

            while (true)
            {
                fileName = GetFileNameByFormat(navigationPath, nameFormat);
                // NoSuffix starts with an empty name and switches to _1, _2 and so on after
                // collisions.
                if (nameFormat == NameFormat.NoSuffix && multiNumber != 0)
                {
                    fileName = GetMultiNumberSuffix(multiNumber);
                }

                suffix = GetSuffixByFormat(outputFormat);

                var fileNameR = prefix + fileName + suffix + "." + fileEx;

                finalString = navigationPath + @"\" + fileNameR;

                if (nameFormat == NameFormat.Number)
                    _itemlist.Add(finalString);

                var isExist = File.Exists(finalString);
                if (!isExist)
                {
                    break;
                }

                // BarCode paths are never added to _itemlist, so only a collision moves their
                // counter; UpdateNumber never does.
                if (nameFormat == NameFormat.Number || nameFormat == NameFormat.BarCode)
                    _dict[navigationPath]++;

                if (nameFormat == NameFormat.NoSuffix)
                {
                    multiNumber++;
                }

                if (_itemlist.Contains(finalString))
                {
                    _itemlist.Remove(finalString);
                }

            }
            return finalString;
        }


        //用于取名称
        private static string GetFileNameByFormat(string folderPath,NameFormat nameFormat)
        {
            switch (nameFormat)
            {
                case NameFormat.DateTime:
                    // A timestamp, an underscore and the folder count; a collision is retried with
                    // a fresh timestamp and the same count.
                    return string.Format(DateTime.Now.ToString("yyyyMMddHHmmss") + "_{0}", GetCountByDictName(folderPath));
                case NameFormat.Number:
                case NameFormat.BarCode:
                    return string.Format("{0}", GetCountByDictName(folderPath));
                case NameFormat.NoSuffix:
                    return "";
                default:
                    return string.Empty;
            }
        }

        //用于取后缀
        private static string GetSuffixByFormat(OutputFormat outputFormat)
        {
            string suffix;
            switch (outputFormat)
            {
                case OutputFormat.PDF_Searchable:
                    // Searchable PDFs get _OCR and text PDFs _TXT, so both can sit next to other
                    // outputs of the same name.
                    suffix = "_OCR";
                    break;
                case OutputFormat.PDF_Text:
                    suffix = "_TXT";
                    break;
                default:
                    suffix = string.Empty;
                    break;
            }

            return suffix;
        }


        #region 返回相应的Path

        /// <summary>
        /// 临时文件夹名称（扫描缓存都在 DorlanoScan 目录下）
        /// </summary>
        private static string GetAppDirName()
        {
            return "DorlanoScan";
        }

        //获取NetumScan路径
        private static string GetRootPath()
        {
            string parentModulePath;
            parentModulePath = Path.GetTempPath();
            // The setting is read on every call, so changing it moves every path built afterwards.
            if (App.Settings.CustomCache)
            {
                parentModulePath = App.Settings.CachePath;
            }
            return Path.Combine(parentModulePath, GetAppDirName());
        }

        /// <summary>
        /// 当前带的名称的 album idcard等 =导航
        /// </summary>
        private static string GetNavigationPath(ModuleType navigation, string specName)
        {
            if (string.IsNullOrEmpty(specName))
            {
                // Example: Book with no spec gives Book, and with spec 0001 gives Book\0001.
                return navigation.ToString();
            }

            return Path.Combine(navigation.ToString(), specName);
        }

        #endregion

        //通过队列类型 获取队列名称 该方法可以直接写死 返回名称
        private static string GetDirNameByQueueType(QueueType queueType)
        {
            // Any queue type not listed falls back to SrcPreview.
            var dirName = "SrcPreview";
            switch (queueType)
            {
                case QueueType.SrcType:
                    dirName = "SrcPreview";
                    break;
                case QueueType.ProcessType:
                    dirName = "ProcessPreview";
                    break;
                case QueueType.BookSinglePageType:
                    dirName = "00000";
                    break;
                case QueueType.DisplayType:
                    dirName = "Display";
                    break;
            }

            return dirName;
        }

        private static int GetCountByDictName(string folderPath)
        {
            if (!_dict.ContainsKey(folderPath))
            {
                // The first lookup for a folder starts its count at 1.
                _dict.Add(folderPath, 1);
            }
            return _dict[folderPath];
        }

        //更新该序列路径的字典列表 对比一致的进行相应的增加
        public static void UpdateNumber(string path)
        {
            // Only pending paths count. The counter advances only if the file now exists, so a
            // name that was handed out but never written is offered again, and the path is dropped
            // from the list either way.
            if (_itemlist.Contains(path))
            {
                var folderPath = Path.GetDirectoryName(path);
                if (!string.IsNullOrEmpty(folderPath))
                {
                    if (_dict.ContainsKey(folderPath))
                    {
                        if (File.Exists(path))
                        {
                            _dict[folderPath]++;
                        }
                    }
                }

                _itemlist.Remove(path);
            }
        }

        public static bool Valid(string name,int maxLength)
        {
            // Empty or null counts as valid. A name exactly maxLength long passes, and any of the
            // characters listed below fails.
            if (string.IsNullOrEmpty(name))
            {
                return true;
            }

            if (name.Length > maxLength)
            {
                return false;
            }

            var arrNoSuit = new[] { "\\", "/", ":", "*", "?", "\"", "<", ">", "|" };

            var result = arrNoSuit.Any(c => name.Contains(c));

            return !result;
        }

        /// <summary>
        ///     以创建时间由早到晚排序
        /// </summary>
        private static void SortByCreationTime(FileInfo[] files)
        {
            //利用内置的一个比较器 实现排序
            Array.Sort(files, (x, y) => x.CreationTime.CompareTo(y.CreationTime));
        }

        /// <summary>
        /// 获取缓存cache标示 GUID合并字符串
        /// </summary>
        public static string GetItemKey()
        {
            // Returns a lowercase, hyphenated GUID, unlike the uppercase GUIDs used in cache file
            // names.
            return Guid.NewGuid().ToString();
        }
    }
}
