/*
 * Drives the scan queue panel. It listens for messenger notifications about module selection, scan
 * mode, queue edits, page enable state and the shade layer, and writes the results into one shared
 * QueueParameterModel that the view binds to. Pages are kept in one of two shapes. In Multiple
 * mode they sit in MultiFileCollection, numbered from 1, with the BeamChecked item marking where
 * the next page goes. In the double-sided and ID card modes MergeFileCollection holds two slots, A
 * and B, and a placeholder path marks a slot as empty. Commands pick the collection by ScanMode
 * and require TempFileStatus to be Normal, and after an edit they ask WPF to re-check which
 * buttons are enabled.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using HandyControl.Controls;
using HandyControl.Tools.Extension;
using DorlanoScan.Core;
using DorlanoScan.Engine;
using BrileRa.Consts;
using BrileRa.Converter;
using BrileRa.Enums;
using BrileRa.Helper;
using BrileRa.Models;
using BrileRa.Properties.Languages;
using BrileRa.ViewForms;
using BrileRa.ViewForms.SubForms;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace BrileRa.ViewModel
{
    /// <summary>
    /// Every command and handler reads the queue through QueueParameter, so replacing that model
    /// moves the whole panel to another queue at once. Each command property builds a new
    /// RelayCommand every time it is read.
    /// </summary>
    public class QueueViewModel : ViewModelBase
    {
        public QueueViewModel()
        {
            // Creates a model at once so the CanExecute checks, which read
            // QueueParameter.ModuleParameter, have an object to read before the first module
            // selection message replaces it.
            queueParameter = new QueueParameterModel();
            // Each registration is keyed by a token, so a handler only gets messages sent with
            // that exact token. The module selection handler swaps in the model that every later
            // handler works on.
            Messenger.Default.Register<ModuleSelectionChangedEventArgs>(this, MessageToken.TransferParameter, ModuleSlectionChanged);
            Messenger.Default.Register<ScanChangedEventArg>(this, MessageToken.NavigationScanChanged, ScanChangedChanged);
            Messenger.Default.Register<QueueCollectionChangedEventArgs>(this, MessageToken.QueueCollectionChanged, QueueCollectionChanged);
            Messenger.Default.Register<QueueChangIsEnabledEventArg>(this, MessageToken.QueueIsEnabledChanged, QueueChangIsEnabled);
            // The shade layer just mirrors the boolean sent with its token.
            Messenger.Default.Register<bool>(this, MessageToken.ShadeLayerChanged, isTiming => ShadeLayer = isTiming);
        }

        /// <summary>
        /// 队列展开栏
        /// 元素绑定
        /// </summary>
        public RelayCommand<RoutedEventArgs> BorderLoadedCommand => new RelayCommand<RoutedEventArgs>(c =>
        {
            // Reads the cursor from the application resource at the relative path and assigns it
            // to the Border that raised the event.
            var ImageStream = Application.GetResourceStream(new Uri(@"Resources/zoom-out.cur", UriKind.Relative));
            var border = c.Source as Border;
            border.Cursor = new Cursor(ImageStream.Stream);
        });
        /// <summary>
        /// listView鼠标左键按下时 选中最后一个条目
        /// </summary>
        public RelayCommand<RoutedEventArgs> LVMouseLeftButtonDownCommand => new RelayCommand<RoutedEventArgs>(c =>
        {
            var listView = c.Source as ListView;
            if (listView != null && listView.Items.Count > 0)
            {
                // Clicking a non-empty list marks the last multi-page item as BeamChecked.
                // UpdateMul inserts the next incoming page right after the BeamChecked item, so
                // this sends new pages to the end of the queue.
                QueueParameter.MultiFileCollection.Last().BeamChecked = true;
            }
        });
        /// <summary>
        /// listView增加条目时 滚动到有条目位置
        /// </summary>
        public RelayCommand<RoutedEventArgs> LVSelectionChangedCommand => new RelayCommand<RoutedEventArgs>(c =>
        {
            // The event argument is checked for null before its Source is used.
            if (c != null)
            {
                var listView = c.Source as ListView;
                if (listView != null && listView.Items.Count > 0)
                {
                    var idx = listView.SelectedIndex;
                    if (idx >= 0)
                    {
                        // Scrolls to the selected item, which keeps a newly inserted page that
                        // UpdateMul made current in view.
                        listView.ScrollIntoView(listView.Items[idx]);
                    }
                }
            }
        });

        /// <summary>
        /// 清除
        /// </summary>
        public RelayCommand CleanUpCommand => new RelayCommand(() =>
        {
          
            // The queue is cleared only when the user confirms. Cancelling skips the deletion but
            // still runs the requery below.
            if (HandyControl.Controls.MessageBox.Ask(LangProvider.Instance.RecordDeleteSingleTips) == MessageBoxResult.OK)
            {
                LVDeleteAll(); 
            }
            // InvalidateRequerySuggested makes WPF call every command's CanExecute again, so Clean
            // Up, Delete and the move buttons follow the new state of the queue. The call is
            // posted to the UI dispatcher.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                CommandManager.InvalidateRequerySuggested();
            });

        }, () => CanCleanUp());

        /// <summary>
        /// 能否清除
        /// </summary>
        /// <returns></returns>
        bool CanCleanUp()
        {
            // Clean Up (and Export) is allowed only when a module parameter is set and
            // TempFileStatus is Normal. In Multiple mode at least one page must exist and none may
            // be processing. In the merge modes no slot may be processing, and at least one of the
            // first two slots must hold a path that is neither null nor its own placeholder.
            bool enabled = false;
            if(QueueParameter.ModuleParameter == null)
            {
                return false;
            }
            if (QueueParameter.TempFileStatus == QueueStatus.Normal)
            {
                if (QueueParameter.ModuleParameter.Scan.ScanMode == ScanMode.Multiple)
                {
                    // Example: three pages where one has IsProcessing set gives false. Three idle
                    // pages give true. An empty list gives false.
                    enabled = QueueParameter.MultiFileCollection.Count > 0 && QueueParameter.MultiFileCollection.FirstOrDefault(x => x.IsProcessing) == null;
                }
                else
                {
                    // The merge modes go through every slot first. Any processing page blocks
                    // clearing, whatever the paths are.
                    var pageCollection = QueueParameter.MergeFileCollection;
                    foreach (var page in pageCollection)
                    {
                        if (page.IsProcessing)
                        {
                            return false;
                        }
                    }
                    if (pageCollection.Count > 1)
                    {
                        // Only the first two slots are examined. The second one is named lastPage,
                        // and with the usual two slots it is also the last one.
                        var firstPage = pageCollection[0];
                        var lastPage = pageCollection[1];
                        // && binds tighter than ||, so each side is checked on its own. Example:
                        // slot A has a real image path and slot B still holds placeholder B, which
                        // gives true. Both placeholders, or both null, fall through to false.
                        if (firstPage.FileInfo.Path != null && firstPage.FileInfo.Path != DataConsts.MergePageTypeA||
                            lastPage.FileInfo.Path != null && lastPage.FileInfo.Path != DataConsts.MergePageTypeB)
                        {
                            return true;
                        }
                    }
                }
            }
            return enabled;
        }
        /// <summary>
        /// 全部删除
        /// </summary>
        void LVDeleteAll()
        {
            // Does nothing unless TempFileStatus is Normal. Multiple mode deletes files on a
            // background task and shows a progress dialog. The merge modes clear their two slots
            // right away on the calling thread.
            if (QueueParameter.TempFileStatus == QueueStatus.Normal)
            {
                if (QueueParameter.ModuleParameter.Scan.ScanMode == ScanMode.Multiple)
                {
                   
                    // The dialog starts at 0 of 1 until the background loop reports the real page
                    // count.
                    var dialog = Dialog.Show<ProgressDialogs>(MessageToken.MainWindow).Initialize<ProgressViewModel>(vm =>
                    {
                        vm.Message = LangProvider.Instance.ProcessingTips;
                        vm.MaxCount = 1;
                        vm.ProIndex = 0;
                    });
                    int progressIndex = 0;
                    // maxCount and the pages list are taken before the task starts. The task works
                    // on this copy, not on the bound collection, and pages added while it runs are
                    // not in the copy, so they survive.
                    int maxCount = QueueParameter.MultiFileCollection.Count;
                    var pages = QueueParameter.MultiFileCollection.ToList();
                    Task.Factory.StartNew(()=> {
                   
                        foreach (var page in pages)
                        {
                            // progressIndex counts pages started. With three pages the dialog
                            // shows 1 of 3, 2 of 3 and 3 of 3.
                            progressIndex++;
                            // Each page owns up to four files: FileInfo.Path, SrcPath, DisplayPath
                            // and the processed thumbnail. All of them are deleted before the
                            // entry leaves the list.
                            FileHelper.DeleteFile(page.FileInfo.Path);
                            FileHelper.DeleteFile(page.SrcPath);
                            FileHelper.DeleteFile(page.DisplayPath);
                            FileHelper.DeleteFile(page.FileInfo.ProcessThumbnailImage);
                            DispatcherHelper.CheckBeginInvokeOnUI(() =>
                            {
                                dialog.Initialize<ProgressViewModel>(vm =>
                                {
                                    vm.Message = string.Format(LangProvider.Instance.DeletingTips, progressIndex, maxCount);
                                    vm.MaxCount = maxCount;
                                    vm.ProIndex = progressIndex;
                                });
                            });
                        }
                        // The deleted pages are removed on the UI thread only after every file of
                        // every page has been deleted. The bound list is changed from the
                        // dispatcher, and the dialog is closed there as well.
                        DispatcherHelper.CheckBeginInvokeOnUI(() =>
                        {
                            try
                            {
                                // Removal is by reference against the copy. ResortIndex then
                                // numbers what is left from 1.
                                foreach (var page in pages) QueueParameter.MultiFileCollection.Remove(page);
                                ResortIndex(QueueParameter.MultiFileCollection);
                                dialog.Close();
                            }
                            catch (Exception ex)
                            {
                                // If removal fails, the exception is logged and the task ends
                                // without throwing.
                                DebugHelper.WriteException(ex, "删除数据集合是出错");
                            }
                          
                        });
                    });
                }
                else if (QueueParameter.ModuleParameter.Scan.ScanMode == ScanMode.DoubleHorzontal || QueueParameter.ModuleParameter.Scan.ScanMode == ScanMode.DoubleVertical||QueueParameter.ModuleParameter.Scan.ScanMode == ScanMode.ScanIdCard)
                {
                    // Needs at least two slots. With fewer, nothing is deleted.
                    if (QueueParameter.MergeFileCollection.Count() > 1)
                    {
                        var pageA = QueueParameter.MergeFileCollection[0];
                        var pageB = QueueParameter.MergeFileCollection[1];
                        // Each file is deleted before its path is overwritten, because once the
                        // placeholder is written the real path can no longer be reached.
                        FileHelper.DeleteFile(pageA.FileInfo.Path);
                        // Writing placeholder A back marks the slot as empty. IsHandleable and
                        // CanCleanUp then treat it as holding no image. The slot object stays in
                        // the collection.
                        pageA.FileInfo.Path = DataConsts.MergePageTypeA;
                        FileHelper.DeleteFile(pageA.FileInfo.ProcessThumbnailImage);
                        FileHelper.DeleteFile(pageA.DisplayPath);
                        FileHelper.DeleteFile(pageA.SrcPath);
                        FileHelper.DeleteFile(pageB.FileInfo.Path);
                        pageB.FileInfo.Path = DataConsts.MergePageTypeB;
                        FileHelper.DeleteFile(pageB.FileInfo.ProcessThumbnailImage);
                        FileHelper.DeleteFile(pageB.DisplayPath);
                        FileHelper.DeleteFile(pageB.SrcPath);
                        // Refreshes the slot labels, the first and last image paths and the
                        // empty-side preview flags so they match the cleared slots.
                        SetMerChangeViewWithNoramlMerge();
                    }
                }
            }
        }
        /// <summary>
        /// 单击条目 更新全选状态
        /// </summary>
        public RelayCommand ItemClickCommand => new RelayCommand(() =>
        {
            // Works out the select-all toggle again after a click. The "unselect all" control is
            // shown only when every page has IsExportChecked; otherwise "select all" is shown.
            if (QueueParameter != null)
            {
                if (QueueParameter.MultiFileCollection != null && QueueParameter.ModuleParameter.Scan.ScanMode == ScanMode.Multiple)
                {
                   
                    // The flag starts true, so an empty list counts as all checked. Example: three
                    // pages with two checked gives false, so "select all" becomes visible.
                    bool isChecked = true;
                    for (int i = 0; i < QueueParameter.MultiFileCollection.Count; i++)
                    {
                        if (!QueueParameter.MultiFileCollection[i].IsExportChecked)
                        {
                            isChecked = false;
                            break;
                        }
                    }
                    if (isChecked)
                    {
                        QueueParameter.SelectAllCheckVisible = Visibility.Collapsed;
                        QueueParameter.UnSelectAllCheckVisible = Visibility.Visible;
                    }
                    else
                    {
                        QueueParameter.SelectAllCheckVisible = Visibility.Visible;
                        QueueParameter.UnSelectAllCheckVisible = Visibility.Collapsed;
                    }
                }
            }
        });
        /// <summary>
        /// 双击图片放大预览
        /// </summary>
        public RelayCommand<MouseButtonEventArgs> ItemDoubleClickCommand => new RelayCommand<MouseButtonEventArgs>(c =>
        {
           
            // MouseButtonEventArgs.ClickCount is 2 on a double click. Single clicks pass through
            // without effect.
            if (c.ClickCount == 2)
            {
                if (QueueParameter != null)
                {

                    // Picks the current page for the active mode. The multi page is cast to
                    // BasePageModel so both branches of the conditional have the same type.
                    var model = QueueParameter.ModuleParameter.Scan.ScanMode == ScanMode.Multiple ? QueueParameter.MultiCurrentFile as BasePageModel : QueueParameter.MergeCurrentFile;
                    if (model != null)
                    {
                        // A page still marked processing is cleared once its file exists on disk.
                        if (model.IsProcessing)
                        {
                            model.IsProcessing = !File.Exists(model.FileInfo.Path);
                        }
                        try
                        {
                            // When the file exists it opens in a modal PreviewWindow built from
                            // the page number and the path. When it is missing, the user is
                            // offered deletion of the entry, and DeleteCurrentImage asks for
                            // confirmation.
                            if (File.Exists(model.FileInfo.Path))
                            {
                                PreviewWindow preview = new PreviewWindow(model.PageIndex.ToString(), model.FileInfo.Path);
                                preview.ShowDialog();
                            }
                            else
                            {
                                DeleteCurrentImage();
                            }
                        }
                        catch (Exception) { }
                        finally
                        {
                            // The finally block clears IsProcessing even after a failure.
                            if (model.IsProcessing)
                            {
                                model.IsProcessing = false;
                            }
                        }
                    }
                }
            }
        });

        /// <summary>
        /// 图片向左旋转90度
        /// </summary>
        public RelayCommand LeftRotateCommand => new RelayCommand(() =>
        {
            // The left command passes 90 and the right command 270 to the same rotation routine,
            // which are quarter turns in opposite directions.
            Rotate(90);
        }, () => QueueImageIsCanRotate());

        /// <summary>
        /// 图片向右旋转90度
        /// </summary>
        public RelayCommand RightRotateCommand => new RelayCommand(() =>
        {
            Rotate(270);
        }, () => QueueImageIsCanRotate());

        /// <summary>
        /// 旋转
        /// </summary>
        /// <param name="angle"></param>
        void Rotate(int angle)
        {
            // Uses the same choice of current page as the double-click preview.
            var model = QueueParameter.ModuleParameter.Scan.ScanMode == ScanMode.Multiple ? QueueParameter.MultiCurrentFile as BasePageModel : QueueParameter.MergeCurrentFile;
            var origin=model.FileInfo.Path;
            // Empty paths and the two slot placeholders are skipped, so an empty merge slot is
            // never rotated.
            if(!String.IsNullOrEmpty(origin)&&origin!=DataConsts.MergePageTypeA&& origin != DataConsts.MergePageTypeB)
            {
                // Drops the entry PathToIcon holds for this path before the image at that path is
                // rotated.
                PathToIcon.GetInstance().DeleteValue(origin);
                // Source and target are both the original path, so the rotated image goes back
                // under the same name.
                ImageProcessMethods.Rotate(model.FileInfo.Path, origin, angle);
                model.FileInfo.Path = origin;
                // Only the two double-sided modes refresh the merge preview here. ID card mode
                // does not.
                if(QueueParameter.ModuleParameter.Scan.ScanMode==ScanMode.DoubleHorzontal|| QueueParameter.ModuleParameter.Scan.ScanMode == ScanMode.DoubleVertical)
                {
                    SetMerChangeViewWithNoramlMerge();
                }
            }  
        }

        /// <summary>
        /// 图片是否能旋转
        /// </summary>
        /// <returns></returns>
        bool QueueImageIsCanRotate()
        {
            // Rotation needs a module parameter. In Multiple mode the current page must exist and
            // be enabled. In the merge modes the current slot must hold a real image and be
            // enabled.
            if (QueueParameter.ModuleParameter == null)
            {
                return false;
            }
            if (QueueParameter.ModuleParameter.Scan.ScanMode == ScanMode.Multiple)
            {
                return QueueParameter.MultiCurrentFile != null && QueueParameter.MultiCurrentFile.IsEnabled;
            }
            else
            {
                var page = QueueParameter.MergeCurrentFile;
                return IsHandleable(page) && page.IsEnabled;
            }
          
        }
        
        /// <summary>
        /// Labels follow position, not the page object. Slot 0 always becomes A and slot 1 becomes
        /// B, so after a swap the page now first takes label A. The first and last paths are copied
        /// out, and a side's preview flag is true while that side is a placeholder or empty.
        /// </summary>
        void SetMerChangeViewWithNoramlMerge()
        {
            if (QueueParameter.MergeFileCollection.Count > 1)
            {
                QueueParameter.MergeFileCollection[0].AlertText = DataConsts.MergePageTypeA;
                QueueParameter.MergeFileCollection[1].AlertText = DataConsts.MergePageTypeB;
                QueueParameter.MergeFileCollection[0].MergePageType = MergePageType.MergePageType_A;
                QueueParameter.MergeFileCollection[1].MergePageType = MergePageType.MergePageType_B;
                QueueParameter.FirstImagePath = QueueParameter.MergeFileCollection.First().FileInfo.Path;
                QueueParameter.LastImagePath = QueueParameter.MergeFileCollection.Last().FileInfo.Path;
                // Example: FirstImagePath is null after DeleteMerImage, so the left preview flag
                // turns true. A real path turns it false.
                if (QueueParameter.FirstImagePath == DataConsts.MergePageTypeA || String.IsNullOrEmpty(QueueParameter.FirstImagePath))
                {
                    QueueParameter.MergePreviewLeftIsVisibility = true;
                }
                else
                {
                    QueueParameter.MergePreviewLeftIsVisibility = false;
                }
                if (QueueParameter.LastImagePath == DataConsts.MergePageTypeB || String.IsNullOrEmpty(QueueParameter.LastImagePath))
                {
                    QueueParameter.MergePreviewRightIsVisibility = true;
                }
                else
                {
                    QueueParameter.MergePreviewRightIsVisibility = false;
                }
            }
        }
      
        /// <summary>
        /// Returns false for a null page, a null or empty path, or either placeholder, and true for
        /// any other path. The local can is returned only in the null-page case.
        /// </summary>
        bool IsHandleable(BasePageModel page)
        {
            bool can = false;
            if (page != null)
            {
                var path = page.FileInfo.Path;
                if (String.IsNullOrEmpty(path) || path == DataConsts.MergePageTypeA || path == DataConsts.MergePageTypeB)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            return can;
        }

        /// <summary>
        /// 图片向上移动
        /// </summary>
        public RelayCommand UpImageCommand => new RelayCommand(() =>
        {
            // Execute checks for Normal status again, on top of the CanExecute gate.
            if (QueueParameter.TempFileStatus == QueueStatus.Normal)
            {
                QueueImageMoveUp();
            }
        }, () => QueueImageCanUpMove());

        /// <summary>
        /// 图片向上移动
        /// </summary>
        void QueueImageMoveUp()
        {
            if (QueueParameter.ModuleParameter.Scan.ScanMode == ScanMode.Multiple)
            {
                // Swaps the current page with the one before it by writing both indexer slots.
                // This relies on IsMoveUpAble having made sure the page is not first.
                var index = QueueParameter.MultiFileCollection.IndexOf(QueueParameter.MultiCurrentFile);
                var t = QueueParameter.MultiFileCollection[index - 1];
                QueueParameter.MultiFileCollection[index - 1] = QueueParameter.MultiFileCollection[index];
                QueueParameter.MultiFileCollection[index] = t;
                // Page numbers are given out again after the swap. Example: the current page at
                // index 2 (page 3) moves to index 1 and becomes page 2.
                ResortIndex(QueueParameter.MultiFileCollection);
                // Assigning the page now at index - 1, which is the page that was moved, keeps it
                // current.
                QueueParameter.MultiCurrentFile = QueueParameter.MultiFileCollection[index - 1];
            }
            else
            {
                // Merge slots get no page numbers. SetMerChangeViewWithNoramlMerge gives the
                // labels out again by position instead.
                var index = QueueParameter.MergeFileCollection.IndexOf(QueueParameter.MergeCurrentFile);

                var t = QueueParameter.MergeFileCollection[index - 1];
                QueueParameter.MergeFileCollection[index - 1] = QueueParameter.MergeFileCollection[index];
                QueueParameter.MergeFileCollection[index] = t;
                QueueParameter.MergeCurrentFile = QueueParameter.MergeFileCollection[index - 1];
                SetMerChangeViewWithNoramlMerge();
            }

        }
         
        /// <summary>
        /// Numbers pages 1 to n in list order. Example: after removing the second of three pages,
        /// the other two become 1 and 2.
        /// </summary>
        void ResortIndex(IList<MultiPageModel> models)
        {
            int pageIndex = 1;
            foreach (var c in models)
            {
                c.PageIndex = pageIndex++;
            }
        }
        /// <summary>
        /// 图片是否能上移
        /// </summary>
        /// <returns></returns>
        bool QueueImageCanUpMove()
        {
            // Moving up needs a module parameter and Normal status before the per-mode check runs.
            bool can = false;
            if (QueueParameter.ModuleParameter == null)
            {
                return false;
            }

            if (QueueParameter.TempFileStatus == QueueStatus.Normal)
            {
                can = IsMoveUpAble();
            }
            return can;
        }

        /// <summary>
        /// 图片是否能上移
        /// </summary>
        /// <returns></returns>
        bool IsMoveUpAble()
        {
            // Multiple mode: the current page exists, is not the first item and is enabled. Merge
            // modes: the current slot holds a real image, is not the first slot and is enabled.
            // With two slots, this means only slot B holding an image can move up.
            if (QueueParameter.ModuleParameter.Scan.ScanMode == ScanMode.Multiple)
            {
                return QueueParameter.MultiCurrentFile != null && QueueParameter.MultiCurrentFile != QueueParameter.MultiFileCollection.FirstOrDefault() && QueueParameter.MultiCurrentFile.IsEnabled;
            }
            else
            {
                var page = QueueParameter.MergeCurrentFile;
                return IsHandleable(page) && page != QueueParameter.MergeFileCollection.FirstOrDefault() && page.IsEnabled;
            }
        }

        /// <summary>
        /// 图片向下移动
        /// </summary>
        public RelayCommand DownImageCommand => new RelayCommand(() =>
        {
            // Execute checks for Normal status again, on top of the CanExecute gate.
            if (QueueParameter.TempFileStatus == QueueStatus.Normal)
            {
                QueueImageMoveDown();
            }
        }, () => QueueImageCanDownMove());

        /// <summary>
        /// Mirrors IsMoveUpAble, but compares against the last item. In the merge modes only slot A
        /// holding an image can move down.
        /// </summary>
        bool IsMoveDownable()
        {
            if (QueueParameter.ModuleParameter.Scan.ScanMode == ScanMode.Multiple)
            {
                return QueueParameter.MultiCurrentFile != null && QueueParameter.MultiCurrentFile != QueueParameter.MultiFileCollection.LastOrDefault() && QueueParameter.MultiCurrentFile.IsEnabled;
            }
            else
            {
                var page = QueueParameter.MergeCurrentFile;
                return IsHandleable(page) && page != QueueParameter.MergeFileCollection.LastOrDefault() && page.IsEnabled;
            }
        }

        /// <summary>
        /// 图片是否能下移
        /// </summary>
        /// <returns></returns>
        bool QueueImageCanDownMove()
        {
            // Moving down needs a module parameter and Normal status before the per-mode check
            // runs.
            bool can = false;
            if (QueueParameter.ModuleParameter == null)
            {
                return false;
            }
            if (QueueParameter.TempFileStatus == QueueStatus.Normal)
            {
                can = IsMoveDownable();
            }
            return can;
        }

        /// <summary>
        /// 图片向下移动
        /// </summary>
        void QueueImageMoveDown()
        {
            if (QueueParameter.ModuleParameter.Scan.ScanMode == ScanMode.Multiple)
            {
                // Swaps the current page with the next one. This relies on IsMoveDownable having
                // made sure the page is not last. Example: the page at index 0 moves to index 1
                // and stays current there.
                var index = QueueParameter.MultiFileCollection.IndexOf(QueueParameter.MultiCurrentFile);
                var t = QueueParameter.MultiFileCollection[index + 1];
                QueueParameter.MultiFileCollection[index + 1] = QueueParameter.MultiFileCollection[index];
                QueueParameter.MultiFileCollection[index] = t;
                ResortIndex(QueueParameter.MultiFileCollection);
                QueueParameter.MultiCurrentFile = QueueParameter.MultiFileCollection[index + 1];
            }
            else
            {
                // The merge branch swaps the two slots, and the labels are given out again by
                // position afterwards.
                var index = QueueParameter.MergeFileCollection.IndexOf(QueueParameter.MergeCurrentFile);
                var t = QueueParameter.MergeFileCollection[index + 1];
                QueueParameter.MergeFileCollection[index + 1] = QueueParameter.MergeFileCollection[index];
                QueueParameter.MergeFileCollection[index] = t;
                QueueParameter.MergeCurrentFile = QueueParameter.MergeFileCollection[index + 1];
                SetMerChangeViewWithNoramlMerge();
            }
        }

        /// <summary>
        /// 删除图片
        /// </summary>
        public RelayCommand DeleteImageCommand => new RelayCommand(DeleteCurrentImage, () =>
        {
            // Deletion needs Normal status and a current page that is not processing and, in the
            // merge modes, holds a real image.
            bool enable = false;
            if (QueueParameter.TempFileStatus == QueueStatus.Normal)
            {
                enable = IsItemAbleDelete();
            }
            // CanExecute also sets SelectButtonIsEnabled, so the select button's enabled state
            // changes each time WPF re-checks the commands.
            SelectButtonIsEnabled = enable;
            return enable;
        });

        /// <summary>
        /// 删除当前图片
        /// </summary>
        void DeleteCurrentImage()
        {
            try
            {
                // Asks first, then checks for Normal status, then hands off to the delete method
                // for the active mode.
                if (HandyControl.Controls.MessageBox.Ask(LangProvider.Instance.RecordDeleteSingleTips) == MessageBoxResult.OK)
                {
                    if (QueueParameter.TempFileStatus == QueueStatus.Normal)
                    {
                        if (QueueParameter.ModuleParameter.Scan.ScanMode == ScanMode.Multiple)
                        {
                            DeleteMulImage(QueueParameter.MultiCurrentFile);
                        }
                        else
                        {
                            DeleteMerImage(QueueParameter.MergeCurrentFile);
                        }
                    }
                }
                // The requery is posted whether or not the user confirmed.
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    CommandManager.InvalidateRequerySuggested();
                });
            }
            catch (Exception ex)
            {
                // Exceptions from either delete path are logged, not thrown.
                DebugHelper.WriteException(ex, "删除数据集合是出错");
            }
        }
      
        /// <summary>
        /// 删除一个条目
        /// </summary>
        void DeleteMulImage(MultiPageModel model)
        {
            try
            {
                if (model == null)
                    return;
                // The index is taken before removal so that the page moving into that position can
                // become current.
                int index = QueueParameter.MultiFileCollection.IndexOf(model);

                var path = model.FileInfo.Path;
                if (!String.IsNullOrEmpty(path))
                {
                    // The main image is removed with File.Delete right away. The other three files
                    // are deleted after the list has been updated.
                    File.Delete(path);
                }

                QueueParameter.MultiFileCollection.Remove(model);
                // Renumbers the remaining pages from 1.
                ResortIndex(QueueParameter.MultiFileCollection);
                var page = QueueParameter.MultiFileCollection.LastOrDefault();
                if (page != null)
                {
                    // Example: four pages and the one at index 1 is deleted. Three remain, 1 < 3,
                    // so the former third page becomes current. Deleting index 3 of four leaves 3
                    // not < 3, so the last page becomes current. When no pages remain,
                    // MultiCurrentFile is not reassigned.
                    if (index < QueueParameter.MultiFileCollection.Count)
                    {
                        page = QueueParameter.MultiFileCollection.ElementAt(index);
                    }
                    // Marking the new current page BeamChecked makes it the point after which
                    // UpdateMul inserts the next page.
                    page.BeamChecked = true;
                    QueueParameter.MultiCurrentFile = page;
                }
                FileHelper.DeleteFile(model.SrcPath);
                FileHelper.DeleteFile(model.DisplayPath);
                FileHelper.DeleteFile(model.FileInfo.ProcessThumbnailImage);
            }
            catch (Exception ex)
            {
                DebugHelper.WriteException(ex, "删除数据集合是出错");
            }
        }
        /// <summary>
        /// 删除一个条目
        /// </summary>
        void DeleteMerImage(MergePageModel model)
        {
            try
            {
                if (model != null)
                {
                    // The slot stays in the collection. Only its files are removed, and its path
                    // is set to null.
                    FileHelper.DeleteFile(model.FileInfo.Path);
                    model.FileInfo.Path = null;
                    // Runs right after the path is set to null, so FirstImagePath or LastImagePath
                    // becomes null and that side's preview flag turns true.
                    SetMerChangeViewWithNoramlMerge();
                    FileHelper.DeleteFile(model.SrcPath);
                    FileHelper.DeleteFile(model.DisplayPath);
                    FileHelper.DeleteFile(model.FileInfo.ProcessThumbnailImage);

                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteException(ex, "删除数据集合是出错");
            }
        }
        /// <summary>
        /// Shared enablement rule for delete and for both select-all commands. A missing module
        /// parameter disables them. In Multiple mode any current page that is not processing may be
        /// deleted.
        /// </summary>
        bool IsItemAbleDelete()
        {
            if (QueueParameter.ModuleParameter == null)
            {
                return false;
            }
            if (QueueParameter.ModuleParameter.Scan.ScanMode == ScanMode.Multiple)
            {
                return QueueParameter.MultiCurrentFile != null && !QueueParameter.MultiCurrentFile.IsProcessing;
            }
            else
            {
                var page = QueueParameter.MergeCurrentFile;
                return IsHandleable(page) && !page.IsProcessing;
            }
        }

        /// <summary>
        /// listView鼠标左双击事件
        /// </summary>
        public RelayCommand MouseDoubleCommand => new RelayCommand(() =>
        {
           
        });

        /// <summary>
        /// 全选 批量导出选择
        /// </summary>
        public RelayCommand SelectAllClickCommand => new RelayCommand(() =>
        {
            // Select All uses the same enablement rule as deletion and also updates
            // SelectButtonIsEnabled.
            FullExportSelectVisbilityChange(true);
        }, () =>
        {
            bool enable = false;
            if (QueueParameter.TempFileStatus == QueueStatus.Normal)
            {
                enable = IsItemAbleDelete();
            }
            SelectButtonIsEnabled = enable;
            return enable;
        });
        /// <summary>
        /// 全不选 批量导出选择
        /// </summary>
        public RelayCommand UnSelectAllCheckedCommand => new RelayCommand(() =>
        {
            // Unselect All uses the same enablement rule as deletion and also updates
            // SelectButtonIsEnabled.
            FullExportSelectVisbilityChange(false);
        }, () =>
        {
            bool enable = false;
            if (QueueParameter.TempFileStatus == QueueStatus.Normal)
            {
                enable = IsItemAbleDelete();
            }
            SelectButtonIsEnabled = enable;
            return enable;
        });
        /// <summary>
        /// Sets the two check flags to opposite values, shows only the control for the opposite
        /// action, then sets IsExportChecked on every multi page to match. Only MultiFileCollection
        /// is touched, so merge slots keep their export state.
        /// </summary>
        private void FullExportSelectVisbilityChange(bool isSelectAll)
        {
            QueueParameter.SelectAllCheck = isSelectAll;
            QueueParameter.UnSelectAllCheck = !isSelectAll; 
            if (isSelectAll)
            {

                //当全选选中是全不选显示
                QueueParameter.SelectAllCheckVisible = Visibility.Collapsed;
                QueueParameter.UnSelectAllCheckVisible = Visibility.Visible;
            }
            else
            {

                //当全不选选中是全选显示
                QueueParameter.SelectAllCheckVisible = Visibility.Visible;
                QueueParameter.UnSelectAllCheckVisible = Visibility.Collapsed;

            }
            //全选开始
            if (QueueParameter != null)
            {
                if (QueueParameter.MultiFileCollection != null)
                {
                    for (int i = 0, length = QueueParameter.MultiFileCollection.Count; i < length; i++)
                    {
                        QueueParameter.MultiFileCollection[i].IsExportChecked = isSelectAll;
                    }
                   
                }
            }
            //全选结束
        }

        public RelayCommand UnSelectAllClickCommand => new RelayCommand(() =>
        {
        });

        /// <summary>
        /// 导出
        /// </summary>
        public RelayCommand ExportCommand => new RelayCommand(() =>
        {
            var moduleType = ViewModelLocator.Instance.Handle.SelectedModule;

        }, () =>
        {
            // Export is enabled under exactly the same conditions as Clean Up.
            return CanCleanUp();
        });

        #region public props
        /// <summary>
        /// 是否覆盖导出
        /// </summary>
        public bool CoverExportIsChecked
        {
            // Each of these properties stores the value and raises PropertyChanged for itself
            // every time it is set, even when the value has not changed.
            get => coverExportIsChecked;
            set
            {
                coverExportIsChecked = value;
                RaisePropertyChanged(() => CoverExportIsChecked);
            }
        }

        /// <summary>
        /// 是否选中正面
        /// </summary>
        public bool FrontIsChecked
        {
            get => frontIsChecked;
            set
            {
                frontIsChecked = value;
                RaisePropertyChanged(() => FrontIsChecked);
            }
        }
        /// <summary>
        /// 是否选中背面
        /// </summary>
        public bool BackIsChecked
        {
            get => backIsChecked;
            set
            {
                backIsChecked = value;
                RaisePropertyChanged(() => BackIsChecked);
            }
        }
        /// <summary>
        /// 正面是否可用
        /// </summary>
        public bool FrontIsEnabled
        {
            get => frontIsEnabled;
            set
            {
                frontIsEnabled = value;
                RaisePropertyChanged(() => FrontIsEnabled);
            }
        }
        public bool BackIsEnabled
        {
            get => backIsEnabled;
            set
            {
                backIsEnabled = value;
                RaisePropertyChanged(() => BackIsEnabled);
            }
        }
        /// <summary>
        /// Set from the CanExecute callbacks of the delete and select-all commands, not from the
        /// view.
        /// </summary>
        public bool SelectButtonIsEnabled
        {
            get => selectButtonIsEnabled;
            set
            {
                selectButtonIsEnabled = value;
                RaisePropertyChanged(() => SelectButtonIsEnabled);
            }
        }
        /// <summary>
        /// 语音提示是否可见
        /// </summary>
        public bool IsVoiceTipCanVisible
        {
            get => isVoiceTipCanVisible;
            set
            {
                isVoiceTipCanVisible = value;
                RaisePropertyChanged(() => IsVoiceTipCanVisible);
            }
        }
        /// <summary>
        /// 阴影
        /// </summary>
        public bool ShadeLayer
        {
            // Set by the shade-layer message registered in the constructor.
            get => shadeLayer;
            set
            {
                shadeLayer = value;
                RaisePropertyChanged(() => ShadeLayer);
            }
        }

        #endregion

        #region Receive
        /// <summary>
        /// Replaced entirely by the module selection and hotkey handlers. Nothing here copies state
        /// from the old model to the new one.
        /// </summary>
        private QueueParameterModel queueParameter;
        private bool coverExportIsChecked;
        private bool frontIsChecked;
        private bool backIsChecked;
        private bool frontIsEnabled;
        private bool backIsEnabled;
        private bool selectButtonIsEnabled;
        private bool isVoiceTipCanVisible;
        private bool shadeLayer;

        public QueueParameterModel QueueParameter
        {
            get => queueParameter;
            set
            {
                queueParameter = value;
                RaisePropertyChanged(() => QueueParameter);
            }
        }

        /// <summary>
        /// 模块选中变化
        /// </summary>
        /// <param name="eventArg">消息体</param>
        public void ModuleSlectionChanged(ModuleSelectionChangedEventArgs eventArg)
        {
            // The model is swapped first and ModuleParameter attached before anything else runs,
            // because the replayed scan handler can reach LVDeleteAll, which reads
            // ModuleParameter.Scan.ScanMode.
            QueueParameter = eventArg.QueueParameter;
            QueueParameter.ModuleParameter = eventArg.ModuleParameter;
            if (eventArg.ModuleType == Enums.ModuleType.Document)
            {
                // For the Document module, the saved scan and photo modes are replayed through
                // their own handlers, so the panel matches this module's settings without a
                // separate message.
                ScanChangedChanged(new ScanChangedEventArg { Scan = eventArg.ModuleParameter.Scan.ScanMode });
                PhotoChanged(new PhotoChangedEventArg { Photo = eventArg.ModuleParameter.Photo.PhotoMode });
            }
            else
            {
                // Any other module hides the main queue panel.
                QueueParameter.MainVisibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// 扫描模式发生改变
        /// </summary>
        /// <param name="eventArg">文档-扫描 消息体</param>
        public void ScanChangedChanged(ScanChangedEventArg eventArg)
        {
            // The module type is read from the locator's selected module and is used after the
            // switch to override the select-all toggles.
            var type = ViewModelLocator.Instance.Handle.SelectedModule.ModuleType;

            switch (eventArg.Scan)
            {
                // Single mode hides both toggles and the whole panel, but keeps the voice tip
                // visible.
                case ScanMode.Single:
                    QueueParameter.UnSelectAllCheckVisible = Visibility.Collapsed;
                    QueueParameter.SelectAllCheckVisible = Visibility.Collapsed;
                    QueueParameter.IsScanIdCard = false;
                    IsVoiceTipCanVisible = true;
                    DisableMode();
                    break;
                // Both double-sided modes hide the toggles and the voice tip. They differ only in
                // the layout set by their mode methods.
                case ScanMode.DoubleHorzontal:
                    QueueParameter.UnSelectAllCheckVisible = Visibility.Collapsed;
                    QueueParameter.SelectAllCheckVisible = Visibility.Collapsed;
                    QueueParameter.IsScanIdCard = false;
                    IsVoiceTipCanVisible = false;
                    DoubleHorizontalMode();
                    break;
                case ScanMode.DoubleVertical:
                    QueueParameter.UnSelectAllCheckVisible = Visibility.Collapsed;
                    QueueParameter.SelectAllCheckVisible = Visibility.Collapsed;
                    QueueParameter.IsScanIdCard = false;
                    IsVoiceTipCanVisible = false;
                    DoubleVerticalMode();
                    break;
                case ScanMode.ScanIdCard:
                    QueueParameter.UnSelectAllCheckVisible = Visibility.Collapsed;
                    QueueParameter.SelectAllCheckVisible = Visibility.Collapsed;
                    // clearQueue is read before IsScanIdCard is set to true, so it is true only
                    // when the previous mode was not ID card mode.
                    bool clearQueue = !QueueParameter.IsScanIdCard;
                    QueueParameter.IsScanIdCard = true;
                    IsVoiceTipCanVisible = false;
                    // Entering ID card mode from another mode clears the existing queue before building its
                    // two slots; replaying it while already in ID card mode keeps the queue.
                    if (clearQueue) LVDeleteAll();
                    ScanIdCardMode();
                    break;
                case ScanMode.Multiple:
                    // In Multiple mode the toggle follows the last select-all choice. After
                    // Unselect All, "select all" is offered. Otherwise "unselect all" is offered.
                    if (QueueParameter.UnSelectAllCheck)
                    {
                        QueueParameter.SelectAllCheckVisible = Visibility.Visible;
                        QueueParameter.UnSelectAllCheckVisible = Visibility.Collapsed;
                    }
                    else
                    {
                        QueueParameter.SelectAllCheckVisible = Visibility.Collapsed;
                        QueueParameter.UnSelectAllCheckVisible = Visibility.Visible;
                    }
                    QueueParameter.IsScanIdCard = false;
                    IsVoiceTipCanVisible = true;
                    MultipleMode();
                    break;
                // Modes not listed hide the toggles and the panel.
                default:
                    QueueParameter.UnSelectAllCheckVisible = Visibility.Collapsed;
                    QueueParameter.SelectAllCheckVisible = Visibility.Collapsed;
                    QueueParameter.IsScanIdCard = false;
                    DisableMode();
                    break;
            }
            // Email and None modules never show the select-all toggles, whatever the scan mode.
            if (type == ModuleType.Email || type == ModuleType.None)
            {
                QueueParameter.UnSelectAllCheckVisible = Visibility.Collapsed;
                QueueParameter.SelectAllCheckVisible = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 扫描 - 身份证
        /// </summary>
        internal void ScanIdCardMode()
        {
            // Same vertical layout as DoubleVerticalMode, with the two merge slots.
            QueueParameter.IsHorizontal = false;
            QueueParameter.PreviewVisibility = Visibility.Visible;
            DoubleMode();
        }

        /// <summary>
        /// 扫描 - 双面 - 上下
        /// </summary>
        public void DoubleVerticalMode()
        {
            QueueParameter.IsHorizontal = false;
            QueueParameter.PreviewVisibility = Visibility.Visible;
            DoubleMode();
        }

        /// <summary>
        /// 扫描 - 双面 - 左右
        /// </summary>
        public void DoubleHorizontalMode()
        {
            // Sets IsHorizontal to true so the two slots are laid out side by side. The vertical
            // modes set it to false.
            QueueParameter.IsHorizontal = true;
            QueueParameter.PreviewVisibility = Visibility.Visible;
            DoubleMode();
        }

        /// <summary>
        /// 禁用
        /// </summary>
        public void DisableMode()
        {
            // Hides the queue panel and the merge preview.
            QueueParameter.MainVisibility = Visibility.Collapsed;
            QueueParameter.PreviewVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 扫描 - 双面
        /// </summary>
        public void DoubleMode()
        {
            // Shows the merge list and hides the multi list and the adjust panel.
            var queue = QueueParameter;
            queue.MainVisibility = Visibility.Visible;
            queue.AdjustVisibility = Visibility.Collapsed;
            queue.NormalMultiVisiBility = Visibility.Collapsed;
            queue.NoramlMergeVisibility = Visibility.Visible;
          
            // Placeholder slots are added only when the collection is empty, so slots that already
            // hold images survive a switch between the double-sided and ID card modes.
            if (queue.MergeFileCollection.Count <= 0)
            {
                queue.MergeFileCollection.Add(new MergePageModel
                {
                    MergePageType = MergePageType.MergePageType_A,
                    FileInfo = new FileModel { Path = DataConsts.MergePageTypeA }
                });
                queue.MergeFileCollection.Add(new MergePageModel
                {
                    MergePageType = MergePageType.MergePageType_B,
                    FileInfo = new FileModel { Path = DataConsts.MergePageTypeB }
                });
                QueueParameter.FirstImagePath = DataConsts.MergePageTypeA;
                QueueParameter.LastImagePath = DataConsts.MergePageTypeB;
            }
            // Makes sure the current page is one of the slots. A null current page, or one no
            // longer in the collection, falls back to slot A.
            if (queue.MergeCurrentFile == null)
            {
                queue.MergeCurrentFile = queue.MergeFileCollection.FirstOrDefault();
            }
            else if (queue.MergeFileCollection.FirstOrDefault(x => x == queue.MergeCurrentFile) == null)
            {
                queue.MergeCurrentFile = queue.MergeFileCollection.FirstOrDefault();
            }
        }

        /// <summary>
        /// 扫描 - 多张
        /// </summary>
        public void MultipleMode()
        {
            // Shows the multi-page list and hides the merge list, the merge preview and the adjust
            // panel.
            QueueParameter.MainVisibility = Visibility.Visible;
            QueueParameter.AdjustVisibility = Visibility.Collapsed;
            QueueParameter.PreviewVisibility = Visibility.Collapsed;
            QueueParameter.NormalMultiVisiBility = Visibility.Visible;
            QueueParameter.NoramlMergeVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// 扫描 - 拍摄方式发生改变
        /// </summary>
        /// <param name="eventArg">文档-拍摄 消息体</param>
        public void PhotoChanged(PhotoChangedEventArg eventArg)
        {
            switch (eventArg.Photo)
            {
                // Manual capture enables front and back and hides the progress display, with a
                // total of 0.
                case PhotoMode.Manual:
                    FrontIsEnabled = true;
                    BackIsEnabled = true;
                    QueueParameter.ProcessVisibility = Visibility.Collapsed;
                    QueueParameter.ProcessTotal = 0;
                    break;
                // Auto and Timer show the progress display with totals of 5 and 7. Neither case
                // changes FrontIsEnabled or BackIsEnabled.
                case PhotoMode.Auto:
                    QueueParameter.ProcessVisibility = Visibility.Visible;
                    QueueParameter.ProcessTotal = 5;
                    break;
                case PhotoMode.Timer:
                    QueueParameter.ProcessVisibility = Visibility.Visible;
                    QueueParameter.ProcessTotal = 7;
                    break;
            }
        }

        /// <summary>
        /// 队列集合发生改变
        /// </summary>
        /// <param name="erg">队列-集合 消息体</param>
        public void QueueCollectionChanged(QueueCollectionChangedEventArgs erg)
        {
            // DeleteAll clears the queue, and Delete removes the single page in the message from
            // the collection of the active mode. Every other operation counts as an incoming page.
            if (erg.Operation == OperationType.DeleteAll)
            {
                LVDeleteAll();
            }
            else if (erg.Operation == OperationType.Delete)
            {
                if (QueueParameter.ModuleParameter.Scan.ScanMode == ScanMode.Multiple)
                {

                    DeleteMulImage(erg.FileModel as MultiPageModel);
                }
                else
                {
                    DeleteMerImage(erg.FileModel as MergePageModel);
                }
            }
            else
            {
                QueueCollectionChange(erg);
            }
            // Settings are saved after every queue change when AutoSaveRecords is on.
            if (App.Settings.AutoSaveRecords)
            {
                App.Settings.Save();
            }
            // Requery so the command buttons reflect the changed queue.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                CommandManager.InvalidateRequerySuggested();
            });

        }
        void QueueCollectionChange(QueueCollectionChangedEventArgs c)
        {
            if (QueueParameter.ModuleParameter.Scan.ScanMode == ScanMode.Multiple)
            {
                // After inserting, recomputes the select-all toggle the same way the item click
                // does. Any page without IsExportChecked brings "select all" back.
                UpdateMul(c);
                bool isChecked = true;
                for (int i = 0; i < QueueParameter.MultiFileCollection.Count; i++)
                {
                    if (!QueueParameter.MultiFileCollection[i].IsExportChecked)
                    {
                        isChecked = false;
                        break;
                    }
                }
                if (isChecked)
                {
                    QueueParameter.SelectAllCheckVisible = Visibility.Collapsed;
                    QueueParameter.UnSelectAllCheckVisible = Visibility.Visible;
                }
                else
                {
                    QueueParameter.SelectAllCheckVisible = Visibility.Visible;
                    QueueParameter.UnSelectAllCheckVisible = Visibility.Collapsed;
                }
            }
            else if (QueueParameter.ModuleParameter.Scan.ScanMode == ScanMode.DoubleHorzontal || QueueParameter.ModuleParameter.Scan.ScanMode == ScanMode.DoubleVertical|| QueueParameter.ModuleParameter.Scan.ScanMode == ScanMode.ScanIdCard)
            {
                // A page arriving in a merge mode replaces the current slot at the same index. It
                // takes over that slot's label and type, so slot positions never change. Nothing
                // happens when there is no current slot.
                if (QueueParameter.MergeCurrentFile != null)
                {
                    var mergeFile = c.FileModel as MergePageModel;
                    var removeFile = QueueParameter.MergeFileCollection.FirstOrDefault(x => x == QueueParameter.MergeCurrentFile);
                    var idx = QueueParameter.MergeFileCollection.IndexOf(removeFile);
                    mergeFile.AlertText = removeFile.AlertText;
                    mergeFile.MergePageType = removeFile.MergePageType;
                    // The new page starts disabled, which blocks rotate and move for it. In this
                    // class QueueChangIsEnabled is what sets IsEnabled from a message.
                    mergeFile.IsEnabled = false;

                    QueueParameter.MergeFileCollection.Remove(removeFile);
                    QueueParameter.MergeFileCollection.Insert(idx, mergeFile);
                    SetMerChangeViewWithNoramlMerge();
                    // The current slot jumps to the other side. Filling slot A makes B current for
                    // the next capture, and filling B makes A current again.
                    if (idx == 0)
                    {
                        QueueParameter.MergeCurrentFile = QueueParameter.MergeFileCollection.Last();
                    }
                    else
                    {
                        QueueParameter.MergeCurrentFile = QueueParameter.MergeFileCollection.First();
                    }
                }
            }
            
        }
        void UpdateMul(QueueCollectionChangedEventArgs c)
        {
            // The new page is inserted right after the BeamChecked page, or appended when no page
            // is BeamChecked.
            var current = QueueParameter.MultiFileCollection.FirstOrDefault(x =>x.BeamChecked);
            var model = c.FileModel as MultiPageModel;
            if (current == null)
            {
                /*新增*/
                QueueParameter.MultiFileCollection.Add(model);
            }
            else
            {
                // Example: pages 1 to 3 with page 2 BeamChecked. The new page goes in at index 2
                // and becomes page 3, and the old third page becomes page 4.
                var idx =QueueParameter.MultiFileCollection.IndexOf(current)+ 1;
                QueueParameter.MultiFileCollection.Insert(idx, model);
            }
            // Renumbering also moves BeamChecked to the new page, so the next capture lands right
            // after it.
            ResortIndexWithCurrent(QueueParameter.MultiFileCollection, model);
            /*
             * 更新后将新条目设为当前条目
             */
            QueueParameter.MultiCurrentFile = model;
        }

        /// <summary>
        /// Clears BeamChecked on every page while numbering them from 1, then sets it only on
        /// currentFile when that is a MultiPageModel.
        /// </summary>
        void ResortIndexWithCurrent(IList<MultiPageModel> models, BasePageModel currentFile)
        {
            int pageIndex = 1;
            foreach (var c in models)
            {
                c.BeamChecked = false;
                c.PageIndex = pageIndex++;
            }
            if (currentFile is MultiPageModel page)
            {
                page.BeamChecked = true;
            }
        }
        /// <summary>
        /// 临时文件进度发生改变
        /// </summary>
        /// <param name="eventArg">临时文件-进度条 消息体</param>
        public void TempFileProcessValueChanged(QueueProcessValueChangedEventArg eventArg)
        {
            // The progress value is written through the UI dispatcher, so this handler can be
            // called from a thread other than the UI thread.
            DispatcherHelper.CheckBeginInvokeOnUI(() =>
            {
                QueueParameter.ProcessValue = eventArg.ProcessValue;
            });
        }

        /// <summary>
        /// 扫描仪开启状态发生改变
        /// </summary>
        /// <param name="eventArg">扫描仪开启 消息体</param>
        public void CaptureStatusChanged(CaptureStatusChangedEventArg eventArg)
        {

            // While capture runs, insert, front and back are disabled. All three are enabled again
            // when it stops.
            QueueParameter.InsertButtonIsEnabled = !eventArg.IsBegin;
            if (eventArg.IsBegin)
            {
                FrontIsEnabled = false;
                BackIsEnabled = false;
            }
            else
            {
                FrontIsEnabled = true;
                BackIsEnabled = true;
            }
        }

        /// <summary>
        /// 热键 - 选中条目发生改变
        /// </summary>
        /// <param name="eventArg">热键-条目 消息体</param>
        public void HotKeySelectedItemChanged(HotKeySelectedItemChangedEventArgs eventArg)
        {
            // Swaps in the model the way module selection does, but does not replay the scan or
            // photo modes.
            QueueParameter = eventArg.QueueParameter;
            QueueParameter.ModuleParameter = eventArg.ModuleParameter;
        }
        /// <summary>
        /// 队列文件禁用启用中
        /// </summary>
        /// <param name="arg"></param>
        public void QueueChangIsEnabled(QueueChangIsEnabledEventArg arg)
        {
            BasePageModel basePageModel;
            if (QueueParameter.ModuleParameter.Scan.ScanMode == ScanMode.Multiple)
            {
                // The page is found by an exact path match in the collection of the active mode,
                // taking the first match. An unknown path changes nothing.
                basePageModel= QueueParameter.MultiFileCollection.FirstOrDefault(x => x.FileInfo.Path == arg.ImagePath);
            }
            else
            {
                basePageModel = QueueParameter.MergeFileCollection.FirstOrDefault(x => x.FileInfo.Path == arg.ImagePath);
            }
            if (basePageModel != null)
            {
                basePageModel.IsEnabled = arg.IsEnabled;
            }
            // Unlike the other handlers, this one waits synchronously on the UI dispatcher for the
            // requery to finish before returning.
            DispatcherHelper.UIDispatcher.Invoke(() =>
            {
                CommandManager.InvalidateRequerySuggested();
            });
        }

        #endregion
    }
}
