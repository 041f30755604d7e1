/*
 * Backs a WPF file list for the current record folder. It loads supported files from that folder,
 * keeps the list in step with messages from other modules, and runs the list's commands: open,
 * copy, rename, drag, delete and the shell menu. The constructor subscribes to six Messenger
 * tokens. A module-selection message supplies RecordParameter, whose CurrentFolderPath drives
 * LoadFileList, and the add, update, begin/end-process and delete messages edit FileCollection by
 * path or by FileListItemKey. CurrentFiles mirrors the view's multi-selection and feeds copy,
 * delete and the context menu, while open, rename and drag use CurrentFile. Deletion is split
 * across three tasks that share two queues and two flags, with a progress dialog counting the
 * finished paths.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Threading;
using HandyControl.Data;
using HandyControl.Tools.Extension;
using Microsoft.WindowsAPICodePack.Dialogs;
using DorlanoScan.Core;
using BrileRa.Controls;
using BrileRa.Converter;
using BrileRa.Enums;
using BrileRa.Helper;
using BrileRa.Models;
using BrileRa.Properties.Languages;
using BrileRa.ViewForms;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using MessageBox = HandyControl.Controls.MessageBox;
using Growl = HandyControl.Controls.Growl;
using Dialog = HandyControl.Controls.Dialog;

namespace BrileRa.ViewModel
{
    /// <summary>
    /// 文件管理
    /// </summary>
    public class RecordViewModel : ViewModelBase
    {
        #region Properties

        /// <summary>
        /// Replaced each time a module-selection message arrives. Its CurrentFolderPath is the
        /// folder that LoadFileList reads and that RecordAddItem compares incoming paths against.
        /// </summary>
        private RecordParameterModel _recordParameter;

        /// <summary>
        /// 当前选中图像采集设备的参数信息
        /// </summary>
        public RecordParameterModel RecordParameter
        {
            get { return _recordParameter; }
            set
            {
                // Assigning a new parameter does not reload the list by itself.
                // RecordModuleGotFocus and SelectPathCommand call LoadFileList after setting it.
                _recordParameter = value;
                RaisePropertyChanged(() => RecordParameter);
            }
        }


        /// <summary>
        /// 文件列表
        /// </summary>
        private ObservableCollection<RecordItemModel> _fileCollection;
        /// <summary>
        /// Every list change in this class goes through this collection: loading, message handlers
        /// and the delete progress loop. The progress loop changes it only inside UI-thread
        /// callbacks.
        /// </summary>
        public ObservableCollection<RecordItemModel> FileCollection
        {
            get
            {
                return _fileCollection;
            }
            set
            {
                _fileCollection = value;
                RaisePropertyChanged(() => FileCollection);
            }
        }

        /// <summary>
        /// 记录当前选中文件
        /// </summary>
        private RecordItemModel _currentFile;
        /// <summary>
        /// The single item used by open, rename and drag. It is set to the last item after a load
        /// or delete, and to the newly added item in RecordAddItem.
        /// </summary>
        public RecordItemModel CurrentFile
        {
            get
            {
                return _currentFile;
            }
            set
            {
                _currentFile = value;
                RaisePropertyChanged(() => CurrentFile);
            }
        }

        /// <summary>
        /// 记录当前选中文件（多选）
        /// </summary>
        private ObservableCollection<RecordItemModel> _currentFiles;
        /// <summary>
        /// Rebuilt from the ListView's SelectedItems on every selection change, so it always
        /// reflects what the view has selected.
        /// </summary>
        public ObservableCollection<RecordItemModel> CurrentFiles
        {
            get
            {
                return _currentFiles;
            }
            set
            {
                _currentFiles = value;
                RaisePropertyChanged(() => CurrentFiles);
            }
        }

        /// <summary>
        /// 图像帮助定位 
        /// </summary>
        public GuideInfo RecordGuide
        {
            get
            {
                // Reads and writes a static field on GuideHelper, so the value is shared with any
                // other code that uses that field rather than held per instance.
                return GuideHelper.recordGuide;
            }
            set
            {
                GuideHelper.recordGuide = value;
                RaisePropertyChanged(() => RecordGuide);
            }
        }
        #endregion

        #region Feilds
        /// <summary>
        /// Set to true when a delete starts. It goes back to false when the user cancels, when
        /// nothing is deletable, or when the final UI refresh of a finished delete runs.
        /// </summary>
        private bool isDelFiles;

        /// <summary>
        /// Paths ending with this marker are deleted one at a time, ahead of the batch delete that
        /// handles every other path.
        /// </summary>
        private const string SeparateDeleteSuffix = "SEPARATE_DELETE_SUFFIX";
        #endregion

        #region Constructors

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public RecordViewModel()
        {
            // Both collections are created before any message handler is registered, because every
            // handler reads FileCollection.
            FileCollection = new ObservableCollection<RecordItemModel>();
            _currentFiles = new ObservableCollection<RecordItemModel>();

            // Each registration pairs a message type with a token, so a handler only receives
            // messages sent with that exact token.
            Messenger.Default.Register<ModuleSelectionChangedEventArgs>(
                this,
                MessageToken.TransferParameter,
                RecordModuleGotFocus);
            Messenger.Default.Register<RecordAddItemEventArg>(
                this,
                MessageToken.RecordAddItem,
                RecordAddItem);
            Messenger.Default.Register<RecordBeginItemProcessEventArg>(
                this,
                MessageToken.RecordBeginItemProcess,
                RecordBeginItemProcess);
            Messenger.Default.Register<RecordEndItemProcessEventArg>(
                this,
                MessageToken.RecordEndItemProcess,
                RecordEndItemProcess);
            Messenger.Default.Register<RecordUpdateItemEventArg>(
                this,
                MessageToken.RecordUpdateItem,
                RecordUpdateItem);
            Messenger.Default.Register<RecordDeleteItemEventArg>(
                this,
                MessageToken.RecordDeleteItem,
                RecordDeleteItem);
        }

        #endregion

        #region Commands


        /// <summary>
        /// 选择文件夹
        /// </summary>
        public RelayCommand SelectPathCommand
        {
            get
            {
                // Every read of a command property builds a new RelayCommand, so callers such as
                // MouseDoubleCommand run a fresh instance each time.
                return new RelayCommand(() =>
                {
                    CommonOpenFileDialog dialog = new CommonOpenFileDialog();
                    dialog.IsFolderPicker = true;
                    dialog.Multiselect = false;
                    // Nothing changes unless the dialog returns Ok; cancelling keeps the current
                    // folder and list.
                    if (dialog.ShowDialog() == CommonFileDialogResult.Ok)
                    {
                        RecordParameter.CurrentFolderPath = dialog.FileName;
                        // Files are listed only when the app setting allows loading local files.
                        // Otherwise the path changes but the list keeps its contents.
                        if (App.Settings.EnableLoadLocalFiles)
                        {
                            LoadFileList();
                        }
                    }
                });
            }
        }

        /// <summary>
        /// 浏览文件夹
        /// </summary>
        public RelayCommand BrowsePathCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Opens nothing when no parameter has been received yet or when the folder is
                    // missing on disk.
                    if (RecordParameter != null && System.IO.Directory.Exists(RecordParameter.CurrentFolderPath))
                    {
                        DorlanoScan.Core.Helpers.OpenFolder(RecordParameter.CurrentFolderPath);
                    }
                });
            }
        }

        /// <summary>
        /// 打开文件
        /// </summary>
        public RelayCommand OpenFileCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Runs on a worker thread so starting the external program does not block the
                    // UI. An exception there, including a null CurrentFile, is only logged.
                    Task.Run(() =>
                    {
                        try
                        {
                            if (File.Exists(CurrentFile.Path))
                            {
                                // Starting a process with a file path opens the file with the
                                // program associated with its type.
                                Process.Start(CurrentFile.Path);
                            }
                        }
                        catch (Exception ex)
                        {
                            DebugHelper.WriteException(ex);
                        }
                    });
                });
            }
        }

        /// <summary>
        /// 复制文件/文件夹
        /// </summary>
        public RelayCommand CopyFileCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    try
                    {
                        // The clipboard receives the paths of every selected item in selection
                        // order; an empty selection leaves the clipboard as it was.
                        if (CurrentFiles.Count > 0)
                        {
                            List<string> paths = new List<string>();
                            foreach (RecordItemModel item in CurrentFiles)
                            {
                                paths.Add(item.Path);
                            }
                            ClipboardHelpers.CopyFile(paths.ToArray());
                        }
                    }
                    catch (Exception ex)
                    {
                        DebugHelper.WriteException(ex);
                    }
                });
            }
        }

        /// <summary>
        /// 重命名文件/文件夹
        /// </summary>
        public RelayCommand RenameFileCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    try
                    {
                        // Only switches the item into edit mode. The actual move on disk happens
                        // in RenameCompletedCommand once editing ends.
                        CurrentFile.IsEditable = true;
                    }
                    catch (Exception ex)
                    {
                        DebugHelper.WriteException(ex);
                    }
                });
            }
        }

        /// <summary>
        /// 删除文件/文件夹
        /// </summary>
        public RelayCommand DeleteFileCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // The flag is raised before any checks, so each early return below has to
                    // lower it again.
                    isDelFiles = true;
                    // All() is also true for an empty selection, so selecting nothing shows the
                    // same processing warning and stops.
                    if (CurrentFiles.All(s => s.IsProcessing))
                    {
                        Growl.WarningGlobal(LangProvider.Instance.ProcessingTips);
                        isDelFiles = false;
                        return;
                    }

                    // 取出没有在处理过程中的图像文件
                    var delFiles = CurrentFiles.Where(s => !s.IsProcessing).Select(s => s.Path).ToArray();
                    // The denominator for the progress text. It counts every deletable path,
                    // including ones that later turn out locked and so never advance the counter.
                    int totalDelCount = delFiles.Length;
                    // Returns false both for an empty list and when the user declines the prompt;
                    // either way nothing is deleted.
                    if (!CheckDeleteFilesTips(delFiles, this.FileCollection.Count))
                    {
                        isDelFiles = false;
                        return;
                    }

                    // The dialog opens with an indeterminate 0 of 1 state until the first deleted
                    // path is counted.
                    var delDialog = Dialog.Show<ProgressDialogs>(MessageToken.MainWindow);
                    delDialog.Initialize<ProgressViewModel>(vm =>
                    {
                        vm.Message = LangProvider.Instance.ProcessingTips;
                        vm.MaxCount = 1d;
                        vm.ProIndex = 0d;
                    });
                    // A shared static flag raised for the whole delete and cleared in the final UI
                    // callback.
                    FileToIconConverter.IsDeleteing = true;

                    // The two delete calls share message and r; only the batch call's result is
                    // logged.
                    string message = string.Empty;
                    int r = 0;
                    // okFiles collects paths that are free to delete and later drives the list
                    // removals. erreFiles collects locked paths and any single delete that failed.
                    ConcurrentQueue<string> okFiles = new ConcurrentQueue<string>();
                    ConcurrentQueue<string> erreFiles = new ConcurrentQueue<string>();

                    // isDelAll lets the progress loop start dequeuing, and isDelEnd tells it the
                    // disk work is over. Both are written by the continuation and read by the
                    // progress task.
                    bool isDelEnd = false;
                    bool isDelAll = false;

                    // 需要逐个删除的文件
                    var separateDeleteFiles = (from s in delFiles where s?.EndsWith(SeparateDeleteSuffix) ?? false select s)
                        .ToList();

                    // 其余文件，先检查是否被占用
                    var openDeleteFiles = from s in delFiles where !separateDeleteFiles.Contains(s) select s;
                    // Runs off the UI thread. Each non-separate path that exists and is occupied
                    // goes to erreFiles; every other path, including ones already missing, goes to
                    // okFiles.
                    Task<string[]> lockCheckTask =  Task.Factory.StartNew(()=>
                    {
                        // openDeleteFiles is a deferred query, so it is evaluated here on the
                        // worker thread against the separateDeleteFiles list.
                        foreach (string item in openDeleteFiles)
                        {
                            if (File.Exists(item) && FileIsLockedHelper.IsFileOccupied(item))
                            {
                                erreFiles.Enqueue(item);
                            }
                            else
                            {
                                okFiles.Enqueue(item);
                            }
                        }
                        // The array is a snapshot taken now, and it becomes the batch passed to
                        // DeleteFiles. Separate files queued later are not part of it.
                        return okFiles.ToArray();
                    });

                    // Runs after the lock check completes, so task.Result is ready without
                    // blocking.
                    lockCheckTask.ContinueWith(task =>
                    {
                        // From here the progress loop starts removing paths from okFiles. It can
                        // remove lock-checked paths while the separate deletes below are still
                        // running.
                        isDelAll = true;
                        // 先逐个删除单独处理的文件，再批量删除其余文件
                        foreach (string item in separateDeleteFiles)
                        {
                            // A result of 0 counts as success; the path is queued for list removal
                            // and its cached icon is dropped at once.
                            r = WindowsFileManager.DeleteFile(item, true, false, false, ref message);
                            if (r == 0)
                            {
                                okFiles.Enqueue(item);
                                FileToIconConverter.GetInstance().DeleteValue(item);
                            }
                            else
                            {
                                erreFiles.Enqueue(item);
                            }
                        }

                        // Deletes every unlocked path in one call. A nonzero result is logged, but
                        // the paths in okFiles are still removed from the list by the progress
                        // loop.
                        r = WindowsFileManager.DeleteFiles(task.Result, true, false, false, ref message);
                        // 处理文件删除的易错情况
                        if (r != 0)
                        {
                            DebugHelper.WriteException(message);
                        }
                        // Set only after both delete steps return, so the progress loop cannot
                        // finish early while disk work is still in progress.
                        isDelEnd = true;
                    });

                    // Drives the progress dialog. For example, with three paths where one is
                    // locked, two reach okFiles, the dialog steps to 1/3 and 2/3, and the locked
                    // path is reported once the dialog closes.
                    Task.Factory.StartNew(() =>
                    {
                        int count = 0;
                        // 删除列表中的文件
                        string filePath = string.Empty;
                        // Keeps looping until the deletes are over and the queue is drained, so
                        // paths queued late by the separate deletes are still processed.
                        while (!isDelEnd || okFiles.Count > 0)
                        {
                            // Before the continuation starts, paths pile up in okFiles without
                            // being dequeued.
                            if (isDelAll)
                            {
                                // Spaces out the dequeues, so about eight list removals and
                                // progress updates happen per second.
                                Thread.Sleep(120);
                                filePath = string.Empty;

                                // Reset first so that a failed dequeue leaves filePath empty and
                                // the loop just passes on to the short sleep.
                                if (okFiles.TryDequeue(out filePath))
                                {
                                    // The lambda is queued with BeginInvoke and runs later, so it
                                    // captures this copy of the path rather than the loop variable.
                                    string deletedPath = filePath;
                                    // The counter and the collection are only touched inside
                                    // UI-thread callbacks, so count increments in dequeue order.
                                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                                    {
                                        // count is captured by the callback and shared across
                                        // every queued callback, so each one sees the value left
                                        // by the one before it.
                                        count++;
                                        // Re-initialising the dialog's view model replaces the
                                        // message and sets the bar to count out of totalDelCount.
                                        delDialog.Initialize<ProgressViewModel>(vm =>
                                        {
                                            vm.Message = string.Format(
                                                LangProvider.Instance.DeletingTips,
                                                count,
                                                totalDelCount);
                                            vm.MaxCount = totalDelCount;
                                            vm.ProIndex = (double)count;
                                        });

                                        try
                                        {
                                            // First throws when the path is no longer in the list,
                                            // for example after a message handler removed it; the
                                            // catch logs that and skips the icon step.
                                            FileCollection.Remove(FileCollection.First(s => s.Path == deletedPath));
                                            FileToIconConverter.GetInstance().DeleteValue(deletedPath);
                                        }
                                        catch (Exception ex)
                                        {
                                            DebugHelper.WriteException(ex);
                                        }
                                    });
                                }
                            }
                            // A short pause so the loop does not spin while it waits for the
                            // deletes or for new queue entries.
                            Thread.Sleep(5);
                        }
                        // Waits half a second after the last dequeue before queuing the final UI
                        // refresh.
                        Thread.Sleep(500);

                        // 刷新UI
                        DispatcherHelper.CheckBeginInvokeOnUI(() =>
                        {
                            // Both deletion flags are lowered here on the UI thread, after every
                            // list removal callback has been queued ahead of this one.
                            isDelFiles = false;
                            FileToIconConverter.IsDeleteing = false;

                            // Moves the current item to the last remaining entry; when the list is
                            // empty CurrentFile keeps its old value.
                            if (FileCollection.Count > 0)
                            {
                                CurrentFile = FileCollection.LastOrDefault();
                            }
                            
                            // The dialog closes before any occupied-file message, so that message
                            // box is not shown behind the progress dialog.
                            delDialog.Close();

                            // 文件被占用
                            if (erreFiles.Count > 0)
                            {
                                // Only the first failed path is named in the message. When more
                                // than one failed, its line ends are trimmed and a separator and
                                // newline are appended.
                                string lockFile = erreFiles.First();
                                if (erreFiles.Count > 1)
                                {
                                    lockFile = lockFile.TrimEnd('\n').TrimEnd('\r') + "；\r\n";
                                }

                                try
                                {
                                    // The localized text is formatted with a newline as its first
                                    // argument and the path text as its second.
                                    MessageBox.Show(String.Format(LangProvider.Instance.FileOccupied, Environment.NewLine, lockFile));
                                }
                                catch (Exception ex)
                                {
                                    DebugHelper.WriteException(ex);
                                }
                            }

                            // 更新可用按钮
                            CommandManager.InvalidateRequerySuggested();
                        });

                    });

                });
            }
        }

        /// <summary>
        /// 删除前确认提示
        /// </summary>
        /// <param name="files">要删除的文件</param>
        /// <param name="totalCount">列表中的文件总数</param>
        /// <returns>是否确认删除</returns>
        private bool CheckDeleteFilesTips(string[] files, int totalCount)
        {
            // Shows the prompt and reports whether the user accepted it. Every path that returns
            // false also lowers isDelFiles.
            bool result = false;
            int delCount = files.Length;
            // An empty list returns false without a prompt.
            if (delCount < 1)
            {
                isDelFiles = false;
                return false;
            }

            // The all-files text is chosen first when the count matches the list. For example,
            // deleting 5 of 5 gives the all text, 1 of 5 the single text and 3 of 5 the multiple
            // text; deleting 1 of 1 also gives the all text.
            string tips = delCount == totalCount
                ? LangProvider.Instance.RecordDeleteAllTips
                : delCount == 1
                    ? LangProvider.Instance.RecordDeleteSingleTips
                    : LangProvider.Instance.RecordDeleteMultipleTips;

            // Only an OK result confirms the delete; any other button cancels.
            if (MessageBox.Ask(tips, null) == MessageBoxResult.OK)
            {
                result = true;
            }
            else
            {
                isDelFiles = false;
            }
            return result;
        }

        /// <summary>
        /// 分享
        /// </summary>
        public RelayCommand EmailCommand
        {
            get
            {
                return new RelayCommand(Email);
            }
        }

        /// <summary>
        /// 打印
        /// </summary>
        public RelayCommand PrintCommand
        {
            get
            {
                return new RelayCommand(Print);
            }
        }

        /// <summary>
        /// 分享
        /// </summary>
        private void Email()
        {
        }

        /// <summary>
        /// 打印
        /// </summary>
        private void Print()
        {                  
        }

        /// <summary>
        /// 属性
        /// </summary>
        public RelayCommand AttributeCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // The shell menu is built on a worker task rather than on the UI thread.
                    Task.Factory.StartNew(CreateMenuForOneFile);
                });
            }
        }

        /// <summary>
        /// 双击
        /// </summary>
        public RelayCommand<MouseButtonEventArgs> MouseDoubleCommand
        {
            get
            {
                return new RelayCommand<MouseButtonEventArgs>(args =>
                {
                    // The command fires on each click, so this filters for the second click of a
                    // double-click before opening.
                    if (args.ClickCount == 2)
                    {
                        // Opening goes through the same worker-thread path as the open command.
                        OpenFileCommand.Execute(null);
                    }
                });
            }
        }

        /// <summary>
        /// 拖拽
        /// </summary>
        public RelayCommand<MouseEventArgs> MouseMoveCommand
        {
            get
            {
                return new RelayCommand<MouseEventArgs>(args =>
                {
                    // A drag starts from any mouse move while the left button is held, and only
                    // for an existing file.
                    if (args.LeftButton == MouseButtonState.Pressed)
                    {
                        try
                        {
                            // Drag uses CurrentFile alone, so dragging with several items selected
                            // carries just that one path.
                            if (File.Exists(CurrentFile.Path))
                            {
                                // A FileDrop payload with one path lets drop targets that accept
                                // files receive a copy.
                                DataObject data = new DataObject(
                                    DataFormats.FileDrop,
                                    new string[] { CurrentFile.Path });
                                // The view raises this on each item's ContentPresenter, so the cast
                                // holds there; any other source throws and is logged.
                                DragDrop.DoDragDrop((ContentPresenter)args.Source, data,System.Windows.DragDropEffects.Copy);
                            }
                        }
                        catch (Exception ex)
                        {
                            DebugHelper.WriteException(ex);
                        }
                    }
                });
            }
        }

        /// <summary>
        /// 重命名完成
        /// </summary>
        public RelayCommand RenameCompletedCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    try
                    {
                        // An unchanged name just leaves edit mode without touching the disk.
                        if (CurrentFile.Name.Equals(CurrentFile.NewName))
                        {
                            CurrentFile.IsEditable = false;
                            return;
                        }

                        // The rename is refused with a warning when the new name's extension does
                        // not match the old one, or when the new name fails FileHelper.Valid.
                        if (!FileHelper.MatchExtentName(CurrentFile.NewName, CurrentFile.Name)
                            || !FileHelper.Valid(CurrentFile.NewName, 248))
                        {
                            try
                            {
                                Growl.WarningGlobal(LangProvider.Instance.RenameCheckFailedTips);
                            }
                            catch (Exception ex)
                            {
                                DebugHelper.WriteException(ex);
                            }
                        }
                        else
                        {
                            // The file stays in its folder; only the name part changes.
                            string dir = Path.GetDirectoryName(CurrentFile.Path);
                            // The name returned by CheckRenameRule for this folder replaces the
                            // typed name, and that result is what the file is moved to.
                            CurrentFile.NewName = FileHelper.CheckRenameRule(dir, CurrentFile.NewName);

                            string newPath = Path.Combine(dir, CurrentFile.NewName);
                            // If the move throws, the model keeps its old Name and Path, because
                            // they are only updated after the move succeeds.
                            File.Move(CurrentFile.Path, newPath);
                            // NewName and Name now match, so a repeat run of this command returns
                            // early.
                            CurrentFile.Name = CurrentFile.NewName;
                            CurrentFile.Path = newPath;

                        }

                        // Edit mode ends after a refused name as well as after a successful
                        // rename.
                        CurrentFile.IsEditable = false;
                    }
                    catch (Exception ex)
                    {
                        // Any failure, such as a move error, still ends edit mode before the
                        // exception is logged.
                        CurrentFile.IsEditable = false;
                        DebugHelper.WriteException(ex);
                    }
                });
            }
        }

        /// <summary>
        /// 等同于回车键焦点事件（代替不能用于 TextBox 的时间，用于 IsEditable）
        /// </summary>
        public RelayCommand EnterKeyCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Moves keyboard focus to the next element in tab order, which takes focus
                    // away from the element being edited.
                    var traversalRequest = new TraversalRequest(FocusNavigationDirection.Next);
                    // Nothing happens when the focused element is not a UIElement or nothing has
                    // focus.
                    var keyboardFocus = Keyboard.FocusedElement as UIElement;

                    if (keyboardFocus != null)
                    {
                        keyboardFocus.MoveFocus(traversalRequest);
                    }
                });
            }
        }
        #endregion

        #region 选中文件

        /// <summary>
        /// 选中changed事件
        /// </summary>
        public RelayCommand<SelectionChangedEventArgs> ListSelectedChangedCommand
        {
            get
            {
                return new RelayCommand<SelectionChangedEventArgs>(args =>
                {
                    // Only a ListView source is handled; other sources leave the selection state
                    // untouched.
                    var listView = args.Source as ListView;
                    if (listView != null)
                    {
                        // Only the first newly added item is scrolled into view, even when several
                        // were added at once.
                        if (listView.Items.Count > 0 && args.AddedItems.Count > 0)
                        {
                            int index = listView.Items.IndexOf(args.AddedItems[0]);
                            if (index >= 0)
                            {
                                listView.ScrollIntoView(listView.Items[index]);
                            }
                        }


                        // Every item is cleared first, and then only the current selection is
                        // flagged, so stale IsSelected flags from earlier selections are removed.
                        foreach (RecordItemModel file in FileCollection)
                        {
                            file.IsSelected = false;
                        }

                        // CurrentFiles is cleared and refilled in the view's selection order, not
                        // in list order.
                        CurrentFiles.Clear();
                        foreach (object item in listView.SelectedItems)
                        {
                            CurrentFiles.Add(item as RecordItemModel);
                        }
                        foreach (RecordItemModel file in CurrentFiles)
                        {
                            file.IsSelected = true;
                        }
                    }

                });
            }
        }
        #endregion

        #region 方法

        /// <summary>
        /// 从本地首次递归加载文件，绑定到界面
        /// </summary>
        /// <param name="isRefresh">是否只刷新，而不是重新加载</param>
        public void LoadFileList(bool isRefresh = false)
        {

            // Never null: GetFileInfos returns an empty array when the folder is missing.
            FileInfo[] files = GetFileInfos(RecordParameter.CurrentFolderPath);

            // A refresh keeps the existing items when the counts match. For example, 10 files on
            // disk and 10 in the list means no change, while 11 on disk forces a full reload. Only
            // the counts are compared, not the names.
            bool useFull = isRefresh && files != null && FileCollection != null && files.Count() == FileCollection.Count();
            if (!useFull)
            {
                // A full reload drops every item, including ones marked as processing, and
                // rebuilds them from disk with only Path and Name set.
                FileCollection.Clear();


                foreach (FileInfo file in files)
                {
                    FileCollection.Add(new RecordItemModel() { Path = file.FullName, Name = file.Name });
                }

                // After a reload the last file becomes current; when the folder has no matching
                // files CurrentFile is left as it was.
                if (FileCollection.Count > 0)
                {
                    CurrentFile = FileCollection.LastOrDefault();
                }
            }
        }

        /// <summary>
        /// 接收新增图像文件的消息
        /// </summary>
        /// <param name="e">如果是保存模块，则必须要有 ItemPath 路径属性</param>
        private void RecordAddItem(RecordAddItemEventArg e)
        {
            // 来自保存模块
            if (!string.IsNullOrEmpty(e.ItemPath))
            {
                // 来自保存模块而且不是当前文件夹的图像
                if (PathHelper.GetDirByFullPath(e.ItemPath) != RecordParameter.CurrentFolderPath)
                {
                    // Saved files from another folder are ignored, so the list only shows the
                    // folder it was loaded from.
                    return;
                }

                // 无论刷新还是添加不能重复添加相同list不能的相同图像
                var existItem = FileCollection.FirstOrDefault(x => x.Path == e.ItemPath);

                // 是刷新
                if (existItem != null)
                {
                    // Refresh case: the old entry is replaced by a new one appended at the end of
                    // the list. Its cached icon is dropped so the converter does not reuse the old
                    // one.
                    FileCollection.Remove(existItem);
                    FileToIconConverter.GetInstance().DeleteValue(existItem.Path);
                    // The new item takes the message's key and the old item's path and IsImage.
                    // Fields not set here get the model's defaults, and CurrentFile is not
                    // changed.
                    FileCollection.Add(new RecordItemModel()
                    {
                        FileListItemKey = e.ItemKey,
                        Path = existItem.Path,
                        IsImage = existItem.IsImage,
                        Name = PathHelper.GetFileNameByFullPath(existItem.Path)
                    });
                    // A refresh never reaches the number update below, even when the message asks
                    // for it.
                    return;
                }
            }

            //不是刷新
            var item = new RecordItemModel();
            // An item can be added with a key but no path. RecordUpdateItem later fills in its
            // path, and its name when asked, by matching the key.
            item.FileListItemKey = e.ItemKey;
            item.IsImage = e.IsImage;
            item.IsProcessing = e.IsProcess;
            item.Path = e.ItemPath;

            // ModelType is copied only for image items.
            if (item.IsImage)
            {
                item.ModelType = e.ModelType;
            }

            // Items added without a path get no name until RecordUpdateItem sets one.
            if (!string.IsNullOrEmpty(e.ItemPath))
            {
                item.Name = PathHelper.GetFileNameByFullPath(e.ItemPath);
            }

            // New items go to the end of the list and become the current item.
            FileCollection.Add(item);

            // 设置焦点为当前添加的文件
            CurrentFile = item;

            // The number update is keyed by the item's path and runs only when the message asks
            // for it.
            if (e.IsAddAndUpdateNumber)
            {
                // Called with the message's path, which can be empty for key-only items.
                PathHelper.UpdateNumber(e.ItemPath);
            }
        }

        /// <summary>
        /// 通过 key 找到指定图像文件，设置该图像是否正在处理当中
        /// </summary>
        /// <param name="itemKey"></param>
        /// <param name="process"></param>
        private void IsFileProcessing(string itemKey, bool process)
        {
            // Looks up the first item with this key. An unknown key changes nothing.
            var item = FileCollection.FirstOrDefault(x => x.FileListItemKey == itemKey);
            // Nothing happens when no item has this key, such as after the list was reloaded.
            if (item != null)
            {
                item.IsProcessing = process;
            }
        }

        /// <summary>
        /// 通知文件开始被操作
        /// </summary>
        /// <param name="e"></param>
        private void RecordBeginItemProcess(RecordBeginItemProcessEventArg e)
        {
            // Marking an item as processing keeps it out of DeleteFileCommand's deletable set.
            IsFileProcessing(e.ItemKey, true);
        }

        /// <summary>
        /// 通知文件操作被完成
        /// </summary>
        /// <param name="e"></param>
        private void RecordEndItemProcess(RecordEndItemProcessEventArg e)
        {
            // The flag is cleared before the existence check, so the item is no longer marked as
            // processing.
            IsFileProcessing(e.ItemKey, false);
            // 操作列表中对象
            var item = FileCollection.FirstOrDefault(x => x.FileListItemKey == e.ItemKey);
            // The item must be found again by key, because the helper above does not return it.
            if (item != null)
            {
                // When the file has vanished from disk, the item is dropped from the list; no disk
                // delete happens because the file is already gone.
                if (!File.Exists(item.Path))
                {
                    // Looks the item up again by path. If another item shares the path, the first
                    // match is the one removed.
                    DeleteListFile(item.Path);
                }

                // Skipped when the item was not found by key.
                if (e.IsUpdateAndNumber)
                {
                    PathHelper.UpdateNumber(item.Path);
                }
            }
        }

        /// <summary>
        /// 直接磁盘删除该文件并抹掉列表数据
        /// </summary>
        /// <param name="path"></param>
        private void DeleteListFile(string path)
        {
            // A path that is not in the list is left untouched on disk. Disk deletion happens only
            // for listed items.
            try
            {
                // 操作列表中对象
                var item = FileCollection.FirstOrDefault(x => x.Path == path);
                if (item != null)
                {
                    // The list entry and its cached icon go first, so the list updates even if the
                    // disk delete then throws; the catch logs that.
                    FileCollection.Remove(item);
                    FileToIconConverter.GetInstance().DeleteValue(item.Path);
                    // Checking for the file first avoids the delete call for a path that no longer
                    // exists.
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                    }
                }
            }
            catch (Exception ex)
            {
                DebugHelper.WriteException(ex);
            }
        }

        /// <summary>
        /// 更新列表中的 Item
        /// </summary>
        private void RecordUpdateItem(RecordUpdateItemEventArg e)
        {
            // Unknown keys are ignored.
            var item = FileCollection.FirstOrDefault(x => x.FileListItemKey == e.ItemKey);
            if (item != null)
            {
                // The path is always replaced, but the displayed name changes only when the
                // message asks for it.
                item.Path = e.ItemPath;
                // When the flag is off, the item keeps its old name even though its path has
                // changed.
                if (e.IsUpdateName)
                {
                    item.Name = PathHelper.GetFileNameByFullPath(e.ItemPath);
                }
            }
        }

        /// <summary>
        /// 删除列表中的 Item
        /// </summary>
        private void RecordDeleteItem(RecordDeleteItemEventArg e)
        {
            // Messages without a key are handled by path. Paths containing either of the two fixed
            // marker strings below are ignored.
            if (string.IsNullOrEmpty(e.ItemKey))
            {
                // 多按钮模式是不带 key 的，但是绝对路径
                if (e.ItemPath != null &&
                    !e.ItemPath.Contains("6631fbd2-f0f9-473f-9c82-bb76c6f070d4") &&
                    !e.ItemPath.Contains("044c0293-f826-452a-9135-2f02b61ec5bd"))
                {
                    // A keyless path goes straight to the path-based removal, which also deletes
                    // the file on disk.
                    DeleteListFile(e.ItemPath);
                }
            }
            else
            {
                // The key is first resolved to a path, and that path then drives removal from the
                // list and from disk.
                var item = FileCollection.FirstOrDefault(x => x.FileListItemKey == e.ItemKey);
                if (item != null)
                {
                    try
                    {
                        // DeleteListFile catches its own errors, so this outer catch only handles
                        // failures outside that helper.
                        DeleteListFile(item.Path);
                    }
                    catch (Exception ex)
                    {
                        DebugHelper.WriteException(ex);
                    }
                }
            }

        }

        /// <summary>
        /// 获取文件夹下文件信息
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private static FileInfo[] GetFileInfos(string path)
        {
            // An empty or null path falls back to the user's Personal folder.
            if (string.IsNullOrEmpty(path))
            {
                // The fallback is used for the listing only. RecordParameter keeps its empty path,
                // so the folder check in RecordAddItem still compares against the empty value.
                path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            }
            // Creating the DirectoryInfo does not touch the disk, so a missing folder is caught by
            // the Exists check below.
            var directory = new DirectoryInfo(path);

            // Starts as an empty array so callers can loop over the result without a null check.
            FileInfo[] files = new FileInfo[0];

            // A folder that is missing on disk gives an empty array rather than an exception.
            if (Directory.Exists(path))
            {
                // GetFiles with no search option lists only the folder's own files, not
                // subfolders.
                FileInfo[] fileInfos = directory.GetFiles();
                if (fileInfos.Length > 0)
                {
                    // Files whose type CheckFileType reports as Unknown are left out of the list.
                    files = fileInfos.Where(file => FileTypeHelper.CheckFileType(file.FullName) != FileType.Unknown)
                    .ToArray();
                }
            }

            return files;
        }

        /// <summary>
        /// 模块获得焦点事件
        /// </summary>
        /// <param name="e"></param>
        private void RecordModuleGotFocus(ModuleSelectionChangedEventArgs e)
        {
            // The parameter comes from the module-selection message, and the list is reloaded for
            // its folder.
            RecordParameter = e.RecordParameter;

            // With local loading turned off, the list keeps its current items even though the
            // folder has changed.
            if (App.Settings.EnableLoadLocalFiles)
            {
                LoadFileList();
            }

        }

        #endregion

        /// <summary>
        /// 为选中的文件创建右键菜单
        /// </summary>
        private void CreateMenuForOneFile()
        {
            try
            {
                // One FileInfo per selected item, so the menu acts on the whole selection despite
                // the method's name.
                List<FileInfo> shellFiles = new List<FileInfo>();
                foreach (RecordItemModel item in CurrentFiles)
                {
                    shellFiles.Add(new FileInfo(item.Path));
                }

                // Built on the worker task started by AttributeCommand. Any failure is logged
                // instead of shown.
                var contextMenu = new ShellContextMenu();
                // The menu opens at the cursor's screen position, read when the task runs.
                var screenPos = CaptureHelpers.GetCursorPosition();
                // The selected files, the cursor position and a fixed value of 20 are passed to
                // ShellContextMenu.
                contextMenu.ShowContextMenu(shellFiles.ToArray(), screenPos, 20u);
            }
            catch (Exception ex)
            {
                DebugHelper.WriteException(ex);
            }
        }
    }
}
