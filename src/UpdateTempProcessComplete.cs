/*
 * Marks a queued page as processed after a capture finishes. All page and queue updates run
 * synchronously on the UI dispatcher.
 */
namespace BrileRa
{
	using System;
	using System.Windows.Input;
	using GalaSoft.MvvmLight.Threading;
	using BrileRa.Consts;
	using BrileRa.Converter;
	using BrileRa.Models;
	using BrileRa.ViewModel;

	public class UpdateTempProcessComplete
	{
		public static void UpdateTempUi(BasePageModel page, CaptureModel captureModel, string processPath)
		{
			DispatcherHelper.UIDispatcher.Invoke((Action)(() =>
			{
				page.IsProcessing = false;
				page.IsProcessComplate = true;
				page.SrcPath = captureModel.SrcPath;
				// The cached icon for the old path is removed before the path is replaced.
				PathToIcon.GetInstance().DeleteValue(page.FileInfo.Path);
				page.FileInfo.Path = processPath;
				page.ServiceDataContext = captureModel;
				// An empty DisplayPathList leaves DisplayPath as it was.
				if (captureModel.DisplayPathList.Count > 0)
				{
					page.DisplayPath = captureModel.DisplayPathList[0];
				}
				// For merge pages, the alert text decides whether the result becomes the first or
				// the last merge image, and hides that side's preview.
				if (page is MergePageModel)
				{
					QueueViewModel vm = ViewModelLocator.Instance.Queue;
					MergePageModel mp = page as MergePageModel;
					if (mp.AlertText == DataConsts.MergePageTypeA)
					{
						vm.QueueParameter.FirstImagePath = page.FileInfo.Path;
						vm.QueueParameter.MergePreviewLeftIsVisibility = false;
					}
					else if (mp.AlertText == DataConsts.MergePageTypeB)
					{
						vm.QueueParameter.LastImagePath = page.FileInfo.Path;
						vm.QueueParameter.MergePreviewRightIsVisibility = false;
					}
				}
				// Prompts WPF to re-evaluate CanExecute now that the processing state has changed.
				CommandManager.InvalidateRequerySuggested();
			}));
		}
	}
}
