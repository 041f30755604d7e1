/*
 * Prepares a capture for output: it rotates the preview when VideoAngle is non-zero, merges images
 * when requested, and then returns the cropped image list.
 */
namespace BrileRa
{
	using GalaSoft.MvvmLight.Threading;
	using BrileRa.Enums;
	using BrileRa.Models;
	using BrileRa.ViewModel;

	public class ModularProcess
	{
		public static System.Collections.Generic.List<ImageInfoModel> BeforeProcess(CaptureModel captureModel)
		{
			if (captureModel.VideoAngle != 0)
			{
				ImageProcessHelper.ImageProcessRotatePrview(captureModel);
			}

			var tar = captureModel.OutputInfo.ImageSetting;
			if (captureModel.IsMergeImages)
			{
				ImageProcessHelper.ImageMergeImages(captureModel);
			}

			return ImageProcessHelper.Cropping(captureModel);
		}
	}
}
