/*
 * Handles the secondary-camera output of a capture in two phases. A Before call picks the output
 * path and announces a pending entry; AfterCapture applies an optional watermark and completes
 * that entry. State passes between the phases through two static fields, so each Before call must
 * run before its AfterCapture.
 */
namespace BrileRa
{
	using System;
	using System.Drawing;
	using System.IO;
	using GalaSoft.MvvmLight.Command;
	using GalaSoft.MvvmLight.Messaging;
	using GalaSoft.MvvmLight.Threading;
	using DorlanoScan.Core;
	using BrileRa.Consts;
	using BrileRa.Enums;
	using BrileRa.Helper;
	using BrileRa.Models;
	using BrileRa.ViewModel;

	public class SubCaptureProcess
	{
		/// <summary>
		/// Set by BeforeSingleCapture for unmerged image captures, and read by AfterCapture in
		/// batch mode.
		/// </summary>
		private static string itemKey;
		/// <summary>
		/// Created by BeforeMultiCapture, and filled in by AfterCapture for non-batch output.
		/// </summary>
		private static MultiPageModel multiPageModel;

		public static void BeforeSingleCapture(CaptureModel captureModel)
		{
			if (captureModel.IsImage)
			{
				// Image captures get their final path. Unmerged ones also get a new item key and
				// send a record entry marked as an unprocessed image.
				captureModel.SubCameraSrcPath = BrileRa.Helper.PathHelper.GetFinalFilePath(captureModel, false);
				if (!captureModel.IsMergeImages)
				{
					itemKey = PathHelper.GetItemKey();
					Messenger.Default.Send(new RecordAddItemEventArg(itemKey)
					{
						IsProcess = false,
						IsImage = true
					}, MessageToken.RecordAddItem);
				}
			}
			else
			{
				// Non-image captures get a temporary path derived from SrcPath, except Excel_JPG
				// output, which leaves SubCameraSrcPath unchanged.
				if (captureModel.OutputInfo.OutputFormat != OutputFormat.Excel_JPG)
				{
					captureModel.SubCameraSrcPath = PathHelper.CreateDstTempleImageFilePath(captureModel.SrcPath);
				}
			}
		}

		public static void BeforeMultiCapture(CaptureModel captureModel)
		{
			multiPageModel = MultiPageFactory.CreateMultiPageWithExport();
			multiPageModel.FileInfo.ModelType = 2;
			captureModel.SubCameraSrcPath = PathHelper.CreateDstTempleImageFilePath(captureModel.SrcPath);
			// The queue learns of the new page only when images are not merged.
			if (!captureModel.IsMergeImages)
			{
				Messenger.Default.Send(new QueueCollectionChangedEventArgs
				{
					FileModel = multiPageModel
				}, MessageToken.QueueCollectionChanged);
			}
		}

		public static void AfterCapture(CaptureModel captureModel)
		{
			try
			{
				if (captureModel.WatermarkParameter.IsEnable)
				{
					// The watermarked image is saved over the same path at quality 100. The source
					// bitmap is disposed by the using block.
					using (Bitmap cameraBitmap = ImageHelpers.FileToBitmap(captureModel.SubCameraSrcPath))
					{
						Bitmap waterMarkImg = ImageProcessHelper.WaterMark(cameraBitmap, captureModel.WatermarkParameter);
						ImageProcessHelper.SaveImage(waterMarkImg, captureModel.SubCameraSrcPath, captureModel.xDPI, captureModel.yDPI, 100);
					}
				}
				// In batch mode, only unmerged image captures update and close their record entry.
				// Otherwise, the multi-page model takes the path and name and is marked complete.
				if (captureModel.ScanModel == ScanOutputType.Batch)
				{
					if (captureModel.IsImage)
					{
						if (!captureModel.IsMergeImages)
						{
							Messenger.Default.Send(new RecordUpdateItemEventArg(itemKey)
							{
								ItemPath = captureModel.SubCameraSrcPath
							}, MessageToken.RecordUpdateItem);
							Messenger.Default.Send(new RecordEndItemProcessEventArg(itemKey, true), MessageToken.RecordEndItemProcess);
						}
					}
				}
				else
				{
					multiPageModel.FileInfo.Path = captureModel.SubCameraSrcPath;
					multiPageModel.FileInfo.Name = PathHelper.GetFileNameByFullPath(captureModel.SubCameraSrcPath);
					multiPageModel.IsProcessing = false;
					multiPageModel.IsProcessComplate = true;
				}
			}
			catch (Exception ex)
			{
				// Any failure is logged and swallowed, so the caller's capture flow continues.
				DebugHelper.WriteException(ex, KyGFIH0HSN6IKj73CP5.mVVyjd0PXD5O0ZTEZFr.WPG0DdL4f1(~-1435553295 ^ 1435556746));
			}
		}
	}
}
